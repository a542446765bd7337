# Stand-in for Autogas's Sky fleet-credit service (WCF IServiceSky over basicHttpBinding: SOAP 1.1, namespace
# http://tempuri.org/, action http://tempuri.org/IServiceSky/<Op>), as IOTWebClient.Autogas.AutogasOnlineService
# calls it: every argument and result is a string holding JSON (DataContractJsonSerializer). Each identifier
# (Serial) has a credit line (second argument; default 0: no credit, every authorisation refused) in memory: AutorizacionSuministroMO reserves an
# authorisation (a Guid) of up to what is left, RegistrarVentasGasMO charges the sale to it, LiberarAutorizacionesMO
# frees it; RegistrarVentasEfectivoMO takes cash sales. Requests without UsuarioBd/PasswordBd are refused.
# Listens on 127.0.0.1:8096 (or the first argument).
import json, sys, threading, uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

CUPO = float(sys.argv[2]) if len(sys.argv) > 2 else 0.0
USADO = {}            # serial -> consumed amount
AUTORIZACIONES = {}   # guid -> {'serial', 'estacion', 'valor', 'estado': 'PENDIENTE'|'VENDIDA'|'LIBERADA'}
EFECTIVO = set()      # (estacion, consecutivo) of the cash sales received
LOCK = threading.Lock()


def credenciales(*modelos):
    return all(m.get('UsuarioBd') and m.get('PasswordBd') for m in modelos)


def autorizar(trama):
    serial, ppu = trama.get('Serial') or '', float(trama.get('Ppu') or 0)
    if not credenciales(trama):
        return {'CodRespuesta': '02|', 'DescError': 'Credenciales invalidas'}
    if not serial:
        return {'CodRespuesta': '01|', 'DescError': 'Serial no registrado'}
    if ppu <= 0:
        return {'CodRespuesta': '18|', 'DescError': 'Producto sin precio'}
    with LOCK:
        saldo = CUPO - USADO.get(serial, 0.0) - sum(a['valor'] for a in AUTORIZACIONES.values()
                                                    if a['serial'] == serial and a['estado'] == 'PENDIENTE')
        if saldo <= 0:
            return {'CodRespuesta': '19|', 'SaldoEstimado': saldo, 'DescError': 'Cupo insuficiente'}
        ref = str(uuid.uuid4())
        AUTORIZACIONES[ref] = {'serial': serial, 'estacion': trama.get('IdEstacion'), 'valor': saldo, 'estado': 'PENDIENTE'}
    return {'CodRespuesta': '00', 'IdReferenciaventa': ref, 'SaldoEstimado': saldo, 'Nombre': 'Cliente ' + serial,
            'ValorAutorizado': saldo, 'ValorReservado': saldo, 'Ppu': ppu, 'ModoControl': 1, 'DescError': ''}


def liberar(trama):
    with LOCK:
        a = AUTORIZACIONES.get(str(trama.get('NumeroAutorizacion', '')))
        if not credenciales(trama) or not a or a['estado'] != 'PENDIENTE':
            return {'CodRespuesta': '01', 'IdReferenciaventa': trama.get('NumeroAutorizacion')}
        a['estado'] = 'LIBERADA'
    return {'CodRespuesta': '00', 'IdReferenciaventa': trama.get('NumeroAutorizacion')}


def venta_gas(venta, cred):
    detalle = venta.get('DetalleVentaVentaMeldeZa') or {}
    total = float(detalle.get('Cantidad') or 0) * float(detalle.get('Ppu') or 0)
    with LOCK:
        a = AUTORIZACIONES.get(str(venta.get('ReferenciaVenta', '')))
        if not credenciales(cred) or not a or a['estado'] != 'PENDIENTE':
            return '01'
        if total > a['valor']:
            return '19'
        USADO[a['serial']] = USADO.get(a['serial'], 0.0) + total
        a['estado'] = 'VENDIDA'
    return '00'


def venta_efectivo(venta, cred):
    clave = (cred.get('IdEstacion'), json.dumps(venta, sort_keys=True))
    with LOCK:
        if not credenciales(cred) or clave in EFECTIVO:
            return '01'
        EFECTIVO.add(clave)
    return '00'


OPERACIONES = {'AutorizacionSuministroMO': lambda a: json.dumps(autorizar(a[0])),
               'LiberarAutorizacionesMO': lambda a: json.dumps(liberar(a[0])),
               'RegistrarVentasGasMO': lambda a: venta_gas(*a), 'RegistrarVentasEfectivoMO': lambda a: venta_efectivo(*a),
               'InsertarCambioPrecioMO': lambda a: '00' if credenciales(a[0]) else '01'}


class ServiceSky(BaseHTTPRequestHandler):
    def do_POST(self):
        op = self.headers.get('SOAPAction', '').strip('"').rsplit('/', 1)[-1]
        try:
            sobre = ET.fromstring(self.rfile.read(int(self.headers.get('Content-Length', 0))))
            cuerpo = next(n for n in sobre.iter() if n.tag.split('}')[-1] == op)
            argumentos = [json.loads(n.text or '{}') for n in cuerpo]
            if op not in OPERACIONES:
                raise ValueError('Operacion desconocida: ' + op)
            resultado = escape(OPERACIONES[op](argumentos))
            self.enviar(200, '<%sResponse xmlns="http://tempuri.org/"><%sResult>%s</%sResult></%sResponse>' % (op, op, resultado, op, op))
        except Exception as e:
            self.enviar(500, '<s:Fault><faultcode>s:Client</faultcode><faultstring>%s</faultstring></s:Fault>' % escape(str(e)))

    def enviar(self, codigo, cuerpo):
        datos = ('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>%s</s:Body></s:Envelope>' % cuerpo).encode()
        self.send_response(codigo)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8096), ServiceSky).serve_forever()
