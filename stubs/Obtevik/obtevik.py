# Stand-in for Obtevik's FleetStar fleet-credit service (ProcesosFleetStar.asmx, SOAP 1.1, namespace
# http://tempuri.org/, operation chosen by the SOAPAction header), as IOTWebClient.Obtevik.ObtevikService calls it.
# Every call needs the Credencial header (Mono writes it in DataContract form: claveField, usuarioField, ...).
# Each identifier has a credit line (second argument; default 0: no credit, every authorisation refused) in memory: SolicitarAutorizacionCredito reserves an
# authorisation of up to what is left, RegistrarVentaCombustible charges the sale to its authorisation, LiberarCupo
# frees an authorisation that had no sale. Listens on 127.0.0.1:8095 (or the first argument).
import itertools, sys, threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

CUPO = float(sys.argv[2]) if len(sys.argv) > 2 else 0.0
PRECIO = 10000.0
USADO = {}            # identificador -> consumed amount
AUTORIZACIONES = {}   # id -> {'id': identificador, 'placa', 'estado': 'PENDIENTE'|'VENDIDA'|'LIBERADA'}
IDS = itertools.count(1)
LOCK = threading.Lock()


def campos(nodo):
    """Child elements by lower-case local name (DataContract names end in 'Field')."""
    return {h.tag.split('}')[-1].lower().replace('field', ''): (h.text or '').strip() for h in (nodo if nodo is not None else [])}


def buscar(raiz, nombre):
    return next((n for n in raiz.iter() if n.tag.split('}')[-1] == nombre), None)


def solicitar(cred, cuerpo):
    s = campos(buscar(cuerpo, 'solicitud'))
    ident, placa = s.get('numeroidentificador', ''), s.get('placa', '')
    if not ident:
        return {'IdAutorizacion': 0, 'Mensaje': 'no tiene identificador'}
    if s.get('codigoeds', '') != cred.get('codigoeds', ''):
        return {'IdAutorizacion': 0, 'Mensaje': 'no pertenece a la EDS ' + s.get('codigoeds', '')}
    with LOCK:
        saldo = CUPO - USADO.get(ident, 0.0)
        if saldo <= 1:
            return {'IdAutorizacion': next(IDS), 'Cupo': 0, 'Saldo': saldo, 'Placa': placa, 'Mensaje': 'Cupo agotado'}
        n = next(IDS)
        AUTORIZACIONES[n] = {'id': ident, 'placa': placa, 'estado': 'PENDIENTE'}
    return {'IdAutorizacion': n, 'Cupo': saldo, 'CodigoCliente': 'C-' + ident, 'NombreCliente': 'Cliente ' + ident,
            'Placa': placa, 'Saldo': saldo, 'PrecioVentaEDS': PRECIO, 'Mensaje': 'Autorizado'}


def resultado(ok, mensaje):
    return {'Estado': 'Procesado' if ok else 'Error', 'Mensaje': mensaje}


def registrar_venta(cred, cuerpo):
    v = campos(buscar(cuerpo, 'venta'))
    n, total = int(v.get('idautorizacion') or 0), float(v.get('totalventa') or 0)
    with LOCK:
        a = AUTORIZACIONES.get(n)
        if not a or a['estado'] != 'PENDIENTE':
            return resultado(False, 'Autorizacion %d no existe o ya fue usada' % n)
        if total > CUPO - USADO.get(a['id'], 0.0):
            return resultado(False, 'La venta supera el cupo')
        USADO[a['id']] = USADO.get(a['id'], 0.0) + total
        a['estado'] = 'VENDIDA'
    return resultado(True, 'Venta %s registrada por %.0f' % (v.get('numerodocumento', ''), total))


def liberar(cred, cuerpo):
    n = int((buscar(cuerpo, 'idAutorizacion').text or '0') if buscar(cuerpo, 'idAutorizacion') is not None else 0)
    with LOCK:
        a = AUTORIZACIONES.get(n)
        if not a or a['estado'] != 'PENDIENTE':
            return resultado(False, 'Autorizacion %d no esta pendiente' % n)
        a['estado'] = 'LIBERADA'
    return resultado(True, 'Cupo liberado')


def turno(cred, cuerpo):
    return resultado(True, 'Turno registrado para la EDS ' + cred.get('codigoeds', ''))


OPERACIONES = {'SolicitarAutorizacionCredito': solicitar, 'RegistrarVentaCombustible': registrar_venta,
               'LiberarCupo': liberar, 'RegistrarInicioTurno': turno, 'RegistrarCierreTurno': turno}


class FleetStar(BaseHTTPRequestHandler):
    def do_POST(self):
        op = self.headers.get('SOAPAction', '').strip('"').rsplit('/', 1)[-1]
        try:
            sobre = ET.fromstring(self.rfile.read(int(self.headers.get('Content-Length', 0))))
            cred = campos(buscar(sobre, 'Credencial'))
            if op not in OPERACIONES:
                raise ValueError('Operacion desconocida: ' + op)
            if not cred.get('clave') or not cred.get('usuario'):
                respuesta = {'IdAutorizacion': -1, 'Mensaje': 'Credencial invalida'} if op == 'SolicitarAutorizacionCredito' \
                    else resultado(False, 'Credencial invalida')
            else:
                respuesta = OPERACIONES[op](cred, buscar(sobre, 'Body'))
            xml = ''.join('<%s>%s</%s>' % (k, escape(str(v)), k) for k, v in respuesta.items())
            self.enviar(200, '<%sResponse xmlns="http://tempuri.org/"><%sResult>%s</%sResult></%sResponse>' % (op, op, xml, op, op))
        except Exception as e:
            self.enviar(500, '<s:Fault><faultcode>s:Client</faultcode><faultstring>%s</faultstring></s:Fault>' % escape(str(e)))

    def enviar(self, codigo, cuerpo):
        datos = ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/">'
                 '<s:Body>%s</s:Body></s:Envelope>' % cuerpo).encode()
        self.send_response(codigo)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8095), FleetStar).serve_forever()
