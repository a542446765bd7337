-- Stored procedures called by 005_TelleVo/src/LogTransaccionCredibancoDA.cs (Credibanco TEF Cloud transactions).
DELIMITER $$

-- Transaction sent to TEF Cloud, pending (Estado 0) until its answer is read
DROP PROCEDURE IF EXISTS IOT_InsertarTransaccionEstadoCredibanco $$
CREATE PROCEDURE IOT_InsertarTransaccionEstadoCredibanco(IN IdTransaccion VARCHAR(20), IN IdEstacion INT,
  IN DataCreacion VARCHAR(2000), IN Token VARCHAR(500), IN CodigoUnico VARCHAR(50), IN Estado BOOLEAN,
  IN Fecha DATETIME, IN JsonVenta MEDIUMTEXT, IN Credenciales VARCHAR(400))
BEGIN
  INSERT INTO TransaccionesCredibanco (IdTransaccion, IdEstacion, DataCreacion, Token, CodigoUnico, Estado, Fecha,
                                       JsonVenta, Credenciales)
  VALUES (IdTransaccion, IdEstacion, DataCreacion, Token, CodigoUnico, Estado, Fecha, JsonVenta, Credenciales);
END $$

-- Pending transactions of every station, grouped by station for the poller
DROP PROCEDURE IF EXISTS IOT_TraerTransaccionesEstadoCredibanco $$
CREATE PROCEDURE IOT_TraerTransaccionesEstadoCredibanco()
BEGIN
  SELECT t.* FROM TransaccionesCredibanco t WHERE t.Estado = 0 ORDER BY t.IdEstacion, t.Fecha;
END $$

-- Approved card payment: DataCreacion [5] = sale, DataRespuesta [5] = receipt, [7] = terminal, [8]/[9] = date/time
DROP PROCEDURE IF EXISTS IOT_InsertarLogTransaccionCredibanco $$
CREATE PROCEDURE IOT_InsertarLogTransaccionCredibanco(IN IdTransaccion VARCHAR(20), IN IdEstacion INT,
  IN DataCreacion VARCHAR(2000), IN DataRespuesta VARCHAR(2000), IN IdVenta INT, IN TipoVenta VARCHAR(20),
  IN NumRecibo VARCHAR(50), IN Fecha DATETIME, IN Datafono VARCHAR(50))
BEGIN
  INSERT INTO LogTransaccionesCredibanco (IdTransaccion, IdEstacion, DataCreacion, DataRespuesta, IdVenta, TipoVenta,
                                          NumRecibo, Fecha, Datafono, Estado)
  VALUES (IdTransaccion, IdEstacion, DataCreacion, DataRespuesta, IdVenta, TipoVenta, NumRecibo, Fecha, Datafono, 'APROBADA');
END $$

-- Payments of a station with the terminal's short name, newest first
DROP PROCEDURE IF EXISTS IOT_TraerLogsTransaccionesCredibanco $$
CREATE PROCEDURE IOT_TraerLogsTransaccionesCredibanco(IN IdEstacion INT)
BEGIN
  SELECT l.IdLogTransaccion, l.IdTransaccion, l.DataCreacion, l.DataRespuesta, COALESCE(d.IdCorto, l.Datafono) AS AliasDatafono,
         l.NumRecibo, l.Fecha, l.IdVenta, l.TipoVenta, (l.Estado = 'ANULADA') AS Anulada, l.Estado, l.FechaAnulacion
  FROM LogTransaccionesCredibanco l
  LEFT JOIN Datafono d ON d.IdDatafono = l.Datafono AND d.IdEstacion = l.IdEstacion
  WHERE l.IdEstacion = IdEstacion
  ORDER BY l.Fecha DESC, l.IdLogTransaccion DESC;
END $$

-- One payment of the station (to void it)
DROP PROCEDURE IF EXISTS IOT_TraerLogTransaccionCredibanco $$
CREATE PROCEDURE IOT_TraerLogTransaccionCredibanco(IN IdLogTransaccion INT, IN IdEstacion INT)
BEGIN
  SELECT l.IdTransaccion, l.DataCreacion, l.NumRecibo, l.Estado
  FROM LogTransaccionesCredibanco l WHERE l.IdLogTransaccion = IdLogTransaccion AND l.IdEstacion = IdEstacion;
END $$

DELIMITER ;
