/*
 * Integration tests for the shop module that run against the MySQL database named by the "conn"
 * app setting, partly through the business classes and partly through the service client from
 * PosContext. Each test first calls Estacion to wipe and rebuild the station's rows. It then adds
 * products and bodegas with the Producto and Bodegas helpers, or inserts rows with raw SQL, and
 * checks the stored results. The test methods share no state. The database itself is shared, so
 * every test keeps to its own station id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Services.Protocols;
using Entidades;
using IOTControl;
using MySqlConnector;
using Xunit;

namespace Tests
{
    // Tienda (canastilla): W17 venta, W18 inventario, L1 catalogo, L2 resoluciones, L3 ventas, L4 bodegas.
    // Cada prueba usa su propia estacion (y propietario) 1101-1199 y borra antes lo que dejo una corrida anterior.
    public class CanastillaTests
    {
        /// <summary>
        /// Opens a new connection for each call and runs the whole text, which may hold several
        /// statements. It returns the first column of the first row of the first result set. It
        /// returns 0 when no row comes back, as with DELETE or INSERT only.
        /// </summary>
        static int Sql(string sql)
        {
            using (var c = new MySqlConnection(ConfigurationManager.AppSettings["conn"]))
            {
                c.Open();
                // When the text ends with a SELECT after the writes, ExecuteScalar reads that
                // SELECT's value. This is how Estacion gets the islero id.
                return Convert.ToInt32(new MySqlCommand(sql, c).ExecuteScalar() ?? 0);
            }
        }

        // Posicion (isla 2) de la estacion eds.
        static int Posicion(int eds) => Sql($"SELECT IdPosicion FROM Posicion WHERE IdDispensador = 'SHOP{eds}'");

        // Estacion eds del propietario eds, islas 1 y 2, una posicion en la isla 2 y un islero (devuelve su id).
        static int Estacion(int eds)
        {
            // The deletes remove rows that point at a sale, bodega, product owner or dispenser
            // before the rows they point at. A rerun therefore starts from an empty station,
            // whatever the last run left behind.
            return Sql($@"DELETE d FROM DetalleVentaCanastilla d JOIN VentaCanastilla v USING (IdVentaCanastilla) WHERE v.IdEstacion = {eds};
                DELETE g FROM PagoVentaCanastilla g JOIN VentaCanastilla v USING (IdVentaCanastilla) WHERE v.IdEstacion = {eds};
                DELETE FROM VentaCanastilla WHERE IdEstacion = {eds};
                DELETE m FROM MovimientoBodega m JOIN Bodega b USING (IdBodega) WHERE b.IdEstacion = {eds};
                DELETE pb FROM ProductoBodega pb JOIN Bodega b USING (IdBodega) WHERE b.IdEstacion = {eds};
                DELETE FROM Bodega WHERE IdEstacion = {eds};
                DELETE FROM ProductoCanastilla WHERE IdPropietarioEDS = {eds};
                DELETE FROM CategoriaProductoCanastilla WHERE IdPropietarioEDS = {eds};
                DELETE FROM ResolucionFacturacion WHERE IdEstacion = {eds};
                DELETE FROM Posicion WHERE IdDispensador = 'SHOP{eds}'; DELETE FROM Dispensador WHERE IdDispensador = 'SHOP{eds}';
                DELETE FROM Isla WHERE IdEstacion = {eds}; DELETE FROM Islero WHERE IdEstacion = {eds};
                DELETE FROM Estacion WHERE IdEstacion = {eds}; DELETE FROM PropietarioEDS WHERE IdPropietarioEDS = {eds};
                INSERT INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario) VALUES ({eds}, 'Tienda {eds}');
                INSERT INTO Estacion (IdEstacion, NombreEstacion, IdPropietarioEDS) VALUES ({eds}, 'EDS {eds}', {eds});
                INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES ({eds}, 1), ({eds}, 2);
                INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal)
                  SELECT 'SHOP{eds}', i.IdIsla, 1 FROM Isla i WHERE i.IdEstacion = {eds} AND i.NumeroIslaLocal = 2;
                INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES ('SHOP{eds}', 3);
                INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES ({eds}, '{eds}', 'Ana', 'Tienda');
                INSERT IGNORE INTO FormaPago (IdFormaPago, FormaPago) VALUES ('EFE', 'Efectivo'), ('TDEB', 'Tarjeta debito');
                SELECT IdIslero FROM Islero WHERE IdEstacion = {eds};");
        }

        /// <summary>
        /// Inserts an active product priced at precio, with tax 19, barcode codigo and system code
        /// "S"+codigo. It returns the new id from InsertarProductoCanastilla. control sets
        /// ControlInventario, which the position inventory rules read.
        /// </summary>
        static int Producto(int eds, string codigo, decimal precio, bool control = true) =>
            new CanastillaBL().InsertarProductoCanastilla(new ProductoCanastilla
            {
                Nombre = "Producto " + codigo, Descripcion = "", Precio = precio, Impuesto = 19, CodigoBarras = codigo,
                CodigoSistema = "S" + codigo, Activo = true, IdPropietarioEDS = eds, ControlInventario = control
            }, new LogOperacion { IdEstacion = eds, IdUsuario = 7 });

        // Bodega principal (isla 0) e isla 2 con el producto; devuelve (principal, isla).
        static int[] Bodegas(int eds, int producto, int stockPrincipal, int stockIsla, bool invGlobal = false)
        {
            // Makes two bodegas for the station and stocks the same product in both. The principal
            // one has no NumIsla. The island one has NumIsla 2 and the given InvGlobal flag.
            var bl = new BodegaBL();
            int principal = bl.InsertarBodega(new BodegaCanasta { Nombre = "Principal", IdEstacion = eds, Activo = true, Principal = true, FechaActualizacion = DateTime.Now }, new LogOperacion { IdUsuario = 7 });
            int isla = bl.InsertarBodega(new BodegaCanasta { Nombre = "Isla 2", NumIsla = 2, IdEstacion = eds, Activo = true, InvGlobal = invGlobal, FechaActualizacion = DateTime.Now }, new LogOperacion { IdUsuario = 7 });
            // Each pair is {bodega id, initial stock}, loaded with StockMaximo 100 and update type
            // "INICIAL". The assert stops the test here if a load fails.
            foreach (var b in new[] { new[] { principal, stockPrincipal }, new[] { isla, stockIsla } })
                Assert.True(bl.InsertarProductoBodega(new ProductoBodegaModel { IdBodega = b[0], IdProductoCanastilla = producto, StockMaximo = 100, StockActual = b[1], Activo = true, FechaActualizacion = DateTime.Now, IdUsuario = 7, TipoActualizacion = "INICIAL" }));
            // The order is fixed: index 0 is the principal bodega and index 1 is the island
            // bodega. The tests index into this array.
            return new[] { principal, isla };
        }

        /// <summary>
        /// Covers the whole service flow: product lookup, two sales, payments, reading back, stock
        /// movement and the list of recent sales.
        /// </summary>
        [Fact]
        public void W17_VentaCanastillaConPagosBajaStockYSeLee()
        {
            int islero = Estacion(1101);
            int agua = Producto(1101, "1101001", 2500), pan = Producto(1101, "1101002", 1000);
            int[] bodegas = Bodegas(1101, agua, 50, 10);
            // The active resolution runs from 500 to 900 with prefix "TS". Receipt numbers for
            // this station are expected to start at RangoInicial.
            new CanastillaBL().InsertarResolucionFacturacion(new ResolucionFacturacion { IdEstacion = 1101, NumeroDocumento = "187601101", FechaInicio = DateTime.Today.AddDays(-1), FechaFin = DateTime.Today.AddYears(1), RangoInicial = 500, RangoFinal = 900, Prefijo = "TS", Activa = true }, new LogOperacion { IdUsuario = 7 });
            var ws = PosContext.Servicio();

            ProductoCanastilla p = ws.traerProductoCanastilla(1101, "1101001");
            Assert.Equal(agua, p.IdProducto);
            Assert.Equal(2500m, p.Precio);
            // The totals agree with the lines: 2×2500 + 1000 = 6000. The tax is the 19% already
            // included in each line: 5000 − 5000/1.19 ≈ 798 and 1000 − 1000/1.19 ≈ 160, so 958 in
            // all.
            var venta = new VentaCanastilla
            {
                idEstacion = 1101, fechaVenta = DateTime.Now, nit = "222222", cliente = "Consumidor", valorBruto = 6000, impuesto = 958, valorNeto = 6000,
                idIslero = islero, fechaInicioTurno = DateTime.Now.AddHours(-1), fechaInicioTurnoCerrada = DateTime.Now.AddHours(-9), numeroIslaLocal = 2, numeroPosicionLocal = 3,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla> {
                    new DetalleVentaCanastilla { idProductoCanastilla = agua, precioUnitario = 2500, impuesto = 798, cantidad = 2, total = 5000 },
                    new DetalleVentaCanastilla { idProductoCanastilla = pan, precioUnitario = 1000, impuesto = 160, cantidad = 1, total = 1000 } }
            };
            // The returned object carries the new id, receipt and prefix. venta keeps this first
            // sale, receipt 500, for the rest of the test.
            venta = ws.insertarVentaCanastilla(venta);
            Assert.True(venta.idVentaCanastilla > 0);
            Assert.Equal(500, venta.recibo);
            Assert.Equal("TS", venta.prefijo);
            // The same sale is sent again and gets the next receipt, 501. Its result is not kept,
            // so the payments and reads below still use receipt 500.
            Assert.Equal(501, ws.insertarVentaCanastilla(venta).recibo);

            // The payments add up to the net value: 4000 + 2000 = 6000. Both payment ids come from
            // the FormaPago rows that Estacion makes sure exist.
            venta.pagosVenta = new List<PagoVenta> { new PagoVenta { valor = 4000, idFormaPago = "EFE", referenciaPago = "" }, new PagoVenta { valor = 2000, idFormaPago = "TDEB", referenciaPago = "R1" } };
            Assert.True(ws.insertarPagosVentaCanastilla(venta));
            VentaCanastilla leida = ws.traerVentaCanastilla(venta.idVentaCanastilla);
            // The read-back lines keep their insert order. Payment methods come back as names, not
            // ids.
            Assert.Equal(new[] { 2, 1 }, leida.detalleVentaCanastilla.Select(d => d.cantidad));
            Assert.Equal(new[] { "Efectivo", "Tarjeta debito" }, leida.pagoVentaCanastilla.Select(g => g.FormaPago));
            Assert.Equal("187601101", leida.NumeroResolucion);
            Assert.Equal("Ana", leida.Nombres);
            // Only water has stock rows. Each of the two inserts sold 2 units from island 2's
            // bodega, so 10 − 2 − 2 = 6.
            Assert.Equal(6, new BodegaBL().TraerProductosBodega(bodegas[1]).Single().StockActual);
            // Recent sales come back newest first. The cutoff matches the closed-shift start used
            // in the sale.
            Assert.Equal(new[] { 501, 500 }, ws.traerUltimasVentasCanastilla(1101, DateTime.Now.AddHours(-9)).Select(v => v.recibo));
        }

        /// <summary>
        /// The island bodega holds 4 and the principal holds 50. The service reads the island, the
        /// whole station and a position.
        /// </summary>
        [Fact]
        public void W18_InventarioDeIslaGeneralYPorPosicion()
        {
            Estacion(1102);
            int agua = Producto(1102, "1102001", 2500);
            Bodegas(1102, agua, 50, 4);
            var ws = PosContext.Servicio();
            // Island 2 has its own bodega, so that stock (4) is returned and the global out flag
            // is false.
            Assert.Equal(4, ws.TraerInventarioProducto(agua, 1102, 2, out bool global));
            Assert.False(global);
            // Island 1 has no bodega, so the answer is the principal's stock, 50.
            Assert.Equal(50, ws.TraerInventarioProducto(agua, 1102, 1, out global));
            // The general inventory is the sum over the station's bodegas: 50 + 4 = 54.
            Assert.Equal(54, ws.TraerInvGeneralProducto(agua, 1102));
            // Asking for 3 at island 2's position fits in the island's 4, so 4 is returned.
            Assert.Equal(4, ws.TraerInventarioProductoPorPosicion(agua, 1102, Posicion(1102), 3));
            // 60 fits neither in the island (4) nor in the principal (50), so the expected result
            // is 0.
            Assert.Equal(0, ws.TraerInventarioProductoPorPosicion(agua, 1102, Posicion(1102), 60));
        }

        // Reglas de BodegaBL.TraerInventarioProductoPorPosicion: la bodega de la isla de la posicion primero, luego la principal.
        [Theory]
        [InlineData(3, true, false, 4)]    // alcanza en la isla
        [InlineData(10, true, false, 50)]  // no alcanza en la isla con control de inventario: la principal
        [InlineData(10, false, false, 4)]  // sin control de inventario: lo que haya en la isla
        [InlineData(10, true, true, 54)]   // bodega con inventario global: el de toda la estacion
        public void W18_InventarioPorPosicion_Reglas(int cantidad, bool control, bool invGlobal, int esperado)
        {
            // Every case rebuilds station 1103, so the four data rows do not affect each other.
            Estacion(1103);
            int agua = Producto(1103, "1103001", 2500, control);
            Bodegas(1103, agua, 50, 4, invGlobal);
            Assert.Equal(esperado, new BodegaBL().TraerInventarioProductoPorPosicion(agua, 1103, Posicion(1103), cantidad));
        }

        /// <summary>
        /// Each service call gets a zero or null key argument. The test expects every one to fail
        /// with a SoapException whose message is "Unauthorized", not to return an empty result.
        /// </summary>
        [Fact]
        public void W17_W18_GuardasRechazanSinDatos()
        {
            var ws = PosContext.Servicio();
            var fallas = new Action[] {
                () => ws.traerProductoCanastilla(0, "1"), () => ws.insertarVentaCanastilla(null), () => ws.insertarPagosVentaCanastilla(null),
                () => ws.traerVentaCanastilla(0), () => ws.traerUltimasVentasCanastilla(0, DateTime.Now),
                () => ws.TraerInventarioProducto(1, 1, 0, out bool g), () => ws.TraerInvGeneralProducto(0, 1), () => ws.TraerInventarioProductoPorPosicion(1, 1, 0, 1) };
            foreach (Action f in fallas)
                Assert.Equal("Unauthorized", Assert.Throws<SoapException>(f).Message);
        }

        /// <summary>
        /// Builds the catalog for owner 1104: categories, a product with update and read-back, then
        /// a bulk upload.
        /// </summary>
        [Fact]
        public void L1_CatalogoCategoriasProductosYCargue()
        {
            Estacion(1104);
            var bl = new CanastillaBL();
            int bebidas = bl.InsertarCategoriaProductoCanastilla(new CategoriaProductoCanastilla { NombreCategoria = "Bebidas", IdPropietarioEDS = 1104, Activo = true });
            int snacks = bl.InsertarCategoriaProductoCanastilla(new CategoriaProductoCanastilla { NombreCategoria = "Snacks", IdPropietarioEDS = 1104, Activo = true });
            // The update returns the number of rows changed: 1 for an existing category, and 0 for
            // id −1 on the next line.
            Assert.Equal(1, bl.ActualizarCategoriaProductoCanastilla(new CategoriaProductoCanastilla { IdCategoriaProducto = snacks, NombreCategoria = "Pasabocas", IdPropietarioEDS = 1104, Activo = false }));
            Assert.Equal(0, bl.ActualizarCategoriaProductoCanastilla(new CategoriaProductoCanastilla { IdCategoriaProducto = -1, NombreCategoria = "X", IdPropietarioEDS = 1104 }));
            Assert.False(bl.TraerCategoriaProductoCanastilla(snacks).Activo);
            // A category set to inactive is still listed by the owner's category query.
            Assert.Equal(new[] { "Bebidas", "Pasabocas" }, bl.TraerCategoriasProductoCanastilla(1104).Select(c => c.NombreCategoria));

            var agua = new ProductoCanastilla { Nombre = "Agua", Descripcion = "600 ml", Precio = 2500, Impuesto = 19, IdCategoriaProducto = bebidas, CodigoBarras = "1104001", CodigoSistema = "A1", Activo = true, IdPropietarioEDS = 1104, ControlInventario = true };
            var log = new LogOperacion { IdEstacion = 1104, IdUsuario = 7 };
            agua.IdProducto = bl.InsertarProductoCanastilla(agua, log);
            Assert.True(agua.IdProducto > 0);
            // Inserting the same barcode a second time returns 0, not a new id.
            Assert.Equal(0, bl.InsertarProductoCanastilla(agua, log)); // codigo de barras repetido
            agua.Precio = 2700;
            Assert.Equal(1, bl.ActualizarProductoCanastilla(agua));
            ProductoCanastilla leido = bl.TraerProductoCanastilla(agua.IdProducto);
            Assert.Equal(2700m, leido.Precio);
            Assert.Equal("Bebidas", leido.NombreCategoriaProducto);
            // The price is stored as 19, but this category query returns it as the fraction 0.19.
            Assert.Equal(0.19m, bl.TraerProductosCanastillaPorCategoria(bebidas).Single().Impuesto);

            // Chicle is new, but the second row reuses water's barcode 1104001. The upload must
            // update that product, renaming it and setting the price to 3500, instead of adding a
            // third one.
            bl.SubirProductosCanasta(new List<ProductoCanastaModel> {
                new ProductoCanastaModel { Nombre = "Chicle", Descripcion = "", CodigoBarras = "1104002", CodigoSistema = "C1", Precio = "1000", Impuesto = "19" },
                new ProductoCanastaModel { Nombre = "Agua grande", Descripcion = "1 l", CodigoBarras = "1104001", CodigoSistema = "A1", Precio = "3500", Impuesto = "19" } }, 1104, 1104, 7);
            // Prices come back with two decimals, and the owner keeps exactly 2 products (next
            // line). This shows the upload matched on the barcode.
            Assert.Equal(new[] { "Agua grande:3500.00", "Chicle:1000.00" }, bl.TraerProductosCanasta(1104).Select(p => p.Nombre + ":" + p.Precio));
            Assert.Equal(2, bl.TraerProductosCanastillaPorPropietarioEDS(1104).Count);
        }

        /// <summary>
        /// Creates, rejects, updates and lists billing resolutions for station 1105.
        /// </summary>
        [Fact]
        public void L2_ResolucionesDeFacturacion()
        {
            Estacion(1105);
            var bl = new CanastillaBL();
            var r = new ResolucionFacturacion { IdEstacion = 1105, NumeroDocumento = "187601105", FechaInicio = DateTime.Today, FechaFin = DateTime.Today.AddYears(1), RangoInicial = 1, RangoFinal = 1000, Prefijo = "TA", Activa = true, DiasAlerta = 10, FacturasAlerta = 50 };
            r.IdResolucionFacturacion = bl.InsertarResolucionFacturacion(r, new LogOperacion { IdUsuario = 7 });
            Assert.True(r.IdResolucionFacturacion > 0);
            // A range whose start is above its end (100 > 1) is refused with −1.
            Assert.Equal(-1, bl.InsertarResolucionFacturacion(new ResolucionFacturacion { IdEstacion = 1105, NumeroDocumento = "X", FechaInicio = DateTime.Today, FechaFin = DateTime.Today, RangoInicial = 100, RangoFinal = 1, Prefijo = "TB" }, new LogOperacion()));
            // Widens the range and turns the resolution off. Both changes must survive the read
            // below.
            r.RangoFinal = 2000;
            r.Activa = false;
            Assert.True(bl.ActualizarResolucionFacturacion(r));
            ResolucionFacturacion leida = bl.TraerResolucionFacturacion(r.IdResolucionFacturacion);
            Assert.Equal(2000, leida.RangoFinal);
            Assert.False(leida.Activa);
            // Listing the station's resolutions still returns the inactive one.
            Assert.Equal(new[] { "187601105" }, bl.TraerResolucionesFacturacion(1105).Select(x => x.NumeroDocumento));
        }

        /// <summary>
        /// Sales are inserted by hand with fixed ids so the queries can be checked against known
        /// rows. Sale 110601 is two days old, on island 1, receipt 11. Sale 110602 is current, on
        /// island 2, receipt 12, with two detail lines.
        /// </summary>
        [Fact]
        public void L3_ConsultasYCambiosDeVentasCanastilla()
        {
            int islero = Estacion(1106);
            int agua = Producto(1106, "1106001", 2500);
            Sql($@"INSERT INTO VentaCanastilla (IdVentaCanastilla, IdEstacion, Fecha, Nit, Cliente, ValorBruto, ValorNeto, IdIslero, NumeroIslaLocal, Recibo)
                  VALUES (110601, 1106, NOW() - INTERVAL 2 DAY, '1', 'A', 2500, 2500, {islero}, 1, 11), (110602, 1106, NOW(), '2', 'B', 5000, 5000, {islero}, 2, 12);
                  INSERT INTO DetalleVentaCanastilla (IdVentaCanastilla, IdProductoCanastilla, PrecioUnitario, Cantidad, Total)
                  VALUES (110601, {agua}, 2500, 1, 2500), (110602, {agua}, 2500, 1, 2500), (110602, {agua}, 2500, 1, 2500);");
            var bl = new CanastillaBL();
            // With null filters and the widest date range, the query returns both sales newest
            // first, each with its detail lines.
            List<VentaCanastilla> ultimas = bl.TraerUltimasVentasCanastillaPorEstacion(1106, null, null, DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(new[] { 110602, 110601 }, ultimas.Select(v => v.idVentaCanastilla));
            Assert.Equal(2, ultimas[0].detalleVentaCanastilla.Count);
            // The filter value "1" matches only sale 110601. Both its Nit and its island number
            // are 1.
            Assert.Equal(new[] { 110601 }, bl.TraerUltimasVentasCanastillaPorEstacion(1106, "1", null, DateTime.Now.AddDays(-3), DateTime.Now).Select(v => v.idVentaCanastilla));
            // The date is passed as a "yyyy-MM-dd HH:mm:ss" string one day back. Only the sale
            // made now is on or after it.
            Assert.Equal(new[] { 110602 }, bl.TraerVentasCanastillaPorFecha(1106, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")).Select(v => v.idVentaCanastilla));
            Assert.True(bl.ActualizarClienteVentaCanastilla(110601, "Cliente Nuevo"));
            Assert.True(bl.ActualizarNitVentaCanastilla(110601, "900123"));
            // An id that matches no sale makes the update return false.
            Assert.False(bl.ActualizarNitVentaCanastilla(-1, "900123"));
            VentaCanastilla v11 = bl.TraerVentasCanastillaPorRecibo(1106, 11).Single();
            // Lookup by receipt 11 shows both updates applied, and the island number unchanged.
            Assert.Equal("Cliente Nuevo/900123/1", v11.cliente + "/" + v11.nit + "/" + v11.numeroIslaLocal);
            Assert.Equal(2, bl.TraerVentaCanastilla(110602).detalleVentaCanastilla.Count);
            // These are the islands 1 and 2 that Estacion created.
            Assert.Equal(new[] { 1, 2 }, bl.TraerIslasEstacion(1106).Select(i => i.numeroLocal));
        }

        /// <summary>
        /// Stocks water in both bodegas and bread (no inventory control) in the island only. It
        /// then moves stock and changes which bodega is principal.
        /// </summary>
        [Fact]
        public void L4_BodegasProductosYStock()
        {
            Estacion(1107);
            int agua = Producto(1107, "1107001", 2500), pan = Producto(1107, "1107002", 1000, false);
            var bl = new BodegaBL();
            int[] bodegas = Bodegas(1107, agua, 20, 5);
            Assert.Equal(new[] { "Principal", "Isla 2" }, bl.TraerBodegasCanasta(1107).Select(b => b.Nombre));
            // The island bodega now holds two products. The principal holds only water.
            Assert.True(bl.InsertarProductoBodega(new ProductoBodegaModel { IdBodega = bodegas[1], IdProductoCanastilla = pan, StockMaximo = 10, StockActual = 2, Activo = true, IdUsuario = 7, TipoActualizacion = "INICIAL" }));

            // Out code 1 means the stock changed: 5 + 7 = 12.
            Assert.True(bl.AumentarStockBodega(bodegas[1], agua, 7, 7, "COMPRA", out int respuesta));
            Assert.Equal(1, respuesta);
            // 12 − 2 = 10.
            Assert.True(bl.DisminuirStockBodega(bodegas[1], agua, 2, 7, "AVERIA", out respuesta));
            // Asking for 50 out of 10 still returns true, but the code is −2 and the stock stays
            // 10.
            Assert.True(bl.DisminuirStockBodega(bodegas[1], agua, 50, 7, "AVERIA", out respuesta));
            Assert.Equal(-2, respuesta); // no hay tanto: no cambia
            // Out code −1 means the product has no row in that bodega. Bread was never loaded into
            // the principal.
            Assert.True(bl.AumentarStockBodega(bodegas[0], pan, 1, 7, "COMPRA", out respuesta));
            Assert.Equal(-1, respuesta); // el pan no esta en la principal

            // Each product row carries the type of its last change. Water's last change was the
            // AVERIA decrease, while bread keeps INICIAL.
            Assert.Equal(new[] { "Producto 1107001:10:AVERIA", "Producto 1107002:2:INICIAL" }, bl.TraerProductosBodega(bodegas[1]).Select(p => p.Nombre + ":" + p.StockActual + ":" + p.TipoActualizacion));
            // Water's stock per bodega: 20 in the principal, untouched, and 10 on the island after
            // the moves.
            Assert.Equal(new[] { 20, 10 }, bl.TraerBodegasPorProducto(agua, 1107).Select(p => p.StockActual));

            // Marks the island bodega as principal.
            Assert.True(bl.ActualizarBodegaCanasta(new BodegaCanasta { IdBodega = bodegas[1], IdEstacion = 1107, Activo = true, Principal = true }));
            // Afterwards only the island bodega is principal. Setting a new principal clears the
            // flag on the old one.
            Assert.Equal(new[] { bodegas[1] }, bl.TraerBodegasCanasta(1107).Where(b => b.Principal).Select(b => b.IdBodega));
        }
    }
}
