# Stand-in for Campeon's loyalty REST API (POST .../fide/ws/rest/api.php, a JSON body under a form content type, the
# operation in "Controller") as IOTWebClient.Campeon.FidelidadService calls it: ClientePuntajeTarjeta finds the customer
# by card/document, Venta accumulates 1 point per 1000 of the sale. Every call needs Usuario and Contrasena. Customers
# are those enrolled with POST /stub/clientes {"tarjeta","nombre","apellido","puntos"}. In memory; 127.0.0.1:8093 (or argument 1).
import json, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

CLIENTES = {}


class Campeon(BaseHTTPRequestHandler):
    def responder(self, cuerpo):
        datos = json.dumps(cuerpo).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def do_POST(self):
        pedido = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))) or b'{}')
        if self.path == '/stub/clientes':
            CLIENTES[pedido['tarjeta']] = pedido
            return self.responder(pedido)
        operacion = pedido.get('Controller')
        cliente = CLIENTES.get(pedido.get('ClienteTarjeta') if operacion == 'ClientePuntajeTarjeta' else pedido.get('VGNumeroTarjeta'))
        if not pedido.get('Usuario') or not pedido.get('Contrasena'):
            return self.responder({'success': False, 'message': 'Usuario o contrasena invalidos', 'msgnum': '2'})
        if operacion not in ('ClientePuntajeTarjeta', 'Venta'):
            return self.responder({'success': False, 'message': 'Controlador no existe', 'msgnum': '9'})
        if cliente is None:
            return self.responder({'success': False, 'message': 'Tarjeta no registrada', 'msgnum': '3', 'puntosdisponibles': '0'})
        if operacion == 'Venta':
            puntos = int(float(pedido.get('VGDineroTanqueado') or 0) // 1000)
            cliente['puntos'] += puntos
            return self.responder({'success': True, 'message': 'Venta registrada', 'msgnum': '1', 'puntosventa': puntos,
                                   'puntosdisponibles': cliente['puntos']})
        self.responder({'success': True, 'message': 'Cliente encontrado', 'msgnum': '1', 'puntosdisponibles': str(cliente['puntos']),
                        'codigobarras': cliente['tarjeta'], 'ClienteNombre': cliente['nombre'], 'ClienteApellido': cliente['apellido']})


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8093), Campeon).serve_forever()
