/*
 * Integration tests for station configuration, covering the POS web service (EllaLix from
 * PosContext.Servicio) and the business-layer classes for islands, dispensers, grades, terminals,
 * payments, isleros, owners and roles. Each test that writes calls Estacion with its own id, which
 * deletes that station's rows and rebuilds a known fixture. The test then asserts through the
 * service or a BL class, sometimes reading tables directly through Sql. Guard checks share one
 * theory: Guardas maps each method name to an invalid call, and the theory looks the call up by
 * name. Station 1099 is never built and serves as a station without data.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Services.Protocols;
using Encripcion.Encrypter;
using Entidades;
using IOTControl;
using IOTWebService;
using MySqlConnector;
using Xunit;

namespace Tests
{
    // Estacion: W3 configuracion para el POS, W4 terminales y pagos, W16 identificadores, L6 pista y productos,
    // L8 isleros, L9 propietarios, roles y recursos. Cada prueba usa su propia estacion (y propietario) 1000-1099.
    public class EstacionTests
    {
        /// <summary>
        /// Opens a new connection per call and returns ExecuteScalar's value, or null when no row
        /// matches. W16_Rechazos relies on that null.
        /// </summary>
        static object Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        // Estacion eds del propietario eds: isla 1 con dispensadores D{eds}A (posiciones 1 y 2, un grado cada una) y D{eds}B
        // inactivo, producto eds de familia F{eds} en los tanques 1 y 2, precio 15000 con hora feliz a 14000, terminal
        // IMEI{eds}, isleros Ana y Beto, modulo FIDTE, formas de pago EFE, TDEB (y TCRE inactiva), 2 datafonos y 2 usuarios Credibanco.
        static void Estacion(int eds)
        {
            // Multi-table DELETE ... JOIN statements clear children before parents, because
            // grades, positions and dispensers are reached only through tanks or islands. The LIKE
            // 'T{eds}-%' pattern also removes owners that L9 creates with NIT T1009-1. On rebuild,
            // the island id is generated. Both dispensers are produced by joining that island with
            // a two-row derived table (A: number 1, active; B: number 2, inactive). ON DUPLICATE
            // KEY UPDATE reactivates an existing product. Only dispenser A gets positions, and
            // each position's single grade points at the lowest tank id of the station.
            Sql($@"DELETE g FROM Grado g JOIN Tanque t USING (IdTanque) WHERE t.IdEstacion = {eds};
                DELETE p FROM Posicion p JOIN Dispensador d USING (IdDispensador) JOIN Isla i ON i.IdIsla = d.IdIsla WHERE i.IdEstacion = {eds};
                DELETE d FROM Dispensador d JOIN Isla i USING (IdIsla) WHERE i.IdEstacion = {eds};
                DELETE h FROM HoraFeliz h JOIN PrecioProducto p USING (IdPrecioProducto) WHERE p.IdEstacion = {eds};
                DELETE FROM RecursoRolEstacion WHERE IdEstacion = {eds}; DELETE FROM SubRecursoRolEstacion WHERE IdEstacion = {eds};
                DELETE FROM Identificador WHERE IdPropietarioEDS = {eds}; DELETE FROM PropietarioEDS WHERE NIT LIKE 'T{eds}-%';
                DELETE FROM Isla WHERE IdEstacion = {eds}; DELETE FROM Tanque WHERE IdEstacion = {eds};
                DELETE FROM PrecioProducto WHERE IdEstacion = {eds}; DELETE FROM PrecioProductoProgramado WHERE IdEstacion = {eds};
                DELETE FROM ParametrosRecibo WHERE IdEstacion = {eds}; DELETE FROM Terminal WHERE IdEstacion = {eds};
                DELETE FROM Islero WHERE IdEstacion = {eds}; DELETE FROM EstacionModuloSKY WHERE IdEstacion = {eds};
                DELETE FROM FormaPagoEstacion WHERE IdEstacion = {eds}; DELETE FROM Datafono WHERE IdEstacion = {eds};
                DELETE FROM UsuarioCredibanco WHERE IdEstacion = {eds}; DELETE FROM RolEstacion WHERE IdEstacion = {eds};
                DELETE FROM Estacion WHERE IdEstacion = {eds}; DELETE FROM PropietarioEDS WHERE IdPropietarioEDS = {eds};
                INSERT INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario) VALUES ({eds}, 'Propietario {eds}');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS, Nit) VALUES ({eds}, 'EDS {eds}', {eds}, '900{eds}');
                INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES ({eds}, 1);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal, Marca, Modelo, Activo)
                  SELECT CONCAT('D{eds}', x.l), i.IdIsla, x.n, 'Gilbarco', 'E', x.a FROM Isla i
                  JOIN (SELECT 'A' l, 1 n, 1 a UNION SELECT 'B', 2, 0) x WHERE i.IdEstacion = {eds};
                INSERT IGNORE INTO FamiliaProducto (IdFamiliaProducto, Nombre) VALUES ('F{eds}', 'Corriente');
                INSERT IGNORE INTO NivelPrecio (IdNivelPrecio, Nombre) VALUES (1, 'Publico');
                INSERT INTO Producto (IdProducto, Nombre, IdFamiliaProducto) VALUES ({eds}, 'Corriente {eds}', 'F{eds}')
                  ON DUPLICATE KEY UPDATE Activo = 1;
                INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto, VolumenTanque, AlturaTanque)
                  VALUES ({eds}, 1, {eds}, 10000, 200), ({eds}, 2, {eds}, 5000, 150);
                INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES ('D{eds}A', 1), ('D{eds}A', 2);
                INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio)
                  SELECT p.IdPosicion, 1, (SELECT MIN(t.IdTanque) FROM Tanque t WHERE t.IdEstacion = {eds}), 1
                  FROM Posicion p WHERE p.IdDispensador = 'D{eds}A';
                INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio) VALUES ({eds}, 'F{eds}', 1, 15000);
                INSERT INTO HoraFeliz (IdPrecioProducto, Lunes, HoraInicial, HoraFinal, Precio)
                  SELECT p.IdPrecioProducto, 1, '06:00', '08:00', 14000 FROM PrecioProducto p WHERE p.IdEstacion = {eds};
                INSERT INTO Terminal (IdEstacion, NumeroTerminalLocal, Imei) VALUES ({eds}, 1, 'IMEI{eds}');
                INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES ({eds}, '{eds}1', 'Ana', 'Uno'), ({eds}, '{eds}2', 'Beto', 'Dos');
                INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig) VALUES ({eds}, 'FIDTE',
                  'UsuarioSateliteMiles::u;;ClaveSateliteMiles::c;;UrlSateliteMiles::http://127.0.0.1;;ValorMillaLifeMiles::12.5;;MinutosPosVenta::30');
                INSERT IGNORE INTO FormaPago (IdFormaPago, FormaPago) VALUES ('EFE', 'Efectivo'), ('TDEB', 'Tarjeta debito'), ('TCRE', 'Tarjeta credito');
                INSERT INTO FormaPagoEstacion (IdEstacion, IdFormaPago, VisiblePOS, Activo) VALUES ({eds}, 'EFE', 1, 1), ({eds}, 'TDEB', 0, 1), ({eds}, 'TCRE', 1, 0);
                INSERT INTO Datafono (IdDatafono, IdCorto, IdEstacion, Activo) VALUES ('DAT{eds}A', 'A', {eds}, 1), ('DAT{eds}B', 'B', {eds}, 0);
                INSERT INTO UsuarioCredibanco (IdEstacion, Usuario, Clave, CodigoUnico) VALUES ({eds}, 'cb1', 'k1', 'CU1'), ({eds}, 'cb2', 'k2', 'CU2');");
        }

        [Fact]
        public void W3_ConfiguracionDeLaEstacionParaElPos()
        {
            Estacion(1000);
            // A fresh service client is created per test.
            EllaLix ws = PosContext.Servicio();
            Estacion estacion = ws.traerEstacion(1000);
            // Three fields are compared at once as an object array, so a failure shows all of
            // them.
            Assert.Equal(new object[] { "EDS 1000", "Propietario 1000", "9001000" }, new object[] { estacion.NombreEstacion, estacion.NombrePropietario, estacion.Nit });

            // With this terminal's IMEI only the active dispenser A comes back; the theory below
            // shows B appears when no IMEI is given.
            Dispensador d = Assert.Single(ws.traerDispensadoresEstacion(1000, "IMEI1000"));
            Assert.Equal("D1000A", d.idDispensador);
            Assert.Equal(new[] { 1, 2 }, d.posicionesList.Select(p => p.numeroPosicionLocal));
            // posicionesList[1] is local position 2.
            Grado g = Assert.Single(d.posicionesList[1].gradoList);
            // The grade's price is the base 15000; the 14000 happy-hour price is only carried
            // inside horaFelizJson.
            Assert.Equal(15000m, g.precio);
            Assert.Contains("\"Precio\":14000", g.horaFelizJson);

            Assert.Equal(new[] { "Ana", "Beto" }, ws.traerIslerosEstacion(1000).Select(i => i.nombres));
            // Each tank is listed as "<local number> - <product name>".
            Assert.Equal(new[] { "1 - Corriente 1000", "2 - Corriente 1000" }, ws.traerTanquesEstacion(1000).Select(t => t.numeroYNombreProducto));
            // FIDTE: el POS solo recibe el valor de la milla y los minutos, no usuario, clave ni url
            Assert.Equal("ValorMillaLifeMiles::12.5;;MinutosPosVenta::30", Assert.Single(ws.traerModulosEstacion(1000, "FIDTE")).ParametrosConfig);
        }

        // Sin IMEI salen todos los dispensadores; con un IMEI que no es terminal activa de la estacion, ninguno
        [Theory]
        [InlineData(null, "D1001A,D1001B")]
        [InlineData("IMEI1001", "D1001A")]
        [InlineData("IMEI-OTRA", "")]
        [InlineData("IMEI1001-INACTIVA", "")]
        public void W3_DispensadoresSegunLaTerminal(string imei, string esperados)
        {
            Estacion(1001);
            // Adds a second, inactive terminal, so the last case checks that an inactive IMEI
            // yields no dispensers.
            Sql("INSERT INTO Terminal (IdEstacion, NumeroTerminalLocal, Imei, Activo) VALUES (1001, 2, 'IMEI1001-INACTIVA', 0)");
            // string.Join over an empty sequence gives "", which matches the expected value for
            // cases with no dispensers.
            Assert.Equal(esperados, string.Join(",", PosContext.Servicio().traerDispensadoresEstacion(1001, imei).Select(x => x.idDispensador)));
        }

        [Fact]
        public void W3_W4_EstacionSinDatos()
        {
            EllaLix ws = PosContext.Servicio();
            // For a missing station traerEstacion returns an object with IdEstacion 0 instead of
            // null.
            Assert.Equal(0, ws.traerEstacion(1099).IdEstacion);
            Assert.Empty(ws.traerDispensadoresEstacion(1099, null));
            Assert.Empty(ws.traerIslerosEstacion(1099));
            Assert.Empty(ws.traerTanquesEstacion(1099));
            Assert.Empty(ws.traerModulosEstacion(1099, "MPAGO"));
            Assert.Empty(ws.traerTerminal("IMEI-1099"));
            Assert.Empty(ws.traerFormasPago(1099));
        }

        /// <summary>
        /// Attribute arguments must be compile-time constants, so the theory passes method names
        /// and the delegates live here. Each entry calls its method with an id of 0, a null
        /// argument or other input the theory expects to be rejected.
        /// </summary>
        static readonly Dictionary<string, Action<EllaLix>> Guardas = new Dictionary<string, Action<EllaLix>>
        {
            ["traerEstacion"] = ws => ws.traerEstacion(0),
            ["traerDispensadoresEstacion"] = ws => ws.traerDispensadoresEstacion(0, "IMEI1000"),
            ["traerIslerosEstacion"] = ws => ws.traerIslerosEstacion(0),
            ["traerTanquesEstacion"] = ws => ws.traerTanquesEstacion(0),
            ["traerModulosEstacion"] = ws => ws.traerModulosEstacion(1000, null),
            ["traerTerminal"] = ws => ws.traerTerminal(null),
            ["traerTerminalesEstacion"] = ws => ws.traerTerminalesEstacion(0),
            ["actualizarTerminal"] = ws => ws.actualizarTerminal(null),
            ["traerFormasPago"] = ws => ws.traerFormasPago(0),
            ["traerDatafonos"] = ws => ws.traerDatafonos(0),
            ["traerUsuariosCredibanco"] = ws => ws.traerUsuariosCredibanco(0),
            ["insertarIdentificadorPlaca"] = ws => ws.insertarIdentificadorPlaca("QR", "X1", true, 1002, "ABC123", 1),
        };

        [Theory]
        [InlineData("traerEstacion")]
        [InlineData("traerDispensadoresEstacion")]
        [InlineData("traerIslerosEstacion")]
        [InlineData("traerTanquesEstacion")]
        [InlineData("traerModulosEstacion")]
        [InlineData("traerTerminal")]
        [InlineData("traerTerminalesEstacion")]
        [InlineData("actualizarTerminal")]
        [InlineData("traerFormasPago")]
        [InlineData("traerDatafonos")]
        [InlineData("traerUsuariosCredibanco")]
        [InlineData("insertarIdentificadorPlaca")]
        public void W3_W4_W16_ParametroInvalido_Unauthorized(string metodo)
        {
            SoapException e = Assert.Throws<SoapException>(() => Guardas[metodo](PosContext.Servicio()));
            // Every listed method must reject its input with the same message, "Unauthorized".
            Assert.Equal("Unauthorized", e.Message);
        }

        [Fact]
        public void W4_TerminalYConfiguracionDePagos()
        {
            Estacion(1002);
            // A second terminal with the band reader on, so the station list holds one false and
            // one true in local-number order.
            Sql("INSERT INTO Terminal (IdEstacion, NumeroTerminalLocal, Imei, LectorBanda) VALUES (1002, 2, 'IMEI1002B', 1)");
            EllaLix ws = PosContext.Servicio();
            Terminal t = Assert.Single(ws.traerTerminal("IMEI1002"));
            Assert.Equal(1002, t.idEstacion);
            Assert.Equal(new[] { false, true }, ws.traerTerminalesEstacion(1002).Select(x => x.lectorBanda));

            t.FechaUltimaActualizacionCreditos = new DateTime(2026, 12, 10, 8, 30, 0);
            t.imei = "IMEI1002-NUEVO";
            // The IMEI is changed on an existing terminal. The read-back below finds local number
            // 1 under the new IMEI and nothing under the old one, so the update changes the same
            // terminal rather than adding another.
            Assert.True(ws.actualizarTerminal(t));
            Terminal leida = Assert.Single(ws.traerTerminal("IMEI1002-NUEVO"));
            Assert.Equal(new object[] { 1, t.FechaUltimaActualizacionCreditos }, new object[] { leida.numeroTerminalLocal, leida.FechaUltimaActualizacionCreditos });
            Assert.Empty(ws.traerTerminal("IMEI1002"));

            // TCRE esta inactiva en la estacion
            Assert.Equal(new[] { "EFE:True", "TDEB:False" }, ws.traerFormasPago(1002).Select(f => f.idFormaPago + ":" + f.visiblePOS));
            // Inactive datafonos are still listed, carrying their activo flag.
            Assert.Equal(new[] { "DAT1002A:True", "DAT1002B:False" }, ws.traerDatafonos(1002).Select(x => x.idDatafono + ":" + x.activo));
            Assert.Equal(new[] { "cb1:CU1", "cb2:CU2" }, ws.traerUsuariosCredibanco(1002).Select(u => u.Usuario + ":" + u.CodigoUnico));
        }

        // traerDatafonos y traerUsuariosCredibanco no validan el token; los demas metodos si
        [Fact]
        public void W4_DatafonosYUsuariosCredibancoSinToken()
        {
            Estacion(1003);
            // Only the password differs from the default client, so the token checked by the other
            // methods is invalid.
            EllaLix ws = PosContext.Servicio(password: "clave-errada");
            Assert.Equal(2, ws.traerDatafonos(1003).Count);
            Assert.Equal(2, ws.traerUsuariosCredibanco(1003).Count);
            Assert.Equal("Unauthorized", Assert.Throws<SoapException>(() => ws.traerTerminalesEstacion(1003)).Message);
        }

        [Fact]
        public void W16_InscribirIdentificadoresDeUnaPlaca()
        {
            Estacion(1004);
            EllaLix ws = PosContext.Servicio();
            // The plate is sent in lower case, and the reply shows it upper-cased.
            Assert.Equal("Identificador registrado para la placa ABC123", ws.insertarIdentificadorPlaca("TAG", "T1004", true, 1004, "abc123", 7));
            Assert.Equal("Identificador registrado para la placa ABC123", ws.insertarIdentificadorPlaca("IBUTT", "IB1004", true, 1004, "ABC123", 7));
            // An active identifier already assigned to ABC123 cannot be registered to another
            // plate.
            Assert.Equal("El identificador ya esta asignado a la placa ABC123", ws.insertarIdentificadorPlaca("TAG", "T1004", true, 1004, "XYZ999", 7));
            // The same identifier sent as inactive for its own plate is updated, not rejected.
            Assert.Equal("Identificador actualizado para la placa ABC123", ws.insertarIdentificadorPlaca("TAG", "T1004", false, 1004, "ABC123", 7));
            // inactivo: se puede pasar a otra placa
            Assert.Equal("Identificador actualizado para la placa XYZ999", ws.insertarIdentificadorPlaca("TAG", "T1004", true, 1004, "XYZ999", 7));
            // TAG moved to XYZ999, so ABC123 keeps only the IBUTT identifier.
            Assert.Equal(new[] { "IBUTT" }, new IdentificadorBL().TraerIdentificadoresVehiculo(1004, "ABC123").Select(i => i.IdTipoIdentificador));
        }

        [Theory]
        [InlineData(1098, "ABC123", "La estacion no existe")]
        [InlineData(1005, "", "Identificador y placa son obligatorios")]
        public void W16_Rechazos(int eds, string placa, string mensaje)
        {
            // Station 1005 is always built, so the first case fails only because station 1098 is
            // missing.
            Estacion(1005);
            Assert.Equal(mensaje, PosContext.Servicio().insertarIdentificadorPlaca("RF-ID", "RF1005", true, eds, placa, 7));
            // Neither rejected call may leave an Identificador row.
            Assert.Null(Sql("SELECT IdIdentificador FROM Identificador WHERE Identificador = 'RF1005'"));
        }

        [Fact]
        public void L6_IslasDispensadoresPosicionesYGrados()
        {
            Estacion(1006);
            IslaBL islas = new IslaBL();
            // InsertarIsla returns the generated island id.
            int idIsla = islas.InsertarIsla(new Isla { IdEstacion = 1006, numeroLocal = 2, activo = true });
            Assert.Equal(1, islas.ActualizarIsla(new Isla { idIsla = idIsla, IdEstacion = 1006, numeroLocal = 3, activo = true }));
            Assert.True(islas.cambiarEstadoIsla(idIsla, false));
            Isla isla = islas.TraerIsla(idIsla);
            Assert.Equal(new object[] { 3, false }, new object[] { isla.numeroLocal, isla.activo });
            // The new island, renumbered to 3 and deactivated, is still listed after island 1.
            Assert.Equal(new[] { 1, 3 }, islas.TraerIslas(1006).Select(i => i.numeroLocal));

            Dispensador nuevo = new Dispensador { idDispensador = "D1006C", idIsla = idIsla, numeroDispensadorLocal = 3, marca = "Wayne", modelo = "H", activo = true };
            // IslaBL.insertarDispensador returns a bool, while DispensadorBL.InsertarDispensador
            // returns a count, here 0 for the existing MAC.
            Assert.True(islas.insertarDispensador(nuevo));
            DispensadorBL dispensadores = new DispensadorBL();
            Assert.Equal(0, dispensadores.InsertarDispensador(nuevo)); // la MAC ya existe
            nuevo.marca = "Tokheim";
            Assert.Equal(1, dispensadores.ActualizarDispensador(nuevo));
            // The MAC cannot change to one already in use; -1 signals that case.
            Assert.Equal(-1, dispensadores.ActualizarMacDispensador("D1006C", "D1006A")); // MAC nueva en uso
            Assert.Equal(1, dispensadores.ActualizarMacDispensador("D1006C", "D1006D"));
            // Later calls use the renamed MAC D1006D.
            Assert.True(dispensadores.insertarPosicion(new Posicion { idDispensador = "D1006D", numeroPosicionLocal = 1, numeroGrados = 1, activo = true }));
            Assert.True(dispensadores.cambiarEstadoDispensador("D1006D", false));
            Dispensador leido = dispensadores.TraerDispensador("D1006D");
            // numeroIslaLocal comes from the dispenser's island, the one renumbered to 3.
            Assert.Equal(new object[] { "Tokheim", false, 3 }, new object[] { leido.marca, leido.activo, leido.numeroIslaLocal });
            Assert.Equal(new[] { "D1006A", "D1006B", "D1006D" }, dispensadores.TraerDispensadores(1006).Select(d => d.idDispensador));

            GradoBL grados = new GradoBL();
            // Reuses the tank of an existing fixture grade, so the new grade is attached to a tank
            // of this station.
            Grado grado = new Grado { numeroGradoLocal = 1, idTanque = grados.TraerGrados(1006)[0].idTanque, idNivelPrecio = 1, activo = true,
                idPosicion = Assert.Single(dispensadores.traerPosicionesDispensador("D1006D")).idPosicion };
            grado.idGrado = grados.InsertarGrado(grado);
            grado.numeroGradoLocal = 2;
            Assert.Equal(1, grados.ActualizarGrado(grado));
            Grado g = grados.TraerGrado(grado.idGrado);
            // The grade reports the dispenser of its position and the station's 15000 family
            // price.
            Assert.Equal(new object[] { 2, "D1006D", 15000m }, new object[] { g.numeroGradoLocal, g.idDispensador, g.precio });
            // Two fixture grades plus the new one.
            Assert.Equal(3, grados.TraerGrados(1006).Count);
        }

        // Sin BL (DA del sitio de administracion): el precio programado vencido y el pie del recibo llegan al POS
        [Fact]
        public void L6_PrecioProgramadoYReciboLleganAlPos()
        {
            Estacion(1010);
            // One scheduled price is already due (yesterday) and one is not (in two days).
            new TelleVo.PrecioProductoProgramadoDA().InsertarPrecioProductoProgramado(DateTime.Now.AddDays(-1), 15900m, "F1010", 1, 1010, 7);
            new TelleVo.PrecioProductoProgramadoDA().InsertarPrecioProductoProgramado(DateTime.Now.AddDays(2), 17000m, "F1010", 1, 1010, 7);
            // After the due prices are applied, the POS must see 15900, not the still-future
            // 17000.
            Assert.True(new TelleVo.EstacionDA().actualizarPreciosProductoProgramados(null));
            Assert.Equal(1, new TelleVo.ParametrosReciboDA().InsertarParametrosRecibo(1010, "EDS 1010", "Gracias"));
            EllaLix ws = PosContext.Servicio();
            // The first grade of the first position of the terminal's dispenser carries the
            // applied price.
            Assert.Equal(15900m, ws.traerDispensadoresEstacion(1010, "IMEI1010")[0].posicionesList[0].gradoList[0].precio);
            Assert.Equal("Gracias", ws.traerEstacion(1010).PieDePaginaRecibo);
        }

        [Fact]
        public void L6_DatafonosYProductos()
        {
            Estacion(1007);
            // DatafonoDA, RolEstacionDA y RecursosRolEstacionDA cierran con using la conexion del DA: un BL por llamada
            Datafono datafono = new Datafono { idDatafono = "DAT1007C", idCorto = "C", idEstacion = 1007, activo = true };
            Assert.Equal(1, new DatafonoBL().insertarDatafono(datafono));
            // Inserting a datafono id that already exists returns 0 rows.
            Assert.Equal(0, new DatafonoBL().insertarDatafono(datafono)); // ya existe
            Assert.Equal(1, new DatafonoBL().desactivarDatafono("DAT1007C", true));
            Assert.Equal(0, new DatafonoBL().desactivarDatafono("DAT-NO-EXISTE", true));
            // The datafono passed to desactivarDatafono with true ends inactive.
            Assert.Equal(new[] { "A:True", "B:False", "C:False" }, new DatafonoBL().traerDatafonos(1007).Select(d => d.idCorto + ":" + d.activo));

            // The upsert keeps the statement repeatable when the product's SATE code row already
            // exists.
            Sql("INSERT INTO ProductoTipoSistema (IdProducto, IdTipoSistema, CodigoProductoSistema) VALUES (1007, 'SATE', '77') ON DUPLICATE KEY UPDATE CodigoProductoSistema = '77'");
            ProductoBL productos = new ProductoBL();
            Assert.Contains(productos.traerProductos(), p => p.idProducto == 1007 && p.idFamiliaProducto == "F1007");
            Assert.Contains(productos.traerNivelesPrecio(), n => n.idNivelPrecio == 1);
            // una fila por tanque (la consulta del DA no agrupa): los dos tanques tienen el producto 1007
            Assert.Equal(new[] { "Corriente 1007", "Corriente 1007" }, productos.TraerProductosEDS(1007).Select(p => p.nombreProducto));
            int idGrado = new GradoBL().TraerGrados(1007)[0].idGrado;
            // The code stored as the text '77' is read back as the number 77.
            Assert.Equal(77, productos.traerProductoTipoSistema(idGrado, "SATE").codigoProductoSistema);
            // A system with no code for the product returns an object with idProducto 0 rather
            // than null.
            Assert.Equal(0, productos.traerProductoTipoSistema(idGrado, "LEAL").idProducto);
        }

        [Fact]
        public void L8_AdministracionDeIsleros()
        {
            Estacion(1008);
            IsleroBL isleros = new IsleroBL();
            Islero islero = new Islero { idEstacion = 1008, cedula = "10083", nombres = "Caro", apellidos = "Tres", clave = "1234", activo = true };
            islero.idIslero = isleros.InsertarIslero(islero);
            // Reinserting the same islero fails with -1 because the cedula already exists in the
            // station.
            Assert.Equal(-1, isleros.InsertarIslero(islero)); // cedula repetida en la estacion
            // The stored password equals Encrypt("1234") computed separately, so the same input
            // encrypts to the same value.
            Assert.Equal(new EncriptionHelper().Encrypt("1234"), isleros.traerIslero(islero.idIslero).clave);

            islero.nombres = "Carolina"; islero.clave = "5678"; islero.esAdmin = true;
            Assert.Equal(1, isleros.ActualizarIslero(islero));
            Islero leido = isleros.traerIslero(islero.idIslero);
            // The updated password is stored encrypted too, alongside the new name and admin flag.
            Assert.Equal(new object[] { "Carolina", true, new EncriptionHelper().Encrypt("5678") }, new object[] { leido.nombres, leido.esAdmin, leido.clave });
            islero.cedula = "10081";
            Assert.Equal(-1, isleros.ActualizarIslero(islero)); // cedula de Ana
            // Isleros come back ordered by name, with the failed cedula change leaving Carolina in
            // place.
            Assert.Equal(new[] { "Ana", "Beto", "Carolina" }, isleros.TraerIsleros(1008).Select(i => i.nombres));
        }

        [Fact]
        public void L9_PropietariosRolesYRecursos()
        {
            Estacion(1009);
            PropietarioEDSBL propietarios = new PropietarioEDSBL();
            PropietarioEDS propietario = new PropietarioEDS { NombrePropietario = "Nuevo 1009", NIT = "T1009-1", Direccion = "Calle 1", Telefono = "555" };
            // NIT T1009-1 matches the T{eds}-% pattern that Estacion deletes, so a rerun starts
            // clean.
            propietario.IdPropietarioEDS = propietarios.InsertarPropietarioEDS(propietario);
            Assert.Equal(-1, propietarios.InsertarPropietarioEDS(propietario)); // NIT repetido
            propietario.Telefono = "556";
            Assert.Equal(1, propietarios.ActualizarPropietarioEDS(propietario));
            Assert.Equal("556", propietarios.TraerPropietarioEDSById(propietario.IdPropietarioEDS).Telefono);
            Assert.Contains(propietarios.TraerPropietariosEDS(), p => p.NIT == "T1009-1");

            // INSERT IGNORE leaves these shared catalog rows as they are on repeated runs.
            Sql(@"INSERT IGNORE INTO Recurso (IdRecurso, NombreRecurso) VALUES (1009, 'Turnos 1009');
                INSERT IGNORE INTO SubRecurso (IdSubRecurso, IdRecurso, NombreSubRecurso) VALUES (1009, 1009, 'Cerrar'), (1010, 1009, 'Reabrir');
                INSERT IGNORE INTO RolUsuario (IdRolUsuario, RolUsuario) VALUES ('ADM', 'Administrador');
                INSERT IGNORE INTO RolUsuarioPropietarioFlota (IdRol, Rol) VALUES ('FLO', 'Flota')");
            Assert.Equal(2, new RecursosBL().TraerRecursos().Single(r => r.IdRecurso == 1009).ListaSubRecurso.Count);
            Assert.Contains(new RolUsuarioBL().TraerRolesUsuario(), r => r.IdRolUsuario == "ADM");
            Assert.Contains(new RolUsuarioPropietarioFlotaBL().TraerRolesUsuarioPropietarioFlota(), r => r.IdRol == "FLO");

            RolEstacion rol = new RolEstacion { IdEstacion = 1009, NombreRol = "Cajero", Activo = true };
            rol.IdRol = new RolEstacionBL().InsertarRolEstacion(rol);
            // A second role with the same name in the station returns -1.
            Assert.Equal(-1, new RolEstacionBL().InsertarRolEstacion(rol)); // nombre repetido
            rol.NombreRol = "Supervisor";
            Assert.Equal(1, new RolEstacionBL().ActualizarRolEstacion(rol));
            Assert.Equal("Supervisor", new RolEstacionBL().TraerRol(1009, rol.IdRol).NombreRol);
            // The station-scoped overload lists this station's roles by name.
            Assert.Equal(new[] { "Supervisor" }, new RolUsuarioBL().TraerRolesUsuario(1009).Select(r => r.rolUsuario));

            Assert.True(new RecursosRolEstacionBL().InsertarRecursoRolEstacion(new RecursosRolEstacion { IdEstacion = 1009, IdRecurso = 1009, IdRol = rol.IdRol, Activo = true }) > 0);
            SubRecursosRolEstacion sub = new SubRecursosRolEstacion { IdEstacion = 1009, IdSubRecurso = 1010, IdRol = rol.IdRol, Activo = true };
            Assert.True(new RecursosRolEstacionBL().InsertarSubRecursoRolEstacion(sub) > 0);
            sub.Activo = false;
            Assert.Equal(1, new RecursosRolEstacionBL().ActualizarSubRecursosRolEstacion(sub));
            // Resource 1 is not assigned to the role, so no row is updated and the count is 0.
            Assert.Equal(0, new RecursosRolEstacionBL().ActualizarRecursoRolEstacion(new RecursosRolEstacion { IdEstacion = 1009, IdRecurso = 1, IdRol = rol.IdRol }));
            Assert.Equal("Turnos 1009:True", string.Join(",", new RecursosRolEstacionBL().TraerRecursosRol(1009, rol.IdRol).Select(r => r.NombreRecurso + ":" + r.Activo)));

            RolEstacionModel modelo = new RolEstacionBL().TraerRolEstacion(1009, rol.IdRol).Single(m => m.IdRecurso == 1009);
            Assert.True(modelo.RecursoRolEstacionActivo);
            // Both subresources of resource 1009 are listed: Reabrir was deactivated above and
            // Cerrar was never assigned, so both show False.
            Assert.Equal(new[] { "Cerrar:False", "Reabrir:False" }, modelo.listSubRecursoRolEstacionModel.Select(s => s.NombreSubRecurso + ":" + s.SubRecursoRolEstacionActivo));
        }
    }
}
