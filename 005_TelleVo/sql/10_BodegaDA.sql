-- Stored procedures called by 005_TelleVo/src/BodegaDA.cs: warehouses of a station, the products in each, stock changes
-- (each logged in MovimientoBodega) and the stock a POS may sell.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerBodegasCanastaEDS $$
CREATE PROCEDURE IOT_TraerBodegasCanastaEDS(IN IdEDS INT)
BEGIN
  SELECT b.IdBodega, b.NumIsla, b.IdEstacion, b.Nombre, b.FechaActualizacion, b.Activo, b.Principal, b.InvGlobal
  FROM Bodega b WHERE b.IdEstacion = IdEDS ORDER BY b.Principal DESC, b.NumIsla;
END $$

-- Resultado: the new id. A new main warehouse (Principal) replaces the station's former one
DROP PROCEDURE IF EXISTS IOT_InsertarBodega $$
CREATE PROCEDURE IOT_InsertarBodega(IN NombreBodega VARCHAR(100), IN NumeroIsla INT, IN IdEstacion INT, IN Fecha DATETIME,
  IN Activo BOOLEAN, IN Principal BOOLEAN, IN IdUsuario INT, IN InvGlobal BOOLEAN, OUT Resultado INT)
BEGIN
  IF Principal THEN
    UPDATE Bodega b SET b.Principal = 0 WHERE b.IdEstacion = IdEstacion;
  END IF;
  INSERT INTO Bodega (Nombre, NumIsla, IdEstacion, Activo, Principal, InvGlobal, IdUsuario, FechaActualizacion)
  VALUES (NombreBodega, COALESCE(NumeroIsla, 0), IdEstacion, COALESCE(Activo, 1), COALESCE(Principal, 0),
    COALESCE(InvGlobal, 0), COALESCE(IdUsuario, 0), COALESCE(Fecha, NOW()));
  SET Resultado = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarBodegaCanasta $$
CREATE PROCEDURE IOT_ActualizarBodegaCanasta(IN IdBodega INT, IN IdEstacion INT, IN Activo BOOLEAN, IN Principal BOOLEAN,
  IN InvGlobal BOOLEAN, IN FechaActualizacion DATETIME)
BEGIN
  IF Principal THEN
    UPDATE Bodega b SET b.Principal = 0 WHERE b.IdEstacion = IdEstacion AND b.IdBodega <> IdBodega;
  END IF;
  UPDATE Bodega b SET b.Activo = Activo, b.Principal = Principal, b.InvGlobal = InvGlobal,
    b.FechaActualizacion = COALESCE(FechaActualizacion, NOW())
  WHERE b.IdBodega = IdBodega AND b.IdEstacion = IdEstacion;
END $$

-- Puts a product in a warehouse (or resets its limits and stock there)
DROP PROCEDURE IF EXISTS IOT_InsertarProductoBodega $$
CREATE PROCEDURE IOT_InsertarProductoBodega(IN IdBodega INT, IN IdProductoCanastilla INT, IN StockMaximo INT,
  IN StockMinimo INT, IN StockActual INT, IN FechaActualizacion DATETIME, IN Activo BOOLEAN, IN IdUsuario INT,
  IN TipoActualizacion VARCHAR(50))
BEGIN
  DECLARE anterior INT DEFAULT 0;
  SELECT pb.StockActual INTO anterior FROM ProductoBodega pb
  WHERE pb.IdBodega = IdBodega AND pb.IdProductoCanastilla = IdProductoCanastilla;
  INSERT INTO ProductoBodega (IdBodega, IdProductoCanastilla, StockMinimo, StockMaximo, StockActual, Activo, IdUsuario,
    TipoActualizacion, FechaActualizacion)
  VALUES (IdBodega, IdProductoCanastilla, COALESCE(StockMinimo, 0), COALESCE(StockMaximo, 0), COALESCE(StockActual, 0),
    COALESCE(Activo, 1), COALESCE(IdUsuario, 0), COALESCE(TipoActualizacion, ''), COALESCE(FechaActualizacion, NOW()))
  ON DUPLICATE KEY UPDATE StockMinimo = VALUES(StockMinimo), StockMaximo = VALUES(StockMaximo),
    StockActual = VALUES(StockActual), Activo = VALUES(Activo), IdUsuario = VALUES(IdUsuario),
    TipoActualizacion = VALUES(TipoActualizacion), FechaActualizacion = VALUES(FechaActualizacion);
  INSERT INTO MovimientoBodega (IdBodega, IdProductoCanastilla, Cantidad, StockActual, TipoAjuste, IdUsuario)
  VALUES (IdBodega, IdProductoCanastilla, COALESCE(StockActual, 0) - anterior, COALESCE(StockActual, 0), TipoActualizacion, IdUsuario);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProductosBodegaEDS $$
CREATE PROCEDURE IOT_TraerProductosBodegaEDS(IN IdBodega INT)
BEGIN
  SELECT pb.IdBodega, pb.IdProductoCanastilla, p.NombreProducto AS Nombre, COALESCE(p.CodigoSistema, '') AS CodigoSistema,
    p.CodigoBarras, pb.Activo, pb.StockMaximo, pb.StockMinimo, pb.StockActual, pb.FechaActualizacion, pb.IdUsuario,
    pb.TipoActualizacion
  FROM ProductoBodega pb JOIN ProductoCanastilla p ON p.IdProductoCanastilla = pb.IdProductoCanastilla
  WHERE pb.IdBodega = IdBodega ORDER BY p.NombreProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerBodegasPorProducto $$
