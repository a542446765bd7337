# Stand-in for Satelite's LifeMiles loyalty REST API (Quadator) as IOTWebClient.Satelite.FidelidadService calls it:
# PUT /venta/v1.0/venta validates a member, POST /venta/v1.0/venta accumulates (1 mile per 1000), redeems miles (the PIN
# must match) or claims vouchers, POST /validacionvoucher/v1.0/validacionvoucher checks a voucher. Members are found by
# their (encrypted, opaque) document among those enrolled with POST /stub/socios {"documento","pin","nombre","millas"};
# vouchers are issued with POST /stub/vouchers {"codigo","monto"}. Kept in memory. 127.0.0.1:8092 (or argument 1).
import json, sys, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

SOCIOS, VOUCHERS = {}, {}


class Satelite(BaseHTTPRequestHandler):
    def responder(self, cuerpo):
        datos = json.dumps(cuerpo, ensure_ascii=False).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def pedido(self):
        texto = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode()
        return json.loads(texto or '{}')

    def do_PUT(self):
        socio = SOCIOS.get(self.pedido()['validaCliente']['tipoDocumento']['valNumeroIdentificacion'])
        self.responder({'result': {'validaClienteRes': {'confirm': socio is not None, 'nombreCliente': socio['nombre'] if socio else '',
                                                        'mensajePer': '' if socio else 'Cliente no registrado en LifeMiles'}}})

    def do_POST(self):
        pedido, fecha = self.pedido(), time.strftime('%Y-%m-%d %H:%M:%S')
        if self.path == '/stub/socios':
            SOCIOS[pedido['documento']] = pedido
            return self.responder(pedido)
        if self.path == '/stub/vouchers':
            VOUCHERS[pedido['codigo']] = dict(pedido, estado='A')
            return self.responder(VOUCHERS[pedido['codigo']])
        if self.path.startswith('/validacionvoucher'):
            v = VOUCHERS.get(pedido['codVoucher'])
            mensaje = ('Voucher no existe' if v is None else 'Voucher ya reclamado' if v['estado'] != 'A'
                       else 'Monto supera el valor del voucher' if float(pedido['monto']) > v['monto'] else 'Voucher Valido.')
            return self.responder({'result': {'mensajePer': mensaje, 'estado': v['estado'] if v else '', 'monto': str(v['monto'] if v else 0),
                                              'contextoRespuestaTipo': {'codEstadoTx': 0 if v else 1, 'fechaTx': fecha}}})
        venta = pedido['acumulaRedimeCliente']
        socio = SOCIOS.get(venta['tipoDocumento']['valNumeroIdentificacion'])
        tipo, medios = venta['tipoTransaccion'], venta['mediosPago']
        if socio is None:
            desc = 'Cliente no registrado en LifeMiles'
        elif tipo == 'Redencion':
            millas = sum(m.get('millasRedimidas', 0) for m in medios if m['codigoMedioPago'] == 31)
            desc = ('PIN invalido' if venta['tipoDocumento']['pin'] != socio['pin'] else
                    'Millas insuficientes' if millas > socio['millas'] else 'Transacción Exitosa')
            if desc == 'Transacción Exitosa':
                socio['millas'] -= millas
        elif tipo == 'Reclamacion':
            usados = [(VOUCHERS.get(m['codigoVoucher']), m['monto']) for m in medios if m['codigoMedioPago'] == 32]
            validos = usados and all(v and v['estado'] == 'A' and monto <= v['monto'] for v, monto in usados)
            desc = 'Reclamar Valido.' if validos else 'Voucher no valido'
            for v, monto in usados if validos else []:
                v['estado'] = 'R'
        else:
            socio['millas'] += int(venta['montoTotal'] // 1000)
            desc = 'Transacción Exitosa'
        self.responder({'result': {'acumulaRedimeClienteRes': {'descResponse': desc, 'idResponse': '1' if socio else '0',
                                                               'nombreCliente': socio['nombre'] if socio else ''},
                                   'contextoRespuestaTipo': {'codEstadoTx': '00', 'fechaTx': fecha}}})


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8092), Satelite).serve_forever()
