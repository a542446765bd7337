/*
 * Integration tests that run business-layer and data-access classes against the database named by
 * the conn setting and check their results against seeded numbers or direct SQL. Each test first
 * calls Estacion, which wipes every row of its station id and reseeds one island, dispenser,
 * position, grade, tank, islero, closed turno, two fuel sales and one canastilla sale. Any extra
 * rows a test needs are inserted with Sql after that. Sql and Tabla open a new MySqlConnection on
 * each call, so tests share no connection state, only the rows they leave behind.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Entidades;
using IOTControl;
using IOTMensajes;
using MySqlConnector;
using TelleVo;
using Xunit;

namespace Tests
{
    // Back office: L10 reportes y logs, L12 cuentas Puntored, L13 sincronizacion a la BD cliente (dbolocal) y storage,
    // L14 depuracion de la BD, L15 textos impresos. Cada prueba usa su propia estacion 1700-1799.
    public class BackOfficeTests
    {
        /// <summary>
        /// Day on which Estacion seeds every row; tests build their ranges from it, such as Dia to
        /// Dia.AddDays(1) for one day or Dia.AddHours(6) for the turno start.
        /// </summary>
        static readonly DateTime Dia = new DateTime(2026, 4, 1);

        // ReporteBL y PuntoredBL guardan un DA cuya conexion se cierra (using) en cada llamada: uno nuevo por llamada, como sus clientes
        static ReporteBL R => new ReporteBL();
        static PuntoredBL P => new PuntoredBL();

        /// <summary>
        /// Runs one or more statements on a new connection and returns ExecuteScalar's value, the
        /// first column of the first row read; a batch of only DELETE and INSERT returns null,
        /// which callers ignore.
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
        /// Fill opens and closes the connection itself; the using disposes it once the whole result
        /// is in the DataTable.
        /// </summary>
        static DataTable Tabla(string sql)
        {
            var t = new DataTable();
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
                new MySqlDataAdapter(sql, c).Fill(t);
            return t;
        }

        // Estacion eds del propietario eds: isla 1, dispensador B{eds}, posicion 1 con un grado del tanque 1 (producto {eds},
        // familia B{eds}), islero Luis Rojas; turno de Dia 06:00-14:00 (IdTurnoLocal 7) con dos ventas de combustible
        // (10 L a 07:00 y 5 L a 09:00, la primera pagada en CREDI) y una venta de canastilla de 11900 en la isla 1.
        // Devuelve el IdIslero.
        static int Estacion(int eds)
        {
            // Rows keyed by dispenser id or topic rather than station id are removed first, and
            // Puntored payments through their transaction, since PuntoredPagoVenta is reached only
            // by joining PuntoredTransaccion.
            string sql = $"DELETE FROM Posicion WHERE IdDispensador = 'B{eds}'; DELETE FROM Dispensador WHERE IdDispensador = 'B{eds}'; DELETE FROM Paquete WHERE Topic = '{eds}';"
                + $"DELETE p FROM PuntoredPagoVenta p JOIN PuntoredTransaccion t ON t.IdTransaccion = p.IdTransaccionPuntored WHERE t.IdEstacion = {eds};";
            // Each entry is a table, optionally followed by a key column and the parent table that
            // holds IdEstacion; rows are removed by key through that parent, before the next loop
            // deletes the parents themselves.
            foreach (string d in ("dbolocal.PagoVentaCombustible IdVenta Venta,dbolocal.VentaOnline IdVenta Venta,dbolocal.Turno IdIslero Islero,"
                + "dbolocal.DetalleVentaCanasta,dbolocal.PagoVentaCanasta,DetalleVentaCanastilla,PagoVentaCanastilla,TurnoTotales IdTurno Turno,"
                + "AlturasTanque IdTanque Tanque,AforoTanque IdTanque Tanque,Grado IdTanque Tanque").Split(','))
            {
                // The appended pair gives a bare name the key IdVentaCanastilla through
                // VentaCanastilla; an entry with its own pair keeps it at t[1] and t[2] and the
                // appended words are ignored. For example "dbolocal.Turno IdIslero Islero" deletes
                // the client turnos of the station's isleros.
                string[] t = (d + " IdVentaCanastilla VentaCanastilla").Split(' ');
                sql += $"DELETE FROM {t[0]} WHERE {t[1]} IN (SELECT {t[1]} FROM {t[2]} WHERE IdEstacion = {eds});";
            }
            // Tables filtered directly by IdEstacion, ordered so that rows pointing at another
            // table go before it: PagoVenta before Venta, Turno before Islero, Tanque before
            // Estacion.
            foreach (string t in ("dbolocal.VentaCombustible dbolocal.VentaCanasta PagoVenta AutorizacionOnLine Venta ConsignacionTurno Turno Corte Islero BDCliente "
                + "PuntoredTransaccion PuntoredHistorialSaldo PuntoredCuentaEDS LogOperacion MovimientoTanque VentaCanastilla Isla Tanque Estacion").Split(' '))
                sql += $"DELETE FROM {t} WHERE IdEstacion = {eds};";
            // Cleanup and seed run as one batch. REPLACE and INSERT IGNORE keep the shared
            // PropietarioEDS and FamiliaProducto rows from failing on reruns. @i and @t hold the
            // islero and turno ids from LAST_INSERT_ID. The derived table x yields the two sales:
            // n 1 gives 10 L, 100000 and readings 101 to 111; n 2 gives 5 L, 50000 and 102 to 107,
            // each starting two minutes before its hour. The detail insert must directly follow
            // the VentaCanastilla insert, as it takes that sale's id from LAST_INSERT_ID.
            return Convert.ToInt32(Sql(sql + $@"
                DELETE FROM ProductoCanastilla WHERE IdPropietarioEDS = {eds}; DELETE FROM Producto WHERE IdProducto = {eds};
                REPLACE INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario) VALUES ({eds}, 'Propietario {eds}');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS, Nit, Direccion, Telefono)
                  VALUES ({eds}, 'EDS {eds}', {eds}, '900{eds}', 'Calle {eds}', '601{eds}');
                INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES ({eds}, 1);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal, ProximoServicio)
                  SELECT 'B{eds}', i.IdIsla, 1, 1000 FROM Isla i WHERE i.IdEstacion = {eds};
                INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES ('B{eds}', 1);
                INSERT IGNORE INTO FamiliaProducto (IdFamiliaProducto, Nombre) VALUES ('B{eds}', 'Corriente');
                INSERT INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES ({eds}, 'Corriente', 'B{eds}');
                INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES ({eds}, 1, {eds});
                INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio)
                  SELECT p.IdPosicion, 1, t.IdTanque, 1 FROM Posicion p, Tanque t WHERE p.IdDispensador = 'B{eds}' AND t.IdEstacion = {eds};
                INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES ({eds}, '{eds}9', 'Luis', 'Rojas');
                SET @i = LAST_INSERT_ID();
                INSERT INTO Turno (IdIslero, IdEstacion, FechaApertura, FechaCierre, Abierto, IdTurnoLocal, NumeroTerminalLocal, Posiciones)
                  VALUES (@i, {eds}, '2026-04-01 06:00', '2026-04-01 14:00', 0, 7, 1, '1');
                SET @t = LAST_INSERT_ID();
                INSERT INTO Venta (IdEstacion, IdVentaLocal, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal,
                  FechaInicial, FechaFinal, Volumen, Dinero, Precio, VolumenInicial, VolumenFinal, DineroNeto, IdIslero, IdTurno, IdTurnoLocal,
                  FechaInicioTurno, IdTipoTransaccion)
                  SELECT {eds}, n, 'B{eds}', g.IdPosicion, 1, g.IdGrado, 1, TIMESTAMP('2026-04-01', h) - INTERVAL 2 MINUTE, TIMESTAMP('2026-04-01', h),
                         l, l * 10000, 10000, 100 + n, 100 + n + l, l * 10000, @i, @t, 7, '2026-04-01 06:00', 'EFEC'
                  FROM Grado g JOIN Tanque t USING (IdTanque), (SELECT 1 n, 10 l, '07:00' h UNION SELECT 2, 5, '09:00') x
                  WHERE t.IdEstacion = {eds};
                INSERT INTO PagoVenta (IdVenta, IdVentaLocal, IdEstacion, IdFormaPago, Valor, IdAprobacion)
                  SELECT v.IdVenta, 1, {eds}, 'CREDI', 100000, '77' FROM Venta v WHERE v.IdEstacion = {eds} AND v.IdVentaLocal = 1;
                INSERT INTO ProductoCanastilla (NombreProducto, PrecioUnitario, Impuesto, IdPropietarioEDS, CodigoBarras)
                  VALUES ('Gaseosa', 5950, 19, {eds}, '770{eds}');
                INSERT INTO VentaCanastilla (IdEstacion, Fecha, ValorBruto, Impuesto, ValorNeto, IdIslero, FechaInicioTurno, NumeroIslaLocal, Prefijo, Recibo)
                  VALUES ({eds}, '2026-04-01 08:00', 10000, 1900, 11900, @i, '2026-04-01 06:00', 1, 'C', 1);
                INSERT INTO DetalleVentaCanastilla (IdVentaCanastilla, IdProductoCanastilla, PrecioUnitario, Impuesto, Cantidad, Total)
                  SELECT LAST_INSERT_ID(), p.IdProductoCanastilla, 5950, 19, 2, 11900 FROM ProductoCanastilla p WHERE p.IdPropietarioEDS = {eds};
                INSERT INTO PagoVentaCanastilla (IdVentaCanastilla, IdFormaPago, Valor)
                  SELECT v.IdVentaCanastilla, 'CREDI', 11900 FROM VentaCanastilla v WHERE v.IdEstacion = {eds};
                SELECT @i;"));
        }

        [Fact]
        public void L10_Reportes_SobreVentasTurnosCortesYCanastilla()
        {
            int islero = Estacion(1701);
            // Cortes at 06:00 of the seeded day and of the next, plus an open one at 14:00 of the
            // next day. The consignacion of 50000 in notes and 500 in coins is what the
            // consolidated report later totals as 50500.
            Sql(@"INSERT INTO Corte (IdEstacion, IdCorteLocal, FechaCorte, Realizado) VALUES (1701, 1, '2026-04-01 06:00', 1), (1701, 2, '2026-04-02 06:00', 1),
                    (1701, 3, '2026-04-02 14:00', 0);
                  INSERT INTO ConsignacionTurno (idTurno, IdIslero, IdEstacion, Billetes, Monedas, FechaInicioTurno)
                  SELECT t.IdTurno, t.IdIslero, 1701, 50000, 500, t.FechaApertura FROM Turno t WHERE t.IdEstacion = 1701;");

            // Both sales count: 2 sales and 100000 + 50000 = 150000 in money.
            DataSet kpi = R.TraerKPIsDashboardEDS(1701, Dia, Dia.AddDays(1), "D");
            Assert.Equal(2L, Convert.ToInt64(kpi.Tables[0].Rows[0]["NumeroVentas"]));
            Assert.Equal(150000m, Convert.ToDecimal(kpi.Tables[0].Rows[0]["Dinero"]));
            Assert.Equal("2026-04-01", kpi.Tables[2].Rows[0]["Periodo"]);

            // One row for the day, with fuel at 150000 and the canastilla sale's net 11900 side by
            // side.
            DataRow dia = R.TraerReporteResumenVentasEDSPorDia(1701, Dia, Dia.AddDays(1)).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 150000m, 11900m }, new[] { Convert.ToDecimal(dia["Combustible"]), Convert.ToDecimal(dia["Canastilla"]) });

            // Noon falls inside the 06:00-14:00 turno, so exactly one turno is found; its cedula
            // is the station id followed by 9, as seeded.
            Turno turno = R.TraerTurnosPorEstacionYFecha(1701, Dia.AddHours(12)).Single();
            Assert.Equal(new object[] { 7, islero, "Luis", "1701" + "9" }, new object[] { turno.idTurnoLocal, turno.idIslero, turno.nombres, turno.cedula });

            // El corte 3 sigue abierto (Realizado 0): el reporte por rango lo trae con su fecha de cierre, el del dia sin ella
            List<Cortes> cortes = R.TraerCortesPorEstacionYFecha(1701, Dia, Dia.AddDays(2));
            Assert.Equal(3, cortes.Count);
            // Each corte closes where the next opens: corte 2 closes at 06:00 of the second day,
            // the instant corte 3 opens, and corte 3 takes its own 14:00 as closing.
            Assert.Equal(cortes[1].FechaCierre, cortes[2].FechaApertura);
            Assert.Equal(Dia.AddDays(1).AddHours(14), cortes[2].FechaCierre);
            // On the second day the list has corte 2, closed at 06:00, and the open corte 3 with
            // the default DateTime.
            List<Cortes> delDia = R.TraerCortesPorEstacionYFechaDia(1701, Dia.AddDays(1));
            Assert.Equal(new[] { Dia.AddDays(1).AddHours(6), default(DateTime) }, delDia.Select(c => c.FechaCierre));

            // Corte de las 06:00 del 2: las ventas desde las 06:00 del 1
            DataRow corte = R.TraerReporteCorte("06:00", Dia.AddDays(1), 1701).Tables[0].Rows[0];
            // 10 L + 5 L from the two sales.
            Assert.Equal(15m, Convert.ToDecimal(corte["Volumen"]));
            // A corte at 06:00 of the seeded day covers the day before, which has no sales.
            Assert.Equal(0, R.TraerReporteCorte("06:00", Dia, 1701).Tables[0].Rows.Count);

            // Consolidated report for the seeded turno: four tables, with the canastilla net
            // 11900, CREDI shown as Credito and the consignacion total 50000 + 500 = 50500.
            DataSet consolidado = R.TraerReporteConsolidadoTurno(1701, islero, Dia.AddHours(6), Convert.ToInt32(Sql("SELECT IdTurno FROM Turno WHERE IdEstacion = 1701")));
            Assert.Equal(4, consolidado.Tables.Count);
            Assert.Equal(11900m, Convert.ToDecimal(consolidado.Tables[1].Rows[0]["ValorNeto"]));
            Assert.Equal("Credito", consolidado.Tables[2].Rows[0]["FormaPago"]);
            Assert.Equal(50500m, Convert.ToDecimal(consolidado.Tables[3].Rows[0]["Total"]));
        }

        // Filtros de islero (-1: todos) y de islas (null: todas) de los reportes de detalle
        [Theory]
        [InlineData(-1, null, 3, 1)]
        [InlineData(0, "1", 3, 1)]
        [InlineData(999999, "2", 0, 0)]
        public void L10_Reportes_FiltranIsleroEIslas(int islero, string islas, int detalle, int canasta)
        {
            int id = Estacion(1702);
            // 0 in the data stands for the seeded islero, whose id is only known after Estacion
            // runs. The first two rows expect three detail rows and one canastilla sale; an
            // unknown islero with island 2 expects none.
            int filtro = islero == 0 ? id : islero;
            Assert.Equal(detalle, R.TraerReporteDetalleVentasCombustibleCanastaIslero(1702, Dia, Dia.AddDays(1), filtro).Tables[0].Rows.Count);
            Assert.Equal(canasta, R.TraerReporteVentasCanastillaTurnos(1702, Dia, Dia.AddDays(1), islas).Tables[0].Rows.Count);
        }

        [Fact]
        public void L10_Logs_PaquetesYAutorizacionesRechazadas()
        {
            Estacion(1703);
            // OperacionWeb rows are deleted here because Estacion does not clear that table. Of
            // the two autorizaciones only TAG1 is RECHA.
            Sql(@"INSERT INTO Paquete (IdDispositivo, Comando, Mensaje, Topic, FechaIngreso) VALUES ('B1703', 'AT+R0', 'AT+R0;1;#', '1703', NOW());
                  INSERT INTO AutorizacionOnLine (IdEstacion, IdentificadorWeb, IdEstadoAutorizacion, FechaSolicitud)
                  VALUES (1703, 'TAG1', 'RECHA', '2026-04-01 07:00'), (1703, 'TAG2', 'APROB', '2026-04-01 07:05');
                  DELETE FROM OperacionWeb WHERE IdEstacion = 1703;
                  INSERT INTO OperacionWeb (IdEstacion, FechaPeticion, FechaRespuesta, Peticion, Respuesta) VALUES (1703, '2026-04-01 07:01', '2026-04-01 07:01', 'p', 'r');");
            // The window comes from the test machine's clock while the Paquete row got the
            // database's NOW(), so both clocks must agree within five minutes.
            Assert.Contains(new LogBL().TraerLogPaquetes(DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5)), p => p.IdDispositivo == "B1703");
            // The last messages include the Paquete row stored above with topic 1703.
            Assert.Contains(new MensajeBL("AT+R0;1;#", "EDS/br1703/B1703").traerUltimosMensajes().Rows.Cast<DataRow>(), r => (string)r["Topic"] == "1703");
            Assert.Equal("p r", new LogBL().TraerOperacionWeb(Dia, Dia.AddDays(1), 1703).Select(o => o.Peticion + " " + o.Respuesta).Single());
            // TAG2 is APROB, so only TAG1 comes back.
            Assert.Equal("TAG1", new AutorizacionOnlineBL().TraerAutorizacionesOnlineRechazadas(1703, Dia, Dia.AddDays(1)).Single().IdentificadorWeb);
        }

        [Fact]
        public void L12_CuentaPuntored_RecargasVentasYReportes()
        {
            Estacion(1704);
            // Adds 100000 to the Pritalio balance so that the 50000 handed to the account below is
            // covered; pritalio is read afterwards as the reference for later checks.
            Assert.Equal("Correcto", P.ActualizarSaldoPuntoredPritalio(100000m, "Compra", Dia.AddYears(1), 1));
            decimal pritalio = P.TraerSaldoActualPritalio().SaldoActual;
            Assert.Contains(P.TraerEstacionesSinCuentaPuntored(), e => e.IdEstacion == 1704);

            var cuenta = new PuntoredCuentaEDS { IdEstacion = 1704, SaldoActual = 30000m, Clave = "k1704", PorcentajeGananciaPritalio = 2m, IdUsuarioSkyCreador = 1 };
            // Opening the account moves 30000 out of the Pritalio balance; a second create for the
            // same station returns an Error text instead of a second account.
            Assert.Equal("Correcto", P.CrearCuentaPuntoredEDS(cuenta, "Apertura", DateTime.MinValue));
            Assert.StartsWith("Error", P.CrearCuentaPuntoredEDS(cuenta, null, DateTime.MinValue));
            // A 20000 recharge passes. Recharging the whole balance read before the 50000 left
            // fails, so Pritalio ends exactly 30000 + 20000 = 50000 lower.
            Assert.Equal("Correcto", P.ActualizarSaldoEDS(1704, 20000m, null, Dia.AddMonths(6), 1));
            Assert.StartsWith("Error", P.ActualizarSaldoEDS(1704, pritalio, null, DateTime.MinValue, 1));
            Assert.Equal(pritalio - 50000m, P.TraerSaldoActualPritalio().SaldoActual);
            Assert.DoesNotContain(P.TraerEstacionesSinCuentaPuntored(), e => e.IdEstacion == 1704);

            // Una recarga aprobada y un paquete rechazado: el rechazado devuelve su valor a la cuenta
            var dao = new DAOPuntored();
            Assert.Equal("k1704", dao.traerClavePuntored(1704).Rows[0]["Clave"]);
            // An approved 10000 recharge and a 15000 data package still in PROCESO; each insert
            // returns the new id as text, which the next lines parse.
            dao.insertarTransaccionPuntored(1704, Dia.AddHours(6), 1, 0, Dia.AddHours(8), "APROBADA", 10000f, "3001234567", "1", "Claro", "", "", "", "", "SKU1");
            int paquete = int.Parse(dao.insertarTransaccionPuntored(1704, Dia.AddHours(6), 1, 0, Dia.AddHours(9), "PROCESO", 15000f, "3007654321", "2", "Movistar", "3", "Datos", "4", "1GB", "SKU2"));
            // A 1000000 sale is far above the account's 50000 recharged and comes back as an Error
            // text.
            Assert.StartsWith("Error", dao.insertarTransaccionPuntored(1704, Dia, 1, 0, Dia, "PROCESO", 1000000f, "300", "1", "Claro", "", "", "", "", "SKU1"));
            // Rejecting the package returns its 15000 to the account, as the balance of 40000
            // below shows.
            Assert.True(dao.actualizarTransaccionPuntored(paquete, "RECHAZADA", "Sin cupo", "05", "P1").Result > 0);
            // paquete - 1 is the recharge's id, which relies on the two inserts above taking
            // consecutive ids; its 10000 is paid in CREDI.
            int pago = int.Parse(dao.insertarPagoVentaPuntored(paquete - 1, "CREDI", 10000f, "R1"));
            var pagos = new List<PagoVentaPuntored> { new PagoVentaPuntored { idPuntoredTransaccion = paquete - 1, idFormaPago = "CREDI", valor = 4000f },
                new PagoVentaPuntored { idPuntoredTransaccion = paquete - 1, idFormaPago = "PREPA", valor = 6000f } };
            // Payments adding up to 4000 against a 10000 sale are refused; 4000 + 6000 matches and
            // replaces the CREDI row, as the GROUP_CONCAT confirms.
            Assert.False(new DAOPuntored().cambiarFormaPagoPuntored(pagos.Take(1).ToList(), 10000, pago));
            Assert.True(new DAOPuntored().cambiarFormaPagoPuntored(pagos, 10000, pago));
            Assert.Equal("CREDI:4000 PREPA:6000", Sql($"SELECT GROUP_CONCAT(IdFormaPago, ':', ROUND(Valor) ORDER BY IdFormaPago SEPARATOR ' ') FROM PuntoredPagoVenta WHERE IdTransaccionPuntored = {paquete - 1}"));
            Assert.Equal(1, dao.insertarRegistroLogOperaciones(1704, "PUNTORED", "Recarga 3001234567").Result);

            // Only the percentage changes (nulls for the rest), and one row is updated.
            Assert.Equal(1, P.ActualizarCuentaPuntored(1704, null, 3m, null));
            PuntoredDetalleCuentaEDS detalle = P.TraerDetalleCuentaPuntoredEDS(1704);
            // 30000 + 20000 recharged minus the 10000 sold; the rejected 15000 came back.
            Assert.Equal(new[] { 40000m, 3m }, new[] { detalle.CuentaEDS.SaldoActual, detalle.CuentaEDS.PorcentajeGananciaPritalio });
            // History lists the 20000 recharge before the 30000 opening.
            Assert.Equal(new[] { 20000m, 30000m }, detalle.HistorialSaldo.Select(h => h.SaldoRecargadoEDS));
            // Only the approved recharge is consolidated: RECARGA 10000 and a TOTAL of the same.
            Assert.Equal(new[] { "RECARGA:10000", "TOTAL:10000" }, detalle.ConsolidadoVentas.Select(c => c.TipoTransaccion + ":" + c.TotalDinero.ToString("0")));
            Assert.Contains(P.TraerCuentasPuntoredEDS(), c => c.IdEstacion == 1704 && c.SaldoActual == 40000m);
            // The row of 1704 in the administrator report carries just the 10000 sale.
            DataRow fila = P.TraerReportePuntoredAdministrador(Dia, Dia.AddDays(1)).Tables[0].Rows.Cast<DataRow>().Single(r => (int)r["IdEstacion"] == 1704);
            Assert.Equal(10000m, Convert.ToDecimal(fila["TotalDinero"]));
            Assert.Equal(10000m, Convert.ToDecimal(R.TraerReporteConsolidadoPuntored(1704, Dia, Dia.AddDays(1), -2, DateTime.MinValue).Tables[0].Rows[0]["Dinero"]));
        }

        [Fact]
        public void L13_Sincronizacion_CopiaVentasPagosCanastillaYTurnosALaBDCliente()
        {
            int islero = Estacion(1705);
            // BDCliente maps the station to the dbolocal database. The AutorizacionOnLine row is
            // tied to sale 1, so only that sale has an authorization to copy.
            Sql(@"INSERT INTO BDCliente (IdEstacion, NombreBD) VALUES (1705, 'dbolocal');
                  INSERT INTO AutorizacionOnLine (IdEstacion, IdVenta, FechaSolicitud, Nombre, Saldo, IdFormaPago, IdentificadorWeb)
                  SELECT 1705, IdVenta, '2026-04-01 06:59', 'Flota X', 90000, 'CREDI', 'TAG9' FROM Venta WHERE IdEstacion = 1705 AND IdVentaLocal = 1;");
            var bl = new SincronizadorBL();
            BDSincronizarModel bd = bl.traerClientesXSincronizar().Single(b => b.IdEstacion == 1705);
            // A BDCliente naming a database that does not exist makes the copy return false rather
            // than throw.
            Assert.False(bl.InsertarVentaBdCliente(bl.traerVentaPendientesXSincronizar(1705)[0], new BDSincronizarModel { IdEstacion = 1705, NombreBD = "noexiste" }));

            // For each sale the order is: copy it, then its authorization (IdVenta 0 means it has
            // none, as with sale 2), then its payments. Only then is it marked synchronized, which
            // takes it off the pending list.
            foreach (VentaBDClienteModel venta in bl.traerVentaPendientesXSincronizar(1705))
            {
                Assert.True(bl.InsertarVentaBdCliente(venta, bd));
                AutorizacionBDClienteModel auto = bl.traerAutorizacionesXSincronizar(venta.IdVenta);
                Assert.True(auto.IdVenta == 0 || bl.InsertarAutorizacionBdCliente(auto, bd));
                foreach (PagoVentaModel pago in bl.traerPagoVentaXSincronizar(venta.IdVenta))
                    Assert.True(bl.InsertarFormaPagoCombustible(pago, bd, venta.IdTurno, venta.DineroNeto));
                bl.ActualizarEstadoSincronizador(venta.IdVenta, "Venta");
            }
            // Canastilla sales follow the same order: header, details, payments, then the mark.
            foreach (VentaCanastillaBDClienteModel canasta in bl.traerVentaCanastillaXSincronizar(1705))
            {
                Assert.True(bl.InsertarVentaCanasta(canasta, bd));
                foreach (DetalleVentaCanastaBDCModel d in bl.traerDetalleVentaCanasta(canasta.IdVentaCanastilla))
                    Assert.True(bl.InsertarDetalleVentaCanasta(d, bd));
                foreach (PagoVentaCanastillaBDCModel p in bl.traerPagoVentaCanastaXSincronizar(canasta.IdVentaCanastilla))
                    Assert.True(bl.InsertarFormadePagoCanasta(p, bd, 7));
                bl.ActualizarEstadoSincronizador(canasta.IdVentaCanastilla, "VentaCanastilla");
            }
            // For closed turnos: copy the turno, update the client sales between its opening and
            // closing, then mark it.
            foreach (TurnoBDClienteModel t in bl.traerTurnosXSincronizar(1705))
            {
                Assert.True(bl.InsertarTurnosCerradosBDC(bd, t));
                Assert.True(bl.ActualizarVentasTurnosXCerrar(bd, new Turno { idIslero = t.IdIslero, fechaApertura = t.FechaApertura, fechaCierre = t.FechaCierre }));
                Assert.True(bl.ActualizarEstadoTurno(t.IdTurno));
            }

            // Reads the copies back in one row: 2 sales, 15 L, and 100000 paid, since only sale 1
            // has a payment. Then the 11900 canastilla sale with its product, and the client turno
            // with the islero's cedula and 14:00 close. Last comes the authorization, with CREDI
            // written as Credito.
            Assert.Equal("2|15.000|100000.000|11900.00|Gaseosa|17059 2026-04-01 14:00:00|Flota X 90000.000 Credito TAG9 2026-04-01 06:59:00", Sql($@"SELECT CONCAT_WS('|', COUNT(*), SUM(Volumen),
                (SELECT SUM(Valor) FROM dbolocal.PagoVentaCombustible p JOIN Venta v USING (IdVenta) WHERE v.IdEstacion = 1705),
                (SELECT ValorNeto FROM dbolocal.VentaCanasta WHERE IdEstacion = 1705), (SELECT MAX(ProductoCanasta) FROM dbolocal.DetalleVentaCanasta d
                  JOIN VentaCanastilla v USING (IdVentaCanastilla) WHERE v.IdEstacion = 1705),
                (SELECT CONCAT(Documento, ' ', FechaCierre) FROM dbolocal.Turno WHERE IdIslero = {islero}),
                (SELECT GROUP_CONCAT(CONCAT_WS(' ', o.Nombre, o.Saldo, o.FormaPago, o.IdentificadorWeb, o.FechaSolicitud)) FROM dbolocal.VentaOnline o JOIN Venta v USING (IdVenta)
                  WHERE v.IdEstacion = 1705)) FROM dbolocal.VentaCombustible WHERE IdEstacion = 1705"));
            // Every marked record has left its pending list.
            Assert.Empty(bl.traerVentaPendientesXSincronizar(1705));
            Assert.Empty(bl.traerVentaCanastillaXSincronizar(1705));
            Assert.Empty(bl.traerTurnosXSincronizar(1705));
        }

        [Fact]
        public void L13_Storage_VentasAlturasYMovimientosPendientesSeMarcanEnLote()
        {
            Estacion(1706);
            // Movement type 1 has Signo -1, so the 20 L calibration is read back as -20.
            Sql(@"INSERT INTO AlturasTanque (IdTanque, FechaMedicion, Altura, Volumen) SELECT t.IdTanque, '2026-04-01 10:00:00', 120, 5000 FROM Tanque t WHERE t.IdEstacion = 1706;
                  INSERT IGNORE INTO TipoMovimientoTanque (IdTipoMovimientoTanque, Nombre, Signo) VALUES (1, 'Calibracion', -1);
                  INSERT INTO MovimientoTanque (IdTanque, IdEstacion, IdTipoMovimientoTanque, Volumen, FechaMovimiento)
                  SELECT t.IdTanque, 1706, 1, 20, '2026-04-01 11:00' FROM Tanque t WHERE t.IdEstacion = 1706;");
            var bl = new StorageBL();
            Assert.Contains(bl.TraerPropietariosEDS(), p => p.IdPropietarioEDS == 1706);
            DataTable ventas = bl.TraerVentasPendientesSincronizarStorage(1706).Tables[0];
            Assert.Equal(2, ventas.Rows.Count);
            // Sales are marked in one call from their ids joined with commas.
            Assert.True(bl.ActualizarSincronizadoStorageVentaEnLote(string.Join(",", ventas.Rows.Cast<DataRow>().Select(r => r["IdVenta"]))));
            DataRow altura = bl.TraerAlturasTanquePendientesSincronizarStorage(1706).Tables[0].Rows[0];
            // Heights are marked by tank and measurement time rather than by id.
            Assert.True(bl.ActualizarSincronizadoStorageAlturasTanqueEnLote((int)altura["IdTanque"], (DateTime)altura["FechaMedicion"]));
            DataRow movimiento = bl.TraerMovimientosTanquePendientesSincronizarStorage(1706).Tables[0].Rows[0];
            Assert.Equal(-20m, Convert.ToDecimal(movimiento["Volumen"]));
            Assert.True(bl.ActualizarSincronizadoStorageMovimientoTanqueEnLote(movimiento["IdMovimientoTanque"].ToString()));
            // The calibration movement appears in the day's calibration report.
            Assert.Equal(1, R.TraerReporteCalibraciones(1706, Dia, Dia.AddDays(1)).Tables[0].Rows.Count);

            // Nothing of the station stays pending after the three batch marks.
            Assert.Equal(0, bl.TraerVentasPendientesSincronizarStorage(1706).Tables[0].Rows.Count + bl.TraerAlturasTanquePendientesSincronizarStorage(1706).Tables[0].Rows.Count
                + bl.TraerMovimientosTanquePendientesSincronizarStorage(1706).Tables[0].Rows.Count);
        }

        [Fact]
        public void L14_MantoBD_DepuraLaEstacion()
        {
            int islero = Estacion(1707);
            // Rows the seed lacks: a Paquete, turno totals, a consignacion, an AforoTanque row,
            // and two heights, one taken now and one far in the past.
            Sql(@"INSERT INTO Paquete (Topic, Comando) VALUES ('1707', 'AT+R0');
                  INSERT INTO TurnoTotales (IdTurno, IdGrado) SELECT t.IdTurno, 1 FROM Turno t WHERE t.IdEstacion = 1707;
                  INSERT INTO ConsignacionTurno (idTurno, IdEstacion) SELECT t.IdTurno, 1707 FROM Turno t WHERE t.IdEstacion = 1707;
                  INSERT INTO AlturasTanque (IdTanque, FechaMedicion) SELECT t.IdTanque, f FROM Tanque t, (SELECT NOW() f UNION SELECT '2001-01-01') x WHERE t.IdEstacion = 1707;
                  INSERT INTO AforoTanque (IdTanque, Altura, Volumen) SELECT t.IdTanque, 10, 100 FROM Tanque t WHERE t.IdEstacion = 1707;");
            var bl = new MantoBDBL();
            int tanque = Convert.ToInt32(Sql("SELECT IdTanque FROM Tanque WHERE IdEstacion = 1707"));
            int idTurno = Convert.ToInt32(Sql("SELECT IdTurno FROM Turno WHERE IdEstacion = 1707"));
            // An unknown table name gives false instead of an exception.
            Assert.False(new MantoBDDA().EliminarByIdEstacion("TablaQueNoExiste", 1707));
            // With an 08:00 cut-off, only one of the station's two sales (ending 07:00 and 09:00)
            // is due for deletion.
            Assert.Single(bl.TraerVentasxEliminiar(Dia.AddHours(8)).Intersect(bl.traerVentasByIdEstacion(1707)));
            // The 08:00 canastilla sale is due by the next day's cut-off.
            Assert.Contains(bl.traerVentasCanastillaByIdEstacion(1707).Single(), bl.TraerVentasCanastillaxEliminiar(Dia.AddDays(1)));
            // Removes heights measured before the cut-off, so only the row measured now remains.
            bl.EliminarByFecha("AlturasTanque", "FechaMedicion", new DateTime(2001, 1, 2));
            Assert.Equal(1L, Convert.ToInt64(Sql("SELECT COUNT(*) FROM AlturasTanque WHERE IdTanque = " + tanque)));

            // Children go before parents: payments before sales, and detail and payment before the
            // canastilla sale. Totals and consignaciones go before the turnos, then the tank and
            // dispenser rows from grade up to island.
            foreach (int venta in bl.traerVentasByIdEstacion(1707))
            {
                bl.EliminarByIdVenta("PagoVenta", venta);
                bl.EliminarByIdVenta("Venta", venta);
            }
            foreach (int venta in bl.traerVentasCanastillaByIdEstacion(1707))
                foreach (string tabla in new[] { "DetalleVentaCanastilla", "PagoVentaCanastilla", "VentaCanastilla" })
                    bl.EliminarByIdVentaCanastilla(tabla, venta);
            foreach (int turno in bl.traerTurnosByIdIslero(islero))
            {
                bl.EliminarTurnoTotalesByTurno(turno);
                bl.EliminarConsignacionByTurno(turno);
            }
            bl.EliminarTurnoByIslero(islero);
            bl.EliminarPaquete(1707);
            bl.EliminarAlturaTanque(tanque);
            bl.EliminarAforoTanque(tanque);
            bl.EliminarGrado(Convert.ToInt32(Sql("SELECT g.IdGrado FROM Grado g WHERE g.IdTanque = " + tanque)));
            bl.EliminarPosicion(Convert.ToInt32(Sql("SELECT IdPosicion FROM Posicion WHERE IdDispensador = 'B1707'")));
            bl.EliminarDispensador("B1707");
            bl.EliminarByIdEstacion("Isla", 1707);

            // Entries without a space are counted by IdEstacion = 1707, and entries with a space
            // carry their own filter. Tanque, Islero and Estacion are not in the list.
            string[] quedan = { "Venta", "PagoVenta", "VentaCanastilla", "Turno", "ConsignacionTurno", "Isla", "TurnoTotales WHERE IdTurno = " + idTurno,
                "Paquete WHERE Topic = '1707'", "AlturasTanque WHERE IdTanque = " + tanque, "AforoTanque WHERE IdTanque = " + tanque,
                "Grado WHERE IdTanque = " + tanque, "Posicion WHERE IdDispensador = 'B1707'", "Dispensador WHERE IdDispensador = 'B1707'" };
            Assert.Equal(0L, quedan.Sum(t => Convert.ToInt64(Sql("SELECT COUNT(*) FROM " + (t.Contains(" ") ? t : t + " WHERE IdEstacion = 1707")))));
        }

        // Recibo de Puntored desde la transaccion guardada: recarga o paquete, original o copia
        [Theory]
        [InlineData("", "", false, "R E C A R G A  D E  M I N U T O S", "____\nRecibo")]
        [InlineData("Datos", "1GB", true, "C O M P R A  P A Q U E T E S", "C O P I A   R E C I B O")]
        public void L15_ReciboPuntored(string categoria, string paquete, bool copia, string titulo, string marca)
        {
            Estacion(1709);
            // One approved 15000 transaction; categoria and paquete are empty in the recharge
            // case.
            Sql($@"INSERT INTO PuntoredTransaccion (IdEstacion, Fecha, Estado, Valor, NumCelular, Operador, Categoria, Paquete, IdPuntoredTransaccion)
                   VALUES (1709, '2026-04-01 08:30', 'APROBADA', 15000, '3001234567', 'Claro', '{categoria}', '{paquete}', 'AUT99');");
            // The printer message is built from the stored row plus the station data joined from
            // Estacion, with the date as dd/MM/yy HH:mm and the value as N0.
            DataRow t = Tabla("SELECT t.*, e.NombreEstacion, e.Direccion, e.Telefono, e.Nit FROM PuntoredTransaccion t JOIN Estacion e USING (IdEstacion) WHERE t.IdEstacion = 1709").Rows[0];
            var m = new MensajeImprimirPuntored("Luis Rojas", "EDS 1709\n", "Gracias", ((DateTime)t["Fecha"]).ToString("dd/MM/yy HH:mm"), (string)t["NumCelular"],
                Convert.ToDecimal(t["Valor"]).ToString("N0"), (string)t["Operador"], (string)t["Categoria"], (string)t["Paquete"], (string)t["IdPuntoredTransaccion"],
                (string)t["NombreEstacion"], (string)t["Direccion"], (string)t["Telefono"], (string)t["Nit"], copia, t["IdTransaccion"].ToString());
            m.ImprimirTicketPuntored();
            // The ticket is one string holding every line.
            string recibo = m.lineasMensaje.Single();
            Assert.All(new[] { titulo, marca, "Numero celular: 3001234567\nOperador      : Claro\n", "AUTORIZACION: AUT99" }, x => Assert.Contains(x, recibo));
            // The package line appears only when there is a category.
            Assert.Equal(categoria != "", recibo.Contains("Paquete  : 1GB"));
            m.ImprimirPuntoredPanel();
            // The panel form is split into six lines starting with AT+CP;D.
            Assert.Equal(6, m.lineasMensaje.Count(l => l.StartsWith("AT+CP;D")));
        }

        [Fact]
        public void L15_ResumenTurnoYFechaHoraDesdeLaBD()
        {
            int islero = Estacion(1710);
            // A consignacion of 40000 + 300 and an approved 8000 Tigo recharge in the islero's
            // turno.
            Sql(@"INSERT INTO ConsignacionTurno (idTurno, IdIslero, IdEstacion, Billetes, Monedas, FechaInicioTurno)
                  SELECT t.IdTurno, t.IdIslero, 1710, 40000, 300, t.FechaApertura FROM Turno t WHERE t.IdEstacion = 1710;
                  INSERT INTO PuntoredTransaccion (IdEstacion, IdIslero, FechaInicioTurno, Fecha, Estado, Valor, Operador)
                  SELECT 1710, i.IdIslero, '2026-04-01 06:00', '2026-04-01 10:00', 'APROBADA', 8000, 'Tigo' FROM Islero i WHERE i.IdEstacion = 1710;");
            DataSet resumen = new VentaBL().traerResumenTurno(islero, Dia.AddHours(6), 1710);
            DataTable totales = new TurnoDA().TraerTotalesTurno(Convert.ToInt32(Sql("SELECT IdTurno FROM Turno WHERE IdEstacion = 1710")));
            DataTable puntored = R.TraerReporteConsolidadoPuntored(1710, DateTime.MinValue, DateTime.MinValue, islero, Dia.AddHours(6)).Tables[0];
            // An empty table with table 3's columns is passed for the last three table arguments.
            DataTable facturas = resumen.Tables[3].Clone();
            var m = new MensajeResumenTurno(resumen.Tables[0], resumen.Tables[1], resumen.Tables[2], "EDS 1710", "Calle 1710", "6011710", "9001710",
                "Luis Rojas", Dia.AddHours(6), false, 11900m, "1", 7, totales, Dia.AddHours(14), "", resumen.Tables[3], puntored, facturas, facturas, facturas);
            m.imprimirPOS(false);
            string texto = string.Join("", m.lineasMensaje);
            // Expected pieces include the 15 L and 150000 of both sales, the 100000 CREDI payment,
            // the 8000 recharge and the first sale's readings of 101 to 111.
            foreach (string parte in new[] { "Vendedor    : Luis Rojas", "No Turno    : 7", "Volumen : 15.00", "Dinero  : 150,000.00", "CREDI : 100,000.00", "B1710: ", "RECARGA: 8,000.00", "Fecha Fin   : 01/04/26 14:00:00", "Pos:1 - Corriente\nL.Ini : 101.000  L.Fin : 111.000" })
                Assert.Contains(parte, texto);

            // el panel imprime cada bloque una vez, cerrado con ";#", con las lecturas de las mangueras
            m.imprimirVentaPanel(false);
            Assert.All(m.lineasMensaje, l => Assert.EndsWith(";#", l));
            Assert.Contains("Pos:1 Mang: ", string.Join("", m.lineasMensaje));

            // Row 1 of table 0 is the sale ending 09:00; the date message carries its date and
            // time.
            DateTime fin = (DateTime)resumen.Tables[0].Rows[1]["FechaFinal"];
            Assert.Equal("AT+CA;01/04/26;09:00:00;#", new MensajeFechaHora("B1710", fin).mensaje);
        }

        // Solicitud de pago con datafono de una venta leida de la BD segun su tipo y el estado de su pago
        [Theory]
        [InlineData("EFEC", null, "5,100000,0,0,{0},0,0,0,100000,0,{0}")]
        [InlineData("EFEC", "APRO", "99,Error: La venta {0} ya fue aprobada previamente")]
        [InlineData("EFEC", "PROC", "99,Error: El pago de la venta {0} esta en proceso")]
        [InlineData("CRED", null, "99,Error: La venta {0} no aplica para pago con datafono")]
        [InlineData("EFEC", "OTRO", "99,Error: error en sistema")]
        public void L15_SolicitudCredibanco(string tipo, string estado, string esperado)
        {
            Estacion(1711);
            // Both sales get the case's transaction type and payment status, or NULL when there is
            // none.
            Sql($"UPDATE Venta SET IdTipoTransaccion = '{tipo}', IdEstadoTransaccionPago = {(estado == null ? "NULL" : "'" + estado + "'")} WHERE IdEstacion = 1711");
            DataRow v = Tabla("SELECT IdVentaLocal, Dinero, IdTipoTransaccion, IdEstadoTransaccionPago FROM Venta WHERE IdEstacion = 1711 AND IdVentaLocal = 1").Rows[0];
            // idVenta takes IdVentaLocal 1, which fills {0} in the expected text.
            var venta = new Venta { idVenta = (int)v["IdVentaLocal"], dinero = Convert.ToDecimal(v["Dinero"]), idTipoTransaccion = (string)v["IdTipoTransaccion"],
                idEstadoTransaccionPago = v["IdEstadoTransaccionPago"] as string };
            var solicitud = new MensajeSolicitudCredibanco(5, "R1711,1");
            // Dropping .000 lets the money read as 100000. The first case expects a request line,
            // and the others an error line starting with 99.
            Assert.Equal(string.Format(esperado, 1), solicitud.RespuestaSolicitud(venta).Replace(".000", ""));
        }
    }
}
