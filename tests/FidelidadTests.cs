/*
 * Integration tests for the loyalty web methods of the POS service and for two data-access
 * classes. They run against the MySQL database named by the "conn" app setting and against HTTP
 * stubs on local ports. Each test first calls Estacion to wipe and rebuild the rows of its own
 * station number, then drives the service obtained from PosContext.Servicio. Outcomes are checked
 * by reading PagoVenta, AutorizacionOnLine and OperacionWeb back as concatenated strings built by
 * Pagos and Operaciones. Stubs are seeded through POSTs and read back through GETs, for example to
 * fetch the one-time code or PIN that the service caused them to issue.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net;
using System.Web.Services.Protocols;
using Entidades;
using IOTControl;
using IOTWebService;
using MySqlConnector;
using TelleVo;
using Xunit;

namespace Tests
{
    // Fidelizacion: W22 LifeMiles (Satelite), W23 Puntos Colombia (PIN y redencion), W24 Campeon, W25-W28 Leal (puntos, redencion guiada,
    // validacion, Leal Coins), W29 FSSL; FidelidadPuntosColombiaDA y CentralizadorQuadatorDA. Stand-ins stubs/Leal (8091),
    // stubs/Satelite (8092), stubs/Campeon (8093), stubs/PuntosColombia (8098). Cada prueba usa su propia estacion 1600-1699.
    public class FidelidadTests
    {
        /// <summary>
        /// These URLs are written into the FIDTE module parameters by Estacion, so the service
        /// sends its sale and voucher calls to the stub on port 8092.
        /// </summary>
        const string Venta1 = "http://127.0.0.1:8092/venta/v1.0/venta", Voucher = "http://127.0.0.1:8092/validacionvoucher/v1.0/validacionvoucher";

        /// <summary>
        /// Opens a fresh connection per call and returns the first column of the first row of the
        /// first result set. DELETE and INSERT statements produce no result set, which lets
        /// Estacion batch many statements ahead of its final SELECT.
        /// </summary>
        static object Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        /// <summary>
        /// With no body this is a GET; with a body UploadString sends a POST. WebClient throws
        /// WebException on an error status, so a stub that rejects the seed fails the test at this
        /// line.
        /// </summary>
        static string Stub(int puerto, string ruta, string json = null)
        {
            using (var w = new WebClient())
                return json == null ? w.DownloadString($"http://127.0.0.1:{puerto}{ruta}") : w.UploadString($"http://127.0.0.1:{puerto}{ruta}", json);
        }

        /// <summary>
        /// Returns the text between the fifth and sixth double quote of the stub's response, so it
        /// depends on the field order of that JSON.
        /// </summary>
        static string Otp(string uid) => Stub(8091, "/stub/otp/" + uid).Split('"')[5];
        /// <summary>
        /// Encrypts values the way the POS sends them to the service: documents, PINs, voucher
        /// codes and the LifeMiles PIN all pass through here before each web method call.
        /// </summary>
        static string Pos(string texto) => new RijndaelSKY().Encriptar(texto);
        static string Satelite(string texto) => new IOTWebClient.Satelite.Rijndael().EncriptarIdCliente(texto);

        // Estacion eds (propietario eds, sistema SATE de codigo eds si sate) con los modulos dados, producto eds (codigo SATE 17)
        // en el grado que devuelve y ventas 1 (12000, programacion terminal 1) y 2 (90000, programacion 2).
        static int Estacion(int eds, bool sate, params string[] modulos)
        {
            // Module parameters keyed by module code, each a ";;"-separated list of key::value
            // pairs stored in ParametrosConfig. Only these codes can be passed as modules; any
            // other code throws KeyNotFoundException below. PNCOL is stored with empty parameters.
            var config = new Dictionary<string, string>
            {
                ["FIDTE"] = $"UsuarioSateliteMiles::u;;ClaveSateliteMiles::c;;UrlSateliteMiles::{Venta1};;UrlSateliteVoucher::{Voucher};;ValorMillaLifeMiles::100",
                ["LEALP"] = $"Usuario::cajero{eds};;Contrasena::x;;sucursal::3", ["LEALC"] = $"Usuario::caja{eds};;Contrasena::y",
                ["FIDCA"] = $"Usuario::u{eds};;Contrasena::c", ["PNCOL"] = ""
            };
            // One INSERT per requested module is appended to the batch. With no modules the string
            // stays empty and the station has no EstacionModuloSKY rows, which is how 1613, 1614,
            // 1615 and 1616 are built.
            string insertar = "";
            foreach (string m in modulos) insertar += $"INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig) VALUES ({eds}, '{m}', '{config[m]}');";
            // Deletes run children before parents (payments and sales before the station, grades
            // before tanks, the station before its owner), so a rerun starts clean. Product and
            // owner ids reuse the station number. CodigoEDSSistema2 is always set to eds; only
            // IdTipoSistema2 depends on sate. The grade is created from the tank just inserted,
            // and the final SELECT returns that IdGrado.
            return Convert.ToInt32(Sql($@"
                DELETE FROM PagoVenta WHERE IdEstacion = {eds}; DELETE FROM Venta WHERE IdEstacion = {eds};
                DELETE FROM AutorizacionOnLine WHERE IdEstacion = {eds}; DELETE FROM OperacionWeb WHERE IdEstacion = {eds};
                DELETE FROM ProgramacionVenta WHERE IdEstacion = {eds}; DELETE FROM EstacionModuloSKY WHERE IdEstacion = {eds};
                DELETE g FROM Grado g JOIN Tanque t USING (IdTanque) WHERE t.IdEstacion = {eds}; DELETE FROM Tanque WHERE IdEstacion = {eds};
                DELETE FROM ProductoTipoSistema WHERE IdProducto = {eds}; DELETE FROM Producto WHERE IdProducto = {eds};
                DELETE FROM HistoricoReportesPuntosColombia WHERE IdEstacion = {eds}; DELETE FROM Estacion WHERE IdEstacion = {eds};
                DELETE FROM PropietarioEDS WHERE IdPropietarioEDS = {eds};
                INSERT INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario) VALUES ({eds}, 'P{eds}');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS, IdTipoSistema2, CodigoEDSSistema2, Ambiente)
                  VALUES ({eds}, 'EDS {eds}', {eds}, {(sate ? "'SATE'" : "NULL")}, {eds}, 'PRUEBAS');
                INSERT INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES ({eds}, 'Corriente', 'F{eds}');
                INSERT INTO ProductoTipoSistema (IdProducto, IdTipoSistema, CodigoProductoSistema) VALUES ({eds}, 'SATE', '17');
                INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES ({eds}, 1, {eds});
                INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque) SELECT 0, 1, t.IdTanque FROM Tanque t WHERE t.IdEstacion = {eds};
                INSERT INTO Venta (IdEstacion, IdVentaLocal, Dinero, Volumen, Precio, IdTipoTransaccion, FechaFinal, IdProgramacionTerminal,
                  NumeroTerminalLocal) VALUES ({eds}, 1, 12000, 1.2, 10000, 'EFEC', NOW(), 1, 1), ({eds}, 2, 90000, 9, 10000, 'EFEC', NOW(), 2, 1);
                {insertar}
                SELECT g.IdGrado FROM Grado g JOIN Tanque t USING (IdTanque) WHERE t.IdEstacion = {eds};"));
        }

        /// <summary>
        /// Builds the sale object the service receives, looking up IdVenta and IdGrado from the
        /// rows Estacion inserted, so Estacion must run first. Volume is derived at the fixed price
        /// 10000, e.g. dinero 12000 gives volumen 1.2. The amount passed may differ from the stored
        /// one: the voucher claim sends 9000 for local sale 2, stored as 90000.
        /// </summary>
        static Venta Venta(int eds, int local, decimal dinero, params PagoVenta[] pagos) => new Venta
        {
            idVenta = Convert.ToInt32(Sql($"SELECT IdVenta FROM Venta WHERE IdEstacion = {eds} AND IdVentaLocal = {local}")),
            idVentaLocal = local, idEstacion = eds, dinero = dinero, volumen = dinero / 10000, precio = 10000, fechaFinal = DateTime.Now,
            idGrado = Convert.ToInt32(Sql($"SELECT g.IdGrado FROM Grado g JOIN Tanque t USING (IdTanque) WHERE t.IdEstacion = {eds}")),
            pagosVenta = new List<PagoVenta>(pagos)
        };

        /// <summary>
        /// referenciaPago is null unless given; voucher and LEALP payments pass the voucher code or
        /// the client uid here.
        /// </summary>
        static PagoVenta Pago(string forma, decimal valor, string referencia = null) => new PagoVenta { idFormaPago = forma, valor = valor, referenciaPago = referencia };

        /// <summary>
        /// Renders the sale's PagoVenta rows in insertion order as form:rounded value, with "*"
        /// when Redencion is set, comma-joined; e.g. a redeemed 12000 payment in form 31 gives
        /// "31:12000*". With no rows GROUP_CONCAT yields NULL, and Convert.ToString of DBNull gives
        /// "", which the test for 1616 relies on.
        /// </summary>
        static string Pagos(int eds, int local) =>
            Convert.ToString(Sql($"SELECT GROUP_CONCAT(CONCAT(IdFormaPago, ':', ROUND(Valor), IF(Redencion, '*', '')) ORDER BY IdPagoVenta) FROM PagoVenta WHERE IdEstacion = {eds} AND IdVentaLocal = {local}"));

        /// <summary>
        /// Same idea for the OperacionWeb log: operation type and response text per row, in
        /// insertion order, joined with "|"; "" when nothing was logged.
        /// </summary>
        static string Operaciones(int eds) =>
            Convert.ToString(Sql($"SELECT GROUP_CONCAT(CONCAT(IdTipoOperacionWeb, ':', Respuesta) ORDER BY IdOperacionWeb SEPARATOR '|') FROM OperacionWeb WHERE IdEstacion = {eds}"));

        // Socio LifeMiles de documento doc, PIN 4321 y 500 millas (el stand-in los guarda cifrados como los envia el cliente)
        static void Socio(string doc) =>
            Stub(8092, "/stub/socios", $"{{\"documento\":\"{Satelite(doc)}\",\"pin\":\"{Satelite("4321")}\",\"nombre\":\"Socio {doc}\",\"millas\":500}}");

        [Fact]
        public void W22_LifeMiles_ValidaRedimeYReclamaVoucher()
        {
            // SATE station with FIDTE; the socio has PIN 4321 and 500 miles, and voucher V1601 is
            // worth 10000 on the stub.
            Estacion(1601, true, "FIDTE");
            Socio("1601001");
            Stub(8092, "/stub/vouchers", "{\"codigo\":\"V1601\",\"monto\":10000}");
            EllaLix ws = PosContext.Servicio();

            // The document goes through Pos because the service expects it encrypted as the POS
            // sends it.
            RespuestaValidarClienteFidelidadQuadator cliente = ws.ValidarClienteFidelizacion(1601, "CC", Pos("1601001"));
            Assert.True(cliente.Confirm, cliente.mensajePer);
            Assert.Equal("Socio 1601001", cliente.nombreCliente);

            // 12000 at ValorMillaLifeMiles 100 needs 120 miles, within the socio's 500, so the
            // redemption is accepted.
            RespuestaRedimirQuadator redencion = ws.RedimirVentaLifeMiles(Venta(1601, 1, 12000, Pago("31", 12000)), "CC", Pos("1601001"), Pos("4321"));
            Assert.True(redencion.Confirm, redencion.mensajePer);
            // No payment was inserted for this sale beforehand, so the service wrote this row
            // itself and flagged it as a redemption.
            Assert.Equal("31:12000*", Pagos(1601, 1));
            // The authorization stores the document in plain text, not in its encrypted form.
            Assert.Equal("31:SATE:1601001:12000", Convert.ToString(Sql("SELECT CONCAT(IdFormaPago, ':', IdTipoSistema, ':', IdentificadorWeb, ':', ROUND(Dinero)) FROM AutorizacionOnLine WHERE IdEstacion = 1601")));

            // A validation for 8000 against the 10000 voucher is accepted.
            Assert.True(ws.ValidarVoucherLM(1601, Pos("V1601"), 8000).Confirm);
            // Links programming terminal 2, the one used by sale 2, to the socio's identification
            // under SATE before the claim.
            Sql("INSERT INTO ProgramacionVenta (IdEstacion, IdProgramacionTerminal, NumeroTerminalLocal, IdTipoIdentificacionFidelidad, IdentificacionFidelidad, IdTipoSistemaFidelidad) VALUES (1601, 2, 1, 'CC', '1601001', 'SATE')");
            // Sale 2 is sent as 9000, split into 8000 from the voucher and 1000 in cash.
            RespuestaRedimirQuadator reclamo = ws.ReclamarVoucher(Venta(1601, 2, 9000, Pago("VOULM", 8000, "V1601"), Pago("EFE", 1000)));
            Assert.True(reclamo.Confirm, reclamo.mensajePer);
            Assert.Equal("VOULM:8000,EFE:1000", Pagos(1601, 2));
            // The log holds, in order, the redemption answer (the socio name), the voucher
            // validation and the claim.
            Assert.Equal("REDLM:Socio 1601001|VOUCH:Voucher Valido.|VOUCH:Reclamar Valido.", Operaciones(1601));
            // Ya reclamado: ni se valida ni se reclama otra vez
            Assert.Equal("Voucher ya reclamado", ws.ValidarVoucherLM(1601, Pos("V1601"), 8000).mensajePer);
            // A second claim of the same voucher is refused as well.
            Assert.False(ws.ReclamarVoucher(Venta(1601, 2, 9000, Pago("VOULM", 8000, "V1601"), Pago("EFE", 1000))).Confirm);
        }

        // Validacion LifeMiles: estacion sin sistema SATE, sin modulo FIDTE, socio desconocido
        [Theory]
        [InlineData(1602, false, "FIDTE", "1602001", "La estación no tiene fidelización quadator")]
        [InlineData(1603, true, "LEALP", "1603001", "Estacion no configurada")]
        [InlineData(1604, true, "FIDTE", "1604999", "Cliente no registrado en LifeMiles")]
        public void W22_ValidarCliente_Rechazos(int eds, bool sate, string modulo, string doc, string mensaje)
        {
            // The cases are: a station without the SATE system, a SATE station whose only module
            // is LEALP, and document 1604999 while the registered socio is 1604001.
            Estacion(eds, sate, modulo);
            Socio($"{eds}001");
            RespuestaValidarClienteFidelidadQuadator r = PosContext.Servicio().ValidarClienteFidelizacion(eds, "CC", Pos(doc));
            Assert.False(r.Confirm);
            // errorComunicacion stays false, so each refusal is an answer from the service, not a
            // transport failure.
            Assert.False(r.errorComunicacion);
            Assert.Equal(mensaje, r.mensajePer);
        }

        // Redencion rechazada (PIN errado, millas insuficientes: 90000 / 100 = 900 > 500): los pagos no cambian, queda el log
        [Theory]
        [InlineData(1605, 1, 12000, "9999", "PIN invalido")]
        [InlineData(1606, 2, 90000, "4321", "Millas insuficientes")]
        public void W22_Redencion_Rechazada(int eds, int local, int dinero, string pin, string mensaje)
        {
            Estacion(eds, true, "FIDTE");
            Socio($"{eds}001");
            // A cash payment for the full amount is inserted first, so the test can show that a
            // refused redemption leaves it unchanged.
            Sql($"INSERT INTO PagoVenta (IdVentaLocal, IdEstacion, IdFormaPago, Valor) VALUES ({local}, {eds}, 'EFE', {dinero})");
            // Case 1605 sends 12000 with a wrong PIN; case 1606 sends 90000, which needs 900
            // miles.
            RespuestaRedimirQuadator r = PosContext.Servicio().RedimirVentaLifeMiles(Venta(eds, local, dinero, Pago("31", dinero)), "CC", Pos($"{eds}001"), Pos(pin));
            Assert.False(r.Confirm);
            Assert.Equal(mensaje, r.mensajePer);
            Assert.Equal($"EFE:{dinero}", Pagos(eds, local));
            Assert.Equal("REDLM:" + mensaje, Operaciones(eds));
        }

        // Socio Puntos Colombia CC doc con 2000 puntos (stubs/PuntosColombia: 1 punto por 10 pesos) y el ultimo PIN que le llego
        static void SocioPuntosColombia(string doc) =>
            Stub(8098, "/stub/clientes", $"{{\"tipoDocumento\":\"CC\",\"documento\":\"{doc}\",\"nombre\":\"Socio {doc}\",\"puntos\":2000}}");
        /// <summary>
        /// Returns the text between the third and fourth double quote of the stub's response.
        /// </summary>
        static string PinPuntosColombia(string doc) => Stub(8098, "/stub/pin/CC/" + doc).Split('"')[3];

        // Redencion: puntos insuficientes (90000 / 10 > 2000) y PIN errado no cambian los pagos; con el PIN enviado se paga en PNCOL
        [Fact]
        public void W23_PuntosColombia_ValidaPinYRedime()
        {
            // Station without SATE, with only PNCOL; both sales start paid in cash.
            Estacion(1610, false, "PNCOL");
            SocioPuntosColombia("1610001");
            Sql("INSERT INTO PagoVenta (IdVentaLocal, IdEstacion, IdFormaPago, Valor) VALUES (1, 1610, 'EFE', 12000), (2, 1610, 'EFE', 90000)");
            EllaLix ws = PosContext.Servicio();

            RespuestaValidarClientePuntosColombia cliente = ws.ValidarClienteFidelizacionPuntosColombia(1610, "CC", "1610001");
            Assert.True(cliente.Confirm, cliente.mensajePer);
            Assert.Equal("Socio 1610001", cliente.nombreCliente);
            // The PIN is requested by SMS, then read back from what the stub recorded.
            Assert.True(ws.SolicitarPIN("CC", "1610001", "SMS"));
            string pin = PinPuntosColombia("1610001");

            // 90000 at 1 point per 10 pesos needs 9000 points against 2000.
            Assert.Equal("Puntos insuficientes", ws.RedimirVentaPuntosColombia(Venta(1610, 2, 90000, Pago("PNCOL", 90000)), "CC", "1610001", pin).mensajePer);
            // Prefixing "1" guarantees a PIN different from the one issued.
            Assert.Equal("PIN invalido", ws.RedimirVentaPuntosColombia(Venta(1610, 1, 12000, Pago("PNCOL", 12000)), "CC", "1610001", "1" + pin).mensajePer);
            Assert.Equal("EFE:12000", Pagos(1610, 1));
            Assert.Equal("EFE:90000", Pagos(1610, 2));

            // 12000 needs 1200 points, the PuntosRedimidos value checked in the authorization row
            // whose number starts with PC.
            RespuestaRedimirPuntosColombia redencion = ws.RedimirVentaPuntosColombia(Venta(1610, 1, 12000, Pago("PNCOL", 12000)), "CC", "1610001", pin);
            Assert.True(redencion.Confirm, redencion.mensajePer);
            Assert.Equal("PNCOL:12000*", Pagos(1610, 1));
            Assert.Equal("PNCOL:1610001:12000:1200", Convert.ToString(Sql("SELECT CONCAT(IdTipoSistema, ':', IdentificadorWeb, ':', ROUND(Dinero), ':', PuntosRedimidos) FROM AutorizacionOnLine WHERE IdEstacion = 1610 AND IdFormaPago = 'PNCOL' AND NumeroAutorizacionOnLine LIKE 'PC%'")));
            // Both refusals are logged before the successful redemption's message.
            Assert.Equal("REDPC:Puntos insuficientes|REDPC:PIN invalido|REDPC:" + redencion.mensajePer, Operaciones(1610));
        }

        // Documento desconocido: rechazo del servicio, no error de comunicacion; estacion sin modulo PNCOL: no llega al servicio
        [Fact]
        public void W23_PuntosColombia_ClienteDesconocidoYEstacionSinModulo()
        {
            // 1611 has PNCOL but the document is unknown; 1616 has no modules but a registered
            // client.
            Estacion(1611, false, "PNCOL");
            Estacion(1616, false);
            SocioPuntosColombia("1616001");
            EllaLix ws = PosContext.Servicio();

            RespuestaValidarClientePuntosColombia desconocido = ws.ValidarClienteFidelizacionPuntosColombia(1611, "CC", "1611999");
            Assert.False(desconocido.Confirm);
            Assert.False(desconocido.errorComunicacion);
            Assert.Equal("Cliente no registrado en Puntos Colombia", desconocido.mensajePer);
            // A PIN request for an unknown document returns false.
            Assert.False(ws.SolicitarPIN("CC", "1611999", "SMS"));

            Assert.Equal("La estación no tiene fidelización Puntos Colombia", ws.ValidarClienteFidelizacionPuntosColombia(1616, "CC", "1616001").mensajePer);
            // SolicitarPIN takes no station, so it succeeds for a registered client even though
            // 1616 lacks the module.
            Assert.True(ws.SolicitarPIN("CC", "1616001", "EMAIL"));
            // The refusal happens before anything is written: no payment rows and no log entries
            // for 1616.
            RespuestaRedimirPuntosColombia sinModulo = ws.RedimirVentaPuntosColombia(Venta(1616, 1, 12000, Pago("PNCOL", 12000)), "CC", "1616001", PinPuntosColombia("1616001"));
            Assert.Equal("La estación no tiene fidelización Puntos Colombia", sinModulo.mensajePer);
            Assert.Equal("", Pagos(1616, 1) + Operaciones(1616));
        }

        // FidelidadPuntosColombiaDA: estaciones con el modulo PNCOL, datos del reporte del dia (acumulaciones/redenciones), historico
        [Fact]
        public void PuntosColombiaDA_EstacionesReporteEHistorico()
        {
            // 1612 has PNCOL and 1613 has no modules, so the station list must include only the
            // first.
            Estacion(1612, false, "PNCOL");
            Estacion(1613, false);
            // Programming 1 accumulates 12 points for identification 77 and programming 2 redeems
            // for 78; they match sales 1 and 2 from Estacion, dated NOW().
            Sql(@"INSERT INTO ProgramacionVenta (IdEstacion, IdProgramacionTerminal, NumeroTerminalLocal, IdentificacionFidelidad, IdTipoSistemaFidelidad, Acumula, Redime, PointsEarned)
                  VALUES (1612, 1, 1, '77', 'PNCOL', 1, 0, 12), (1612, 2, 1, '78', 'PNCOL', 0, 1, NULL)");
            var da = new FidelidadPuntosColombiaDA();
            DataTable estaciones = da.TraerEstacionesHabilitadasModuloPuntosColombia().Tables[0];
            Assert.Contains(estaciones.Select(), f => Convert.ToInt32(f["IdEstacion"]) == 1612);
            Assert.DoesNotContain(estaciones.Select(), f => Convert.ToInt32(f["IdEstacion"]) == 1613);
            DataRow acumulacion = new FidelidadPuntosColombiaDA().TraerDatosReportePuntosColombia(1612, "ACUMULACION", DateTime.Now).Tables[0].Rows[0];
            Assert.Equal("77:1:12", $"{acumulacion["IdentificacionFidelidad"]}:{acumulacion["Recibo"]}:{acumulacion["PointsEarned"]}");
            Assert.Equal("78", new FidelidadPuntosColombiaDA().TraerDatosReportePuntosColombia(1612, "REDENCION", DateTime.Now).Tables[0].Rows[0]["IdentificacionFidelidad"]);
            // Asking for the previous day returns no rows, since the sales were dated now.
            Assert.Empty(new FidelidadPuntosColombiaDA().TraerDatosReportePuntosColombia(1612, "ACUMULACION", DateTime.Now.AddDays(-1)).Tables[0].Rows);
            // The first insert returns a positive value; repeating the same arguments returns 0.
            Assert.True(new FidelidadPuntosColombiaDA().InsertarHistoricoReportesPuntosColombia(2026, 12, 1, 1612, "ACUMULACION", 1, "R1") > 0);
            Assert.Equal(0, new FidelidadPuntosColombiaDA().InsertarHistoricoReportesPuntosColombia(2026, 12, 1, 1612, "ACUMULACION", 1, "R1"));
        }

        // CentralizadorQuadatorDA: codigos SATE de las estaciones; autorizacion faltante en Quadator vuelve a quedar sin sincronizar
        [Fact]
        public void CentralizadorQuadatorDA_CodigosYFaltantes()
        {
            // 1614 is a SATE station with code 1614; 1615 has no SATE system and must be absent.
            Estacion(1614, true);
            Estacion(1615, false);
            DataTable codigos = new CentralizadorQuadatorDA().TraerCodigosEDSQuadator().Tables[0];
            Assert.Contains(codigos.Select(), f => Convert.ToInt32(f["IdEstacion"]) == 1614 && Convert.ToInt32(f["CodigoEDSQuadator"]) == 1614);
            Assert.DoesNotContain(codigos.Select(), f => Convert.ToInt32(f["IdEstacion"]) == 1615);
            // An authorization already marked as synced.
            Sql("INSERT INTO AutorizacionOnLine (IdEstacion, IdTipoSistema, NumeroAutorizacionOnLine, Sincronizado) VALUES (1614, 'SATE', 'Q1614', 1)");
            // Returns 1 for the one row reset; Sincronizado is then back to 0, and an unknown
            // number returns 0.
            Assert.Equal(1, new CentralizadorQuadatorDA().ActualizarAutorizacionesFaltantesQuadator("Q1614"));
            Assert.Equal(0, Convert.ToInt32(Sql("SELECT Sincronizado FROM AutorizacionOnLine WHERE NumeroAutorizacionOnLine = 'Q1614'")));
            Assert.Equal(0, new CentralizadorQuadatorDA().ActualizarAutorizacionesFaltantesQuadator("Q0000"));
        }

        // Campeon: cliente registrado, tarjeta desconocida, estacion sin modulo FIDCA
        [Theory]
        [InlineData(1620, "FIDCA", "1620555", true, "Cliente encontrado")]
        [InlineData(1621, "FIDCA", "1621999", false, "Tarjeta no registrada")]
        [InlineData(1622, "LEALP", "1622555", false, "Estacion no configurada")]
        public void W24_Campeon_ValidarCliente(int eds, string modulo, string tarjeta, bool confirma, string mensaje)
        {
            // The stub registers card eds555. The cases are: 1620 with that card, 1621 with
            // another card, and 1622 with only LEALP.
            Estacion(eds, false, modulo);
            Stub(8093, "/stub/clientes", $"{{\"tarjeta\":\"{eds}555\",\"nombre\":\"Rosa\",\"apellido\":\"Diaz\",\"puntos\":240}}");
            RespuestaValidarClienteCampeon r = PosContext.Servicio().ValidarClienteFidelizacionCampeon(eds, "CC", tarjeta);
            Assert.Equal(confirma, r.Confirm);
            Assert.Equal(mensaje, r.mensajePer);
            // Name, points and barcode are only filled on success; the barcode is the card number.
            if (confirma) Assert.Equal("Rosa Diaz:240:1620555", $"{r.nombreCliente}:{r.puntosDisponibles}:{r.codigoBarras}");
        }

        // Cliente Leal de cedula eds01 con 600 puntos y 20000 coins
        static void ClienteLeal(int eds) =>
            Stub(8091, "/stub/clientes", $"{{\"cedula\":\"{eds}01\",\"fullname\":\"Ana {eds}\",\"puntos\":600,\"coins\":20000}}");

        // W25: las llamadas paso a paso (FidelidadLealBL, como las web methods de out Object que la capa SOAP no puede serializar)
        [Fact]
        public void W25_PuntosLeal_PasoAPaso()
        {
            // The same dynamic r is reused as the out value of every call. The sucursal comes from
            // sucursal::3 in the LEALP parameters, and the token obtained here is passed to every
            // later call.
            Estacion(1630, false, "LEALP");
            ClienteLeal(1630);
            var bl = new FidelidadLealBL();
            Assert.True(bl.loginPuntosLeal(1630, out dynamic r, out int sucursal));
            string token = r.token;
            Assert.Equal(3, sucursal);
            Assert.True(bl.infoUsuariosMePuntosLeal(token, out r));
            int comercio = r.user.id_comercio;
            string cajero = r.user.uid_cms;
            Assert.True(bl.infoSucursalPuntosLeal(comercio, token, out r));
            // Cedula 163001 is the "{eds}01" client seeded for 1630; its uid identifies the client
            // in the prize and OTP calls.
            Assert.True(bl.infoUsuarioClientePuntosLeal(comercio, "163001", "CO", token, out r));
            string uid = r.data[0].uid;
            Assert.True(bl.consultaPremiosPuntosLeal(comercio, uid, token, out r));
            Assert.Equal(2, r.data.Length);
            Assert.True(bl.generarOTPPuntosLeal(comercio, 3, cajero, uid, 2, token, out r));
            Assert.False(bl.redimirPuntosPuntosLeal(comercio, 3, cajero, uid, 2, "x", token, out r));
            // The one-time code issued for prize 2 is read from the stub. The client had 600
            // points and is left with 100, so prize 2 costs 500.
            Assert.True(bl.redimirPuntosPuntosLeal(comercio, 3, cajero, uid, 2, Otp(uid), token, out r));
            Assert.Equal("Premio Lavado redimido, saldo 100 puntos", r.data.message);
            // Sin modulo LEALP no hay login; un token desconocido se rechaza
            Assert.False(bl.loginPuntosLeal(1631, out r, out sucursal));
            Assert.Null(r);
            Assert.False(bl.infoUsuariosMePuntosLeal("otro", out r));
            Assert.Equal(401, r.code);
        }

        [Fact]
        public void W26_RedencionGuiada_TresPasos()
        {
            // Builds a station with LEALP and a client with 600 points.
            Estacion(1632, false, "LEALP");
            ClienteLeal(1632);
            EllaLix ws = PosContext.Servicio();
            // Returns the prizes as display strings plus an opaque data string that is carried
            // into the next two steps.
            Assert.True(ws.iniciarRedencionPuntosPuntosLeal(1632, "163201", out string[] premios, out string data, out string error), error);
            Assert.Equal(2, premios.Length);
            Assert.StartsWith("Nombre: Cafe", premios[0]);
            // Selecting prize 2 appends ";2" to the data.
            Assert.True(ws.continuarRedencionPremioSeleccionado(1632, "2", data, out error, out string despues), error);
            Assert.Equal(data + ";2", despues);
            Venta venta = Venta(1632, 1, 20000, Pago("LEALP", 15000, "U163201"), Pago("EFE", 5000));
            // With a wrong OTP no payment rows are written at all; on success the service writes
            // both payments of the sale.
            Assert.False(ws.terminarRedencionConOTP(1632, "000000x", despues, venta, out error));
            Assert.Equal("OTP invalido", error);
            Assert.Equal("", Pagos(1632, 1));
            Assert.True(ws.terminarRedencionConOTP(1632, Otp("U163201"), despues, venta, out error), error);
            Assert.Equal("LEALP:15000,EFE:5000", Pagos(1632, 1));
            Assert.Equal("LEALP:Premio Lavado redimido, saldo 100 puntos", Operaciones(1632));
            // Con 100 puntos ya no alcanza para el Lavado
            Assert.False(ws.continuarRedencionPremioSeleccionado(1632, "2", data, out error, out despues));
            Assert.Equal("Puntos insuficientes para el premio", error);
        }

        // W27 por sus dos web methods: cliente encontrado y cedula desconocida
        [Theory]
        [InlineData(true, "163401", true, "Usuario validado correctamente", 100, "Ana 1634")]
        [InlineData(false, "163499", false, "Error obteniendo la información del usuario", 503, "")]
        public void W27_ValidarClienteLeal(bool primera, string cedula, bool valido, string mensaje, int codigo, string nombre)
        {
            // Cedula 163401 is the seeded client; 163499 does not exist.
            Estacion(1634, false, "LEALP");
            ClienteLeal(1634);
            EllaLix ws = PosContext.Servicio();
            string error, data;
            int cod;
            // Both web methods must produce the same four results; comparing one joined string
            // shows every field on a mismatch.
            bool r = primera ? ws.ValidarClienteFidelizacionLeal(1634, cedula, out error, out cod, out data) : ws.ValidarClienteLeal(1634, cedula, out error, out cod, out data);
            Assert.Equal($"{valido}:{mensaje}:{codigo}:{nombre}", $"{r}:{error}:{cod}:{data}");
        }

        [Fact]
        public void W28_LealCoins_CodigoYPago()
        {
            // Needs both LEALP and LEALC; the client has 20000 coins.
            Estacion(1636, false, "LEALP", "LEALC");
            ClienteLeal(1636);
            EllaLix ws = PosContext.Servicio();
            // 50000 exceeds the 20000 coins.
            Assert.False(ws.iniciarRedencionLealCoins(1636, "163601", 50000, out string data, out string error)); // saldo insuficiente
            Assert.True(ws.iniciarRedencionLealCoins(1636, "163601", 8000, out data, out error), error);
            // The data carries the client uid and the amount as its first fields.
            Assert.StartsWith("U163601;8000;", data);
            Venta venta = Venta(1636, 1, 12000, Pago("LEALC", 8000), Pago("EFE", 4000));
            Assert.False(ws.redimirVentaLealCoins(1636, "x", data, venta, out error));
            Assert.Equal("Codigo invalido", error);
            Assert.True(ws.redimirVentaLealCoins(1636, Otp("U163601"), data, venta, out error), error);
            Assert.Equal("LEALC:8000,EFE:4000", Pagos(1636, 1));
            // 20000 coins minus the 8000 paid leaves the 12000 reported.
            Assert.Equal("LEALC:Pago realizado, saldo 12000 coins", Operaciones(1636));
        }

        // Guardas de las web methods (datos vacios, token vencido) y W29, que no tiene que hacer definido
        [Fact]
        public void Guardas_Y_FSSL()
        {
            // Station 0, a zero amount, a null sale and a zero coin amount are each rejected with
            // SoapException.
            EllaLix ws = PosContext.Servicio();
            Assert.Throws<SoapException>(() => ws.ValidarClienteFidelizacion(0, "CC", "1"));
            Assert.Throws<SoapException>(() => ws.ValidarVoucherLM(1601, "x", 0));
            Assert.Throws<SoapException>(() => ws.terminarRedencionConOTP(1632, "1", "d", null, out string e));
            Assert.Throws<SoapException>(() => ws.iniciarRedencionLealCoins(1636, "1", 0, out string d, out string e));
            // A client whose hora is six hours in the past makes the call fail with the message
            // "unauthorized".
            Assert.Equal("unauthorized", Assert.Throws<SoapException>(() => PosContext.Servicio(hora: DateTime.UtcNow.AddHours(-6)).loginPuntosLeal(1630, out object o)).Message);
            // A null payload raises SoapException, while any other payload raises
            // NotSupportedException.
            Assert.Throws<SoapException>(() => ws.EnvioVentaFSSL(null));
            Assert.Throws<NotSupportedException>(() => ws.EnvioVentaFSSL("cifrado"));
        }
    }
}
