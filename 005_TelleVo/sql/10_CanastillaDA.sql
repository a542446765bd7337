-- Stored procedures called by 005_TelleVo/src/CanastillaDA.cs (shop catalogue, shop-sale queries).
-- IOT_TraerIslas: 10_EstacionDA.sql. The billing-resolution procedures CanastillaDA shares with
-- ResolucionFacturacionDA (IOT_Insertar/Actualizar/TraerResolucion(es)Facturacion): 10_ResolucionFacturacionDA.sql.
DELIMITER $$

-- Categories. Resultado: the new id
DROP PROCEDURE IF EXISTS IOT_InsertarCategoriaProductoCanastilla $$
CREATE PROCEDURE IOT_InsertarCategoriaProductoCanastilla(IN NombreCategoria VARCHAR(100), IN IdPropietarioEDS INT,
  IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  INSERT INTO CategoriaProductoCanastilla (NombreCategoria, IdPropietarioEDS, Activo)
  VALUES (NombreCategoria, IdPropietarioEDS, COALESCE(Activo, 1));
  SET Resultado = LAST_INSERT_ID();
END $$

-- Resultado: 1 when the category exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarCategoriaProductoCanastilla $$
CREATE PROCEDURE IOT_ActualizarCategoriaProductoCanastilla(IN IdCategoriaProducto INT, IN NombreCategoria VARCHAR(100),
  IN IdPropietarioEDS INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM CategoriaProductoCanastilla c WHERE c.IdCategoriaProducto = IdCategoriaProducto;
  UPDATE CategoriaProductoCanastilla c SET c.NombreCategoria = NombreCategoria, c.IdPropietarioEDS = IdPropietarioEDS,
    c.Activo = Activo
  WHERE c.IdCategoriaProducto = IdCategoriaProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCategoriaProductoCanastilla $$
CREATE PROCEDURE IOT_TraerCategoriaProductoCanastilla(IN IdCategoriaProducto INT)
BEGIN
  SELECT c.IdCategoriaProducto, c.NombreCategoria, c.IdPropietarioEDS, c.Activo
  FROM CategoriaProductoCanastilla c WHERE c.IdCategoriaProducto = IdCategoriaProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCategoriasProductoCanastilla $$
CREATE PROCEDURE IOT_TraerCategoriasProductoCanastilla(IN IdPropietarioEDS INT)
BEGIN
  SELECT c.IdCategoriaProducto, c.NombreCategoria, c.IdPropietarioEDS, c.Activo
  FROM CategoriaProductoCanastilla c WHERE c.IdPropietarioEDS = IdPropietarioEDS ORDER BY c.NombreCategoria;
END $$

-- Products. Resultado: the new id, or 0 when the owner already has a product with that bar code
DROP PROCEDURE IF EXISTS IOT_InsertarProductoCanastilla $$
CREATE PROCEDURE IOT_InsertarProductoCanastilla(IN NombreProducto VARCHAR(200), IN DescripcionProducto VARCHAR(500),
  IN PrecioUnitario DECIMAL(18,2), IN Impuesto DECIMAL(18,2), IN IdCategoriaProducto INT, IN CodigoSistema VARCHAR(50),
  IN Activo BOOLEAN, IN IdPropietarioEDS INT, IN CodigoBarras VARCHAR(50), IN IdEstacion INT, IN IdUsuario INT,
  IN ControlInventario BOOLEAN, OUT Resultado INT)
BEGIN
  SET Resultado = 0;
  IF NOT EXISTS (SELECT 1 FROM ProductoCanastilla p WHERE p.IdPropietarioEDS = IdPropietarioEDS AND p.CodigoBarras = CodigoBarras) THEN
    INSERT INTO ProductoCanastilla (NombreProducto, DescripcionProducto, PrecioUnitario, Impuesto, IdCategoriaProducto,
      CodigoSistema, CodigoBarras, Activo, IdPropietarioEDS, ControlInventario, IdUsuario)
    VALUES (NombreProducto, DescripcionProducto, PrecioUnitario, Impuesto, IdCategoriaProducto,
      CodigoSistema, CodigoBarras, COALESCE(Activo, 1), IdPropietarioEDS, ControlInventario, IdUsuario);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Resultado: 1 when the product exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarProductoCanastilla $$
CREATE PROCEDURE IOT_ActualizarProductoCanastilla(IN ControlInventario BOOLEAN, IN IdProductoCanastilla INT,
  IN NombreProducto VARCHAR(200), IN DescripcionProducto VARCHAR(500), IN PrecioUnitario DECIMAL(18,2),
  IN Impuesto DECIMAL(18,2), IN IdCategoriaProducto INT, IN CodigoSistema VARCHAR(50), IN Activo BOOLEAN,
  IN IdPropietarioEDS INT, IN CodigoBarras VARCHAR(50), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM ProductoCanastilla p WHERE p.IdProductoCanastilla = IdProductoCanastilla;
  UPDATE ProductoCanastilla p SET p.ControlInventario = ControlInventario, p.NombreProducto = NombreProducto,
    p.DescripcionProducto = DescripcionProducto, p.PrecioUnitario = PrecioUnitario, p.Impuesto = Impuesto,
    p.IdCategoriaProducto = IdCategoriaProducto, p.CodigoSistema = CodigoSistema, p.Activo = Activo,
    p.IdPropietarioEDS = IdPropietarioEDS, p.CodigoBarras = CodigoBarras, p.FechaActualizacion = NOW()
  WHERE p.IdProductoCanastilla = IdProductoCanastilla;
END $$

-- Product rows as CanastillaBL maps them (IdCategoriaProducto 0 for an uncategorised product)
DROP PROCEDURE IF EXISTS IOT_TraerProductoCanastillaPorId $$
CREATE PROCEDURE IOT_TraerProductoCanastillaPorId(IN IdProductoCanastilla INT)
BEGIN
  SELECT p.IdProductoCanastilla, p.NombreProducto, p.DescripcionProducto, p.PrecioUnitario, p.Impuesto,
    COALESCE(p.IdCategoriaProducto, 0) AS IdCategoriaProducto, c.NombreCategoria AS NombreCategoriaProducto,
    p.CodigoSistema, p.CodigoBarras, p.Activo, p.IdPropietarioEDS, p.ControlInventario
  FROM ProductoCanastilla p LEFT JOIN CategoriaProductoCanastilla c ON c.IdCategoriaProducto = p.IdCategoriaProducto
  WHERE p.IdProductoCanastilla = IdProductoCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProductosCanastillaPorCategoria $$
CREATE PROCEDURE IOT_TraerProductosCanastillaPorCategoria(IN IdCategoriaProducto INT)
BEGIN
  SELECT p.IdProductoCanastilla, p.NombreProducto, p.DescripcionProducto, p.PrecioUnitario, p.Impuesto,
    p.IdCategoriaProducto, c.NombreCategoria AS NombreCategoriaProducto,
    p.CodigoSistema, p.CodigoBarras, p.Activo, p.IdPropietarioEDS, p.ControlInventario
  FROM ProductoCanastilla p JOIN CategoriaProductoCanastilla c ON c.IdCategoriaProducto = p.IdCategoriaProducto
  WHERE p.IdCategoriaProducto = IdCategoriaProducto ORDER BY p.NombreProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProductosCanastillaPorPropietarioEDS $$
CREATE PROCEDURE IOT_TraerProductosCanastillaPorPropietarioEDS(IN IdPropietarioEDS INT)
BEGIN
  SELECT p.IdProductoCanastilla, p.NombreProducto, p.DescripcionProducto, p.PrecioUnitario, p.Impuesto,
    COALESCE(p.IdCategoriaProducto, 0) AS IdCategoriaProducto, c.NombreCategoria AS NombreCategoriaProducto,
    p.CodigoSistema, p.CodigoBarras, p.Activo, p.IdPropietarioEDS, p.ControlInventario
  FROM ProductoCanastilla p LEFT JOIN CategoriaProductoCanastilla c ON c.IdCategoriaProducto = p.IdCategoriaProducto
  WHERE p.IdPropietarioEDS = IdPropietarioEDS ORDER BY p.NombreProducto;
END $$

-- Bulk upload: the owner's catalogue as the upload sheet shows it; a row with a known bar code updates that product
DROP PROCEDURE IF EXISTS IOT_TraerProductosCanasta $$
CREATE PROCEDURE IOT_TraerProductosCanasta(IN IdPropietarioEDS INT)
BEGIN
  SELECT p.NombreProducto, p.DescripcionProducto, p.CodigoBarras, p.CodigoSistema, p.PrecioUnitario, p.Impuesto
  FROM ProductoCanastilla p WHERE p.IdPropietarioEDS = IdPropietarioEDS ORDER BY p.NombreProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarProductoCanasta $$
CREATE PROCEDURE IOT_InsertarProductoCanasta(IN NombreProducto VARCHAR(200), IN DescripcionProducto VARCHAR(500),
  IN CodigoBarras VARCHAR(50), IN CodigoSistema VARCHAR(50), IN PrecioUnitario DECIMAL(18,2), IN Impuesto DECIMAL(18,2),
  IN IdPropietarioEDS INT, IN IdEstacion INT, IN IdUsuario INT)
BEGIN
  UPDATE ProductoCanastilla p SET p.NombreProducto = NombreProducto, p.DescripcionProducto = DescripcionProducto,
    p.CodigoSistema = CodigoSistema, p.PrecioUnitario = PrecioUnitario, p.Impuesto = Impuesto, p.IdUsuario = IdUsuario,
    p.FechaActualizacion = NOW()
  WHERE p.IdPropietarioEDS = IdPropietarioEDS AND p.CodigoBarras = CodigoBarras;
  IF NOT EXISTS (SELECT 1 FROM ProductoCanastilla p WHERE p.IdPropietarioEDS = IdPropietarioEDS AND p.CodigoBarras = CodigoBarras) THEN
    INSERT INTO ProductoCanastilla (NombreProducto, DescripcionProducto, PrecioUnitario, Impuesto, CodigoSistema,
      CodigoBarras, IdPropietarioEDS, IdUsuario)
    VALUES (NombreProducto, DescripcionProducto, PrecioUnitario, Impuesto, CodigoSistema, CodigoBarras, IdPropietarioEDS, IdUsuario);
  END IF;
END $$

-- Shop-sale customer and NIT. Resultado: 1 when the sale exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarNitVentaCanastilla $$
CREATE PROCEDURE IOT_ActualizarNitVentaCanastilla(IN IdVentaCanastilla INT, IN Nit VARCHAR(30), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM VentaCanastilla v WHERE v.IdVentaCanastilla = IdVentaCanastilla;
  UPDATE VentaCanastilla v SET v.Nit = Nit, v.Sincronizada = 0 WHERE v.IdVentaCanastilla = IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarClienteVentaCanastilla $$
CREATE PROCEDURE IOT_ActualizarClienteVentaCanastilla(IN IdVentaCanastilla INT, IN Cliente VARCHAR(200), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM VentaCanastilla v WHERE v.IdVentaCanastilla = IdVentaCanastilla;
  UPDATE VentaCanastilla v SET v.Cliente = Cliente, v.Sincronizada = 0 WHERE v.IdVentaCanastilla = IdVentaCanastilla;
END $$

-- One shop sale (also VentaDA.traerVentaCanastilla): header with its resolution and attendant, its lines, its payments
DROP PROCEDURE IF EXISTS IOT_TraerVentaCanastilla $$
CREATE PROCEDURE IOT_TraerVentaCanastilla(IN IdVentaCanastilla INT)
BEGIN
  SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, v.Nit, v.Cliente, v.DireccionCliente, v.TelefonoCliente, v.Placa,
    v.ValorBruto, v.Impuesto, v.Descuento, v.ValorNeto, v.IdIslero,
    COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno, COALESCE(v.FechaInicioTurnoCerrada, v.Fecha) AS FechaInicioTurnoCerrada,
    v.NumeroIslaLocal, v.Prefijo, v.Recibo, r.NumeroDocumento, i.Cedula, i.Nombres, i.Apellidos,
    v.Anulada, v.FechaAnulada, v.Motivo, v.Responsable
  FROM VentaCanastilla v
    LEFT JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = v.IdResolucionFacturacion
    LEFT JOIN Islero i ON i.IdIslero = v.IdIslero
  WHERE v.IdVentaCanastilla = IdVentaCanastilla;
  SELECT d.IdDetalleVentaCanastilla, d.IdVentaCanastilla, d.IdProductoCanastilla, p.NombreProducto, p.CodigoBarras,
    p.CodigoSistema, d.PrecioUnitario, d.Impuesto, d.Cantidad, d.Total
  FROM DetalleVentaCanastilla d JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla
  WHERE d.IdVentaCanastilla = IdVentaCanastilla ORDER BY d.IdDetalleVentaCanastilla;
  SELECT g.IdPagoCanastilla, g.IdVentaCanastilla, g.IdFormaPago, f.FormaPago, COALESCE(g.IdAprobacion, 0) AS IdAprobacion,
    g.Pasarela, g.Referencia, g.Valor
  FROM PagoVentaCanastilla g LEFT JOIN FormaPago f ON f.IdFormaPago = g.IdFormaPago
  WHERE g.IdVentaCanastilla = IdVentaCanastilla ORDER BY g.IdPagoCanastilla;
END $$

-- Sale headers of a station from a date on (Fecha: text as 'yyyy-MM-dd[ HH:mm:ss]')
DROP PROCEDURE IF EXISTS IOT_TraerVentaCanastillaPorFecha $$
CREATE PROCEDURE IOT_TraerVentaCanastillaPorFecha(IN IdEstacion INT, IN Fecha VARCHAR(30))
BEGIN
  SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, v.Nit, v.Cliente, v.ValorBruto, v.Impuesto, v.Descuento, v.ValorNeto,
    v.IdIslero, COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno,
    COALESCE(v.FechaInicioTurnoCerrada, v.Fecha) AS FechaInicioTurnoCerrada, v.NumeroIslaLocal, v.Prefijo, v.Recibo,
    r.NumeroDocumento, v.Anulada, v.FechaAnulada, v.Motivo, v.Responsable
  FROM VentaCanastilla v LEFT JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = v.IdResolucionFacturacion
  WHERE v.IdEstacion = IdEstacion AND v.Fecha >= CAST(Fecha AS DATETIME) ORDER BY v.Fecha, v.IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaCanastillaPorRecibo $$
CREATE PROCEDURE IOT_TraerVentaCanastillaPorRecibo(IN IdEstacion INT, IN Recibo INT)
BEGIN
  SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, v.Nit, v.Cliente, v.ValorBruto, v.Impuesto, v.Descuento, v.ValorNeto,
    v.IdIslero, COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno,
    COALESCE(v.FechaInicioTurnoCerrada, v.Fecha) AS FechaInicioTurnoCerrada, v.NumeroIslaLocal, v.Prefijo, v.Recibo,
    r.NumeroDocumento, v.Anulada, v.FechaAnulada, v.Motivo, v.Responsable
  FROM VentaCanastilla v LEFT JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = v.IdResolucionFacturacion
  WHERE v.IdEstacion = IdEstacion AND v.Recibo = Recibo ORDER BY v.IdVentaCanastilla;
END $$

-- One row per sale line, lines of a sale together. Islas: island numbers 'n,m' (NULL = all);
-- FechaInicial/FechaFinal NULL = the station's last 100 sales
DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasCanastillaPorEstacion $$
CREATE PROCEDURE IOT_TraerUltimasVentasCanastillaPorEstacion(IN IdEstacion INT, IN Islas VARCHAR(500),
  IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, v.Nit, v.Cliente, v.ValorBruto, v.Impuesto, v.Descuento, v.ValorNeto,
    v.IdIslero, COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno,
    COALESCE(v.FechaInicioTurnoCerrada, v.Fecha) AS FechaInicioTurnoCerrada, v.NumeroIslaLocal, v.Prefijo, v.Recibo,
    r.NumeroDocumento, v.Anulada, v.FechaAnulada, v.Motivo, v.Responsable,
    d.PrecioUnitario, d.Impuesto AS ImpuestoDetalle, d.Cantidad, d.Total AS TotalDetalle, p.NombreProducto
  FROM (SELECT u.IdVentaCanastilla FROM VentaCanastilla u
        WHERE u.IdEstacion = IdEstacion AND (Islas IS NULL OR FIND_IN_SET(u.NumeroIslaLocal, REPLACE(Islas, ' ', '')) > 0)
          AND (FechaInicial IS NULL OR u.Fecha BETWEEN FechaInicial AND FechaFinal)
        ORDER BY u.Fecha DESC, u.IdVentaCanastilla DESC LIMIT 100) s
    JOIN VentaCanastilla v ON v.IdVentaCanastilla = s.IdVentaCanastilla
    JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = v.IdVentaCanastilla
    JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla
    LEFT JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = v.IdResolucionFacturacion
  ORDER BY v.Fecha DESC, v.IdVentaCanastilla DESC, d.IdDetalleVentaCanastilla;
END $$

DELIMITER ;
