-- Stored procedures called by 005_TelleVo/src/ResolucionFacturacionDA.cs. The four billing-resolution procedures
-- below are also called by CanastillaDA with fewer parameters (TipoResolucion/TipoFactura then arrive as NULL and keep
-- their value; CanastillaDA.InsertarResolucionFacturacion reads the new id from the result set, ResolucionFacturacionDA
-- from Resultado).
DELIMITER $$

-- Resultado (and the result set): the new id, or -1 when the range or the dates are reversed (nothing is saved)
DROP PROCEDURE IF EXISTS IOT_InsertarResolucionFacturacion $$
CREATE PROCEDURE IOT_InsertarResolucionFacturacion(IN IdEstacion INT, IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME,
  IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT, IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT,
  IN FacturasAlerta INT, IN IdUsuario INT, IN TipoResolucion VARCHAR(20), OUT Resultado INT)
BEGIN
  SET Resultado = -1;
  IF RangoFinal >= RangoInicial AND FechaFin >= FechaInicio THEN
    INSERT INTO ResolucionFacturacion (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Prefijo,
      Activa, DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion)
    VALUES (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Prefijo, COALESCE(Activa, 1),
      DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion);
    SET Resultado = LAST_INSERT_ID();
  END IF;
  SELECT Resultado;
END $$

-- Resultado: 1 when the resolution exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarResolucionFacturacion $$
CREATE PROCEDURE IOT_ActualizarResolucionFacturacion(IN IdResolucionFacturacion INT, IN IdEstacion INT,
  IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT,
  IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN TipoResolucion VARCHAR(20),
  IN TipoFactura VARCHAR(20), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
  UPDATE ResolucionFacturacion r SET r.IdEstacion = IdEstacion, r.NumeroDocumento = NumeroDocumento,
    r.FechaInicio = FechaInicio, r.FechaFin = FechaFin, r.RangoInicial = RangoInicial, r.RangoFinal = RangoFinal,
    r.Prefijo = Prefijo, r.Activa = Activa, r.DiasAlerta = DiasAlerta, r.FacturasAlerta = FacturasAlerta,
    r.TipoResolucion = COALESCE(TipoResolucion, r.TipoResolucion), r.TipoFactura = COALESCE(TipoFactura, r.TipoFactura)
  WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionFacturacion $$
CREATE PROCEDURE IOT_TraerResolucionFacturacion(IN IdResolucionFacturacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionesFacturacion $$
CREATE PROCEDURE IOT_TraerResolucionesFacturacion(IN IdEstacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdEstacion = IdEstacion ORDER BY r.Activa DESC, r.FechaInicio DESC;
END $$

DELIMITER ;
