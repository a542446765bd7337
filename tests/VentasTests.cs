/*
 * Integration tests of the EllaLix sales web methods against the MySQL database named by the
 * "conn" setting. Each test first rebuilds its own station with Estacion, so tests do not share
 * rows and can be rerun. It then gets a service with a fresh POS AuthHeader from
 * PosContext.Servicio, calls web methods, and checks stored rows directly through Sql. Shifts,
 * sales and consignments all use the fixed Turno start, which is the key the summary and totals
 * methods look them up by.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using Encripcion.Encrypter;
using Entidades;
using IOTWebService;
using MySqlConnector;
using Xunit;

namespace Tests
{
    // Ventas: W1 islero y turno, W2 resumen y cierre del turno, W5 venta de combustible, W6 programacion, W7 consulta,
    // W8 datos y resolucion de la factura, W9 pago MercadoPago QR, W12 corte. Cada prueba usa su propia estacion 1300-1399.
    public class VentasTests
    {
        /// <summary>
        /// Shift start shared by every shift, sale and consignment in the tests; a sale's times are
        /// offset from it by its receipt number.
        /// </summary>
        static readonly DateTime Turno = new DateTime(2026, 3, 2, 6, 0, 0);

        /// <summary>
        /// Opens a new connection for each call and returns the first column of the first row of
        /// the first result set. Statements without a result set, such as DELETE and INSERT, are
        /// skipped, so a multi-statement batch returns its final SELECT. COUNT(*) comes back as
        /// long, which is why the asserts compare with 2L and 1L.
        /// </summary>
        static object Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        // Estacion eds: dispensador V{eds} con posiciones 1 y 2 (un grado cada una, producto de familia G{eds}),
        // islero {eds}1 con clave 1234 cifrada como la guarda IsleroBL. Devuelve el IdIslero.
        static int Estacion(int eds)
        {
            // Deletes dependent rows before the rows they point to, ending with the station, then
            // inserts a fresh station. INSERT IGNORE keeps a rerun from failing on the product
            // family, which is never deleted. The Grado insert crosses both positions with the
            // single tank, giving one grade per position. LAST_INSERT_ID returns the key of the
            // Islero row because it is the last insert.
            return Convert.ToInt32(Sql($@"
                DELETE FROM PagoVenta WHERE IdEstacion = {eds}; DELETE FROM ConsignacionTurno WHERE IdEstacion = {eds};
                DELETE f FROM Factura f JOIN ResolucionFacturacion r USING (IdResolucionFacturacion) WHERE r.IdEstacion = {eds};
                DELETE FROM ResolucionFacturacion WHERE IdEstacion = {eds}; DELETE FROM Venta WHERE IdEstacion = {eds};
                DELETE FROM ProgramacionVenta WHERE IdEstacion = {eds}; DELETE FROM Corte WHERE IdEstacion = {eds};
                DELETE FROM OrdenMercadoPago WHERE IdEstacion = {eds}; DELETE FROM EstacionModuloSKY WHERE IdEstacion = {eds};
                DELETE tp FROM TurnoPosicion tp JOIN Turno t USING (IdTurno) WHERE t.IdEstacion = {eds};
                DELETE FROM Turno WHERE IdEstacion = {eds}; DELETE FROM Islero WHERE IdEstacion = {eds};
                DELETE g FROM Grado g JOIN Tanque t USING (IdTanque) WHERE t.IdEstacion = {eds};
                DELETE FROM Posicion WHERE IdDispensador = 'V{eds}'; DELETE FROM Dispensador WHERE IdDispensador = 'V{eds}';
                DELETE FROM Isla WHERE IdEstacion = {eds}; DELETE FROM Tanque WHERE IdEstacion = {eds};
                DELETE FROM Producto WHERE IdProducto = {eds}; DELETE FROM Estacion WHERE IdEstacion = {eds};
                INSERT INTO Estacion (IdEstacion, NombreEstacion) VALUES ({eds}, 'EDS {eds}');
                INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES ({eds}, 1);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal) SELECT 'V{eds}', i.IdIsla, 1 FROM Isla i WHERE i.IdEstacion = {eds};
                INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES ('V{eds}', 1), ('V{eds}', 2);
                INSERT IGNORE INTO FamiliaProducto (IdFamiliaProducto, Nombre) VALUES ('G{eds}', 'Corriente');
                INSERT INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES ({eds}, 'Corriente', 'G{eds}');
                INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES ({eds}, 1, {eds});
                INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio)
                  SELECT p.IdPosicion, 1, t.IdTanque, 1 FROM Posicion p, Tanque t WHERE p.IdDispensador = 'V{eds}' AND t.IdEstacion = {eds};
                INSERT INTO Islero (IdEstacion, Cedula, Nombres, Clave) VALUES ({eds}, '{eds}1', 'Ana', '{new EncriptionHelper().Encrypt("1234")}');
                SELECT LAST_INSERT_ID();"));
        }

        // Orden del stand-in de MercadoPago: PUT la crea, GET la consulta; devuelve el codigo HTTP
        static int Http(string metodo, string url)
        {
            // PUT sends a JSON body with total_amount 20000 to create the order. An HTTP error
            // status comes back as its code rather than as an exception, but a WebException with
            // no response still propagates.
            var peticion = (HttpWebRequest)WebRequest.Create(url);
            peticion.Method = metodo;
            if (metodo == "PUT")
                using (var cuerpo = new System.IO.StreamWriter(peticion.GetRequestStream())) cuerpo.Write("{\"total_amount\":20000}");
            try { using (var r = (HttpWebResponse)peticion.GetResponse()) return (int)r.StatusCode; }
            catch (WebException e) when (e.Response is HttpWebResponse r) { return (int)r.StatusCode; }
        }

        /// <summary>
        /// Gives the station's position ids joined by ';' in id order, for example "id1;id2".
        /// </summary>
        static string Posiciones(int eds) => Convert.ToString(Sql($"SELECT GROUP_CONCAT(IdPosicion ORDER BY IdPosicion SEPARATOR ';') FROM Posicion WHERE IdDispensador = 'V{eds}'"));

        /// <summary>
        /// Opens a shift for the islero on all of the station's positions, starting at Turno.
        /// </summary>
        static int AbrirTurno(EllaLix ws, int eds, int islero) =>
            ws.insertarTurno(new Turno { idIslero = islero, idEstacion = eds, fechaApertura = Turno, abierto = true }, Posiciones(eds), 1);

        // Venta del islero en la posicion: lecturas de totalizador desde totIni, pagada con los pagos dados (forma, valor)
        static Venta Venta(int eds, int islero, int recibo, int posicion, decimal volumen, decimal totIni, params object[] pagos)
        {
            // Tracing Venta(1302, islero, 2, 1, 3, 102, ...): volume 3, money 3 × 10000 = 30000,
            // totalizer 102 to 105, from 20 to 22 minutes after the shift start.
            var venta = new Venta
            {
                idVentaLocal = recibo, idEstacion = eds, idDispensador = "V" + eds, numeroPosicionLocal = posicion, numeroGradoLocal = 1,
                fechaInicial = Turno.AddMinutes(recibo * 10), fechaFinal = Turno.AddMinutes(recibo * 10 + 2), volumen = volumen,
                precio = 10000, dinero = volumen * 10000, volumenInicial = totIni, volumenFinal = totIni + volumen,
                idIslero = islero, fechaInicioTurno = Turno, fechaInicioTurnoCerrada = Turno, pagosVenta = new List<PagoVenta>()
            };
            // pagos is read in pairs of payment type and amount; an odd count throws
            // IndexOutOfRangeException on the missing amount.
            for (int i = 0; i < pagos.Length; i += 2)
                venta.pagosVenta.Add(new PagoVenta { idFormaPago = (string)pagos[i], valor = Convert.ToDecimal(pagos[i + 1]) });
            return venta;
        }

        [Fact]
        public void W1_AutenticarIsleroYAbrirTurno()
        {
            int islero = Estacion(1300);
            EllaLix ws = PosContext.Servicio();
            RespuestaAutenticaIslero r = ws.autenticarIslero(new MensajeAutenticaIslero { cedulaIslero = "13001", claveIsero = "1234", idEstacion = 1300 });
            Assert.True(r.autenticado);
            Assert.Equal(islero, r.idIslero);
            // The same cedula with a wrong key must not authenticate.
            Assert.False(ws.autenticarIslero(new MensajeAutenticaIslero { cedulaIslero = "13001", claveIsero = "4321", idEstacion = 1300 }).autenticado);

            int turno = AbrirTurno(ws, 1300, islero);
            Assert.True(turno > 0);
            // Opening the same shift a second time returns the existing id instead of a new one.
            Assert.Equal(turno, AbrirTurno(ws, 1300, islero));
            // One TurnoPosicion row for each of the station's two positions.
            Assert.Equal(2L, Sql($"SELECT COUNT(*) FROM TurnoPosicion WHERE IdTurno = {turno}"));
            // Both positions are on the station's only island, local number 1.
            Assert.Equal(1, ws.traerIslasTurnoAbierto(1300, Posiciones(1300)).Single().numeroLocal);
            // islero de otra estacion: el turno no se guarda
            Assert.Equal(0, ws.insertarTurno(new Turno { idIslero = islero, idEstacion = 1301, fechaApertura = Turno, abierto = true }, "1", 1));
        }

        [Fact]
        public void W2_ResumenTotalesYConsignacionDelTurno()
        {
            int islero = Estacion(1302);
            EllaLix ws = PosContext.Servicio();
            int turno = AbrirTurno(ws, 1302, islero);
            ws.insertarVenta(Venta(1302, islero, 1, 1, 2, 100, "EFEC", 20000), 1, 1);
            ws.insertarVenta(Venta(1302, islero, 2, 1, 3, 102, "EFEC", 5000, "TDEB", 25000), 2, 1);
            ws.insertarVenta(Venta(1302, islero, 3, 2, 1, 50, "TDEB", 10000), 3, 1);
            Assert.True(ws.insertarConsignacion(new ConsignacionTurno { billetes = 50000, monedas = 500, idIslero = islero, fechaInicioTurno = Turno, fechaConsignacion = Turno.AddHours(2) }) > 0);

            DataSet resumen = ws.traerResumenTurno(islero, Turno, 1302);
            Assert.Equal(3, resumen.Tables[0].Rows.Count);
            // Per payment type: EFEC 20000 + 5000 = 25000, TDEB 25000 + 10000 = 35000.
            Assert.Equal(new[] { 25000m, 35000m }, new[] { "EFEC", "TDEB" }.Select(f => Convert.ToDecimal(resumen.Tables[1].Compute("Sum(valor)", $"idFormaPago = '{f}'"))));
            // The consignment total is 50000 in bills plus 500 in coins, 50500.
            Assert.Equal(50500m, Convert.ToDecimal(resumen.Tables[2].Rows[0]["billetes"]) + Convert.ToDecimal(resumen.Tables[2].Rows[0]["monedas"]));
            // Volume is 2 + 3 + 1 = 6 across the three sales.
            Assert.Equal(6m, Convert.ToDecimal(resumen.Tables[3].Rows[0]["Volumen"]));

            List<TotalesTurnoModel> totales = ws.TraerTotalesTurno(turno);
            Assert.Equal(new[] { 1, 2 }, totales.Select(t => t.Posicion));
            // Position 1 runs from the first sale's start reading of 100 to the second sale's end
            // of 102 + 3 = 105, a difference of 5.
            Assert.Equal(new[] { 100m, 105m, 5m }, new[] { totales[0].TotalesIniVolumen, totales[0].TotalesFinVolumen, totales[0].DiferenciaTotalesVolumen });

            DataTable ultimas = ws.traerUltimasVentasPorPosicion(1302, Turno, islero);
            // The latest sale at each position: receipt 2 at position 1 and receipt 3 at position
            // 2.
            Assert.Equal(new[] { 2, 3 }, ultimas.Rows.Cast<DataRow>().Select(f => Convert.ToInt32(f["IdVentaLocal"])));
        }

        [Fact]
        public void W5_InsertarVentaConPagosYVentaDeTercero()
        {
            int islero = Estacion(1304);
            EllaLix ws = PosContext.Servicio();
            // insertarVenta returns the local receipt number of the stored sale.
            Assert.Equal(7, ws.insertarVenta(Venta(1304, islero, 7, 1, 2, 100, "EFEC", 5000, "TDEB", 15000), 1, 1));
            // reenviada con otros pagos: la misma venta, los pagos reemplazados
            Assert.Equal(7, ws.insertarVenta(Venta(1304, islero, 7, 1, 2, 100, "TCRE", 20000), 1, 1));
            // Resending receipt 7 leaves only the TCRE payment; the amount reads back with three
            // decimals.
            Assert.Equal("TCRE 20000.000", Sql("SELECT GROUP_CONCAT(CONCAT(IdFormaPago, ' ', Valor)) FROM PagoVenta WHERE IdEstacion = 1304"));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM Venta WHERE IdEstacion = 1304"));
            // dispensador que no existe: no se guarda
            Venta ajena = Venta(1304, islero, 8, 1, 1, 0);
            ajena.idDispensador = "NOEXISTE";
            // A dispenser id with no row makes insertarVenta return 0 and store nothing.
            Assert.Equal(0, ws.insertarVenta(ajena, 2, 1));

            // The third-party sale names the dispenser id in direccionMAC and has no receipt
            // number of its own.
            Assert.True(ws.insertarVentaTercero(new IOTMensajes.MensajeVenta
            {
                direccionMAC = "V1304", posicion = 2, manguera = 1, cantidad = 4, valor = 40000, precio = 10000,
                cantidadInicial = 10, cantidadFinal = 14, fechaIniVenta = Turno, fechaFinVenta = Turno.AddMinutes(3)
            }));
            // The test expects receipt 8, one past 7, the only receipt stored for the station.
            Assert.Equal("8 4.000 40000.000", Sql("SELECT CONCAT(IdVentaLocal, ' ', Volumen, ' ', Dinero) FROM Venta WHERE IdEstacion = 1304 AND NumeroPosicionLocal = 2"));
        }

        [Fact]
        public void W6_ProgramacionEInformacionAdicionalDeLaVenta()
        {
            int islero = Estacion(1306);
            EllaLix ws = PosContext.Servicio();
            Assert.True(ws.insertarProgramacionVenta(new ProgramacionVenta
            {
                FechaProgramacion = Turno, IdEstacion = 1306, IdProgramacionTerminal = 9, NumeroTerminalLocal = 1, IdTipoProgramacion = "D",
                ValorProgramado = 20000, Placa = "ABC123", IdTipoTransaccion = "CRED", IdentificadorWeb = "TAG9", IdIslero = islero,
                FechaInicioTurno = Turno, FechaInicioTurnoCerrada = Turno, fechaExpiraFidelidad = Turno
            }));
            // The second argument 9 matches IdProgramacionTerminal above; the test expects the
            // schedule's CRED type and TAG9 identifier to be copied onto the sale.
            ws.insertarVenta(Venta(1306, islero, 1, 1, 2, 0, "CRED", 20000), 9, 1);
            Assert.Equal("CRED TAG9", Sql("SELECT CONCAT(IdTipoTransaccion, ' ', IdentificadorWeb) FROM Venta WHERE IdEstacion = 1306"));

            Assert.True(ws.insertarInformacionAdicionalVenta(new Venta { idVentaLocal = 1, idEstacion = 1306, placa = "XYZ987", kilometraje = 45000 }));
            Assert.Equal("XYZ987 45000", Sql("SELECT CONCAT(Placa, ' ', Kilometraje) FROM Venta WHERE IdEstacion = 1306"));
            // No sale has receipt 99, so nothing is updated and the call returns false.
            Assert.False(ws.insertarInformacionAdicionalVenta(new Venta { idVentaLocal = 99, idEstacion = 1306, placa = "XYZ987" }));
            // Station 1399 is never created here, so the schedule is rejected.
            Assert.False(ws.insertarProgramacionVenta(new ProgramacionVenta { FechaProgramacion = Turno, IdEstacion = 1399, fechaExpiraFidelidad = Turno }));
        }

        [Fact]
        public void W7_TraerVentaPorReciboYPorPosicion()
        {
            int islero = Estacion(1308);
            EllaLix ws = PosContext.Servicio();
            ws.insertarVenta(Venta(1308, islero, 1, 1, 2, 0, "EFEC", 20000), 1, 1);
            ws.insertarVenta(Venta(1308, islero, 2, 1, 3, 2, "EFEC", 10000, "TDEB", 20000), 2, 1);

            // Table 0 holds the sale joined to its product name, and table 1 holds its payments;
            // receipt 1 has one payment.
            DataSet venta = ws.traerVenta(1, 1308);
            Assert.Equal("Corriente", venta.Tables[0].Rows[0]["NombreProducto"]);
            Assert.Single(venta.Tables[1].Rows);
            // The latest sale at position 1 is receipt 2, and both of its payments come back.
            DataSet ultima = ws.traerVentaporPosicion(1, 1308);
            Assert.Equal(2, Convert.ToInt32(ultima.Tables[0].Rows[0]["IdVentaLocal"]));
            Assert.Equal(2, ultima.Tables[1].Rows.Count);
            // Position 2 has no sales, so table 0 is empty rather than missing.
            Assert.Empty(ws.traerVentaporPosicion(2, 1308).Tables[0].Rows);
        }

        [Fact]
        public void W8_DatosDelClienteYResolucionDeLaFactura()
        {
            int islero = Estacion(1310);
            EllaLix ws = PosContext.Servicio();
            ws.insertarVenta(Venta(1310, islero, 1, 1, 2, 0, "EFEC", 20000), 1, 1);
            ws.insertarVenta(Venta(1310, islero, 2, 2, 1, 0, "EFEC", 10000), 2, 1);
            // A resolution numbered 500 to 900 with prefix EDS, covering the tests' dates.
            Sql("INSERT INTO ResolucionFacturacion (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Prefijo) VALUES (1310, 'R1310', '2026-01-01', '2027-01-01', 500, 900, 'EDS')");

            Assert.True(ws.InsertarDatosFacturaVentaLocal(2, "900123", "Transportes SA", "Calle 1", 1310));
            Assert.Equal("900123 Transportes SA", Sql("SELECT CONCAT(Nit, ' ', NombreCliente) FROM Venta WHERE IdEstacion = 1310 AND IdVentaLocal = 2"));
            Assert.False(ws.InsertarDatosFacturaVentaLocal(99, "1", "x", "y", 1310));

            // Sale 2 asks first and takes 500, then sale 1 takes 501, and sale 2 asking again
            // still gets 500, so each sale keeps the number it was first given. Reversing the
            // order of the calls would swap the expected numbers.
            ResolucionPOSModel r2 = ws.traerFacturacionEstacion(1310, 2);
            Assert.Equal(new object[] { "EDS", "R1310", 500 }, new object[] { r2.Prefijo, r2.NumeroDocumento, r2.NumeroFactura });
            Assert.Equal(501, ws.traerFacturacionEstacion(1310, 1).NumeroFactura);
            Assert.Equal(500, ws.traerFacturacionEstacion(1310, 2).NumeroFactura);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void W9_SincronizarPagoMercadoPago(bool moduloMercadoPago)
        {
            // Station 1312 has no payment module, and 1313 has the module plus a generated order
            // for sale 4.
            int eds = moduloMercadoPago ? 1313 : 1312;
            int islero = Estacion(eds);
            EllaLix ws = PosContext.Servicio();
            ws.insertarVenta(Venta(eds, islero, 4, 1, 2, 0, "MPAGO", 20000), 1, 1);
            string orden = $"http://127.0.0.1:8097/mpmobile/instore/qr/77{eds}/POS{eds}?access_token=tk{eds}";
            if (moduloMercadoPago)
            {
                Sql($@"INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig) VALUES ({eds}, 'MPAGO', 'AccessToken::tk{eds};;IdCollector::77{eds}');
                    INSERT INTO OrdenMercadoPago (IdEstacion, Fecha, IdVenta, Valor, OrdenGenerada, Identificador, IdPosicion) VALUES ({eds}, NOW(), 4, 20000, 1, 'POS{eds}', 1)");
                // Creates the order at the local endpoint before syncing, using the token and
                // collector ids that the module's ParametrosConfig names.
                Assert.Equal(201, Http("PUT", orden));
            }
            // The payment is stored with its approval number in both cases.
            Assert.True(ws.sincronizarPagoVentaCombustible(eds, new PagoVentaCombustible { IdVentaLocal = 4, IdAprobacion = 5551, Valor = 20000, IdFormaPago = "MPAGO" }));
            Assert.Equal("MPAGO 20000.000 5551", Sql($"SELECT GROUP_CONCAT(CONCAT(IdFormaPago, ' ', Valor, ' ', IdAprobacion)) FROM PagoVenta WHERE IdEstacion = {eds}"));
            if (moduloMercadoPago)
            {
                // The order row is marked as synced, and the test then expects the endpoint to no
                // longer find the order.
                Assert.Equal(1L, Convert.ToInt64(Sql($"SELECT Sincronizada FROM OrdenMercadoPago WHERE IdEstacion = {eds}")));
                Assert.Equal(404, Http("GET", orden));
            }
        }

        [Fact]
        public void W12_ReportarCorte()
        {
            Estacion(1314);
            // Schedules a cut at 22:00 on day 1 for the station.
            Sql("DELETE FROM CorteProgramado WHERE IdEstacion = 1314; INSERT INTO CorteProgramado (IdEstacion, Hora, Dia) VALUES (1314, '22:00', 1)");
            EllaLix ws = PosContext.Servicio();
            // la fecha llega en UTC y se guarda en hora de Colombia (UTC-5): el corte programado de las 22:00
            Assert.True(ws.ReportarCorte(new reporteCorteModel { IdEstacion = 1314, NumCorte = 3, Fecha = "2026-03-03 03:00:00" }));
            // Reporting the same cut again still returns true, but the count below expects a
            // single row linked to the schedule.
            Assert.True(ws.ReportarCorte(new reporteCorteModel { IdEstacion = 1314, NumCorte = 3, Fecha = "2026-03-03 03:00:00" }));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM Corte WHERE IdEstacion = 1314 AND IdCorteLocal = 3 AND IdCorteProgramado IS NOT NULL"));
            // Station 1398 is never created, so the report is rejected.
            Assert.False(ws.ReportarCorte(new reporteCorteModel { IdEstacion = 1398, NumCorte = 1, Fecha = "2026-03-02 22:00:00" }));
        }

        // Guardas de parametros de las web methods de ventas: SoapException "Unauthorized" antes de llegar a la base
        [Theory]
        [InlineData("insertarTurno")]
        [InlineData("insertarVenta")]
        [InlineData("traerVenta")]
        [InlineData("traerResumenTurno")]
        [InlineData("sincronizarPagoVentaCombustible")]
        [InlineData("ReportarCorte")]
        public void Guardas_RechazanParametrosVacios(string metodo)
        {
            EllaLix ws = PosContext.Servicio();
            // Each call leaves out its key value (an empty Turno, a null sale, a zero receipt,
            // islero, station or cut number), and the test expects a rejection before any database
            // work.
            Action llamada = metodo == "insertarTurno" ? () => ws.insertarTurno(new Turno(), "1", 0)
                : metodo == "insertarVenta" ? () => ws.insertarVenta(null, 1, 1)
                : metodo == "traerVenta" ? () => ws.traerVenta(0, 1300)
                : metodo == "traerResumenTurno" ? () => ws.traerResumenTurno(0, Turno, 1300)
                : metodo == "sincronizarPagoVentaCombustible" ? () => ws.sincronizarPagoVentaCombustible(0, new PagoVentaCombustible())
                : (Action)(() => ws.ReportarCorte(new reporteCorteModel { IdEstacion = 1300, NumCorte = 0, Fecha = "2026-03-02" }));
            Assert.Equal("Unauthorized", Assert.Throws<SoapException>(llamada).Message);
        }
    }
}
