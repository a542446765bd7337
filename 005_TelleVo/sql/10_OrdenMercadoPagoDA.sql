-- Stored procedures called by 005_TelleVo/src/OrdenMercadoPagoDA.cs: MercadoPago QR orders of a station's positions.
DELIMITER $$

-- The latest order of the position not yet synchronised
DROP PROCEDURE IF EXISTS IOT_TraerOrdenMercadoPagoByEstacionPosicion $$
CREATE PROCEDURE IOT_TraerOrdenMercadoPagoByEstacionPosicion(IN IdEstacion INT, IN Posicion VARCHAR(20))
BEGIN
  SELECT o.IdOrden, o.IdEstacion, o.Fecha, o.IdVenta, o.ExternalReference, o.Valor, o.Sincronizada, o.OrdenGenerada,
         o.Id, o.OrderStatus, o.IdTurno, o.Identificador, o.IdPosicion
  FROM OrdenMercadoPago o
  WHERE o.IdEstacion = IdEstacion AND o.IdPosicion = Posicion AND o.Sincronizada = 0
  ORDER BY o.Fecha DESC, o.IdOrden DESC LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarOrdenMercadoPago $$
CREATE PROCEDURE IOT_InsertarOrdenMercadoPago(IN IdEstacion INT, IN Fecha DATETIME, IN IdVenta DECIMAL(18,0),
  IN ExternalReference VARCHAR(200), IN Valor DOUBLE, IN Sincronizada BOOLEAN, IN OrdenGenerada BOOLEAN, IN Id VARCHAR(100),
  IN OrderStatus VARCHAR(50), IN IdTurno INT, IN Identificador VARCHAR(100), IN IdPosicion INT, OUT Resultado INT)
BEGIN
  INSERT INTO OrdenMercadoPago (IdEstacion, Fecha, IdVenta, ExternalReference, Valor, Sincronizada, OrdenGenerada, Id,
    OrderStatus, IdTurno, Identificador, IdPosicion)
  VALUES (IdEstacion, COALESCE(Fecha, NOW()), IdVenta, ExternalReference, Valor, COALESCE(Sincronizada, 0),
    COALESCE(OrdenGenerada, 0), Id, OrderStatus, NULLIF(IdTurno, 0), Identificador, IdPosicion);
  SET Resultado = 1;
END $$

-- Resultado = -1 when the order does not exist
DROP PROCEDURE IF EXISTS IOT_ActualizarOrdenMercadoPagoByEstacionPosicion $$
CREATE PROCEDURE IOT_ActualizarOrdenMercadoPagoByEstacionPosicion(IN IdOrden INT, IN IdEstacion INT, IN Fecha DATETIME,
  IN IdVenta DECIMAL(18,0), IN ExternalReference VARCHAR(200), IN Valor DOUBLE, IN Sincronizada BOOLEAN,
  IN OrdenGenerada BOOLEAN, IN Id VARCHAR(100), IN OrderStatus VARCHAR(50), IN IdTurno INT, IN Identificador VARCHAR(100),
  IN IdPosicion INT, OUT Resultado INT)
BEGIN
  SET Resultado = IF(EXISTS (SELECT 1 FROM OrdenMercadoPago o WHERE o.IdOrden = IdOrden AND o.IdEstacion = IdEstacion), 1, -1);
  UPDATE OrdenMercadoPago o SET o.IdVenta = IdVenta, o.ExternalReference = ExternalReference, o.Valor = Valor,
    o.Sincronizada = Sincronizada, o.OrdenGenerada = OrdenGenerada, o.Id = Id, o.OrderStatus = OrderStatus,
    o.IdTurno = NULLIF(IdTurno, 0), o.Identificador = Identificador, o.IdPosicion = IdPosicion
  WHERE o.IdOrden = IdOrden AND o.IdEstacion = IdEstacion;
END $$

DELIMITER ;