CREATE PROCEDURE IOT_TraerBodegasPorProducto(IN IdEDS INT, IN IdProducto INT)
BEGIN
  SELECT pb.IdBodega, pb.IdProductoCanastilla, pb.StockMinimo, pb.StockMaximo, pb.StockActual, p.ControlInventario,
    pb.Activo AS ActivoProducto
  FROM ProductoBodega pb JOIN Bodega b ON b.IdBodega = pb.IdBodega
    JOIN ProductoCanastilla p ON p.IdProductoCanastilla = pb.IdProductoCanastilla
  WHERE b.IdEstacion = IdEDS AND pb.IdProductoCanastilla = IdProducto ORDER BY b.Principal DESC, b.NumIsla;
END $$

-- Cantidad > 0 raises the stock, < 0 lowers it. Respuesta: 1 done, -1 the product is not in the warehouse,
-- -2 not enough stock to lower it (nothing changes)
DROP PROCEDURE IF EXISTS IOT_CambiarStockBodega $$
CREATE PROCEDURE IOT_CambiarStockBodega(IN IdBodega INT, IN IdProducto INT, IN Cantidad INT, IN IdUsuario INT,
  IN TipoAjuste VARCHAR(50), IN Fecha DATETIME, OUT Respuesta INT)
BEGIN
  DECLARE stock INT;
  SELECT pb.StockActual INTO stock FROM ProductoBodega pb WHERE pb.IdBodega = IdBodega AND pb.IdProductoCanastilla = IdProducto;
  IF stock IS NULL THEN
    SET Respuesta = -1;
  ELSEIF stock + Cantidad < 0 THEN
    SET Respuesta = -2;
  ELSE
    UPDATE ProductoBodega pb SET pb.StockActual = stock + Cantidad, pb.IdUsuario = COALESCE(IdUsuario, 0),
      pb.TipoActualizacion = COALESCE(TipoAjuste, ''), pb.FechaActualizacion = COALESCE(Fecha, NOW())
    WHERE pb.IdBodega = IdBodega AND pb.IdProductoCanastilla = IdProducto;
    INSERT INTO MovimientoBodega (IdBodega, IdProductoCanastilla, Cantidad, StockActual, TipoAjuste, IdUsuario, Fecha)
    VALUES (IdBodega, IdProducto, Cantidad, stock + Cantidad, TipoAjuste, IdUsuario, COALESCE(Fecha, NOW()));
    SET Respuesta = 1;
  END IF;
END $$

-- Stock of a product in all the station's active warehouses
DROP PROCEDURE IF EXISTS IOT_TraerInvGeneralProducto $$
CREATE PROCEDURE IOT_TraerInvGeneralProducto(IN IdEstacion INT, IN IdProducto INT)
BEGIN
  DECLARE stock INT;
  SELECT SUM(pb.StockActual) INTO stock FROM ProductoBodega pb JOIN Bodega b ON b.IdBodega = pb.IdBodega
  WHERE b.IdEstacion = IdEstacion AND b.Activo = 1 AND pb.IdProductoCanastilla = IdProducto AND pb.Activo = 1;
  SELECT COALESCE(stock, 0) AS StockActual;
END $$

-- Stock of a product in the warehouse of island NumIsla, then in the main warehouse
DROP PROCEDURE IF EXISTS IOT_TraerInventarioProducto $$
CREATE PROCEDURE IOT_TraerInventarioProducto(IN IdEstacion INT, IN NumIsla INT, IN IdProducto INT)
BEGIN
  SELECT b.IdBodega, pb.StockActual, b.InvGlobal, b.Principal, p.ControlInventario
  FROM Bodega b JOIN ProductoBodega pb ON pb.IdBodega = b.IdBodega
    JOIN ProductoCanastilla p ON p.IdProductoCanastilla = pb.IdProductoCanastilla
  WHERE b.IdEstacion = IdEstacion AND b.Activo = 1 AND pb.IdProductoCanastilla = IdProducto AND pb.Activo = 1
    AND (b.NumIsla = NumIsla OR b.Principal = 1)
  ORDER BY b.NumIsla = NumIsla DESC, b.Principal DESC;
END $$

-- As IOT_TraerInventarioProducto for the island of position IdPosicion (ControlInventario NULL counts as 0)
DROP PROCEDURE IF EXISTS IOT_TraerInventarioProductoPorPosicion $$
CREATE PROCEDURE IOT_TraerInventarioProductoPorPosicion(IN IdEstacion INT, IN IdPosicion INT, IN IdProducto INT)
BEGIN
  DECLARE isla INT;
  SELECT i.NumeroIslaLocal INTO isla FROM Posicion po JOIN Dispensador d ON d.IdDispensador = po.IdDispensador
    JOIN Isla i ON i.IdIsla = d.IdIsla
  WHERE po.IdPosicion = IdPosicion AND i.IdEstacion = IdEstacion;
  SELECT b.IdBodega, pb.StockActual, b.InvGlobal, b.Principal, COALESCE(p.ControlInventario, 0) AS ControlInventario
  FROM Bodega b JOIN ProductoBodega pb ON pb.IdBodega = b.IdBodega
    JOIN ProductoCanastilla p ON p.IdProductoCanastilla = pb.IdProductoCanastilla
  WHERE b.IdEstacion = IdEstacion AND b.Activo = 1 AND pb.IdProductoCanastilla = IdProducto AND pb.Activo = 1
    AND (b.NumIsla = isla OR b.Principal = 1)
  ORDER BY b.NumIsla = isla DESC, b.Principal DESC;
END $$

DELIMITER ;
