# Stand-in for Credibanco's TEF Cloud SOAP service (TEFCloud.asmx, SOAP 1.1, namespace http://tempuri.org/), as
# IOTWebClient.ServiceTEFCloud.TEFCloud calls it: Token, DatosCompra, DatosAnulacion, Respuesta, BorrarTransaccion.
# Replies are the strings the back end splits: token "token;yyyy-MM-dd HH:mm:ss", others "codigo:NN,..." ("00" ok,
# "04" pending). A purchase's data is the POS's CSV: [0] amount, [1] VAT, [5] sale, [6] cashier; a void's [5] is the
# receipt of the purchase it voids. Transactions wait (codigo:04) until the card terminal answers: a test plays the
# terminal with GET /datafono?codigoUnico=..&idTransaccion=..&codigo=00 (approved; any other code = declined)
# [&terminal=..]. A final answer has 18 fields: codigo, approval, amount, net, VAT, receipt, RRN, terminal, date yyMMdd,
# time HHmmss, brand, account type, last digits, instalments, transaction, [5] and [6] of the data, message.
# Kept in memory. Listens on 127.0.0.1:8094 (or the first argument).
import datetime, itertools, secrets, sys, threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs
from xml.sax.saxutils import escape

TOKENS = {}    # token -> (codigoUnico, expiry)
TX = {}        # (codigoUnico, idTransaccion) -> transaction
RECIBOS = {}   # (codigoUnico, receipt) -> approved purchase
NUMEROS = itertools.count(100001)
LOCK = threading.Lock()


def token(p):
    expira = datetime.datetime.now() + datetime.timedelta(minutes=15)
    if not (p.get('codigoUnico') and p.get('usuario') and p.get('pass')):
        return '03;' + expira.strftime('%Y-%m-%d %H:%M:%S')
    t = secrets.token_hex(12)
    with LOCK:
        TOKENS[t] = (p['codigoUnico'], expira)
    return t + ';' + expira.strftime('%Y-%m-%d %H:%M:%S')


def compra(p):
    d = p.get('data', '').split(',')
    if len(d) < 7 or not d[0].replace('.', '', 1).isdigit():
        return 'codigo:02,Datos de la transaccion incompletos'
    clave = (p['codigoUnico'], p.get('idTransaccion', ''))
    with LOCK:
        if clave in TX and p.get('sobreescribir') != 'S':
            return 'codigo:01,Transaccion %s existente' % clave[1]
        TX[clave] = {'tipo': 'COMPRA', 'data': d, 'codigo': None}
    return 'codigo:00,Compra %s enviada al datafono' % clave[1]


def anulacion(p):
    d = p.get('data', '').split(',')
    clave = (p['codigoUnico'], p.get('idTransaccion', ''))
    with LOCK:
        original = RECIBOS.get((clave[0], d[5] if len(d) > 5 else ''))
        if original is None or original.get('anulada'):
            return 'codigo:05,No hay compra aprobada con el recibo ' + (d[5] if len(d) > 5 else '')
        TX[clave] = {'tipo': 'ANULACION', 'data': original['data'], 'original': original, 'codigo': None}
    return 'codigo:00,Anulacion %s enviada al datafono' % clave[1]


def respuesta(p):
    with LOCK:
        tx = TX.get((p['codigoUnico'], p.get('idTransaccion', '')))
        if tx is None:  # by receipt: the void of that purchase
            tx = next((t for (c, _), t in TX.items() if c == p['codigoUnico'] and t['tipo'] == 'ANULACION'
                       and t['original']['recibo'] == p.get('idTransaccion')), None)
    if tx is None:
        return 'codigo:05,Transaccion %s no existe' % p.get('idTransaccion', '')
    return tx['respuesta'] if tx['codigo'] else 'codigo:04,Transaccion pendiente en el datafono'


def borrar(p):
    with LOCK:
        tx = TX.pop((p['codigoUnico'], p.get('idTransaccion', '')), None)
    return 'codigo:00,Transaccion borrada' if tx else 'codigo:05,Transaccion %s no existe' % p.get('idTransaccion', '')


def datafono(codigo_unico, id_transaccion, codigo, terminal):
    """The card terminal's answer to a waiting transaction."""
    with LOCK:
        tx = TX.get((codigo_unico, id_transaccion))
        if tx is None or tx['codigo']:
            return None
        d, ahora, n = tx['data'], datetime.datetime.now(), next(NUMEROS)
        total = float(d[0])
        iva = float(d[1]) if d[1].replace('.', '', 1).isdigit() else 0.0
        ok = codigo == '00'
        mensaje = ('ANULADA' if tx['tipo'] == 'ANULACION' else 'APROBADA') if ok else 'RECHAZADA'
        tx.update(codigo=codigo, recibo=str(n), respuesta=','.join([
            'codigo:' + codigo, '%06d' % (n % 1000000) if ok else '000000', '%d' % total, '%d' % (total - iva),
            '%d' % iva, str(n), '%012d' % n, terminal, ahora.strftime('%y%m%d'), ahora.strftime('%H%M%S'), 'VISA',
            'CR', '4242', '1', id_transaccion, d[5], d[6], mensaje]))
        if ok and tx['tipo'] == 'COMPRA':
            RECIBOS[(codigo_unico, tx['recibo'])] = tx
        elif ok:
            tx['original']['anulada'] = True
        return tx['respuesta']


OPERACIONES = {'Token': token, 'DatosCompra': compra, 'DatosAnulacion': anulacion, 'Respuesta': respuesta,
               'BorrarTransaccion': borrar}


def token_valido(p):
    t = TOKENS.get(p.get('token', ''))
    return t is not None and t[0] == p.get('codigoUnico') and t[1] > datetime.datetime.now()


class TEFCloud(BaseHTTPRequestHandler):
    def do_POST(self):
        try:
            sobre = ET.fromstring(self.rfile.read(int(self.headers.get('Content-Length', 0))))
            cuerpo = next(n for n in sobre.iter() if n.tag.split('}')[-1] == 'Body')
            op = cuerpo[0].tag.split('}')[-1]
            p = {h.tag.split('}')[-1]: (h.text or '').strip() for h in cuerpo[0]}
            if op not in OPERACIONES:
                raise ValueError('Operacion desconocida: ' + op)
            r = OPERACIONES[op](p) if op == 'Token' or token_valido(p) else 'codigo:03,Token invalido o vencido'
            self.enviar(200, '<%sResponse xmlns="http://tempuri.org/"><%sResult>%s</%sResult></%sResponse>' % (op, op, escape(r), op, op))
        except Exception as e:
            self.enviar(500, '<s:Fault><faultcode>s:Client</faultcode><faultstring>%s</faultstring></s:Fault>' % escape(str(e)))

    def do_GET(self):
        q = {k: v[0] for k, v in parse_qs(urlsplit(self.path).query).items()}
        r = datafono(q.get('codigoUnico', ''), q.get('idTransaccion', ''), q.get('codigo', '00'), q.get('terminal', 'TEF01')) \
            if urlsplit(self.path).path == '/datafono' else None
        datos = (r or 'No hay transaccion esperando').encode()
        self.send_response(200 if r else 404)
        self.send_header('Content-Type', 'text/plain; charset=utf-8')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def enviar(self, codigo, cuerpo):
        datos = ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/">'
                 '<s:Body>%s</s:Body></s:Envelope>' % cuerpo).encode()
        self.send_response(codigo)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8094), TEFCloud).serve_forever()
