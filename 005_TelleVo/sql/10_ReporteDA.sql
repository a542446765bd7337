-- Stored procedures called by 005_TelleVo/src/ReporteDA.cs: dashboards and reports over the fuel sales (vVenta of
-- 10_VentaDA.sql), shop sales, shifts, cuts, invoices, tanks, fleet accounts, Puntored and MercadoPago.
-- Fuel receipts are known by (IdEstacion, IdVentaLocal); shop receipts by IdVentaCanastilla.

-- An invoice of a fuel sale with its resolution (TipoFactura 'ELECTRONICA' = electronic) and the sale
CREATE OR REPLACE VIEW vReporteFactura AS
SELECT r.IdEstacion, f.IdFactura, f.NumeroFactura, CONCAT(COALESCE(r.Prefijo, ''), f.NumeroFactura) AS Factura, f.Fecha,
       f.Anulada, f.MotivoAnulacion, f.FechaAnulacion, f.IdUsuarioAnulacion, r.NumeroDocumento AS Resolucion,
       COALESCE(r.TipoFactura, '') = 'ELECTRONICA' AS Electronica, v.IdVenta, v.IdVentaLocal, v.FechaFinal,
       pr.Nombre AS NombreProducto, v.Volumen, v.Precio, v.Dinero, v.Descuento, v.DineroNeto, v.Placa, v.Nit, v.NombreCliente,
       CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero, v.IdTurno
FROM Factura f JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = f.IdResolucionFacturacion
LEFT JOIN Venta v ON v.IdVenta = f.IdVenta LEFT JOIN Grado g ON g.IdGrado = v.IdGrado LEFT JOIN Tanque t ON t.IdTanque = g.IdTanque
LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto LEFT JOIN Islero i ON i.IdIslero = v.IdIslero;

-- A fuel sale authorised on a fleet customer's account (by authorisation id or by the number the POS sent)
CREATE OR REPLACE VIEW vVentaFlota AS
SELECT v.IdVenta, v.IdEstacion, v.IdVentaLocal AS Recibo, v.FechaFinal, v.Placa, v.Kilometraje, pr.Nombre AS NombreProducto,
       v.Volumen, v.Precio, v.Dinero, v.Descuento, COALESCE(v.DineroNeto, v.Dinero - v.Descuento) AS DineroNeto,
       CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero, c.IdCuentaCliente, c.Nombre AS CuentaCliente, cl.IdClienteEDS,
       cl.Nombre AS Cliente, cl.IdPropietarioEDS, e.NombreEstacion
FROM Venta v JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine
  OR (a.IdEstacion = v.IdEstacion AND a.NumeroAutorizacionOnLine = v.NumeroAutorizacionOnLine)
JOIN CuentaClienteEDS c ON c.IdCuentaCliente = a.IdCuentaCliente JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS
JOIN Estacion e ON e.IdEstacion = v.IdEstacion LEFT JOIN Grado g ON g.IdGrado = v.IdGrado
LEFT JOIN Tanque t ON t.IdTanque = g.IdTanque LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto
LEFT JOIN Islero i ON i.IdIslero = v.IdIslero;

-- A shop sale line with its product and attendant
CREATE OR REPLACE VIEW vReporteCanasta AS
SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, CONCAT(COALESCE(v.Prefijo, ''), v.Recibo) AS Recibo, v.IdIslero,
       CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero, v.FechaInicioTurno, v.NumeroIslaLocal, v.Anulada,
       p.NombreProducto, p.CodigoBarras, d.Cantidad, d.PrecioUnitario, d.Impuesto, d.Total
FROM VentaCanastilla v JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = v.IdVentaCanastilla
JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla LEFT JOIN Islero i ON i.IdIslero = v.IdIslero;

DELIMITER $$

-- Totals, by product and by period (Bandera 'M' month, 'H' hour, else day)
DROP PROCEDURE IF EXISTS IOT_TraerKPIsDashboardEDS $$
CREATE PROCEDURE IOT_TraerKPIsDashboardEDS(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME, IN Bandera VARCHAR(10))
BEGIN
  SELECT COUNT(*) AS NumeroVentas, COALESCE(SUM(v.Volumen), 0) AS Volumen, COALESCE(SUM(v.Dinero), 0) AS Dinero,
         COALESCE(ROUND(AVG(v.Dinero), 2), 0) AS TicketPromedio
  FROM Venta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicial AND FechaFinal;
  SELECT v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicial AND FechaFinal
  GROUP BY v.NombreProducto ORDER BY Dinero DESC;
  SELECT DATE_FORMAT(v.FechaFinal, CASE Bandera WHEN 'M' THEN '%Y-%m' WHEN 'H' THEN '%H' ELSE '%Y-%m-%d' END) AS Periodo,
         COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM Venta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicial AND FechaFinal GROUP BY 1 ORDER BY 1;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerKPIsDasboardDiario $$
