-- Stored procedures called by 005_TelleVo/src/SincronizarClienteDA.cs: what the central database still has to copy
-- to each station's client database (BDCliente). A row copied gets SincronizadoBDC = 1 (inline UPDATEs of the DA).
ALTER TABLE VentaCanastilla ADD COLUMN IF NOT EXISTS SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE PagoVentaCanastilla ADD COLUMN IF NOT EXISTS SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE DetalleVentaCanastilla ADD COLUMN IF NOT EXISTS SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0;
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerBDClienteXSincronizar $$
CREATE PROCEDURE IOT_TraerBDClienteXSincronizar()
BEGIN
  SELECT b.IdEstacion, b.NombreBD, b.Activo FROM BDCliente b WHERE b.Activo = 1 ORDER BY b.IdEstacion;
END $$

-- Finished fuel sales of the station not yet copied
DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerUltimasVentasPendienteBDCliente(IN IdEstacion INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Vendedor,
         COALESCE(isl.NumeroIslaLocal, 0) AS Isla, COALESCE(d.NumeroDispensadorLocal, 0) AS NumeroDispensadorLocal,
         COALESCE(v.NumeroPosicionLocal, 0) AS NumeroPosicionLocal, COALESCE(v.NumeroGradoLocal, 0) AS NumeroGradoLocal,
         pr.IdFamiliaProducto AS FamiliaProducto, pr.Nombre AS NombreProducto, COALESCE(v.FechaInicial, v.FechaFinal) AS FechaInicial,
         v.FechaFinal, v.IdTipoTransaccion AS TipoTransaccion, v.Volumen, v.Dinero, v.Precio,
         COALESCE(v.VolumenInicial, 0) AS VolumenInicial, COALESCE(v.VolumenFinal, 0) AS VolumenFinal,
         COALESCE(v.DineroInicial, 0) AS DineroInicial, COALESCE(v.DineroFinal, 0) AS DineroFinal, v.Placa, v.Kilometraje,
         v.Descuento, COALESCE(v.DineroNeto, v.Dinero - v.Descuento) AS DineroNeto, COALESCE(v.IdIslero, 0) AS IdVendedor,
         v.IdTurnoLocal
  FROM Venta v LEFT JOIN Islero i ON i.IdIslero = v.IdIslero
  LEFT JOIN Dispensador d ON d.IdDispensador = v.IdDispensador LEFT JOIN Isla isl ON isl.IdIsla = d.IdIsla
  LEFT JOIN Grado g ON g.IdGrado = v.IdGrado LEFT JOIN Tanque t ON t.IdTanque = g.IdTanque
  LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto
  WHERE v.IdEstacion = IdEstacion AND v.SincronizadoBDC = 0 AND v.FechaFinal IS NOT NULL
  ORDER BY v.IdVenta LIMIT 500;
END $$

-- The credit authorisation of a sale, with its customer account and discount
DROP PROCEDURE IF EXISTS IOT_TraerUltimasAutorizacionesPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerUltimasAutorizacionesPendienteBDCliente(IN IdVenta INT)
BEGIN
  SELECT a.IdAutorizacionOnLine, v.IdVenta, a.FechaSolicitud, COALESCE(a.FechaAutorizacion, a.FechaSolicitud) AS FechaAutorizacion,
         COALESCE(a.Nombre, cl.Nombre) AS Nombre, COALESCE(a.NIT, cl.NIT) AS NIT, c.Nombre AS CuentaCliente,
         COALESCE(a.Saldo, 0) AS Saldo, COALESCE(a.ValorDescuento, 0) AS ValorDescuento, a.EsPorcentajeDescuento,
         f.FormaPago, a.IdentificadorWeb
  FROM Venta v JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine OR a.IdVenta = v.IdVenta
  LEFT JOIN CuentaClienteEDS c ON c.IdCuentaCliente = a.IdCuentaCliente
  LEFT JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS LEFT JOIN FormaPago f ON f.IdFormaPago = a.IdFormaPago
  WHERE v.IdVenta = IdVenta AND a.SincronizadoBDC = 0;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPagoVentasPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerPagoVentasPendienteBDCliente(IN IdVenta INT)
BEGIN
  SELECT v.IdVenta, f.FormaPago, p.Valor, COALESCE(CAST(p.IdAprobacion AS SIGNED), 0) AS IdAprobacion, p.IdFormaPago
  FROM Venta v JOIN PagoVenta p ON p.IdEstacion = v.IdEstacion AND p.IdVentaLocal = v.IdVentaLocal
  LEFT JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE v.IdVenta = IdVenta AND p.SincronizadoBDC = 0 ORDER BY p.IdPagoVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasCanastillaPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerUltimasVentasCanastillaPendienteBDCliente(IN IdEstacion INT)
BEGIN
  SELECT v.IdVentaCanastilla, v.Prefijo, v.Recibo AS NoRecibo, v.IdEstacion, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Vendedor,
         COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno, v.Fecha AS FechaVenta, v.Nit, v.Cliente, v.ValorBruto,
         v.Impuesto, v.Descuento, v.ValorNeto, v.NumeroIslaLocal AS Isla, v.Anulada, v.FechaAnulada, v.Motivo, v.Responsable
  FROM VentaCanastilla v LEFT JOIN Islero i ON i.IdIslero = v.IdIslero
  WHERE v.IdEstacion = IdEstacion AND v.SincronizadoBDC = 0 ORDER BY v.IdVentaCanastilla LIMIT 500;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDetalleVentaCanastaBDCliente $$
CREATE PROCEDURE IOT_TraerDetalleVentaCanastaBDCliente(IN IdVentaCanastilla INT)
BEGIN
  SELECT d.IdVentaCanastilla, p.CodigoBarras, p.NombreProducto AS ProductoCanasta, d.PrecioUnitario, d.Impuesto, d.Cantidad, d.Total
  FROM DetalleVentaCanastilla d JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla
  WHERE d.IdVentaCanastilla = IdVentaCanastilla AND d.SincronizadoBDC = 0 ORDER BY d.IdDetalleVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPagoVentasCanastillaPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerPagoVentasCanastillaPendienteBDCliente(IN IdVenta INT)
BEGIN
  SELECT p.IdVentaCanastilla, f.FormaPago, p.Valor, COALESCE(p.IdAprobacion, 0) AS IdAprobacion, p.IdFormaPago
  FROM PagoVentaCanastilla p LEFT JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE p.IdVentaCanastilla = IdVenta AND p.SincronizadoBDC = 0 ORDER BY p.IdPagoCanastilla;
END $$

-- Closed shifts not yet copied
DROP PROCEDURE IF EXISTS IOT_TraerTurnosPendienteBDCliente $$
CREATE PROCEDURE IOT_TraerTurnosPendienteBDCliente(IN IdEstacion INT)
BEGIN
  SELECT t.IdTurno, t.IdIslero, t.FechaApertura, t.FechaCierre, t.Posiciones, COALESCE(t.NumeroTerminalLocal, 0) AS NumeroTerminalLocal,
         t.IdTurnoLocal, i.Cedula AS Documento, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Vendedor
  FROM Turno t LEFT JOIN Islero i ON i.IdIslero = t.IdIslero
  WHERE t.IdEstacion = IdEstacion AND t.SincronizadoBDC = 0 AND t.FechaCierre IS NOT NULL ORDER BY t.IdTurno;
END $$

DELIMITER ;
