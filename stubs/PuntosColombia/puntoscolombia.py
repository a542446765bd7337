# Stand-in for the Puntos Colombia loyalty REST API as IOTWebClient.PuntosColombia.FidelidadService calls it (JSON POSTs,
# answers {"exitoso", "mensaje", ...}): /clientes finds a member by document type and number, /pin "sends" the member a new
# PIN by the method asked, /redenciones pays an amount with points (1 point per 10 pesos, rounded up) when the PIN last sent
# matches and the points suffice, and lowers them. Members are enrolled with POST /stub/clientes
# {"tipoDocumento","documento","nombre","puntos"}; GET /stub/pin/<tipo>/<documento> plays the member's phone.
# Kept in memory. 127.0.0.1:8098 (or argument 1).
import json, math, random, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

VALOR_PUNTO = 10
CLIENTES, PINES, AUTORIZACIONES = {}, {}, [0]


class PuntosColombia(BaseHTTPRequestHandler):
    def responder(self, cuerpo, estado=200):
        datos = json.dumps(cuerpo).encode()
        self.send_response(estado)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def do_GET(self):
        partes = self.path.strip('/').split('/')
        if partes[:2] != ['stub', 'pin'] or len(partes) != 4:
            return self.responder({}, 404)
        self.responder(PINES.get((partes[2], partes[3]), {}))

    def do_POST(self):
        pedido = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))) or b'{}')
        ruta = self.path.strip('/')
        if ruta == 'stub/clientes':
            CLIENTES[(pedido['tipoDocumento'], pedido['documento'])] = pedido
            return self.responder(pedido)
        if ruta not in ('clientes', 'pin', 'redenciones'):
            return self.responder({}, 404)
        clave = (pedido.get('tipoDocumento'), pedido.get('numeroDocumento'))
        cliente = CLIENTES.get(clave)
        if cliente is None:
            return self.responder({'exitoso': False, 'mensaje': 'Cliente no registrado en Puntos Colombia'})
        if ruta == 'clientes':
            return self.responder({'exitoso': True, 'mensaje': '', 'nombreCliente': cliente['nombre']})
        if ruta == 'pin':
            PINES[clave] = {'pin': '%04d' % random.randrange(10000), 'metodo': pedido.get('metodo')}
            return self.responder({'exitoso': True, 'mensaje': 'PIN enviado por %s' % pedido.get('metodo')})
        puntos = math.ceil(float(pedido['valor']) / VALOR_PUNTO)
        if clave not in PINES or pedido.get('pin') != PINES[clave]['pin']:
            return self.responder({'exitoso': False, 'mensaje': 'PIN invalido'})
        if puntos > cliente['puntos']:
            return self.responder({'exitoso': False, 'mensaje': 'Puntos insuficientes'})
        cliente['puntos'] -= puntos
        del PINES[clave]
        AUTORIZACIONES[0] += 1
        self.responder({'exitoso': True, 'mensaje': 'Redencion exitosa: %d puntos, saldo %d' % (puntos, cliente['puntos']),
                        'autorizacion': 'PC%06d' % AUTORIZACIONES[0], 'puntosRedimidos': puntos})


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8098), PuntosColombia).serve_forever()
