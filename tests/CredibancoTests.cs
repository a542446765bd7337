/*
 * Integration tests for card payments: each test seeds its own station through raw SQL and calls
 * the web service, the log business class or the terminal class. It makes the payment terminal
 * answer through an HTTP call to the local payment service, then reads back the stored rows with
 * scalar queries. A fuel payment runs in this order: seed, token, purchase registration, terminal
 * answer, response query, then the sale, log and web-operation inserts. The helpers share the
 * connection string from the app settings. Station numbers differ per test, so tests never touch
 * each other's rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using Entidades;
using IOTControl;
using IOTWebService;
using MySqlConnector;
using Xunit;

namespace Tests
{
    // Pagos con tarjeta: W19 pago Credibanco por TEF Cloud, W20 anulaciones y transacciones pendientes, W21 datafono Redeban
    // (SkyRedeban), L11 conciliacion Credibanco (LogTransaccionCredibancoBL), con el stand-in de TEF Cloud (127.0.0.1:8094).
    // Cada prueba usa su propia estacion 1500-1599, de usuario Credibanco CU{eds}.
    public class CredibancoTests
    {
        /// <summary>
        /// Opens a new connection for each call and returns the first column of the first row. For
        /// a batch of DELETE/INSERT statements it returns nothing useful, so callers ignore the
        /// result.
        /// </summary>
        static object Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                // One string may hold several statements separated by semicolons; the connector
                // sends them as a single batch.
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        // Estacion eds con datafono DAT{eds} (alias A{eds}), usuario Credibanco CU{eds} y ventas locales 77 y 78 del islero 3
        static void Estacion(int eds, bool credibanco = true)
        {
            // Child tables are cleared before Estacion so a rerun starts from an empty station.
            // Without the user row appended at the end, the token call answers "81;" instead of a
            // token.
            Sql($@"DELETE FROM PagoVenta WHERE IdEstacion = {eds}; DELETE FROM Venta WHERE IdEstacion = {eds};
                DELETE FROM UsuarioCredibanco WHERE IdEstacion = {eds}; DELETE FROM Datafono WHERE IdEstacion = {eds};
                DELETE FROM TransaccionesCredibanco WHERE IdEstacion = {eds}; DELETE FROM LogTransaccionesCredibanco WHERE IdEstacion = {eds};
                DELETE FROM OperacionWeb WHERE IdEstacion = {eds}; DELETE FROM Estacion WHERE IdEstacion = {eds};
                INSERT INTO Estacion (IdEstacion, NombreEstacion) VALUES ({eds}, 'EDS {eds}');
                INSERT INTO Venta (IdEstacion, IdVentaLocal, Dinero, IdIslero, IdTipoTransaccion) VALUES ({eds}, 77, 10000, 3, 'EFEC'), ({eds}, 78, 10000, 3, 'EFEC');
                INSERT INTO Datafono (IdDatafono, IdCorto, IdEstacion) VALUES ('DAT{eds}', 'A{eds}', {eds});" +
                (credibanco ? $"INSERT INTO UsuarioCredibanco (IdEstacion, Usuario, Clave, CodigoUnico) VALUES ({eds}, 'cb', 'k{eds}', 'CU{eds}');" : ""));
        }

        /// <summary>
        /// The two payments, 6000 by card and 4000 in cash, add up to the sale's 10000. W19 expects
        /// PagoVenta to hold exactly this split after insertarVentaCredibanco.
        /// </summary>
        static Venta Venta(int eds, int venta = 77) => new Venta
        {
            idVentaLocal = venta, idEstacion = eds, dinero = 10000, idIslero = 3,
            pagosVenta = new List<PagoVenta> { new PagoVenta { valor = 6000, idFormaPago = "CRBA", referenciaPago = "TEF" }, new PagoVenta { valor = 4000, idFormaPago = "EFE" } }
        };

        // Datos de compra del POS: valor 10000, IVA 1597, [5] venta, [6] islero 3
        static string Data(int venta = 77) => $"10000,1597,0,0,1,{venta},3";

        /// <summary>
        /// The same sale number goes into field [5] of the data string and into the Venta object,
        /// so both describe one sale. Overwrite defaults to "S".
        /// </summary>
        static string Compra(EllaLix ws, int eds, string id, string token, int venta = 77, string sobreescribir = "S") =>
            ws.DatosCompra(eds, id, Data(venta), token, sobreescribir, Venta(eds, venta));

        // El datafono contesta la transaccion que espera en TEF Cloud ("00" aprobada, otro codigo rechazada)
        static string Datafono(int eds, string idTransaccion, string codigo = "00") =>
            new WebClient().DownloadString($"http://127.0.0.1:8094/datafono?codigoUnico=CU{eds}&idTransaccion={idTransaccion}&codigo={codigo}&terminal=DAT{eds}");

        /// <summary>
        /// Yields "id:state" pairs in insertion order, where 0 means still open and 1 closed. With
        /// no rows GROUP_CONCAT returns NULL, which arrives as DBNull and becomes "" through
        /// Convert.ToString; W19_W20_EstacionSinCredibanco relies on that.
        /// </summary>
        static string Pendientes(int eds) =>
            Convert.ToString(Sql($"SELECT GROUP_CONCAT(CONCAT(IdTransaccion, ':', Estado) ORDER BY IdTransaccionCredibanco) FROM TransaccionesCredibanco WHERE IdEstacion = {eds}"));

        /// <summary>
        /// Full fuel payment: token, registration, empty poll, terminal approval, then the three
        /// inserts that store the payment, the log and the web operation.
        /// </summary>
        [Fact]
        public void W19_PagoConTarjetaPorTEFCloud()
        {
            Estacion(1501);
            EllaLix ws = PosContext.Servicio();
            // The answer is "token;expiry"; [0] is passed to every later call.
            string[] token = ws.SolicitarTokenCredibanco(1501).Split(';');
            Assert.True(DateTime.Parse(token[1]) > DateTime.Now);
            Assert.StartsWith("codigo:00,", Compra(ws, 1501, "5", token[0]));
            // Credentials are copied from the seeded user row as CodigoUnico;Usuario;Clave, giving
            // "CU1501;cb;k1501", and the row starts in state 0.
            Assert.Equal("CU1501;cb;k1501", Sql("SELECT Credenciales FROM TransaccionesCredibanco WHERE IdEstacion = 1501 AND Estado = 0 AND IdTransaccion = '5'"));
            // Before the terminal answers, polling returns code 04.
            Assert.StartsWith("codigo:04,", ws.SolicitarRepuestaCredibanco(1501, token[0], "5"));

            Datafono(1501, "5");
            string resp = ws.SolicitarRepuestaCredibanco(1501, token[0], "5");
            string[] r = resp.Split(',');
            // The approved answer has 18 comma fields; [3] is 10000 minus the IVA of 1597, which
            // is 8403.
            Assert.Equal(new[] { 18.ToString(), "codigo:00", "8403" }, new[] { r.Length.ToString(), r[0], r[3] });
            // r[5] is the receipt number; it goes back as its own argument.
            Assert.True(ws.insertarVentaCredibanco(Venta(1501), "5", r[5], resp));
            Assert.True(ws.insertarLogTransaccion(1501, "5", Data(), resp));
            Assert.True(ws.insertarOperacionWeb("5", resp, "1501", "77"));
            // Ordering by value puts the 6000 card payment before the 4000 cash payment.
            Assert.Equal("CRBA:6000.000,EFE:4000.000", Sql("SELECT GROUP_CONCAT(CONCAT(IdFormaPago, ':', Valor) ORDER BY Valor DESC) FROM PagoVenta WHERE IdEstacion = 1501 AND IdVentaLocal = 77"));
            // recibo [5], datafono [7], fecha [8] y hora [9] de la respuesta
            Assert.Equal($"77|COMBUSTIB|{r[5]}|DAT1501|{r[8]}{r[9].Substring(0, 4)}|APROBADA",
                Sql("SELECT CONCAT_WS('|', IdVenta, TipoVenta, NumRecibo, Datafono, DATE_FORMAT(Fecha, '%y%m%d%H%i'), Estado) FROM LogTransaccionesCredibanco WHERE IdEstacion = 1501"));
            // A fuel sale is recorded as operation RESCR with system CRBA for local sale 77.
            Assert.Equal("RESCR|CRBA|77", Sql("SELECT CONCAT_WS('|', IdTipoOperacionWeb, IdTipoSistema, IdVenta) FROM OperacionWeb WHERE IdEstacion = 1501"));
        }

        // Compra de tienda (transaccion >= 100); el registro en TEF Cloud se rechaza sin sobreescribir o con un token ajeno,
        // y entonces la estacion no guarda la transaccion pendiente
        [Fact]
        public void W19_CompraDeTiendaYRechazosDeTEFCloud()
        {
            // Ids of 100 or more are store purchases; W19_PagoConTarjetaPorTEFCloud uses id 5 and
            // gets COMBUSTIB instead of CANASTILLA.
            Estacion(1502);
            EllaLix ws = PosContext.Servicio();
            string token = ws.SolicitarTokenCredibanco(1502).Split(';')[0];
            var tienda = new VentaCanastilla { idVentaCanastilla = 78, idEstacion = 1502 };
            // The first registration of 150 with overwrite "S" succeeds; repeating it with "N" is
            // refused with 01.
            Assert.StartsWith("codigo:00,", ws.DatosCompraCanastilla(1502, "150", Data(78), token, "S", tienda));
            Assert.StartsWith("codigo:01,", ws.DatosCompraCanastilla(1502, "150", Data(78), token, "N", tienda));
            // A token not issued for the station gives 03, and data with no parseable value gives
            // 02.
            Assert.StartsWith("codigo:03,", Compra(ws, 1502, "6", "token-ajeno"));
            Assert.StartsWith("codigo:02,", ws.DatosCompra(1502, "7", "sin,valor", token, "S", Venta(1502)));
            // Only 150 is stored, still open, so none of the refused calls left a row.
            Assert.Equal("150:0", Pendientes(1502));
            // The store sale is saved as JSON and must deserialize back to sale 78.
            Assert.Equal(78, JsonService.DeserializeJSon<VentaCanastilla>(Convert.ToString(Sql("SELECT JsonVenta FROM TransaccionesCredibanco WHERE IdEstacion = 1502"))).idVentaCanastilla);

            // The terminal answer for 150 is logged directly as the response.
            Assert.True(ws.insertarLogTransaccion(1502, "150", Data(78), Datafono(1502, "150")));
            Assert.Equal("CANASTILLA", Sql("SELECT TipoVenta FROM LogTransaccionesCredibanco WHERE IdEstacion = 1502"));
        }

        // Estacion sin usuario Credibanco: token "81;fecha" (no configurado) y nada llega a TEF Cloud
        [Fact]
        public void W19_W20_EstacionSinCredibanco()
        {
            // No user row is seeded, so the service treats the station as unconfigured.
            Estacion(1503, credibanco: false);
            EllaLix ws = PosContext.Servicio();
            // Code 81 replaces the token; the expiry part still follows the semicolon.
            Assert.StartsWith("81;", ws.SolicitarTokenCredibanco(1503));
            // Every call returns an empty string or false, and no transaction row is written.
            Assert.Equal("", Compra(ws, 1503, "5", "tok"));
            Assert.Equal("", ws.SolicitarRepuestaCredibanco(1503, "tok", "5"));
            Assert.Equal("", ws.DatosAnulacion(1503, "10005", Data(), "tok", "S"));
            Assert.False(ws.BorrarTransaccionCredibanco(1503, "5", "tok"));
            Assert.Equal("", Pendientes(1503));
        }

        /// <summary>
        /// Each lambda leaves one argument at 0, "" or null, such as station 0, an empty id or a
        /// null overwrite flag. The return type is object so that both bool and string methods fit
        /// one dictionary.
        /// </summary>
        static readonly Dictionary<string, Func<EllaLix, object>> Llamadas = new Dictionary<string, Func<EllaLix, object>>
        {
            ["SolicitarTokenCredibanco"] = ws => ws.SolicitarTokenCredibanco(0),
            ["DatosCompra"] = ws => ws.DatosCompra(1504, "5", Data(), "tok", "S", null),
            ["DatosCompraCanastilla"] = ws => ws.DatosCompraCanastilla(1504, "150", Data(), "tok", "", new VentaCanastilla()),
            ["DatosAnulacion"] = ws => ws.DatosAnulacion(1504, "10005", Data(), "tok", null),
            ["BorrarTransaccionCredibanco"] = ws => ws.BorrarTransaccionCredibanco(1504, "", "tok"),
            ["SolicitarRepuestaCredibanco"] = ws => ws.SolicitarRepuestaCredibanco(0, "tok", "5"),
            ["insertarVentaCredibanco"] = ws => ws.insertarVentaCredibanco(Venta(1504), "5", "", "resp"),
            ["insertarOperacionWeb"] = ws => ws.insertarOperacionWeb("5", "resp", "1504", null),
            ["insertarLogTransaccion"] = ws => ws.insertarLogTransaccion(1504, "5", Data(), ""),
            ["transaccionesPendientesCredibanco"] = ws => ws.transaccionesPendientesCredibanco(0, 1504),
            ["traerTransaccionesPendientesCredibanco"] = ws => ws.traerTransaccionesPendientesCredibanco(3, 0),
            ["acabarTransaccionesPendientes"] = ws => ws.acabarTransaccionesPendientes(0, 1504),
        };

        // Cada metodo rechaza el parametro que falta
        [Theory]
        [InlineData("SolicitarTokenCredibanco")]
        [InlineData("DatosCompra")]
        [InlineData("DatosCompraCanastilla")]
        [InlineData("DatosAnulacion")]
        [InlineData("BorrarTransaccionCredibanco")]
        [InlineData("SolicitarRepuestaCredibanco")]
        [InlineData("insertarVentaCredibanco")]
        [InlineData("insertarOperacionWeb")]
        [InlineData("insertarLogTransaccion")]
        [InlineData("transaccionesPendientesCredibanco")]
        [InlineData("traerTransaccionesPendientesCredibanco")]
        [InlineData("acabarTransaccionesPendientes")]
        public void W19_W20_ParametroFaltante_Unauthorized(string metodo)
        {
            // A fresh service is built per case, and the SOAP fault message must be exactly
            // "Unauthorized".
            Assert.Equal("Unauthorized", Assert.Throws<SoapException>(() => Llamadas[metodo](PosContext.Servicio())).Message);
        }

        [Fact]
        public void W20_AnulacionYTransaccionesPendientesDelIslero()
        {
            // Station 1505 holds purchases 7 and 8 on sales 77 and 78, both by islero 3 from field
            // [6] of Data.
            Estacion(1505);
            EllaLix ws = PosContext.Servicio();
            string token = ws.SolicitarTokenCredibanco(1505).Split(';')[0];
            Compra(ws, 1505, "7", token);
            Compra(ws, 1505, "8", token, 78);
            // Pending checks are per islero: 3 has two open purchases, 4 has none.
            Assert.True(ws.transaccionesPendientesCredibanco(3, 1505));
            Assert.False(ws.transaccionesPendientesCredibanco(4, 1505));
            Assert.Equal(new[] { "7", "8" }, ws.traerTransaccionesPendientesCredibanco(3, 1505));

            // anulacion de la compra 8 aprobada: [5] = su recibo; un recibo sin compra aprobada se rechaza
            string recibo = Datafono(1505, "8").Split(',')[5];
            // An annulment id is 10000 plus the purchase id, here 10008 for purchase 8; L11 gets
            // 10009 and 10011 the same way.
            Assert.StartsWith("codigo:00,", ws.DatosAnulacion(1505, "10008", $"10000,1597,0,0,1,{recibo},3", token, "S"));
            // Receipt 1 belongs to no approved purchase, so the annulment is refused with 05.
            Assert.StartsWith("codigo:05,", ws.DatosAnulacion(1505, "10009", "10000,1597,0,0,1,1,3", token, "S"));
            // Deleting works once; the second call finds nothing and returns false.
            Assert.True(ws.BorrarTransaccionCredibanco(1505, "10008", token));
            Assert.False(ws.BorrarTransaccionCredibanco(1505, "10008", token));

            // al cerrar, las pendientes del islero quedan cerradas en la estacion y borradas en TEF Cloud
            Assert.True(ws.acabarTransaccionesPendientes(3, 1505));
            Assert.Equal("7:1,8:1", Pendientes(1505));
            Assert.Empty(ws.traerTransaccionesPendientesCredibanco(3, 1505));
            Assert.StartsWith("codigo:05,", ws.SolicitarRepuestaCredibanco(1505, token, "7"));
        }

        [Fact]
        public void L11_ConsultaYAnulacionDeUnPago()
        {
            // One purchase on sale 77 is approved and logged, so exactly one log entry exists for
            // the station.
            Estacion(1506);
            EllaLix ws = PosContext.Servicio();
            string token = ws.SolicitarTokenCredibanco(1506).Split(';')[0];
            Compra(ws, 1506, "9", token);
            ws.insertarLogTransaccion(1506, "9", Data(), Datafono(1506, "9"));
            var bl = new LogTransaccionCredibancoBL();
            LogTransaccionCredibancoModelGV pago = Assert.Single(bl.traerTransacciones(1506));
            // The log shows the net value 8403, cashier 3 and the terminal's short alias A1506,
            // not DAT1506.
            Assert.Equal("8403|3|A1506|77|APROBADA|False", string.Join("|", pago.ValorNeto, pago.IdCajero, pago.Datafono, pago.IdVenta, pago.Estado, pago.Anulada));

            // la anulacion (transaccion 10009) queda en proceso hasta que el datafono la aprueba
            Assert.StartsWith("codigo:00,", bl.anularLogTransacciones(1506, pago.IdLogTransaccion.ToString()));
            Assert.Equal("9:0,10009:0", Pendientes(1506));
            Assert.Equal("CU1506;cb;k1506|" + Data(), Sql("SELECT CONCAT(Credenciales, '|', DataCreacion) FROM TransaccionesCredibanco WHERE IdTransaccion = '10009' AND IdEstacion = 1506"));
            // The log entry stays PROCESO until the terminal approves 10009, then becomes ANULADA.
            Assert.Equal("PROCESO", bl.traerTransacciones(1506).Single().Estado);
            Datafono(1506, "10009");
            Assert.Equal("ANULADA", bl.traerTransacciones(1506).Single().Estado);
            // ya anulada en TEF Cloud: no se puede anular otra vez
            Assert.StartsWith("codigo:05,", bl.anularLogTransacciones(1506, pago.IdLogTransaccion.ToString()));
        }

        /// <summary>
        /// traerTransacPendientes returns the open rows of every station. The row filter keeps one
        /// station so synchronizing does not touch other tests' stations, and ToTable copies the
        /// filtered rows into a new table.
        /// </summary>
        static DataTable PendientesDe(int eds) => new DataView(new LogTransaccionCredibancoBL().traerTransacPendientes(), "IdEstacion = " + eds, "", DataViewRowState.CurrentRows).ToTable();

        // El sincronizador registra los pagos aprobados (con los pagos de la venta guardada, de combustible o de tienda), cierra
        // el rechazado sin pago, deja el que espera, y con la anulacion aprobada quita el pago con tarjeta y marca el pago ANULADA
        [Fact]
        public void L11_SincronizarTransaccionesPendientes()
        {
            Estacion(1507);
            // Estacion does not clear store payments, so the sale id 1507150 used below is cleaned
            // here.
            Sql("DELETE FROM PagoVentaCanastilla WHERE IdVentaCanastilla = 1507150");
            EllaLix ws = PosContext.Servicio();
            string token = ws.SolicitarTokenCredibanco(1507).Split(';')[0];
            // Purchases 11, 12 and 13 point at sales 77, 78 and 79. 11 is approved, 12 is rejected
            // with 51, 13 gets no answer, and store purchase 150 is approved.
            Compra(ws, 1507, "11", token);
            Compra(ws, 1507, "12", token, 78);
            Compra(ws, 1507, "13", token, 79);
            var tienda = new VentaCanastilla { idVentaCanastilla = 1507150, idEstacion = 1507, pagoVentaCanastilla = new List<PagoVentaCanastilla> { new PagoVentaCanastilla { Valor = 10000, IdFormaPago = "CRBA", Referencia = "TEF" } } };
            ws.DatosCompraCanastilla(1507, "150", Data(1507150), token, "S", tienda);
            Datafono(1507, "11");
            Datafono(1507, "12", "51");
            Datafono(1507, "150");
            var bl = new LogTransaccionCredibancoBL();
            Assert.True(bl.sincronizarTransaccionesPendientes(PendientesDe(1507)));

            // After one sync the answered transactions are closed and 13 stays open. Only approved
            // 11 and 150 get payments and log entries, while RESCR operations exist for 77, 78 and
            // the store sale.
            Assert.Equal("11:1,12:1,13:0,150:1", Pendientes(1507));
            // Sale 78 was rejected, so only sale 77 has the 6000 and 4000 payments taken from the
            // sent Venta.
            Assert.Equal("77:CRBA:6000.000,77:EFE:4000.000", Sql("SELECT GROUP_CONCAT(CONCAT(IdVentaLocal, ':', IdFormaPago, ':', Valor) ORDER BY Valor DESC) FROM PagoVenta WHERE IdEstacion = 1507"));
            Assert.Equal("CRBA:10000.00", Sql("SELECT GROUP_CONCAT(CONCAT(IdFormaPago, ':', Valor)) FROM PagoVentaCanastilla WHERE IdVentaCanastilla = 1507150"));
            Assert.Equal("11:77,150:1507150", Sql("SELECT GROUP_CONCAT(CONCAT(IdTransaccion, ':', IdVenta) ORDER BY IdLogTransaccion) FROM LogTransaccionesCredibanco WHERE IdEstacion = 1507"));
            Assert.Equal("RESCR:77,RESCR:78,RESCR:1507150", Sql("SELECT GROUP_CONCAT(CONCAT(IdTipoOperacionWeb, ':', IdVenta) ORDER BY IdVenta) FROM OperacionWeb WHERE IdEstacion = 1507"));

            string idLog = Convert.ToString(Sql("SELECT IdLogTransaccion FROM LogTransaccionesCredibanco WHERE IdEstacion = 1507 AND IdTransaccion = '11'"));
            // The annulment of 11 becomes 10011, and the next sync applies it once the terminal
            // approves.
            bl.anularLogTransacciones(1507, idLog);
            Datafono(1507, "10011");
            Assert.True(bl.sincronizarTransaccionesPendientes(PendientesDe(1507)));
            // The card payment is removed and the cash payment of 4000 remains.
            Assert.Equal("EFE", Sql("SELECT GROUP_CONCAT(IdFormaPago) FROM PagoVenta WHERE IdEstacion = 1507"));
            Assert.Equal("ANULADA", Sql($"SELECT Estado FROM LogTransaccionesCredibanco WHERE IdLogTransaccion = {idLog}"));
            Assert.Equal("11:1,12:1,13:0,150:1,10011:1", Pendientes(1507));
            // The annulment adds one NULCR operation for sale 77.
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM OperacionWeb WHERE IdEstacion = 1507 AND IdTipoOperacionWeb = 'NULCR' AND IdVenta = 77"));
        }

        // Estacion eds de codigo Redeban RB{eds}: ventas de contado en las posiciones 1 (25000, islero 3) y 2 (18000), credito en la 3
        static SkyRedeban Redeban(int eds)
        {
            // PagoRedBancaria has no station column, so its rows are found through Venta. Sales 1
            // and 2 are cash, at positions 1 and 2; sale 3 is credit and is never offered to the
            // terminal.
            Sql($@"DELETE p FROM PagoRedBancaria p JOIN Venta v USING (IdVenta) WHERE v.IdEstacion = {eds};
                DELETE FROM PagoVenta WHERE IdEstacion = {eds}; DELETE FROM Venta WHERE IdEstacion = {eds}; DELETE FROM Estacion WHERE IdEstacion = {eds};
                INSERT INTO Estacion (IdEstacion, NombreEstacion, CodigoRedeban) VALUES ({eds}, 'EDS {eds}', 'RB{eds}');
                INSERT INTO Venta (IdEstacion, IdVentaLocal, NumeroPosicionLocal, Dinero, IdIslero, IdTipoTransaccion, FechaFinal)
                  VALUES ({eds}, 1, 1, 25000, 3, 'EFEC', NOW()), ({eds}, 2, 2, 18000, 4, 'EFEC', NOW()), ({eds}, 3, 3, 9000, 4, 'CRED', NOW());");
            // The instance takes no station; it finds the sale from the "code,position" string
            // passed to each call.
            return new SkyRedeban();
        }

        [Fact]
        public void W21_DatafonoRedebanPideLaVentaYEntregaLaRespuesta()
        {
            SkyRedeban sky = Redeban(1508);
            // Operation "1" asks for the sale at position 1 of the station with code RB1508.
            string[] d = sky.SolicitaDatos("1", "RB1508,1").Split(',');
            // d[1] and d[8] both carry the 25000 amount and d[6] carries islero 3; d[4] must be
            // the sale's global IdVenta.
            Assert.Equal("1|25000.000|3|25000.000", string.Join("|", d[0], d[1], d[6], d[8]));
            Assert.Equal(Sql("SELECT IdVenta FROM Venta WHERE IdEstacion = 1508 AND IdVentaLocal = 1").ToString(), d[4]);
            // The answer "00,123456,TDEB" gives the code, the approval number and the payment form
            // that end up in PagoVenta, and the sale becomes APRO.
            Assert.Equal("00", sky.EntregaRespuesta("RB1508,1", "00,123456,TDEB"));
            Assert.Equal("TDEB:25000.000:123456|APRO", Sql("SELECT CONCAT(p.IdFormaPago, ':', p.Valor, ':', p.IdAprobacion, '|', v.IdEstadoTransaccionPago) FROM PagoVenta p JOIN Venta v USING (IdVenta) WHERE p.IdEstacion = 1508"));
            // pagada: ya no se ofrece ni acepta otra respuesta; la anulacion (operacion 2) la encuentra aprobada
            Assert.StartsWith("99,Error: No hay venta pendiente", sky.SolicitaDatos("1", "RB1508,1"));
            Assert.StartsWith("99,Error: No hay venta pendiente", sky.EntregaRespuesta("RB1508,1", "00,123457,TDEB"));
            // Operation "2" looks up the same position for annulment and reports the payment as
            // already approved.
            Assert.EndsWith("ya fue aprobada previamente", sky.SolicitaDatos("2", "RB1508,1"));

            // rechazada: queda RECH y se vuelve a ofrecer
            Assert.Equal("00", sky.EntregaRespuesta("RB1508,2", "51,0,TDEB"));
            Assert.StartsWith("1,18000.000,", sky.SolicitaDatos("1", "RB1508,2"));
            Assert.Equal("RB1508,2;51,0,TDEB", Sql("SELECT Trama FROM LogDatafono WHERE Trama LIKE 'RB1508,2;%' ORDER BY IdLogDatafono DESC LIMIT 1"));
        }

        [Theory]
        [InlineData("RB1509,3", "99,Error: La venta ")]          // venta a credito: no es de contado
        [InlineData("RB1509,9", "99,Error: No hay venta pendiente en la posicion 9")]
        [InlineData("RB1509", "99,Error: ")]                    // sin posicion
        public void W21_SolicitudSinVentaParaElDatafono(string datosDispensador, string respuesta)
        {
            // Each case seeds station 1509 again and expects a "99,Error" answer: credit sale,
            // empty position 9, or no position at all.
            Assert.StartsWith(respuesta, Redeban(1509).SolicitaDatos("1", datosDispensador));
        }
    }
}
