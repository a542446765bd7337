/*
 * Integration tests for fleet credit. Flota seeds an owner, a station with one grade priced at
 * 10000, a client, a credit account, a vehicle and two identifiers, using raw SQL for the
 * infrastructure and the data-access and business classes for the client side. The tests then call
 * the service's authorization, balance and store-credit methods, or the account, discount, vehicle
 * and restriction classes, and check the results and the stored rows with scalar queries. The
 * station number also serves as the id of the owner, grade, position and tank, so each test owns
 * its rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Services.Protocols;
using Entidades;
using IOTControl;
using IOTWebService;
using MySqlConnector;
using TelleVo;
using Xunit;

namespace Tests
{
    // Credito de flotas: W13 autorizacion en la pista, W14 saldo, W15 credito en la tienda, L5 clientes, cuentas,
    // descuentos, vehiculos y restricciones. Cada prueba usa su propia estacion (y propietario) 1400-1499.
    public class CreditoTests
    {
        /// <summary>
        /// Opens a new connection per call and returns the first column of the first row.
        /// Multi-statement strings run as one batch.
        /// </summary>
        static object Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        // Estacion eds del propietario eds con el grado eds (Corriente a 10000) y su cliente "Flota eds": cuenta de credito
        // (cupo 500000, saldo 300000), vehiculo P{eds} con TAG T{eds} e iButton I{eds} de clave 1234. Devuelve {cliente, cuenta}.
        static int[] Flota(int eds)
        {
            // cl and rv are subqueries used inside IN lists to delete rows that hang off the
            // owner's clients and restrictions before the parent rows are deleted.
            string cl = $"(SELECT IdClienteEDS FROM ClienteEDS WHERE IdPropietarioEDS = {eds})";
            string rv = $"(SELECT IdRestriccionVehiculo FROM RestriccionVehiculo WHERE IdPropietarioEDS = {eds})";
            // Deletes run from child to parent. Family CORR and product 1400 are shared and never
            // deleted, hence INSERT IGNORE. The dispenser takes MAX(IdIsla) because the island id
            // is generated on insert. Grade eds sells CORR at price level 1, which costs 10000.
            Sql($@"DELETE FROM AutorizacionOnLine WHERE IdEstacion = {eds}; DELETE FROM AutorizacionCanastillaCredito WHERE IdEstacion = {eds};
                DELETE FROM Venta WHERE IdEstacion = {eds}; DELETE FROM PagoVenta WHERE IdEstacion = {eds};
                DELETE FROM RestriccionDia WHERE IdRestriccionVehiculo IN {rv};
                DELETE FROM RestriccionEstacion WHERE IdRestriccionVehiculo IN {rv};
                DELETE FROM RestriccionFamiliaProducto WHERE IdRestriccionVehiculo IN {rv};
                DELETE FROM RestriccionVehiculo WHERE IdPropietarioEDS = {eds}; DELETE FROM Vehiculo WHERE IdPropietarioEDS = {eds};
                DELETE FROM Identificador WHERE IdPropietarioEDS = {eds}; DELETE FROM DescuentoClienteEDS WHERE IdClienteEDS IN {cl};
                DELETE FROM CuentaClienteEDS WHERE IdClienteEDS IN {cl}; DELETE FROM ClienteEDS WHERE IdPropietarioEDS = {eds};
                DELETE FROM PropietarioRedEDS WHERE IdPropietarioRed = {eds} OR IdPropietarioEDS = {eds};
                DELETE FROM PropietarioRed WHERE IdPropietarioRed = {eds}; DELETE FROM Grado WHERE IdGrado = {eds};
                DELETE FROM Posicion WHERE IdPosicion = {eds}; DELETE FROM Dispensador WHERE IdDispensador = 'C{eds}';
                DELETE FROM Isla WHERE IdEstacion = {eds}; DELETE FROM Tanque WHERE IdEstacion = {eds};
                DELETE FROM PrecioProducto WHERE IdEstacion = {eds}; DELETE FROM Estacion WHERE IdEstacion = {eds};
                DELETE FROM PropietarioEDS WHERE IdPropietarioEDS = {eds};
                INSERT INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario) VALUES ({eds}, 'Flotas {eds}');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS) VALUES ({eds}, 'EDS {eds}', {eds});
                INSERT IGNORE INTO FamiliaProducto (IdFamiliaProducto, Nombre) VALUES ('CORR', 'Corriente');
                INSERT IGNORE INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES (1400, 'Corriente', 'CORR');
                INSERT INTO Tanque (IdTanque, IdEstacion, NumeroTanqueLocal, IdProducto) VALUES ({eds}, {eds}, 1, 1400);
                INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES ({eds}, 1);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal) SELECT 'C{eds}', MAX(IdIsla), 1 FROM Isla WHERE IdEstacion = {eds};
                INSERT INTO Posicion (IdPosicion, IdDispensador, NumeroPosicionLocal) VALUES ({eds}, 'C{eds}', 1);
                INSERT INTO Grado (IdGrado, IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES ({eds}, {eds}, 1, {eds}, 1);
                INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio) VALUES ({eds}, 'CORR', 1, 10000);");
            int cliente = new ClienteEDSDA().InsertarClienteEDS("Flota " + eds, "NIT" + eds, "Calle 1", "555", "Ana", "f@x.co", eds, true, eds, 7);
            // Quota 500000 with balance 300000; W14 reads these back as saldoAprobacion and
            // saldoDisponible.
            int cuenta = new CuentaClienteEDSBL().InsertarCuentaClienteEDS(new CuentaClienteEDS { IdClienteEDS = cliente, CupoApertura = 500000,
                IdTipoCuentaCliente = "CREDI", SaldoActual = 300000, FechaCreacion = DateTime.Now, FechaFinalizacion = DateTime.Now.AddYears(1), Activo = true, Nombre = "Principal" });
            // The plate goes in as "p1400", yet later checks expect "P1400", and the export test
            // expects its upper-case form.
            Assert.True(new VehiculoDA().InsertarVehiculo(eds, "p" + eds, "AUTO", true, cliente, 0, cuenta, 0) > 0);
            // tipo[0] is 'T' or 'I', and adding eds as a string gives "T1400" and "I1400"; both
            // identifiers carry plate P{eds}.
            foreach (string tipo in new[] { "TAG", "IBUTT" })
                Assert.True(new IdentificadorBL().InsertarIdentificador(new Identificador { IdTipoIdentificador = tipo, _Identificador = tipo[0] + eds.ToString(),
                    Activo = true, IdPropietarioEDS = eds, Placa = "P" + eds }) > 0);
            // Only the iButton gets key 1234; the TAG has none, so Autorizar passes an empty key
            // by default.
            Sql($"UPDATE Identificador SET Clave = '1234' WHERE Identificador = 'I{eds}'");
            return new[] { cliente, cuenta };
        }

        /// <summary>
        /// grado 0 means the station's own grade eds; -1 asks for a grade that does not exist. The
        /// identifier defaults to TAG T{eds}.
        /// </summary>
        static RespuestaAutorizacionOnLine Autorizar(int eds, string id = null, string tipo = "TAG", string clave = "", int grado = 0) =>
            PosContext.Servicio().AutorizacionOnLine(eds, grado == 0 ? eds : grado, 1000, id ?? "T" + eds, 1, DateTime.Now, tipo, clave, "C" + eds, 10000, "P" + eds);

        /// <summary>
        /// Returns the restriction id, which the station, family and day restrictions below attach
        /// to.
        /// </summary>
        static int Restriccion(int eds, int visitasDia = 0, bool porVolumen = false, decimal valorVisita = 0, decimal valorMes = 0) =>
            new RestriccionVehiculoDA().InsertarRestriccionVehiculo(eds, "P" + eds, visitasDia, 0, 0, porVolumen, valorVisita, 0, valorMes, true);

        [Fact]
        public void W13_AutorizacionOnLine_AutorizaConElSaldoDeLaCuenta()
        {
            Flota(1400);
            // With no restriction the whole balance is authorized: 300000 in money (ModoControl
            // 0), at the grade's price of 10000.
            RespuestaAutorizacionOnLine r = Autorizar(1400);
            Assert.True(r.autorizado, r.mensajeRespuesta);
            Assert.Equal(new object[] { "00", 300000m, 10000m, "Flota 1400", "P1400", "CREDI", true, 0 },
                new object[] { r.codRespuesta, r.dineroAutorizado, r.ppu, r.nombreCliente, r.placa, r.idFormaPago, r.esDinero, r.ModoControl });
            EllaLix ws = PosContext.Servicio();
            // The extra text is stored on the authorization row by its number; number 0 is
            // refused.
            Assert.True(ws.insertarInformacionAdicionalQuadator("orden 9", int.Parse(r.NumeroAutorizacionOnLine)));
            Assert.Equal("orden 9", Sql($"SELECT InformacionAdicional FROM AutorizacionOnLine WHERE IdAutorizacionOnLine = {r.NumeroAutorizacionOnLine}"));
            Assert.False(PosContext.Servicio().insertarInformacionAdicionalQuadator("orden 9", 0));
        }

        [Theory]
        [InlineData("clave", 1401, "02", "Clave del identificador incorrecta")]
        [InlineData("identificador", 1402, "01", "Identificador no registrado o inactivo")]
        [InlineData("grado", 1403, "05", "El grado no existe en la estacion")]
        [InlineData("saldo", 1404, "03", "Saldo insuficiente")]
        [InlineData("visitas", 1405, "04", "El vehiculo excede las visitas permitidas")]
        [InlineData("estacion", 1406, "04", "Estacion no permitida para el vehiculo")]
        [InlineData("familia", 1407, "04", "Producto no permitido para el vehiculo")]
        [InlineData("dia", 1408, "04", "Dia no permitido para el vehiculo")]
        public void W13_AutorizacionOnLine_RechazaYRegistraElRechazo(string caso, int eds, string codigo, string mensaje)
        {
            // Each case changes one thing from a valid setup and expects the listed code, zero
            // money, no authorization number and a RECHA row with the message.
            int cuenta = Flota(eds)[1];
            var da = new RestriccionVehiculoDA();
            if (caso == "saldo") Sql($"UPDATE CuentaClienteEDS SET SaldoActual = 0 WHERE IdCuentaCliente = {cuenta}");
            // A limit of one visit per day: the first authorization, asserted to pass, uses it up,
            // so the later one is refused.
            if (caso == "visitas") Assert.True(Restriccion(eds, visitasDia: 1) > 0 && Autorizar(eds).autorizado);
            // Only station 1499 is allowed, and the restriction for the dispensing grade's family
            // allows only DIES while the grade sells CORR.
            if (caso == "estacion") Assert.True(da.InsertarRestriccionEstacion(Restriccion(eds), 1499) > 0);
            if (caso == "familia") Assert.True(da.InsertarRestriccionFamiliaProducto(Restriccion(eds), "DIES") > 0);
            // solo se permite manana (1 domingo ... 7 sabado, como DAYOFWEEK)
            if (caso == "dia") Assert.True(da.InsertarRestriccionDia(Restriccion(eds), ((int)DateTime.Now.DayOfWeek + 1) % 7 + 1) > 0);
            // Key 9999 does not match 1234, and T9{eds} was never registered.
            RespuestaAutorizacionOnLine r = caso == "clave" ? Autorizar(eds, "I" + eds, "IBUTT", "9999")
                : caso == "identificador" ? Autorizar(eds, "T9" + eds) : Autorizar(eds, grado: caso == "grado" ? -1 : 0);
            Assert.Equal(new object[] { false, codigo, mensaje, 0m, null }, new object[] { r.autorizado, r.codRespuesta, r.mensajeRespuesta, r.dineroAutorizado, r.NumeroAutorizacionOnLine });
            Assert.Equal(mensaje, Sql($"SELECT Mensaje FROM AutorizacionOnLine WHERE IdEstacion = {eds} AND IdEstadoAutorizacion = 'RECHA'"));
        }

        [Fact]
        public void W13_AutorizacionOnLine_LimitaPorVolumenYDaElDescuentoDelCliente()
        {
            int cliente = Flota(1409)[0];
            // A per-visit limit of 20 by volume authorizes 20 units, which is 20 × 10000 = 200000
            // in money, with esDinero false and ModoControl 2. The 5% client discount comes back
            // with the answer.
            Restriccion(1409, porVolumen: true, valorVisita: 20);
            Assert.True(new DescuentoClienteEDSBL().InsertarDescuentoClienteEDS(new DescuentoClienteEDS { IdClienteEDS = cliente, Valor = 5, EsPorcentaje = true,
                FechaFinalizacion = DateTime.Now.AddDays(1), Activo = true }) > 0);
            RespuestaAutorizacionOnLine r = Autorizar(1409);
            Assert.Equal(new object[] { true, 20m, 200000m, false, 2, 20m, 5m, true },
                new object[] { r.autorizado, r.volumenAutorizado, r.dineroAutorizado, r.esDinero, r.ModoControl, r.volVisita, r.valorDescuneto, r.EsPorcentajeDescuento });
        }

        [Fact]
        public void W13_AutorizacionOnLine_DescuentaLoVendidoDelCupoDelMes()
        {
            Flota(1410);
            // The monthly cap of 100000 is below the balance of 300000, so the first authorization
            // gives 100000.
            Restriccion(1410, valorMes: 100000);
            RespuestaAutorizacionOnLine primera = Autorizar(1410);
            Assert.Equal(100000m, primera.dineroAutorizado);
            // Linking an 80000 sale to the first authorization leaves 100000 − 80000 = 20000, with
            // one monthly visit counted.
            Sql($"INSERT INTO Venta (IdEstacion, IdVentaLocal, Dinero, Volumen, NumeroAutorizacionOnLine) VALUES (1410, 1, 80000, 8, '{primera.NumeroAutorizacionOnLine}')");
            RespuestaAutorizacionOnLine r = Autorizar(1410);
            Assert.Equal(new object[] { true, 20000m, 1, 80000m }, new object[] { r.autorizado, r.dineroAutorizado, r.visitaMes, r.dinMes });
        }

        [Fact]
        public void W13_AutorizacionOnLine_AceptaClientesDeLaRedDelPropietario()
        {
            Flota(1411);
            Flota(1412);
            // Station 1412 rejects 1411's TAG with 01 until both owners share network 1411. After
            // that it authorizes with 1411's client and plate and records the network on the row.
            Assert.Equal("01", Autorizar(1412, "T1411").codRespuesta);
            Sql("INSERT INTO PropietarioRed (IdPropietarioRed, Nombre) VALUES (1411, 'Red 1411'); INSERT INTO PropietarioRedEDS VALUES (1411, 1411), (1411, 1412);");
            RespuestaAutorizacionOnLine r = Autorizar(1412, "T1411");
            Assert.True(r.autorizado, r.mensajeRespuesta);
            Assert.Equal(new object[] { "Flota 1411", "P1411", 1411 }, new object[] { r.nombreCliente, r.placa,
                Convert.ToInt32(Sql($"SELECT IdPropietarioRed FROM AutorizacionOnLine WHERE IdAutorizacionOnLine = {r.NumeroAutorizacionOnLine}")) });
        }

        /// <summary>
        /// Each action passes an argument left at zero or null, and the result is discarded because
        /// only the thrown fault matters.
        /// </summary>
        static readonly Dictionary<string, Action<EllaLix>> Guardas = new Dictionary<string, Action<EllaLix>>
        {
            ["AutorizacionOnLine"] = ws => ws.AutorizacionOnLine(1400, 1400, 0, "T1400", 1, DateTime.Now, "TAG", "", "C1400", 0, "P1400"),
            ["SolicitaSaldo"] = ws => ws.SolicitaSaldo(1400, "T1400", "TAG", null),
            ["SolicitarAutorizacionCanastillaOnLine"] = ws => ws.SolicitarAutorizacionCanastillaOnLine(1400, "T1400", 1, DateTime.Now, null, "", 1000),
            ["RegistrarVentaAutorizacionCanastilla"] = ws => ws.RegistrarVentaAutorizacionCanastilla(1, 0),
            ["insertarInformacionAdicionalQuadator"] = ws => ws.insertarInformacionAdicionalQuadator(null, 1),
        };

        [Theory]
        [InlineData("AutorizacionOnLine")]
        [InlineData("SolicitaSaldo")]
        [InlineData("SolicitarAutorizacionCanastillaOnLine")]
        [InlineData("RegistrarVentaAutorizacionCanastilla")]
        [InlineData("insertarInformacionAdicionalQuadator")]
        public void W13_W15_GuardasDeParametros(string metodo)
        {
            // A fresh service per case; the SOAP fault message must be exactly "Unauthorized".
            Assert.Equal("Unauthorized", Assert.Throws<SoapException>(() => Guardas[metodo](PosContext.Servicio())).Message);
        }

        [Fact]
        public void W14_SolicitaSaldo_ConLaClaveDelIdentificador()
        {
            Flota(1413);
            // The right key 1234 gives both balances; key "1" gives 0 and the key error message.
            RespuestaSaldoOnLine r = PosContext.Servicio().SolicitaSaldo(1413, "I1413", "IBUTT", "1234");
            Assert.Equal(new object[] { 300000m, 500000m, "Flota 1413", "P1413", "I1413" }, new object[] { r.saldoDisponible, r.saldoAprobacion, r.nombreCliente, r.placa, r.nroTarjeta });
            r = PosContext.Servicio().SolicitaSaldo(1413, "I1413", "IBUTT", "1");
            Assert.Equal(new object[] { 0m, "Clave del identificador incorrecta" }, new object[] { r.saldoDisponible, r.mensaje });
        }

        [Fact]
        public void W14_CreditosDeContingenciaYVentaDeEfectivoACredito()
        {
            int cuenta = Flota(1417)[1];
            // Both identifiers share one vehicle, so the two rows are sorted before joining, and
            // either row gives the plate and the balance. A cutoff one hour ahead returns nothing.
            DataRowCollection filas = PosContext.Servicio().traerCreditosContingencia(1417, DateTime.Now.AddDays(-1)).Tables[0].Rows;
            Assert.Equal(new object[] { "I1417 T1417", "P1417", 300000m }, new object[] { string.Join(" ", new[] { filas[0]["Identificador"], filas[1]["Identificador"] }.OrderBy(x => x)),
                filas[1]["Placa"], Convert.ToDecimal(filas[1]["SaldoActual"]) });
            Assert.Empty(PosContext.Servicio().traerCreditosContingencia(1417, DateTime.Now.AddHours(1)).Tables[0].Rows);
            Sql(@"INSERT INTO Venta (IdEstacion, IdVentaLocal, Dinero, Volumen, IdTipoTransaccion) VALUES (1417, 5, 40000, 4, 'EFEC');
                INSERT INTO PagoVenta (IdVentaLocal, IdEstacion, IdFormaPago, Valor) VALUES (5, 1417, 'EFE', 40000);");
            // Converting twice must debit once: 300000 − 40000 = 260000, with the sale, plate and
            // payment switched to credit.
            for (int i = 0; i < 2; i++) PosContext.Servicio().ConvertirVentaEfectivoACredito(5, 1417, "T1417", "TAG");
            Assert.Equal(new object[] { "CRED", "P1417", "CREDI", 260000m }, new object[] { Sql("SELECT IdTipoTransaccion FROM Venta WHERE IdEstacion = 1417"),
                Sql("SELECT Placa FROM Venta WHERE IdEstacion = 1417"), Sql("SELECT IdFormaPago FROM PagoVenta WHERE IdEstacion = 1417"),
                new CuentaClienteEDSBL().TraerCuentaClienteEDS(cuenta).SaldoActual });
        }

        [Fact]
        public void W15_CreditoCanastilla_DescuentaElSaldoYRegistraLaVenta()
        {
            int[] flota = Flota(1414);
            EllaLix ws = PosContext.Servicio();
            // 45000 from 300000 leaves 255000. The authorization is then tied to store sale 77.
            RespuestaAutorizacionCreditoCanastaModel r = ws.SolicitarAutorizacionCanastillaOnLine(1414, "T1414", 1, DateTime.Now, "TAG", "", 45000);
            Assert.Equal(new object[] { true, 255000m, flota[0], "NIT1414", "AUTOR" }, new object[] { r.autorizado, r.Saldo, r.IdCliente, r.NIT, r.IdEstadoAutorizacion });
            Assert.True(PosContext.Servicio().RegistrarVentaAutorizacionCanastilla(r.IdAutorizacionCanastillaCredito, 77));
            Assert.Equal(77, Convert.ToInt32(Sql($"SELECT IdVentaCanastilla FROM AutorizacionCanastillaCredito WHERE IdAutorizacionCanastillaCredito = {r.IdAutorizacionCanastillaCredito}")));
            // 300000 is more than 255000, so the request is rejected and the balance stays at
            // 255000.
            r = PosContext.Servicio().SolicitarAutorizacionCanastillaOnLine(1414, "T1414", 1, DateTime.Now, "TAG", "", 300000);
            Assert.Equal(new object[] { false, "Saldo insuficiente", "RECHA" }, new object[] { r.autorizado, r.Mensaje, r.IdEstadoAutorizacion });
            Assert.Equal(255000m, new CuentaClienteEDSBL().TraerCuentaClienteEDS(flota[1]).SaldoActual);
        }

        [Fact]
        public void L5_ClientesCuentasSaldosYDescuentos()
        {
            int[] flota = Flota(1415);
            var cuentas = new CuentaClienteEDSBL();
            // A recharge of 50000 raises 300000 to 350000; account -1 returns false.
            Assert.True(cuentas.InsertarSaldoCuentaClienteEDS(flota[1], 50000, "recarga", 7));
            Assert.False(new CuentaClienteEDSBL().InsertarSaldoCuentaClienteEDS(-1, 50000, "recarga", 7));
            CuentaClienteEDS cuenta = new CuentaClienteEDSBL().TraerCuentaClienteEDS(flota[1]);
            Assert.Equal(new object[] { 350000m, "Credito", flota[0] }, new object[] { cuenta.SaldoActual, cuenta.TipoCuentaCliente, cuenta.IdClienteEDS });
            // The fetched account is reused as a template for a second, prepaid account at price
            // level 2, whose id is higher than the first.
            cuenta.IdTipoCuentaCliente = "PREPA";
            cuenta.IdNivelPrecio = 2;
            Assert.True(new CuentaClienteEDSBL().InsertarCuentaClienteEDS(cuenta) > flota[1]);
            // An unknown client gives 0 here, while an unknown discount client gives -1 below.
            Assert.Equal(0, new CuentaClienteEDSBL().InsertarCuentaClienteEDS(new CuentaClienteEDS { IdClienteEDS = -1, Nombre = "X" }));
            Assert.Equal(new[] { "Credito", "Prepago" }, new CuentaClienteEDSBL().TraerCuentasClienteEDS(flota[0]).ConvertAll(c => c.TipoCuentaCliente));
            Assert.Equal(2, new CuentaClienteEDSBL().TraerCuentasClienteEDS(flota[0])[1].IdNivelPrecio);
            // A second client with the same NIT is refused with 0, and only one shared client row
            // exists.
            Assert.Equal(0, new ClienteEDSDA().InsertarClienteEDS("Otra", "NIT1415", "", "", "", "", 1415, true, 1415, 7));
            Assert.Single(new ClienteEDSDA().TraerClientesCompartidos(1415).Tables[0].Rows);

            // A fixed discount of 300 is replaced by 7% under the same id, and the authorization
            // then carries 7.
            int descuento = new DescuentoClienteEDSBL().InsertarDescuentoClienteEDS(new DescuentoClienteEDS { IdClienteEDS = flota[0], Valor = 300, FechaFinalizacion = DateTime.Now.AddDays(9), Activo = true });
            Assert.True(new DescuentoClienteEDSBL().ActualizarDescuentoClienteEDS(new DescuentoClienteEDS { IdDescuentoClienteEDS = descuento, Valor = 7, EsPorcentaje = true, FechaFinalizacion = DateTime.Now.AddDays(9), Activo = true }));
            DescuentoClienteEDS d = new DescuentoClienteEDSBL().TraerDescuentosClienteEDS(flota[0])[0];
            Assert.Equal(new object[] { descuento, 7m, true }, new object[] { d.IdDescuentoClienteEDS, d.Valor, d.EsPorcentaje });
            Assert.Equal(-1, new DescuentoClienteEDSBL().InsertarDescuentoClienteEDS(new DescuentoClienteEDS { IdClienteEDS = -1 }));
            Assert.Equal(7m, Autorizar(1415).valorDescuneto);
        }

        [Fact]
        public void L5_VehiculosDeLaCuentaSeImportanYExportanConSusRestricciones()
        {
            int[] flota = Flota(1416);
            // Flags "1" and "SI" both export as 1 and "" as 0. Sunday is off and the other six
            // days are on, so six day restrictions are created, while the original vehicle exports
            // Sunday as 1.
            new VehiculoDA().SubirVehiculosPorCuenta(new VehiculoExportarModel { NombreCliente = "Flota 1416", NombreCuenta = "Principal", Placa = "q1416",
                IdTipoIdentificador = "TAG", Identificador = "Q1416", VisitasDia = "2", VisitasSemana = "0", VisitasMes = "0", PorVolumen = "False",
                ValorVisita = "50000", ValorSemana = "0", ValorMes = "0", AcumuladoVisitasDia = "0", AcumuladoVisitasSemana = "0", AcumuladoVisitasMes = "0",
                AcumuladoValorDia = "0", AcumuladoValorSemana = "0", AcumuladoValorMes = "0", CORR = "1", DIES = "", EXTR = "SI", PLUS = "", PREM = "", SUPM = "", SUPR = "",
                DOMINGO = "0", LUNES = "1", MARTES = "1", MIERCOLES = "1", JUEVES = "1", VIERNES = "1", SABADO = "1" }, 1416, 1416, 7, flota[1], flota[0]);
            DataRowCollection filas = new VehiculoDA().TraerVehiculosExportarPorCuenta(flota[1]).Tables[0].Rows;
            Assert.Equal(new object[] { 2, "P1416", "Q1416", "Q1416", 2, 50000m, 1, 0, 1, 0, 1 }, new object[] { filas.Count, filas[0]["Placa"], filas[1]["Placa"],
                filas[1]["Identificador"], Convert.ToInt32(filas[1]["VisitasDia"]), Convert.ToDecimal(filas[1]["ValorVisita"]), Convert.ToInt32(filas[1]["CORR"]),
                Convert.ToInt32(filas[1]["DIES"]), Convert.ToInt32(filas[1]["EXTR"]), Convert.ToInt32(filas[1]["DOMINGO"]), Convert.ToInt32(filas[0]["DOMINGO"]) });
            // A partial plate "416" matches both vehicles of the client.
            Assert.Equal(2, new VehiculoDA().TraerVehiculosPorPlaca(1416, flota[0], "416").Tables[0].Rows.Count);
            // Inserting plate Q1416 again is refused with -1.
            Assert.Equal(-1, new VehiculoDA().InsertarVehiculo(1416, "Q1416", "AUTO", true, flota[0], 0, flota[1], 0));
            int restriccion = Convert.ToInt32(new RestriccionVehiculoDA().TraerRestriccionVehiculo(1416, "q1416").Tables[0].Rows[0]["IdRestriccionVehiculo"]);
            Assert.Equal(6, new RestriccionVehiculoDA().TraerRestriccionesDia(restriccion).Tables[0].Rows.Count);
            // Day 9 is outside 1..7 and is refused with -1; deleting the day restrictions then
            // leaves none.
            Assert.Equal(-1, new RestriccionVehiculoDA().InsertarRestriccionDia(restriccion, 9));
            Assert.True(new RestriccionVehiculoDA().EliminarRestriccionesDia(restriccion));
            Assert.Empty(new RestriccionVehiculoDA().TraerRestriccionesDia(restriccion).Tables[0].Rows);
        }
    }
}
