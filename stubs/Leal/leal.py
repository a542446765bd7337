# Stand-in for Leal's loyalty APIs (api.puntosleal.com /api/... points, coins.leal.co /apiweb/api/... Leal Coins) as
# IOTWebClient.Leal.FidelizacionLealService calls them: JSON answers with an integer "code" (100 = ok). A login gives a
# bearer token that the other calls must carry; customers are found by their document among those enrolled with
# POST /stub/clientes {"cedula","fullname","puntos","coins"}; a redemption or a coins payment needs the OTP that the
# previous call generated (the customer's phone: GET /stub/otp/<uid>). Kept in memory. 127.0.0.1:8091 (or argument 1).
import json, random, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PREMIOS = [{'id_premio': 1, 'premio': 'Cafe', 'puntos': 100, 'precio': 3000},
           {'id_premio': 2, 'premio': 'Lavado', 'puntos': 500, 'precio': 15000}]
TOKENS, CLIENTES, OTP = {}, {}, {}


def comercio(email):
    return sum(email.encode()) % 900 + 100


class Leal(BaseHTTPRequestHandler):
    def responder(self, cuerpo):
        datos = json.dumps(cuerpo).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def error(self, mensaje, codigo=400):
        self.responder({'code': codigo, 'message': mensaje})

    def usuario(self):
        return TOKENS.get(self.headers.get('Authorization', '')[len('Bearer '):])

    def cliente(self, uid):
        return next((c for c in CLIENTES.values() if c['uid'] == uid), None)

    def do_GET(self):
        partes = self.path.split('?')[0].strip('/').split('/')
        if partes[:2] == ['stub', 'otp']:
            return self.responder({'code': 100, 'otp': OTP.get(partes[2], ('', None))[0]})
        email = self.usuario()
        if email is None:
            return self.error('Token invalido', 401)
        ruta = '/'.join(partes[1:3])
        if ruta == 'com_usuarios/me':
            self.responder({'code': 100, 'user': {'uid_cms': 'CMS-' + email, 'id_comercio': comercio(email), 'email': email}})
        elif ruta == 'usu_usuarios/buscar_usuario':
            c = CLIENTES.get(partes[4]) if partes[3] == str(comercio(email)) else None
            self.responder({'code': 100, 'data': [{'uid': c['uid'], 'fullname': c['fullname'], 'puntos': c['puntos']}] if c else []})
        elif ruta == 'com_premios/listar_premios_comercios':
            self.responder({'code': 100, 'data': PREMIOS})
        elif ruta == 'com_premios/consultar_premios_comercio':
            c = self.cliente(partes[4])
            self.responder({'code': 100, 'data': [p for p in PREMIOS if c and p['puntos'] <= c['puntos']]})
        elif ruta == 'com_sucursales/sucursales_comercio':
            self.responder({'code': 100, 'data': [{'id_sucursal': 1, 'id_comercio': int(partes[3]), 'nombre': 'Sucursal 1'}]})
        else:
            self.error('Ruta no encontrada', 404)

    def do_POST(self):
        pedido = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))) or b'{}')
        ruta = '/'.join(self.path.split('?')[0].strip('/').split('/')[-2:])
        if ruta == 'stub/clientes':
            pedido.setdefault('uid', 'U' + pedido['cedula'])
            CLIENTES[pedido['cedula']] = pedido
            return self.responder({'code': 100, 'data': pedido})
        if ruta in ('com_usuarios/login', 'usuarios/login_cajero'):
            if not pedido.get('email') or not pedido.get('password'):
                return self.error('Usuario o contrasena incorrectos')
            token = '%032x' % random.getrandbits(128)
            TOKENS[token] = pedido['email']
            return self.responder({'code': 100, 'token': token})
        if self.usuario() is None:
            return self.error('Token invalido', 401)
        c = self.cliente(pedido.get('id_usuario') or pedido.get('uid'))
        if c is None:
            return self.error('Usuario no encontrado')
        premio = next((p for p in PREMIOS if p['id_premio'] == pedido.get('id_premio')), None)
        if ruta == 'usu_historial_puntos/generarOTPRedencion':
            if premio is None or premio['puntos'] > c['puntos']:
                return self.error('Puntos insuficientes para el premio')
            OTP[c['uid']] = ('%06d' % random.randrange(10 ** 6), premio['id_premio'])
            self.responder({'code': 100, 'message': 'OTP enviado al usuario'})
        elif ruta == 'usu_historial_puntos/redimir_puntos':
            if premio is None or OTP.get(c['uid']) != (pedido.get('otp'), premio['id_premio']) or premio['puntos'] > c['puntos']:
                return self.error('OTP invalido')
            del OTP[c['uid']]
            c['puntos'] -= premio['puntos']
            self.responder({'code': 100, 'data': {'message': 'Premio %s redimido, saldo %d puntos' % (premio['premio'], c['puntos'])}})
        elif ruta == 'comercios/validar_saldo_leal_coins':
            self.responder({'code': 100, 'data': c['coins'] >= float(pedido['valor'])})
        elif ruta == 'comercios/generar_codigo_leal_coins':
            OTP[c['uid']] = ('%06d' % random.randrange(10 ** 6), float(pedido['valor']))
            self.responder({'code': 100, 'data': {'message': 'Codigo enviado correctamente'}})
        elif ruta == 'comercios/pagar_factura_leal_coins':
            if OTP.get(c['uid']) != (pedido.get('token'), float(pedido['valor'])) or c['coins'] < float(pedido['valor']):
                return self.error('Codigo invalido')
            del OTP[c['uid']]
            c['coins'] -= float(pedido['valor'])
            self.responder({'code': 100, 'data': {'message': 'Pago realizado, saldo %g coins' % c['coins']}})
        else:
            self.error('Ruta no encontrada', 404)


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8091), Leal).serve_forever()