CREATE PROCEDURE IOT_TraerKPIsDasboardDiario(IN IdEstacion INT, IN Fecha DATETIME)
BEGIN
  SELECT v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND DATE(v.FechaFinal) = DATE(Fecha) GROUP BY v.NombreProducto ORDER BY Dinero DESC;
  SELECT f.FormaPago, COUNT(*) AS NumeroPagos, SUM(p.Valor) AS Valor
  FROM PagoVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion AND v.IdVentaLocal = p.IdVentaLocal
  JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE v.IdEstacion = IdEstacion AND DATE(v.FechaFinal) = DATE(Fecha) GROUP BY f.FormaPago ORDER BY Valor DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerKPIsDasboardCanastillaDiario $$
CREATE PROCEDURE IOT_TraerKPIsDasboardCanastillaDiario(IN IdEstacion INT, IN Fecha DATETIME)
BEGIN
  SELECT COUNT(*) AS NumeroVentas, COALESCE(SUM(v.ValorBruto), 0) AS ValorBruto, COALESCE(SUM(v.Impuesto), 0) AS Impuesto,
         COALESCE(SUM(v.ValorNeto), 0) AS ValorNeto
  FROM VentaCanastilla v WHERE v.IdEstacion = IdEstacion AND DATE(v.Fecha) = DATE(Fecha) AND v.Anulada = 0;
  SELECT c.NombreProducto, SUM(c.Cantidad) AS Cantidad, SUM(c.Total) AS Total
  FROM vReporteCanasta c WHERE c.IdEstacion = IdEstacion AND DATE(c.Fecha) = DATE(Fecha) AND c.Anulada = 0
  GROUP BY c.NombreProducto ORDER BY Total DESC;
END $$

-- A fleet customer's accounts and what each has spent this month
DROP PROCEDURE IF EXISTS IOT_TraerKPIsDasboardPropietarioFlota $$
CREATE PROCEDURE IOT_TraerKPIsDasboardPropietarioFlota(IN IdClienteEDS INT)
BEGIN
  SELECT c.IdCuentaCliente, c.Nombre, c.IdTipoCuentaCliente, c.CupoApertura, c.SaldoActual,
         (SELECT COALESCE(SUM(f.Dinero), 0) FROM vVentaFlota f WHERE f.IdCuentaCliente = c.IdCuentaCliente
            AND f.FechaFinal >= DATE_FORMAT(NOW(), '%Y-%m-01')) AS ConsumoMes,
         (SELECT COUNT(*) FROM vVentaFlota f WHERE f.IdCuentaCliente = c.IdCuentaCliente
            AND f.FechaFinal >= DATE_FORMAT(NOW(), '%Y-%m-01')) AS VentasMes
  FROM CuentaClienteEDS c WHERE c.IdClienteEDS = IdClienteEDS ORDER BY c.Nombre;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturasAnuladas $$
