# Stand-in for MercadoPago's in-store QR orders API (api.mercadopago.com /mpmobile/instore/qr/{collector}/{pos}):
# PUT stores the order of a point of sale, GET returns it, DELETE removes it (EllaLix.EliminarOrden), each with
# ?access_token=. Orders are kept in memory per (collector, pos). Listens on 127.0.0.1:8097 (or the first argument).
import json, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

ORDENES = {}
PREFIJO = '/mpmobile/instore/qr/'


class MercadoPago(BaseHTTPRequestHandler):
    def responder(self, codigo, cuerpo=None):
        datos = json.dumps(cuerpo).encode() if cuerpo is not None else b''
        self.send_response(codigo)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def orden(self):
        url = urlsplit(self.path)
        partes = url.path[len(PREFIJO):].split('/') if url.path.startswith(PREFIJO) else []
        if not parse_qs(url.query).get('access_token', [''])[0]:
            self.responder(401, {'message': 'invalid_token', 'status': 401})
        elif len(partes) != 2 or not partes[0].isdigit() or not partes[1]:
            self.responder(404, {'message': 'resource not found', 'status': 404})
        else:
            return tuple(partes)

    def do_PUT(self):
        clave = self.orden()
        if clave:
            cuerpo = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))) or b'{}')
            ORDENES[clave] = cuerpo
            self.responder(201, cuerpo)

    def do_GET(self):
        clave = self.orden()
        if clave:
            if clave in ORDENES:
                self.responder(200, ORDENES[clave])
            else:
                self.responder(404, {'message': 'order not found', 'status': 404})

    def do_DELETE(self):
        clave = self.orden()
        if clave:
            if ORDENES.pop(clave, None) is None:
                self.responder(404, {'message': 'order not found', 'status': 404})
            else:
                self.responder(204)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8097), MercadoPago).serve_forever()
