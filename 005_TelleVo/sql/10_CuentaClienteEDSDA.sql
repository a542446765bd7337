-- Stored procedures called by 005_TelleVo/src/CuentaClienteEDSDA.cs (accounts of a fleet customer and their balance).
DELIMITER $$

-- Resultado: 1 updated, 0 no such account
DROP PROCEDURE IF EXISTS IOT_ActualizarCuentaClienteEDS $$
CREATE PROCEDURE IOT_ActualizarCuentaClienteEDS(IN IdCuentaCliente INT, IN IdClienteEDS INT, IN CupoApertura DECIMAL(18,2),
  IN IdTipoCuentaCliente VARCHAR(10), IN SaldoActual DECIMAL(18,2), IN FechaCreacion DATETIME, IN FechaFinalizacion DATETIME,
  IN Activo BOOLEAN, IN Nombre VARCHAR(200), IN CentroCosto VARCHAR(100), IN IdNivelPrecio INT, OUT Resultado INT)
BEGIN
  SET Resultado = (SELECT COUNT(*) FROM CuentaClienteEDS c WHERE c.IdCuentaCliente = IdCuentaCliente);
  UPDATE CuentaClienteEDS c SET c.IdClienteEDS = IdClienteEDS, c.CupoApertura = CupoApertura,
    c.IdTipoCuentaCliente = IdTipoCuentaCliente, c.SaldoActual = SaldoActual, c.FechaCreacion = FechaCreacion,
    c.FechaFinalizacion = FechaFinalizacion, c.Activo = Activo, c.Nombre = Nombre, c.CentroCosto = CentroCosto,
    c.IdNivelPrecio = IdNivelPrecio, c.FechaActualizacion = NOW()
  WHERE c.IdCuentaCliente = IdCuentaCliente;
END $$

-- Resultado: the new account's id, 0 when the customer does not exist
DROP PROCEDURE IF EXISTS IOT_InsertarCuentaClienteEDS $$
CREATE PROCEDURE IOT_InsertarCuentaClienteEDS(IN IdClienteEDS INT, IN CupoApertura DECIMAL(18,2),
  IN IdTipoCuentaCliente VARCHAR(10), IN SaldoActual DECIMAL(18,2), IN FechaCreacion DATETIME, IN FechaFinalizacion DATETIME,
  IN Activo BOOLEAN, IN Nombre VARCHAR(200), IN CentroCosto VARCHAR(100), IN IdNivelPrecio INT, OUT Resultado INT)
BEGIN
  SET Resultado = 0;
  IF EXISTS (SELECT 1 FROM ClienteEDS c WHERE c.IdClienteEDS = IdClienteEDS) THEN
    INSERT INTO CuentaClienteEDS (IdClienteEDS, CupoApertura, IdTipoCuentaCliente, SaldoActual, FechaCreacion,
      FechaFinalizacion, Activo, Nombre, CentroCosto, IdNivelPrecio)
    VALUES (IdClienteEDS, CupoApertura, IdTipoCuentaCliente, SaldoActual, COALESCE(FechaCreacion, NOW()),
      FechaFinalizacion, COALESCE(Activo, 1), Nombre, CentroCosto, IdNivelPrecio);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Adds to (or, negative, takes from) the balance and keeps the movement; an unknown account is an error
DROP PROCEDURE IF EXISTS IOT_InsertarSaldoCuentaClienteEDS $$
CREATE PROCEDURE IOT_InsertarSaldoCuentaClienteEDS(IN IdCuentaClienteEDS INT, IN AdicionSaldo DECIMAL(18,2),
  IN Observacion VARCHAR(500), IN IdUsuario INT)
BEGIN
  DECLARE vSaldo DECIMAL(18,2);
  SELECT c.SaldoActual INTO vSaldo FROM CuentaClienteEDS c WHERE c.IdCuentaCliente = IdCuentaClienteEDS FOR UPDATE;
  IF vSaldo IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La cuenta no existe';
  END IF;
  UPDATE CuentaClienteEDS c SET c.SaldoActual = c.SaldoActual + AdicionSaldo, c.FechaActualizacion = NOW()
  WHERE c.IdCuentaCliente = IdCuentaClienteEDS;
  INSERT INTO SaldoCuentaClienteEDS (IdCuentaCliente, AdicionSaldo, SaldoAnterior, Observacion, IdUsuario)
  VALUES (IdCuentaClienteEDS, AdicionSaldo, vSaldo, Observacion, IdUsuario);
  SELECT LAST_INSERT_ID() AS IdSaldoCuentaClienteEDS;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCuentaClienteEDS $$
CREATE PROCEDURE IOT_TraerCuentaClienteEDS(IN IdCuentaCliente INT)
BEGIN
  SELECT c.IdCuentaCliente, c.IdClienteEDS, c.Nombre, c.IdTipoCuentaCliente, t.TipoCuentaCliente, c.CupoApertura,
         c.SaldoActual, c.FechaCreacion, c.FechaFinalizacion, c.FechaActualizacion, c.CentroCosto,
         COALESCE(c.IdNivelPrecio, 0) AS IdNivelPrecio, c.Activo
  FROM CuentaClienteEDS c LEFT JOIN TipoCuentaCliente t ON t.IdTipoCuentaCliente = c.IdTipoCuentaCliente
  WHERE c.IdCuentaCliente = IdCuentaCliente;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCuentasClienteEDS $$
CREATE PROCEDURE IOT_TraerCuentasClienteEDS(IN IdClienteEDS INT)
BEGIN
  SELECT c.IdCuentaCliente, c.IdClienteEDS, c.Nombre, c.IdTipoCuentaCliente, t.TipoCuentaCliente, c.CupoApertura,
         c.SaldoActual, c.FechaCreacion, c.FechaFinalizacion, c.FechaActualizacion, c.CentroCosto,
         COALESCE(c.IdNivelPrecio, 0) AS IdNivelPrecio, c.Activo
  FROM CuentaClienteEDS c LEFT JOIN TipoCuentaCliente t ON t.IdTipoCuentaCliente = c.IdTipoCuentaCliente
  WHERE c.IdClienteEDS = IdClienteEDS ORDER BY c.IdCuentaCliente;
END $$

DELIMITER ;