CREATE PROCEDURE IOT_TraerReporteFacturasAnuladas(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Anulada = 1 AND f.Electronica = 0
    AND f.FechaAnulacion BETWEEN FechaInicial AND FechaFinal ORDER BY f.FechaAnulacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturaAnulada $$
CREATE PROCEDURE IOT_TraerReporteFacturaAnulada(IN IdEstacion INT, IN NumFactura INT)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Anulada = 1 AND f.Electronica = 0
    AND f.NumeroFactura = NumFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturasElectronicasAnuladas $$
CREATE PROCEDURE IOT_TraerReporteFacturasElectronicasAnuladas(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Anulada = 1 AND f.Electronica = 1
    AND f.FechaAnulacion BETWEEN FechaInicial AND FechaFinal ORDER BY f.FechaAnulacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturaElectronicaAnulada $$
CREATE PROCEDURE IOT_TraerReporteFacturaElectronicaAnulada(IN IdEstacion INT, IN numFactura INT)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Anulada = 1 AND f.Electronica = 1
    AND f.NumeroFactura = numFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturasCombustible $$
CREATE PROCEDURE IOT_TraerReporteFacturasCombustible(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Fecha BETWEEN FechaInicial AND FechaFinal
  ORDER BY f.Fecha, f.NumeroFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteFacturaCombustible $$
CREATE PROCEDURE IOT_TraerReporteFacturaCombustible(IN IdEstacion INT, IN NumFactura INT)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.NumeroFactura = NumFactura;
END $$

-- Electronic invoices of the station's open shifts / one by number
DROP PROCEDURE IF EXISTS IOT_TraerVentasFacturasElectronicasEstacion $$
CREATE PROCEDURE IOT_TraerVentasFacturasElectronicasEstacion(IN IdEstacion INT)
BEGIN
  SELECT f.* FROM vReporteFactura f JOIN Turno t ON t.IdTurno = f.IdTurno
  WHERE f.IdEstacion = IdEstacion AND f.Electronica = 1 AND t.Abierto = 1 ORDER BY f.NumeroFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasFacturasElectronicasEstacionNumFactura $$
CREATE PROCEDURE IOT_TraerVentasFacturasElectronicasEstacionNumFactura(IN IdEstacion INT, IN NumFactura INT)
BEGIN
  SELECT f.* FROM vReporteFactura f WHERE f.IdEstacion = IdEstacion AND f.Electronica = 1 AND f.NumeroFactura = NumFactura;
END $$

-- Tank movements whose kind is a calibration
DROP PROCEDURE IF EXISTS IOT_TraerReporteCalibraciones $$
CREATE PROCEDURE IOT_TraerReporteCalibraciones(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT m.IdMovimientoTanque, t.NumeroTanqueLocal, pr.Nombre AS NombreProducto, m.Volumen, m.Comentario, m.FechaMovimiento,
         tm.Nombre AS TipoMovimiento
  FROM MovimientoTanque m JOIN TipoMovimientoTanque tm ON tm.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque
  JOIN Tanque t ON t.IdTanque = m.IdTanque LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto
  WHERE m.IdEstacion = IdEstacion AND tm.Nombre LIKE '%calibr%' AND m.FechaMovimiento BETWEEN FechaInicial AND FechaFinal
  ORDER BY m.FechaMovimiento;
END $$

-- Per day: first and last reading, deliveries, sales and other movements of the tank; Diferencia = measured - expected
DROP PROCEDURE IF EXISTS IOT_TraerReporteConciliacionInventarioCombustible $$
CREATE PROCEDURE IOT_TraerReporteConciliacionInventarioCombustible(IN IdTanque INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT x.Dia, x.VolumenInicial, x.Descargues, x.Ventas, x.Movimientos, x.VolumenFinal,
         x.VolumenFinal - (x.VolumenInicial + x.Descargues - x.Ventas + x.Movimientos) AS Diferencia
  FROM (SELECT d.Dia,
    (SELECT a.Volumen FROM AlturasTanque a WHERE a.IdTanque = IdTanque AND DATE(a.FechaMedicion) = d.Dia ORDER BY a.FechaMedicion LIMIT 1) AS VolumenInicial,
    (SELECT a.Volumen FROM AlturasTanque a WHERE a.IdTanque = IdTanque AND DATE(a.FechaMedicion) = d.Dia ORDER BY a.FechaMedicion DESC LIMIT 1) AS VolumenFinal,
    (SELECT COALESCE(SUM(dt.VolumenFinal - dt.VolumenInicial), 0) FROM DescargueTanque dt WHERE dt.IdTanque = IdTanque AND DATE(dt.FechaFinal) = d.Dia) AS Descargues,
    (SELECT COALESCE(SUM(v.Volumen), 0) FROM Venta v JOIN Grado g ON g.IdGrado = v.IdGrado WHERE g.IdTanque = IdTanque AND DATE(v.FechaFinal) = d.Dia) AS Ventas,
    (SELECT COALESCE(SUM(m.Volumen * tm.Signo), 0) FROM MovimientoTanque m JOIN TipoMovimientoTanque tm ON tm.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque
       WHERE m.IdTanque = IdTanque AND DATE(m.FechaMovimiento) = d.Dia) AS Movimientos
    FROM (SELECT DISTINCT DATE(a.FechaMedicion) AS Dia FROM AlturasTanque a
          WHERE a.IdTanque = IdTanque AND a.FechaMedicion BETWEEN FechaInicial AND FechaFinal) d) x
  ORDER BY x.Dia;
END $$

-- Sales by product from the day before's cut hour to the cut hour of FechaDia
DROP PROCEDURE IF EXISTS IOT_TraerReporteCorte $$
CREATE PROCEDURE IOT_TraerReporteCorte(IN HoraCorte VARCHAR(8), IN FechaDia DATETIME, IN IdEstacion INT)
BEGIN
  DECLARE vFin DATETIME DEFAULT TIMESTAMP(DATE(FechaDia), HoraCorte);
  SELECT v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero,
         vFin - INTERVAL 1 DAY AS FechaInicial, vFin AS FechaFinal
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal >= vFin - INTERVAL 1 DAY AND v.FechaFinal < vFin
  GROUP BY v.NombreProducto ORDER BY v.NombreProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteCorteDia $$
CREATE PROCEDURE IOT_TraerReporteCorteDia(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT v.NombreProducto, v.NumeroPosicionLocal, v.NumeroGradoLocal, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen,
         SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal >= FechaInicial AND v.FechaFinal < FechaFinal
  GROUP BY v.NombreProducto, v.NumeroPosicionLocal, v.NumeroGradoLocal ORDER BY 1, 2, 3;
  SELECT f.FormaPago, SUM(p.Valor) AS Valor
  FROM PagoVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion AND v.IdVentaLocal = p.IdVentaLocal
  JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE v.IdEstacion = IdEstacion AND v.FechaFinal >= FechaInicial AND v.FechaFinal < FechaFinal GROUP BY f.FormaPago;
END $$

-- Fuel sales and shop lines of an attendant (-1 or NULL: all)
DROP PROCEDURE IF EXISTS IOT_TraerReporteDetalleVentasCombustibleCanasta $$
CREATE PROCEDURE IOT_TraerReporteDetalleVentasCombustibleCanasta(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME,
  IN IdIslero INT)
BEGIN
  SELECT 'COMBUSTIBLE' AS Tipo, v.FechaFinal AS Fecha, v.Recibo, v.NombreIslero, v.NombreProducto AS Producto,
         v.Volumen AS Cantidad, v.Precio, v.Dinero AS Total
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicio AND FechaFin
    AND (COALESCE(IdIslero, -1) = -1 OR v.IdIslero = IdIslero)
  UNION ALL
  SELECT 'CANASTILLA', c.Fecha, c.Recibo, c.NombreIslero, c.NombreProducto, c.Cantidad, c.PrecioUnitario, c.Total
  FROM vReporteCanasta c WHERE c.IdEstacion = IdEstacion AND c.Fecha BETWEEN FechaInicio AND FechaFin AND c.Anulada = 0
    AND (COALESCE(IdIslero, -1) = -1 OR c.IdIslero = IdIslero)
  ORDER BY Fecha;
END $$

-- One shift: fuel by product, shop total, payments by form, cash deposits
DROP PROCEDURE IF EXISTS IOT_TraerReporteConsolidadoTurno $$
CREATE PROCEDURE IOT_TraerReporteConsolidadoTurno(IN IdEstacion INT, IN IdIslero INT, IN FechaInicioTurno DATETIME, IN IdTurno INT)
BEGIN
  SELECT v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaInicioTurno
  GROUP BY v.NombreProducto ORDER BY 1;
  SELECT COUNT(*) AS NumeroVentas, COALESCE(SUM(c.ValorNeto), 0) AS ValorNeto FROM VentaCanastilla c
  WHERE c.IdEstacion = IdEstacion AND c.IdIslero = IdIslero AND c.FechaInicioTurno = FechaInicioTurno AND c.Anulada = 0;
  SELECT f.FormaPago, SUM(p.Valor) AS Valor
  FROM PagoVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion AND v.IdVentaLocal = p.IdVentaLocal
  JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaInicioTurno GROUP BY f.FormaPago;
  CALL IOT_TraerReporteConsignacionesPorTurno(IdTurno);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteConsignacionesPorTurno $$
CREATE PROCEDURE IOT_TraerReporteConsignacionesPorTurno(IN IdTurno INT)
BEGIN
  SELECT c.IdConsignacion, c.Billetes, c.Monedas, c.Billetes + c.Monedas AS Total, c.FechaConsignacion,
         CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero
  FROM ConsignacionTurno c LEFT JOIN Islero i ON i.IdIslero = c.IdIslero WHERE c.idTurno = IdTurno ORDER BY c.FechaConsignacion;
END $$

-- Fleet sales of an owner's customers (IdEstacion <= 0: every station; Placa NULL or '': every vehicle)
DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasCombustibleFlotaTodosClientesEDS $$
CREATE PROCEDURE IOT_TraerReporteVentasCombustibleFlotaTodosClientesEDS(IN IdPropietarioEDS INT, IN IdEstacion INT, IN Placa VARCHAR(20),
  IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT f.Cliente, f.CuentaCliente, f.NombreEstacion, f.Recibo, f.FechaFinal, f.Placa, f.NombreProducto, f.Volumen, f.Precio,
         f.Dinero, f.Descuento, f.DineroNeto
  FROM vVentaFlota f WHERE f.IdPropietarioEDS = IdPropietarioEDS AND (COALESCE(IdEstacion, 0) <= 0 OR f.IdEstacion = IdEstacion)
    AND (COALESCE(Placa, '') = '' OR f.Placa = Placa) AND f.FechaFinal BETWEEN FechaInicio AND FechaFin
  ORDER BY f.Cliente, f.FechaFinal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasCombustibleFlota $$
CREATE PROCEDURE IOT_TraerReporteVentasCombustibleFlota(IN IdClienteEDS INT, IN Placa VARCHAR(20), IN FechaInicio DATETIME,
  IN FechaFin DATETIME)
BEGIN
  SELECT f.Placa, f.NombreProducto, COUNT(*) AS NumeroVentas, SUM(f.Volumen) AS Volumen, SUM(f.DineroNeto) AS Dinero
  FROM vVentaFlota f WHERE f.IdClienteEDS = IdClienteEDS AND (COALESCE(Placa, '') = '' OR f.Placa = Placa)
    AND f.FechaFinal BETWEEN FechaInicio AND FechaFin
  GROUP BY f.Placa, f.NombreProducto ORDER BY 1, 2;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasDetalladasPorClienteEDS $$
CREATE PROCEDURE IOT_TraerReporteVentasDetalladasPorClienteEDS(IN IdClienteEDS INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT f.CuentaCliente, f.NombreEstacion, f.Recibo, f.FechaFinal, f.Placa, f.Kilometraje, f.NombreProducto, f.Volumen, f.Precio,
         f.Dinero, f.Descuento, f.DineroNeto, f.NombreIslero
  FROM vVentaFlota f WHERE f.IdClienteEDS = IdClienteEDS AND f.FechaFinal BETWEEN FechaInicio AND FechaFin ORDER BY f.FechaFinal;
END $$

-- Top-ups and consumptions of an account, with the balance after each
DROP PROCEDURE IF EXISTS IOT_TraerReporteDetalleMovimientoSaldoCuentaCliente $$
CREATE PROCEDURE IOT_TraerReporteDetalleMovimientoSaldoCuentaCliente(IN IdCuentaCliente INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT m.*, SUM(m.Valor) OVER (ORDER BY m.Fecha, m.Tipo) AS SaldoMovimientos FROM (
    SELECT 'RECARGA' AS Tipo, s.Fecha, s.AdicionSaldo AS Valor, s.Observacion AS Detalle FROM SaldoCuentaClienteEDS s
    WHERE s.IdCuentaCliente = IdCuentaCliente AND s.Fecha BETWEEN FechaInicial AND FechaFinal
    UNION ALL
    SELECT 'CONSUMO', f.FechaFinal, -f.DineroNeto, CONCAT(f.NombreEstacion, ' ', f.Recibo, ' ', COALESCE(f.Placa, ''))
    FROM vVentaFlota f WHERE f.IdCuentaCliente = IdCuentaCliente AND f.FechaFinal BETWEEN FechaInicial AND FechaFinal) m
  ORDER BY m.Fecha, m.Tipo;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteCopiaRecibo $$
CREATE PROCEDURE IOT_TraerReporteCopiaRecibo(IN IdEstacion INT, IN IdVenta INT)
BEGIN
  SELECT v.*, e.NombreEstacion, e.Nit AS NitEstacion, e.Direccion, e.Telefono, pr.Encabezado, pr.PieDePagina
  FROM vVenta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion LEFT JOIN ParametrosRecibo pr ON pr.IdEstacion = v.IdEstacion
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVenta;
  SELECT f.FormaPago, p.Valor, p.Referencia FROM PagoVenta p JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE p.IdEstacion = IdEstacion AND p.IdVentaLocal = IdVenta ORDER BY p.IdPagoVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteCopiaReciboCanastilla $$
CREATE PROCEDURE IOT_TraerReporteCopiaReciboCanastilla(IN IdEstacion INT, IN IdVenta INT)
BEGIN
  SELECT v.IdVentaCanastilla, CONCAT(COALESCE(v.Prefijo, ''), v.Recibo) AS Recibo, v.Fecha, v.Nit, v.Cliente, v.ValorBruto,
         v.Impuesto, v.Descuento, v.ValorNeto, v.Anulada, e.NombreEstacion, e.Nit AS NitEstacion, e.Direccion, e.Telefono,
         pr.Encabezado, pr.PieDePagina
  FROM VentaCanastilla v JOIN Estacion e ON e.IdEstacion = v.IdEstacion LEFT JOIN ParametrosRecibo pr ON pr.IdEstacion = v.IdEstacion
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaCanastilla = IdVenta;
  SELECT c.NombreProducto, c.Cantidad, c.PrecioUnitario, c.Impuesto, c.Total FROM vReporteCanasta c
  WHERE c.IdEstacion = IdEstacion AND c.IdVentaCanastilla = IdVenta;
  SELECT f.FormaPago, p.Valor, p.Referencia FROM PagoVentaCanastilla p JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  JOIN VentaCanastilla v ON v.IdVentaCanastilla = p.IdVentaCanastilla WHERE v.IdEstacion = IdEstacion AND p.IdVentaCanastilla = IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteDetalleVentasCombustible $$
CREATE PROCEDURE IOT_TraerReporteDetalleVentasCombustible(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  CALL IOT_TraerReporteDetalleVentasCombustibleIslero(IdEstacion, FechaInicial, FechaFinal, NULL);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteDetalleVentasCombustibleIslero $$
CREATE PROCEDURE IOT_TraerReporteDetalleVentasCombustibleIslero(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME,
  IN IdIslero INT)
BEGIN
  SELECT v.Recibo, v.FechaFinal, v.NumeroPosicionLocal, v.NumeroGradoLocal, v.NombreProducto, v.Volumen, v.Precio, v.Dinero,
         v.Descuento, v.DineroNeto, v.NombreTipoTransaccion, v.Placa, v.NombreIslero, v.NumeroFactura
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicial AND FechaFinal
    AND (COALESCE(IdIslero, -1) = -1 OR v.IdIslero = IdIslero)
  ORDER BY v.FechaFinal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasCombustibleIslero $$
CREATE PROCEDURE IOT_TraerReporteVentasCombustibleIslero(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME, IN IdIslero INT)
BEGIN
  SELECT v.NombreIslero, v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicial AND FechaFinal
    AND (COALESCE(IdIslero, -1) = -1 OR v.IdIslero = IdIslero)
  GROUP BY v.NombreIslero, v.NombreProducto ORDER BY 1, 2;
END $$

-- Litres per minute of each hose
DROP PROCEDURE IF EXISTS IOT_TraerReporteEficienciaPorFlujoCombustible $$
CREATE PROCEDURE IOT_TraerReporteEficienciaPorFlujoCombustible(IN IdEstacion INT)
BEGIN
  SELECT v.NumeroPosicionLocal, v.NumeroGradoLocal, v.NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen,
         ROUND(SUM(v.Volumen) * 60 / NULLIF(SUM(TIMESTAMPDIFF(SECOND, v.FechaInicial, v.FechaFinal)), 0), 3) AS VolumenPorMinuto
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaInicial IS NOT NULL
  GROUP BY v.NumeroPosicionLocal, v.NumeroGradoLocal, v.NombreProducto ORDER BY 1, 2;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteHistoricoFacturacionModulosSKY $$
CREATE PROCEDURE IOT_TraerReporteHistoricoFacturacionModulosSKY(IN Ano INT, IN Mes INT, IN IdEstacion INT)
BEGIN
  SELECT f.IdEstacion, e.NombreEstacion, f.IdModuloSKY, m.ModuloSKY, f.Periodo, f.Valor, f.Fecha
  FROM FacturaModuloSKY f JOIN ModuloSKY m ON m.IdModuloSKY = f.IdModuloSKY JOIN Estacion e ON e.IdEstacion = f.IdEstacion
  WHERE f.Periodo = CONCAT(Ano, '-', LPAD(Mes, 2, '0')) AND (COALESCE(IdEstacion, 0) <= 0 OR f.IdEstacion = IdEstacion)
  ORDER BY e.NombreEstacion, f.IdModuloSKY;
END $$

-- Electronic totals of each hose at the start and end of the shifts opened in the range
DROP PROCEDURE IF EXISTS IOT_TraerReporteLecturasElectronicas $$
CREATE PROCEDURE IOT_TraerReporteLecturasElectronicas(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT t.IdTurno, t.FechaApertura, t.FechaCierre, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero, tt.IdGrado,
         g.NumeroGradoLocal, tt.TotalesIniVolumen, tt.TotalesFinVolumen, tt.TotalesFinVolumen - tt.TotalesIniVolumen AS Volumen,
         tt.TotalesIniDinero, tt.TotalesFinDinero, tt.TotalesFinDinero - tt.TotalesIniDinero AS Dinero
  FROM Turno t JOIN TurnoTotales tt ON tt.IdTurno = t.IdTurno LEFT JOIN Grado g ON g.IdGrado = tt.IdGrado
  LEFT JOIN Islero i ON i.IdIslero = t.IdIslero
  WHERE t.IdEstacion = IdEstacion AND t.FechaApertura BETWEEN FechaInicio AND FechaFin ORDER BY t.FechaApertura, tt.IdGrado;
END $$

-- Volume each dispenser has sold against the volume of its next service
DROP PROCEDURE IF EXISTS IOT_TraerReporteProximosServiciosDispensadores $$
CREATE PROCEDURE IOT_TraerReporteProximosServiciosDispensadores(IN IdEstacion INT)
BEGIN
  SELECT d.IdDispensador, d.NumeroDispensadorLocal, d.Marca, d.Modelo, d.ProximoServicio,
         COALESCE(SUM(v.Volumen), 0) AS VolumenVendido, d.ProximoServicio - COALESCE(SUM(v.Volumen), 0) AS VolumenFaltante
  FROM Dispensador d JOIN Isla i ON i.IdIsla = d.IdIsla LEFT JOIN Venta v ON v.IdDispensador = d.IdDispensador
  WHERE i.IdEstacion = IdEstacion AND d.Activo = 1
  GROUP BY d.IdDispensador, d.NumeroDispensadorLocal, d.Marca, d.Modelo, d.ProximoServicio ORDER BY VolumenFaltante;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteResumenVentasEDS $$
CREATE PROCEDURE IOT_TraerReporteResumenVentasEDS(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  CALL IOT_TraerReporteCorteDia(IdEstacion, FechaInicio, FechaFin);
  SELECT COUNT(*) AS NumeroVentas, COALESCE(SUM(c.ValorNeto), 0) AS ValorNeto FROM VentaCanastilla c
  WHERE c.IdEstacion = IdEstacion AND c.Fecha >= FechaInicio AND c.Fecha < FechaFin AND c.Anulada = 0;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteResumenVentasEDSPorDia $$
CREATE PROCEDURE IOT_TraerReporteResumenVentasEDSPorDia(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT d.Dia, SUM(d.Combustible) AS Combustible, SUM(d.Volumen) AS Volumen, SUM(d.Canastilla) AS Canastilla,
         SUM(d.Combustible + d.Canastilla) AS Total FROM (
    SELECT DATE(v.FechaFinal) AS Dia, v.Dinero AS Combustible, v.Volumen, 0 AS Canastilla FROM Venta v
    WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicio AND FechaFin
    UNION ALL
    SELECT DATE(c.Fecha), 0, 0, c.ValorNeto FROM VentaCanastilla c
    WHERE c.IdEstacion = IdEstacion AND c.Fecha BETWEEN FechaInicio AND FechaFin AND c.Anulada = 0) d
  GROUP BY d.Dia ORDER BY d.Dia;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteTablaAforo $$
CREATE PROCEDURE IOT_TraerReporteTablaAforo(IN IdTanque INT)
BEGIN
  SELECT a.Altura, a.Volumen, a.FechaIngreso FROM AforoTanque a WHERE a.IdTanque = IdTanque ORDER BY a.Altura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasPorTurno $$
CREATE PROCEDURE IOT_TraerReporteVentasPorTurno(IN IdEstacion INT, IN IdIslero INT, IN FechaInicioTurno DATETIME)
BEGIN
  SELECT v.Recibo, v.FechaFinal, v.NumeroPosicionLocal, v.NumeroGradoLocal, v.NombreProducto, v.Volumen, v.Precio, v.Dinero,
         v.NombreTipoTransaccion, v.Placa
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaInicioTurno
  ORDER BY v.FechaFinal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTurnosPorEstacionYFecha $$
CREATE PROCEDURE IOT_TraerTurnosPorEstacionYFecha(IN IdEstacion INT, IN Fecha DATETIME)
BEGIN
  SELECT t.IdTurno, COALESCE(t.IdTurnoLocal, 0) AS IdTurnoLocal, t.IdIslero, i.Cedula, i.Nombres, i.Apellidos, t.FechaApertura,
         t.FechaCierre
  FROM Turno t JOIN Islero i ON i.IdIslero = t.IdIslero
  WHERE t.IdEstacion = IdEstacion AND DATE(t.FechaApertura) = DATE(Fecha) ORDER BY t.FechaApertura;
END $$

-- Cuts: each opens where the station's cut before it closed (the first of the station opens at its own day)
CREATE OR REPLACE VIEW vCorte AS
  SELECT k.IdCorte, k.IdEstacion, COALESCE(k.IdCorteLocal, 0) AS IdCorteLocal, COALESCE(k.IdCorteProgramado, 0) AS Fk_IdCorteProgramado,
         COALESCE(LAG(k.FechaCorte) OVER (PARTITION BY k.IdEstacion ORDER BY k.FechaCorte, k.IdCorte), DATE(k.FechaCorte)) AS FechaApertura,
         k.FechaCorte, k.Realizado
  FROM Corte k $$

-- Range report: every cut closes at its FechaCorte, open ones (Realizado 0) included
DROP PROCEDURE IF EXISTS IOT_TraerCortesPorEstacionYFecha $$
CREATE PROCEDURE IOT_TraerCortesPorEstacionYFecha(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT c.*, c.FechaCorte AS FechaCierre FROM vCorte c
  WHERE c.IdEstacion = IdEstacion AND c.FechaCorte BETWEEN FechaInicial AND FechaFinal ORDER BY c.FechaCorte;
END $$

-- Day report: an open cut has no FechaCierre yet
DROP PROCEDURE IF EXISTS IOT_TraerCortesPorEstacionYFechaDia $$
CREATE PROCEDURE IOT_TraerCortesPorEstacionYFechaDia(IN IdEstacion INT, IN Fecha DATETIME)
BEGIN
  SELECT c.*, IF(c.Realizado = 1, c.FechaCorte, NULL) AS FechaCierre FROM vCorte c
  WHERE c.IdEstacion = IdEstacion AND DATE(c.FechaCorte) = DATE(Fecha) ORDER BY c.FechaCorte;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteDetalleVentasCanastaTurno $$
CREATE PROCEDURE IOT_TraerReporteDetalleVentasCanastaTurno(IN IdEstacion INT, IN IdIslero INT, IN FechaInicioTurno DATETIME, IN IdTurno INT)
BEGIN
  SELECT c.Recibo, c.Fecha, c.NombreProducto, c.CodigoBarras, c.Cantidad, c.PrecioUnitario, c.Impuesto, c.Total
  FROM vReporteCanasta c WHERE c.IdEstacion = IdEstacion AND c.IdIslero = IdIslero AND c.FechaInicioTurno = FechaInicioTurno
    AND c.Anulada = 0 ORDER BY c.Fecha;
END $$

-- Daily voucher: first and last receipt and totals of each day
DROP PROCEDURE IF EXISTS IOT_TraerReporteComprobanteDiarioVentasCanasta $$
CREATE PROCEDURE IOT_TraerReporteComprobanteDiarioVentasCanasta(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT DATE(c.Fecha) AS Dia, MIN(c.Recibo) AS ReciboInicial, MAX(c.Recibo) AS ReciboFinal, COUNT(*) AS NumeroVentas,
         SUM(c.ValorBruto) AS ValorBruto, SUM(c.Impuesto) AS Impuesto, SUM(c.Descuento) AS Descuento, SUM(c.ValorNeto) AS ValorNeto
  FROM VentaCanastilla c WHERE c.IdEstacion = IdEstacion AND c.Fecha BETWEEN FechaInicio AND FechaFin AND c.Anulada = 0
  GROUP BY DATE(c.Fecha) ORDER BY 1;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteComprobanteDiarioVentasCombustible $$
CREATE PROCEDURE IOT_TraerReporteComprobanteDiarioVentasCombustible(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT DATE(v.FechaFinal) AS Dia, v.NombreProducto, MIN(v.Recibo) AS ReciboInicial, MAX(v.Recibo) AS ReciboFinal,
         COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicio AND FechaFin
  GROUP BY DATE(v.FechaFinal), v.NombreProducto ORDER BY 1, 2;
END $$

-- Shop sales of the islands listed (comma separated local numbers; NULL: all)
DROP PROCEDURE IF EXISTS IOT_TraerVentasCanastaPorIslaYFecha $$
CREATE PROCEDURE IOT_TraerVentasCanastaPorIslaYFecha(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME,
  IN Islas VARCHAR(500))
BEGIN
  SELECT c.NumeroIslaLocal, c.NombreIslero, c.FechaInicioTurno, COUNT(DISTINCT c.IdVentaCanastilla) AS NumeroVentas,
         SUM(c.Cantidad) AS Cantidad, SUM(c.Total) AS Total
  FROM vReporteCanasta c WHERE c.IdEstacion = IdEstacion AND c.Fecha BETWEEN FechaInicial AND FechaFinal AND c.Anulada = 0
    AND (Islas IS NULL OR FIND_IN_SET(c.NumeroIslaLocal, REPLACE(Islas, ' ', '')) > 0)
  GROUP BY c.NumeroIslaLocal, c.NombreIslero, c.FechaInicioTurno ORDER BY 1, 3;
END $$

-- Puntored sales of a shift (FechaInicioTurno given) or of a range (IdIslero NULL: every attendant), by kind and operator
-- (columns TipoTransaccion and Dinero as MensajeResumenTurno prints them)
DROP PROCEDURE IF EXISTS IOT_TraerReporteConsolidadoPuntored $$
CREATE PROCEDURE IOT_TraerReporteConsolidadoPuntored(IN IdEstacion INT, IN IdIslero INT, IN FechaInicioTurno DATETIME,
  IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT IF(COALESCE(t.Categoria, '') = '', 'RECARGA', 'PAQUETE') AS TipoTransaccion, t.Operador, COUNT(*) AS TotalTransacciones,
         SUM(t.Valor) AS Dinero
  FROM PuntoredTransaccion t
  WHERE t.IdEstacion = IdEstacion AND COALESCE(t.Estado, '') <> 'RECHAZADA' AND (IdIslero IS NULL OR t.IdIslero = IdIslero)
    AND IF(FechaInicioTurno IS NOT NULL, t.FechaInicioTurno = FechaInicioTurno, t.Fecha BETWEEN FechaInicial AND FechaFinal)
  GROUP BY 1, t.Operador ORDER BY 1, 2;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteVentasMercadoPago $$
CREATE PROCEDURE IOT_TraerReporteVentasMercadoPago(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT o.IdOrden, o.Fecha, o.IdVenta AS Recibo, o.ExternalReference, o.Valor, o.OrderStatus, o.Sincronizada, v.NombreProducto,
         v.Volumen, v.Dinero, v.NombreIslero
  FROM OrdenMercadoPago o LEFT JOIN vVenta v ON v.IdEstacion = o.IdEstacion AND v.IdVentaLocal = o.IdVenta
  WHERE o.IdEstacion = IdEstacion AND o.Fecha BETWEEN FechaInicial AND FechaFinal ORDER BY o.Fecha;
END $$

DELIMITER ;
