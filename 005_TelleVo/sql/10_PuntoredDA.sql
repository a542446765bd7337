-- Stored procedures called by 005_TelleVo/src/PuntoredDA.cs: Pritalio's balance at Puntored, the stations' Puntored
-- accounts (a station's top-up is taken from Pritalio's balance) and the transactions report.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerReporteTransaccionesPuntored $$
CREATE PROCEDURE IOT_TraerReporteTransaccionesPuntored(IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT e.IdEstacion, e.NombreEstacion, COUNT(t.IdTransaccion) AS TotalTransacciones, SUM(t.Valor) AS TotalDinero,
         ROUND(SUM(t.Valor) * MAX(c.PorcentajeGananciaPritalio) / 100, 2) AS GananciaPritalio, MAX(c.SaldoActual) AS SaldoActual
  FROM PuntoredTransaccion t JOIN Estacion e ON e.IdEstacion = t.IdEstacion
  LEFT JOIN PuntoredCuentaEDS c ON c.IdEstacion = t.IdEstacion
  WHERE t.Fecha BETWEEN FechaInicial AND FechaFinal AND COALESCE(t.Estado, '') <> 'RECHAZADA'
  GROUP BY e.IdEstacion, e.NombreEstacion ORDER BY e.NombreEstacion;
END $$

-- The account, its top-ups and its sales by kind (recharge / package)
DROP PROCEDURE IF EXISTS IOT_TraerDetalleCuentaPuntoredEDS $$
CREATE PROCEDURE IOT_TraerDetalleCuentaPuntoredEDS(IN IdEstacion INT)
BEGIN
  SELECT c.IdPuntoredCuentaEDS, c.IdEstacion, e.NombreEstacion, c.SaldoActual, c.PorcentajeGananciaPritalio, c.Activo,
         c.FechaCreacion, c.FechaUltimaActualizacion, c.Clave
  FROM PuntoredCuentaEDS c JOIN Estacion e ON e.IdEstacion = c.IdEstacion WHERE c.IdEstacion = IdEstacion;
  SELECT h.IdHistorialSaldo, h.IdEstacion, h.SaldoAnteriorEDS, h.SaldoRecargadoEDS, h.SaldoNuevoEDS, h.FechaRecargaSaldo,
         h.FechaVencimientoSaldo, h.Observaciones
  FROM PuntoredHistorialSaldo h WHERE h.IdEstacion = IdEstacion ORDER BY h.FechaRecargaSaldo DESC, h.IdHistorialSaldo DESC;
  SELECT IF(COALESCE(t.Categoria, '') = '', 'RECARGA', 'PAQUETE') AS TipoTransaccion, SUM(t.Valor) AS TotalDinero,
         COUNT(*) AS TotalTransacciones
  FROM PuntoredTransaccion t WHERE t.IdEstacion = IdEstacion AND COALESCE(t.Estado, '') <> 'RECHAZADA'
  GROUP BY IF(COALESCE(t.Categoria, '') = '', 'RECARGA', 'PAQUETE') ORDER BY 1 DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCuentasPuntoredEDS $$
CREATE PROCEDURE IOT_TraerCuentasPuntoredEDS()
BEGIN
  SELECT c.IdPuntoredCuentaEDS, c.IdEstacion, e.NombreEstacion, c.SaldoActual, c.PorcentajeGananciaPritalio, c.Activo,
         c.FechaCreacion, c.FechaUltimaActualizacion
  FROM PuntoredCuentaEDS c JOIN Estacion e ON e.IdEstacion = c.IdEstacion ORDER BY e.NombreEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstacionesSinCuentaPuntored $$
CREATE PROCEDURE IOT_TraerEstacionesSinCuentaPuntored()
BEGIN
  SELECT e.*, b.NombreBandera, p.NombrePropietario
  FROM Estacion e LEFT JOIN Bandera b ON b.IdBandera = e.IdBandera
  LEFT JOIN PropietarioEDS p ON p.IdPropietarioEDS = e.IdPropietarioEDS
  WHERE e.Activo = 1 AND e.IdPropietarioEDS IS NOT NULL
    AND NOT EXISTS (SELECT 1 FROM PuntoredCuentaEDS c WHERE c.IdEstacion = e.IdEstacion)
  ORDER BY e.NombreEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerSaldoPritalioPuntored $$
CREATE PROCEDURE IOT_TraerSaldoPritalioPuntored()
BEGIN
  SELECT s.SaldoActual, s.FechaRecargaSaldo, s.FechaVencimientoSaldo
  FROM PuntoredSaldoPritalio s ORDER BY s.IdSaldoPritalio DESC LIMIT 1;
END $$

-- Moves Monto from Pritalio's balance to a station's account (and logs both); Resultado 'Correcto' or the error
DROP PROCEDURE IF EXISTS IOT_RecargarCuentaPuntoredEDS $$
CREATE PROCEDURE IOT_RecargarCuentaPuntoredEDS(IN pIdEstacion INT, IN pMonto DECIMAL(18,2), IN pIdUsuario INT,
  IN pObservaciones VARCHAR(500), IN pVence DATETIME, OUT pResultado VARCHAR(400))
BEGIN
  DECLARE vPritalio, vEDS DECIMAL(18,2);
  DECLARE vVence DATETIME;
  SELECT s.SaldoActual, s.FechaVencimientoSaldo INTO vPritalio, vVence FROM PuntoredSaldoPritalio s
  ORDER BY s.IdSaldoPritalio DESC LIMIT 1;
  SELECT c.SaldoActual INTO vEDS FROM PuntoredCuentaEDS c WHERE c.IdEstacion = pIdEstacion;
  IF vEDS IS NULL THEN
    SET pResultado = 'Error: la estacion no tiene cuenta Puntored';
  ELSEIF pMonto <= 0 OR COALESCE(vPritalio, 0) < pMonto THEN
    SET pResultado = 'Error: saldo de Pritalio insuficiente';
  ELSE
    INSERT INTO PuntoredSaldoPritalio (SaldoAnterior, SaldoRecargado, SaldoActual, FechaVencimientoSaldo, Observaciones, IdUsuarioSky)
    VALUES (vPritalio, -pMonto, vPritalio - pMonto, vVence, CONCAT('Recarga estacion ', pIdEstacion), pIdUsuario);
    INSERT INTO PuntoredHistorialSaldo (IdEstacion, SaldoAnteriorEDS, SaldoRecargadoEDS, SaldoNuevoEDS, FechaVencimientoSaldo,
      Observaciones, IdUsuarioSky)
    VALUES (pIdEstacion, vEDS, pMonto, vEDS + pMonto, pVence, pObservaciones, pIdUsuario);
    UPDATE PuntoredCuentaEDS c SET c.SaldoActual = vEDS + pMonto, c.FechaUltimaActualizacion = NOW()
    WHERE c.IdEstacion = pIdEstacion;
    SET pResultado = 'Correcto';
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPuntoredCuentaEDS $$
CREATE PROCEDURE IOT_InsertarPuntoredCuentaEDS(IN IdEstacion INT, IN SaldoInicialCuentaEDS DECIMAL(18,2), IN Clave VARCHAR(200),
  IN PorcentajeGananciaPritalio DECIMAL(9,4), IN IdUsuarioSkyCreador INT, IN Observaciones VARCHAR(500),
  IN FechaVencimientoSaldo DATETIME, OUT Resultado VARCHAR(400))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Estacion e WHERE e.IdEstacion = IdEstacion) THEN
    SET Resultado = 'Error: la estacion no existe';
  ELSEIF EXISTS (SELECT 1 FROM PuntoredCuentaEDS c WHERE c.IdEstacion = IdEstacion) THEN
    SET Resultado = 'Error: la estacion ya tiene cuenta Puntored';
  ELSE
    START TRANSACTION;
    INSERT INTO PuntoredCuentaEDS (IdEstacion, SaldoActual, PorcentajeGananciaPritalio, Clave, IdUsuarioSkyCreador)
    VALUES (IdEstacion, 0, COALESCE(PorcentajeGananciaPritalio, 0), COALESCE(Clave, ''), IdUsuarioSkyCreador);
    SET Resultado = 'Correcto';
    IF COALESCE(SaldoInicialCuentaEDS, 0) > 0 THEN
      CALL IOT_RecargarCuentaPuntoredEDS(IdEstacion, SaldoInicialCuentaEDS, IdUsuarioSkyCreador, Observaciones,
        FechaVencimientoSaldo, Resultado);
    END IF;
    IF Resultado = 'Correcto' THEN COMMIT; ELSE ROLLBACK; END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarSaldoPuntoredPritalio $$
