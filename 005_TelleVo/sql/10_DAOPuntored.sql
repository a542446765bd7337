-- Stored procedures called by 005_TelleVo/src/DAOPuntored.cs: a station's Puntored key, the recharges/packages sold
-- (their value leaves the station's balance; a rejected one gives it back), their payments and the operations log.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerClavePuntored $$
CREATE PROCEDURE IOT_TraerClavePuntored(IN IdEstacion INT)
BEGIN
  SELECT c.Clave, c.SaldoActual, c.Activo FROM PuntoredCuentaEDS c WHERE c.IdEstacion = IdEstacion AND c.Activo = 1;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPuntoredTransaccion $$
CREATE PROCEDURE IOT_InsertarPuntoredTransaccion(IN IdEstacion INT, IN FechaInicioTurno DATETIME, IN IdIslero INT, IN IdCorte INT,
  IN Fecha DATETIME, IN Estado VARCHAR(20), IN Valor DOUBLE, IN NumCelular VARCHAR(20), IN CodigoOperador VARCHAR(20),
  IN Operador VARCHAR(100), IN CodigoCategoria VARCHAR(20), IN Categoria VARCHAR(100), IN CodigoPaquete VARCHAR(20),
  IN Paquete VARCHAR(200), IN Sku VARCHAR(50), OUT Resultado VARCHAR(400))
BEGIN
  DECLARE vSaldo DECIMAL(18,2);
  SELECT c.SaldoActual INTO vSaldo FROM PuntoredCuentaEDS c WHERE c.IdEstacion = IdEstacion AND c.Activo = 1;
  IF vSaldo IS NULL THEN
    SET Resultado = 'Error: la estacion no tiene cuenta Puntored activa';
  ELSEIF vSaldo < Valor THEN
    SET Resultado = 'Error: saldo insuficiente';
  ELSE
    INSERT INTO PuntoredTransaccion (IdEstacion, FechaInicioTurno, IdIslero, IdCorte, Fecha, Estado, Valor, NumCelular,
      CodigoOperador, Operador, CodigoCategoria, Categoria, CodigoPaquete, Paquete, Sku)
    VALUES (IdEstacion, FechaInicioTurno, IdIslero, IdCorte, Fecha, Estado, Valor, NumCelular, CodigoOperador, Operador,
      CodigoCategoria, Categoria, CodigoPaquete, Paquete, Sku);
    SET Resultado = LAST_INSERT_ID();
    UPDATE PuntoredCuentaEDS c SET c.SaldoActual = c.SaldoActual - Valor, c.FechaUltimaActualizacion = NOW()
    WHERE c.IdEstacion = IdEstacion;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarPuntoredTransaccion $$
CREATE PROCEDURE IOT_ActualizarPuntoredTransaccion(IN IdTransaccion INT, IN Estado VARCHAR(20), IN MensajeRespuesta VARCHAR(500),
  IN CodigoRespuestaPuntored VARCHAR(20), IN IdPuntoredTransaccion VARCHAR(50))
BEGIN
  UPDATE PuntoredCuentaEDS c JOIN PuntoredTransaccion t ON t.IdEstacion = c.IdEstacion
  SET c.SaldoActual = c.SaldoActual + t.Valor
  WHERE t.IdTransaccion = IdTransaccion AND Estado = 'RECHAZADA' AND COALESCE(t.Estado, '') <> 'RECHAZADA';
  UPDATE PuntoredTransaccion t SET t.Estado = Estado, t.MensajeRespuesta = MensajeRespuesta,
    t.CodigoRespuestaPuntored = CodigoRespuestaPuntored, t.IdPuntoredTransaccion = IdPuntoredTransaccion
  WHERE t.IdTransaccion = IdTransaccion;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarLogOperacion $$
CREATE PROCEDURE IOT_InsertarLogOperacion(IN IdEstacion INT, IN IdUsuario INT, IN Categoria VARCHAR(50), IN Descripcion TEXT)
BEGIN
  INSERT INTO LogOperacion (IdEstacion, IdUsuario, Categoria, Descripcion) VALUES (IdEstacion, IdUsuario, Categoria, Descripcion);
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPuntoredPagoVenta $$
CREATE PROCEDURE IOT_InsertarPuntoredPagoVenta(IN IdTransaccionPuntored INT, IN IdFormaPago VARCHAR(10), IN Valor DOUBLE,
  IN Referencia VARCHAR(200))
BEGIN
  INSERT INTO PuntoredPagoVenta (IdTransaccionPuntored, IdFormaPago, Valor, Referencia)
  SELECT t.IdTransaccion, IdFormaPago, Valor, Referencia FROM PuntoredTransaccion t WHERE t.IdTransaccion = IdTransaccionPuntored;
  SELECT p.IdPagoPuntored FROM PuntoredPagoVenta p WHERE p.IdPagoPuntored = LAST_INSERT_ID() AND ROW_COUNT() > 0;
END $$

DELIMITER ;
