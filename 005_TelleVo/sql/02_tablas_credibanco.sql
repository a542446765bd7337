-- Credibanco TEF Cloud (LogTransaccionCredibancoDA): the transactions sent to the card terminal that still wait for
-- an answer (purchase: IdTransaccion < 10000, void: original + 10000), and the log of approved payments with their
-- state (APROBADA, PROCESO while a void waits, ANULADA). MariaDB, sql_mode=MSSQL.
CREATE TABLE IF NOT EXISTS TransaccionesCredibanco (
  IdTransaccionCredibanco INT AUTO_INCREMENT PRIMARY KEY,
  IdTransaccion VARCHAR(20) NOT NULL,
  IdEstacion INT NOT NULL,
  DataCreacion VARCHAR(2000),
  Token VARCHAR(500),
  CodigoUnico VARCHAR(50),
  Estado BOOLEAN NOT NULL DEFAULT 0,
  Fecha DATETIME,
  JsonVenta MEDIUMTEXT,
  Credenciales VARCHAR(400),
  KEY IX_TransaccionesCredibanco (IdEstacion, Estado)
);
CREATE TABLE IF NOT EXISTS LogTransaccionesCredibanco (
  IdLogTransaccion INT AUTO_INCREMENT PRIMARY KEY,
  IdTransaccion VARCHAR(20) NOT NULL,
  IdEstacion INT NOT NULL,
  DataCreacion VARCHAR(2000),
  DataRespuesta VARCHAR(2000),
  IdVenta INT,
  TipoVenta VARCHAR(20),
  NumRecibo VARCHAR(50),
  Fecha DATETIME,
  Datafono VARCHAR(50),
  Estado VARCHAR(20) NOT NULL DEFAULT 'APROBADA',
  FechaAnulacion DATETIME,
  KEY IX_LogTransaccionesCredibanco (IdEstacion, Fecha)
);