CREATE PROCEDURE IOT_ActualizarSaldoPuntoredPritalio(IN SaldoRecargado DECIMAL(18,2), IN IdUsuarioSky INT,
  IN Observaciones VARCHAR(500), IN FechaVencimientoSaldo DATETIME, OUT Resultado VARCHAR(400))
BEGIN
  DECLARE vSaldo DECIMAL(18,2);
  IF COALESCE(SaldoRecargado, 0) <= 0 THEN
    SET Resultado = 'Error: el valor recargado debe ser mayor que cero';
  ELSE
    SELECT COALESCE((SELECT s.SaldoActual FROM PuntoredSaldoPritalio s ORDER BY s.IdSaldoPritalio DESC LIMIT 1), 0) INTO vSaldo;
    INSERT INTO PuntoredSaldoPritalio (SaldoAnterior, SaldoRecargado, SaldoActual, FechaVencimientoSaldo, Observaciones, IdUsuarioSky)
    VALUES (vSaldo, SaldoRecargado, vSaldo + SaldoRecargado, FechaVencimientoSaldo, Observaciones, IdUsuarioSky);
    SET Resultado = 'Correcto';
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarSaldoPuntoredCuentaEDS $$
CREATE PROCEDURE IOT_ActualizarSaldoPuntoredCuentaEDS(IN IdEstacion INT, IN SaldoRecargado DECIMAL(18,2), IN IdUsuarioSky INT,
  IN Observaciones VARCHAR(500), IN FechaVencimientoSaldo DATETIME, OUT Resultado VARCHAR(400))
BEGIN
  CALL IOT_RecargarCuentaPuntoredEDS(IdEstacion, SaldoRecargado, IdUsuarioSky, Observaciones, FechaVencimientoSaldo, Resultado);
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarCuentaPuntoredEDS $$
CREATE PROCEDURE IOT_ActualizarCuentaPuntoredEDS(IN IdEstacion INT, IN Clave VARCHAR(200), IN PorcentajeGananciaPritalio DECIMAL(9,4),
  IN Activo BOOLEAN)
BEGIN
  UPDATE PuntoredCuentaEDS c SET c.Clave = COALESCE(Clave, c.Clave),
    c.PorcentajeGananciaPritalio = COALESCE(PorcentajeGananciaPritalio, c.PorcentajeGananciaPritalio),
    c.Activo = COALESCE(Activo, c.Activo), c.FechaUltimaActualizacion = NOW()
  WHERE c.IdEstacion = IdEstacion;
END $$

DELIMITER ;
