/*
 * Integration tests for station devices, run against the MySQL database named by the "conn" app
 * setting. They cover the POS web service calls for the Beagle controller and for tanks, packets
 * published over MQTT to a separately started listener process, and commands that DispensadorBL
 * publishes to dispensers. Each test first calls Estacion with its own id to wipe and rebuild that
 * station. It then drives the code under test and checks the result by querying tables or by
 * collecting MQTT messages. Because MQTT delivery is asynchronous, those checks poll up to 40
 * times at 250 ms intervals, about ten seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Entidades;
using EventManager.Argumentos;
using EventManager.Interfaces;
using IOTControl;
using IOTMqtt;
using MySqlConnector;
using Xunit;

namespace Tests
{
    // Issue 10: Beagle (W10), tanks and Veeder-Root (W11), station packets over MQTT (M1), DispensadorBL over MQTT (L7).
    // Stations 1200-1299; each test builds its own station: dispenser D<id> (positions 1, 2), tanks 1, 2 (Veeder-Root 1, 2).
    public class DispositivosTests
    {
        /// <summary>
        /// Opens a new connection for every call and returns ExecuteScalar's value: the first
        /// column of the first row, or null when the query yields no row. Several statements
        /// separated by semicolons run as one batch, which Estacion depends on.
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
        /// Convert.ToInt32 turns a null result into 0, so a COUNT or lookup with no row reads as 0
        /// here.
        /// </summary>
        static int Num(string sql) => Convert.ToInt32(Sql(sql));

        /// <summary>
        /// Rebuilds one station from scratch. Child rows (heights, discharges, grades, tanks,
        /// positions, dispenser, island, sales, resolution, packets) are deleted before the station
        /// row. Ids are formed by appending a digit to the station id: for 1203 the tanks and
        /// grades are 12031 and 12032, which tests reach as id * 10 + 1 and id * 10 + 2. The
        /// product family F12 and product 1200 are shared by all stations, so INSERT IGNORE keeps
        /// rows that already exist.
        /// </summary>
        static void Estacion(int id)
        {
            // Subquery text for this station's tanks, spliced into each DELETE that is keyed by
            // IdTanque.
            string t = "(SELECT IdTanque FROM Tanque WHERE IdEstacion = " + id + ")";
            Sql($@"DELETE FROM AlturasTanque WHERE IdTanque IN {t}; DELETE FROM DescargueTanque WHERE IdTanque IN {t};
                DELETE FROM Grado WHERE IdTanque IN {t}; DELETE FROM Tanque WHERE IdEstacion = {id};
                DELETE FROM Posicion WHERE IdDispensador = 'D{id}'; DELETE FROM Dispensador WHERE IdDispensador = 'D{id}';
                DELETE FROM Isla WHERE IdEstacion = {id}; DELETE FROM Venta WHERE IdEstacion = {id};
                DELETE FROM ResolucionFacturacion WHERE IdEstacion = {id}; DELETE FROM Paquete WHERE Topic = '{id}';
                DELETE FROM Estacion WHERE IdEstacion = {id};
                INSERT IGNORE INTO FamiliaProducto (IdFamiliaProducto, Nombre) VALUES ('F12', 'Corriente');
                INSERT IGNORE INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES (1200, 'Corriente', 'F12');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS, MacBeagle, MacSkyVeederRoot) VALUES ({id}, 'EDS {id}', 1200, 'BG{id}', 'VR{id}');
                INSERT INTO Isla (IdIsla, IdEstacion, NumeroIslaLocal) VALUES ({id}, {id}, 1);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal) VALUES ('D{id}', {id}, 1);
                INSERT INTO Posicion (IdPosicion, IdDispensador, NumeroPosicionLocal) VALUES ({id}1, 'D{id}', 1), ({id}2, 'D{id}', 2);
                INSERT INTO Tanque (IdTanque, IdEstacion, NumeroTanqueLocal, NumeroTanqueVeederRoot, IdProducto)
                  VALUES ({id}1, {id}, 1, 1, 1200), ({id}2, {id}, 2, 2, 1200);
                INSERT INTO Grado (IdGrado, IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio)
                  VALUES ({id}1, {id}1, 1, {id}1, 1), ({id}2, {id}2, 1, {id}2, 1);
                INSERT INTO ResolucionFacturacion (IdEstacion, RangoInicial, RangoFinal) VALUES ({id}, 1, 5000);");
        }

        /// <summary>
        /// Starts in the test binary directory and climbs parent directories until one holds
        /// BackEnd.sln. M1 uses it to find the listener executable under 008_IOTListener.
        /// </summary>
        static string Raiz()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "BackEnd.sln"))) d = d.Parent;
            return d.FullName;
        }

        // Veeder-Root answers as the station forwards them (floats as IEEE-754 hex).
        const string Inventario = "AT+RV;Di20100;002612101230" +
            "011000007459C4400459BF000459C3C00449608004128000041C8000041F00000" +
            "02200000745FA000045F9B00044FA000044BB80000000000041C0000000000000&&ABCD;#";
        /// <summary>
        /// Published to the VR topic in M1, which expects one DescargueTanque row for tank 1
        /// afterwards.
        /// </summary>
        const string Descargue = "AT+RV;Di20C01;012612101230011012612100800261210084" +
            "50A453B8000453AE00040A0000041C00000460CA000460C780040C0000041BC00004448000044ED9800;#";
        /// <summary>
        /// Published to the dispenser topic in M1, which expects it to become one Venta row with
        /// Dinero 19000 at local position 2.
        /// </summary>
        const string Venta = "AT+RA;P2;10/12/26;12:30:00;G1;D9500;T2;D19000;D2;D19000;ABC123;;;;10/12/26;12:25:00;D1000;D100;D20000;D102;1-1F;;#";

        [Fact]
        public void W10_Beagle_PorMac()
        {
            // Each test uses its own station id so tests do not share rows.
            int id = 1201;
            Estacion(id);
            var ws = PosContext.Servicio();
            // An unknown MAC does not throw. It returns an object whose HorasCorte carries the
            // text "Mac no Existe".
            Assert.Equal(id, ws.traerEstacionBeagle("BG" + id).IdEstacion);
            Assert.Equal("Mac no Existe", ws.traerEstacionBeagle("BG-no-existe").HorasCorte);
            // Both positions of dispenser D1201 are expected in IdPosicion order, as 12011 then
            // 12012.
            Assert.Equal($"[{{\"IdDispensador\":\"D{id}\",\"IdEstacion\":{id},\"IdPosicion\":{id}1}},{{\"IdDispensador\":\"D{id}\",\"IdEstacion\":{id},\"IdPosicion\":{id}2}}]",
                ws.traerMapeoBeagle("BG" + id));
            Assert.Contains("Mac no Existe", ws.traerMapeoBeagle("BG-no-existe"));
            Assert.Contains("\"NumPosLocal\":2,\"RangoFinal\":5000,\"RangoInicial\":1,\"ResolucionComun\":true", ws.traerMapeoBeagleResolucion("BG" + id));
            // For an unknown MAC the resolution call returns one entry with every field zero or
            // false, not an empty list.
            Assert.Equal("[{\"IdResolucion\":0,\"NumPosLocal\":0,\"RangoFinal\":0,\"RangoInicial\":0,\"ResolucionComun\":false}]", ws.traerMapeoBeagleResolucion("x"));
            Assert.Throws<SoapException>(() => ws.traerMapeoBeagle(""));
            // A freshly built station has no sales, so the last local sale id is "0".
            Assert.Equal("0", ws.traerIdVentaLocal(id));
        }

        [Fact]
        public void W10_Beagle_VentaYFactura()
        {
            int id = 1202;
            Estacion(id);
            var ws = PosContext.Servicio();
            // A factory gives each call its own model instance, so both inserts send identical
            // data.
            Func<VentaBeagleModel> venta = () => new VentaBeagleModel
            {
                MacDispensador = "D" + id, posicion = 1, manguera = 1, precio = 9500, cantidad = 2, valor = 19000, tipoPreset = "V", valorpreset = 19000,
                placa = "", fechaIniVenta = "10/12/26 08:00:00", fechaFinVenta = "10/12/26 08:03:00", idVentaLocal = 7,
                cantidadInicial = 100, cantidadFinal = 102, valorInicial = 1000, valorFinal = 20000
            };
            string idVentaLocal = ws.insertarVentaBeagle(venta());
            Assert.Equal("7", idVentaLocal);
            Assert.Equal("7", ws.insertarVentaBeagle(venta())); // sent twice: the same sale
            // The stored last local sale id stays 7 after the repeated post.
            Assert.Equal("7", ws.traerIdVentaLocal(id));
            // The resolution id is generated by the database, so it is read back before it is used
            // in the invoice.
            int idResolucion = Num($"SELECT IdResolucionFacturacion FROM ResolucionFacturacion WHERE IdEstacion = {id}");
            Assert.NotEqual("ERROR", ws.insertarFacturaBeagle(new FacturaBeagleModel { IdResolucion = idResolucion, Factura = 15, Venta = int.Parse(idVentaLocal) }));
            // Invoice 15 must join to the sale whose Dinero equals the posted valor of 19000.
            Assert.Equal(19000, Num($"SELECT v.Dinero FROM Factura f JOIN Venta v ON v.IdVenta = f.IdVenta WHERE f.IdResolucionFacturacion = {idResolucion} AND f.NumeroFactura = 15"));
            // A model with sale 0 and no resolution makes the service throw rather than return
            // "ERROR".
            Assert.Throws<SoapException>(() => ws.insertarFacturaBeagle(new FacturaBeagleModel { Venta = 0 }));
        }

        [Fact]
        public void W11_Tanques_AlturasDescarguesEInventario()
        {
            int id = 1203;
            Estacion(id);
            var ws = PosContext.Servicio();
            var fecha = new DateTime(2026, 12, 10, 6, 0, 0);
            // id * 10 + 1 gives 12031, tank 1 of this station.
            Assert.True(ws.insertarAlturaTanque(id * 10 + 1, fecha, 1200, 10, 5, "ISLERO"));
            Assert.Throws<SoapException>(() => ws.insertarAlturaTanque(0, fecha, 1200, 10, 5, "ISLERO"));
            // The Veeder-Root variant takes the station id and the station-local Veeder-Root tank
            // number. Number 2 maps to tank 12032, which is the row read back below.
            Assert.True(ws.insertarAlturaTanqueVeederRoot(id, new AlturaTanque { IdTanque = 2, FechaMedicion = fecha, Altura = 1500, VolumenCalculado = 8000, CapacidadTotal = 10000 }));
            // Tank number 9 does not exist in this station, so the call returns false instead of
            // throwing.
            Assert.False(ws.insertarAlturaTanqueVeederRoot(id, new AlturaTanque { IdTanque = 9, FechaMedicion = fecha }));
            Assert.Equal(8000, Num($"SELECT Volumen FROM AlturasTanque WHERE IdTanque = {id}2"));
            var descargue = new IOTMensajes.MensajeVeederRootDescargueTanque { IDEstacion = id, idTanqueSolicitado = 2, fechaIni = fecha, fechaFin = fecha.AddHours(1), VolumenIni = 3000, VolumenFin = 9000 };
            Assert.True(ws.insertarDescargueTanqueVeederRoot(descargue));
            Assert.Equal(9000, Num($"SELECT VolumenFinal FROM DescargueTanque WHERE IdTanque = {id}2"));
            Assert.Equal("VR" + id, ws.traerMacSkyVeederRoot(id));
            Sql($"INSERT INTO Venta (IdEstacion, IdVentaLocal, IdGrado, Volumen, FechaFinal) VALUES ({id}, 1, {id}2, 150, '2026-12-10 07:00')");
            // The expected 7850 equals the 8000 measured at 06:00 on tank 12032 less the 150 sold
            // at 07:00 on grade 12032.
            Assert.Equal(7850f, ws.TraerInventarioGrado(id, id * 10 + 2));
        }

        [Fact]
        public async Task M1_ElEscuchaGuardaLosPaquetesDeLaEstacion()
        {
            int id = 1204;
            Estacion(id);
            // The filter M{id}/+/+ uses one single-level MQTT wildcard per level, so it matches
            // the three-level topics published below.
            var escucha = Process.Start(new ProcessStartInfo("mono", $"\"{Raiz()}/008_IOTListener/bin/IOTListener.exe\" M{id}/+/+")
            { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // MQTTBL prints its own lines first: wait for "Escuchando <topic>", written once subscribed
                var linea = Task.Run(() => { string l; while ((l = escucha.StandardOutput.ReadLine()) != null && !l.StartsWith("Escuchando")) { } return l; });
                // WhenAny completes with whichever task finishes first. Assert.Same fails if the
                // 30-second delay wins, meaning the listener never reported its subscription.
                Assert.Same(linea, await Task.WhenAny(linea, Task.Delay(30000)));
                // Connects to a local broker with empty credentials.
                var mqtt = new MQTTBL("127.0.0.1", "", "", "0");
                // publicar returns an empty string on success.
                Assert.Equal("", mqtt.publicar($"M{id}/br{id}/D{id}", "AT+R0;P1;D3;#", 1));
                Assert.Equal("", mqtt.publicar($"M{id}/br{id}/D{id}", Venta, 1));
                Assert.Equal("", mqtt.publicar($"M{id}/br{id}/VR{id}", Inventario, 1));
                Assert.Equal("", mqtt.publicar($"M{id}/br{id}/VR{id}", Descargue, 1));
                // The five results are joined into one string. "43121" means 4 packets stored,
                // position 12041 in state 3, 1 sale, 2 tank-height rows and 1 discharge for tank
                // 1.
                string consulta = $@"SELECT CONCAT((SELECT COUNT(*) FROM Paquete WHERE Topic = '{id}'),
                    (SELECT IdEstadoPosicion FROM Posicion WHERE IdPosicion = {id}1), (SELECT COUNT(*) FROM Venta WHERE IdEstacion = {id}),
                    (SELECT COUNT(*) FROM AlturasTanque WHERE IdTanque IN ({id}1, {id}2)), (SELECT COUNT(*) FROM DescargueTanque WHERE IdTanque = {id}1))";
                // Polls for at most 40 × 250 ms because the listener writes to the database
                // asynchronously.
                for (int i = 0; i < 40 && Convert.ToString(Sql(consulta)) != "43121"; i++) Thread.Sleep(250);
                Assert.Equal("43121", Convert.ToString(Sql(consulta)));
                Assert.Equal(19000, Num($"SELECT Dinero FROM Venta WHERE IdEstacion = {id} AND NumeroPosicionLocal = 2"));
                // Columns prefixed a come from tank 1 and columns prefixed b from tank 2; MySQL
                // prints the decimal columns with three places.
                Assert.Equal("5000.500 1200.250 8000.000 10000.000", Sql($"SELECT CONCAT(a.Volumen, ' ', a.Altura, ' ', b.Volumen, ' ', b.VolumenTanque) FROM AlturasTanque a, AlturasTanque b WHERE a.IdTanque = {id}1 AND b.IdTanque = {id}2"));
                Assert.Equal(9000, Num($"SELECT VolumenFinal FROM DescargueTanque WHERE IdTanque = {id}1"));
            }
            finally { escucha.Kill(); }
        }

        // pLogMsg "1" logs every packet, "0" only sales; a state of an unknown position is logged as an error.
        [Theory]
        [InlineData(1205, "1", "AT+R0;P9;D3;#", 1)]
        [InlineData(1206, "0", "AT+R0;P9;D3;#", 0)]
        [InlineData(1207, "0", "AT+C2;#", 0)]
        public void M1_RegistroDePaquetes(int id, string logMsg, string paquete, int registrados)
        {
            Estacion(id);
            int errores = Num("SELECT COUNT(*) FROM Error WHERE Error = 'Posicion no existe'");
            // Packets are stored with the station id as Topic, which the count below filters on.
            new MensajeBL(paquete, $"EDS/br{id}/D{id}").insertarPaquete(logMsg);
            Assert.Equal(registrados, Num($"SELECT COUNT(*) FROM Paquete WHERE Topic = '{id}'"));
            // Estacion does not clear the Error table, so the test counts errors before and after
            // and compares the difference. Only AT+R0 packets for the missing position 9 should
            // add one.
            Assert.Equal(paquete.StartsWith("AT+R0") ? 1 : 0, Num("SELECT COUNT(*) FROM Error WHERE Error = 'Posicion no existe'") - errores);
        }

        /// <summary>
        /// Collects every received MQTT message as "topic message". The ConcurrentQueue lets the
        /// test read while the client is still enqueuing.
        /// </summary>
        class Observador : IObserver
        {
            public readonly ConcurrentQueue<string> Recibidos = new ConcurrentQueue<string>();
            /// <summary>
            /// The cast assumes the event arguments are always MensajeMqtt; any other type throws
            /// InvalidCastException.
            /// </summary>
            public void Update(object sender, EventArgs e) { var m = (MensajeMqtt)e; Recibidos.Enqueue(m.topic + " " + m.mensaje); }
        }

        [Fact]
        public void L7_DispensadorBL_PublicaAlDispensador()
        {
            int id = 1210;
            Estacion(id);
            // cid is a random request id. The suffixes 2, 3 and 4 keep each later request
            // distinct.
            string mac = "D" + id, cid = Guid.NewGuid().ToString();
            var obs = new Observador();
            var escucha = new MQTTBL("127.0.0.1", "", "", "0");
            escucha.AttachMensajeMqtt(obs);
            // The multi-level wildcard EDS/# catches both the EDS/{mac} and the EDS/{id}/...
            // topics that appear in the expected list.
            escucha.iniciarEscuchaMensajes("EDS/#");
            var grado = new Grado { idEstacion = id, idDispensador = mac, idPosicion = id * 10 + 1, numeroPosicionLocal = 1, idGrado = id * 10 + 1, numeroGradoLocal = 1, precio = 9500 };
            var bl = new DispensadorBL();
            Assert.True(bl.enviarPreset(grado, "V", 20000));
            Assert.Equal("", bl.SeleccionarModoTrabajo(id, mac, 1, 0));
            Assert.True(bl.enviarCambioPrecio(grado));
            var cultura = System.Globalization.CultureInfo.CurrentCulture;
            // Under es-CO the expected message still reads D9500.5 with a dot, so the price must
            // not follow the current culture's decimal comma.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("es-CO"); // coma decimal
            grado.precio = 9500.5m;
            Assert.True(bl.enviarCambioPrecio(grado));
            // The previous culture is restored before later calls format values.
            System.Globalization.CultureInfo.CurrentCulture = cultura;
            Assert.Equal("", bl.enviarSolicitudMedidasVeederRoot("VR" + id, id, cid));
            Assert.Equal("", bl.enviarSolicitudDescarguesVeederRoot("VR" + id, id, 2, cid + "2"));
            Assert.Equal("", bl.enviarHoraUltimoCorteRealizado("VR" + id, id, new DateTime(2026, 12, 10, 22, 5, 0), cid + "3"));
            Assert.Equal(-1, bl.TraerEstadoActual(id, mac));
            Assert.Equal("", bl.TraerEstadoActualPosicion(id, mac, 10, cid + "4"));
            Assert.True(bl.solicitarConfiguracion(mac));
            Assert.True(bl.SolicitarTotales(mac));
            // enviarPreset creates a ProgramacionVenta row, and its id appears in the preset
            // message in hexadecimal through {prog:X}: for example, 255 becomes FF.
            int prog = Num($"SELECT MAX(IdProgramacionVenta) FROM ProgramacionVenta WHERE IdDispensador = '{mac}'");
            var esperados = new[] {
                $"EDS/{mac} AT+C3;P1;G1;D9500;T2;D20000;;0;0-{prog:X};;#", $"EDS/{id}/{mac} AT+C4;M1;E0;#", $"EDS/{id}/{mac} AT+C1;P1;G1;D9500;#", $"EDS/{id}/{mac} AT+C1;P1;G1;D9500.5;#",
                $"EDS/{id}/VR{id} AT+CV;Di20100;#", $"EDS/{id}/VR{id} AT+CV;Di20C02;#", $"EDS/{id}/VR{id} RCORT;22:05",
                $"EDS/{id}/{mac} AT+C0;#", $"EDS/{id}/{mac} AT+C0;PA;#", $"EDS/{mac} AT+C2;#", $"EDS/{mac} AT+C6;P1;#" };
            // Except yields the expected messages not yet received. Being set-based, it ignores
            // order and duplicates. The loop stops once that set is empty or after about ten
            // seconds.
            for (int i = 0; i < 40 && esperados.Except(obs.Recibidos).Any(); i++) Thread.Sleep(250);
            Assert.Empty(esperados.Except(obs.Recibidos));
        }
    }
}
