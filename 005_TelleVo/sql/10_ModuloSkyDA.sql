-- Stored procedures called by 005_TelleVo/src/ModuloSkyDA.cs (SKY modules and their set-up per station;
-- the POS reads them through IOT_TraerModulosEstacion, 10_EstacionDA.sql).
DELIMITER $$

-- Resultado: 1 updated, 0 not found
DROP PROCEDURE IF EXISTS IOT_ActualizarModuloSky $$
CREATE PROCEDURE IOT_ActualizarModuloSky(IN IdModuloSKY VARCHAR(10), IN ModuloSKY VARCHAR(100),
  IN PrecioLista DECIMAL(18,2), IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM ModuloSKY m WHERE m.IdModuloSKY = IdModuloSKY;
  UPDATE ModuloSKY m SET m.ModuloSKY = ModuloSKY, m.PrecioLista = PrecioLista, m.Activo = Activo
  WHERE m.IdModuloSKY = IdModuloSKY;
END $$

-- Resultado: 1 updated, 0 the station does not have the module
DROP PROCEDURE IF EXISTS IOT_ActualizarModuloSkyEstacion $$
CREATE PROCEDURE IOT_ActualizarModuloSkyEstacion(IN IdEstacion INT, IN IdModuloSKY VARCHAR(10), IN ParametrosConfig TEXT,
  IN Precio DECIMAL(18,2), IN FechaInicioOperacion DATETIME, IN FechaVencimientoLicencia DATETIME,
  IN FechaRenovacionContrato DATETIME, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM EstacionModuloSKY m WHERE m.IdEstacion = IdEstacion AND m.IdModuloSKY = IdModuloSKY;
  UPDATE EstacionModuloSKY m SET m.ParametrosConfig = ParametrosConfig, m.Precio = Precio,
    m.FechaInicioOperacion = FechaInicioOperacion, m.FechaVencimientoLicencia = FechaVencimientoLicencia,
    m.FechaRenovacionContrato = FechaRenovacionContrato, m.Activo = Activo, m.FechaModificacion = NOW()
  WHERE m.IdEstacion = IdEstacion AND m.IdModuloSKY = IdModuloSKY;
END $$

-- Bills the current month of every active module of every active station once.
-- Resultado: the number of invoices made
DROP PROCEDURE IF EXISTS IOT_FacturarModulosSky $$
CREATE PROCEDURE IOT_FacturarModulosSky(OUT Resultado INT)
BEGIN
  INSERT IGNORE INTO FacturaModuloSKY (IdEstacion, IdModuloSKY, Periodo, Valor)
  SELECT m.IdEstacion, m.IdModuloSKY, DATE_FORMAT(NOW(), '%Y-%m'), m.Precio
  FROM EstacionModuloSKY m JOIN Estacion e ON e.IdEstacion = m.IdEstacion
  JOIN ModuloSKY s ON s.IdModuloSKY = m.IdModuloSKY
  WHERE m.Activo = 1 AND e.Activo = 1 AND s.Activo = 1
    AND (m.FechaInicioOperacion IS NULL OR m.FechaInicioOperacion <= NOW());
  SET Resultado = ROW_COUNT();
END $$

-- Resultado: 1 inserted, 0 when the module exists
DROP PROCEDURE IF EXISTS IOT_InsertarModuloSky $$
CREATE PROCEDURE IOT_InsertarModuloSky(IN IdModuloSKY VARCHAR(10), IN ModuloSKY VARCHAR(100), IN PrecioLista DECIMAL(18,2),
  IN TipoFacturacion VARCHAR(20), IN Activo BOOLEAN, IN IdUsuario INT, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM ModuloSKY m WHERE m.IdModuloSKY = IdModuloSKY) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO ModuloSKY (IdModuloSKY, ModuloSKY, PrecioLista, TipoFacturacion, Activo, IdUsuario)
    VALUES (IdModuloSKY, ModuloSKY, COALESCE(PrecioLista, 0), TipoFacturacion, COALESCE(Activo, 1), IdUsuario);
    SET Resultado = 1;
  END IF;
END $$

-- Resultado: 1 inserted, 0 when the station already has the module
DROP PROCEDURE IF EXISTS IOT_InsertarModuloSkyEstacion $$
CREATE PROCEDURE IOT_InsertarModuloSkyEstacion(IN IdEstacion INT, IN IdModuloSKY VARCHAR(10), IN ParametrosConfig TEXT,
  IN Precio DECIMAL(18,2), IN FechaInicioOperacion DATETIME, IN FechaVencimientoLicencia DATETIME,
  IN FechaRenovacionContrato DATETIME, IN Activo BOOLEAN, IN IdUsuario INT, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM EstacionModuloSKY m WHERE m.IdEstacion = IdEstacion AND m.IdModuloSKY = IdModuloSKY) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig, Precio, FechaInicioOperacion,
                                   FechaVencimientoLicencia, FechaRenovacionContrato, Activo, IdUsuario)
    VALUES (IdEstacion, IdModuloSKY, ParametrosConfig, COALESCE(Precio, 0), FechaInicioOperacion,
            FechaVencimientoLicencia, FechaRenovacionContrato, COALESCE(Activo, 1), IdUsuario);
    SET Resultado = 1;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerModuloSky $$
CREATE PROCEDURE IOT_TraerModuloSky(IN IdModuloSky VARCHAR(10))
BEGIN
  SELECT m.IdModuloSKY, m.ModuloSKY, m.PrecioLista, m.TipoFacturacion, m.Activo, m.IdUsuario, m.FechaCreacion
  FROM ModuloSKY m WHERE m.IdModuloSKY = IdModuloSky;
END $$

-- Called with (IdEstacion, IdModuloSky) and with IdModuloSky alone (every station that has it)
DROP PROCEDURE IF EXISTS IOT_TraerModuloSkyEstacion $$
CREATE PROCEDURE IOT_TraerModuloSkyEstacion(IN IdEstacion INT, IN IdModuloSky VARCHAR(10))
BEGIN
  SELECT m.IdEstacion, e.NombreEstacion, m.IdModuloSKY, s.ModuloSKY, m.ParametrosConfig, m.Precio,
         m.FechaInicioOperacion, m.FechaVencimientoLicencia, m.FechaRenovacionContrato, m.Activo, m.FechaModificacion
  FROM EstacionModuloSKY m JOIN ModuloSKY s ON s.IdModuloSKY = m.IdModuloSKY
  JOIN Estacion e ON e.IdEstacion = m.IdEstacion
  WHERE m.IdModuloSKY = IdModuloSky AND (IdEstacion IS NULL OR m.IdEstacion = IdEstacion)
  ORDER BY m.IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerModulosSky $$
CREATE PROCEDURE IOT_TraerModulosSky()
BEGIN
  SELECT m.IdModuloSKY, m.ModuloSKY, m.PrecioLista, m.TipoFacturacion, m.Activo, m.IdUsuario, m.FechaCreacion
  FROM ModuloSKY m ORDER BY m.ModuloSKY;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerModulosSkyEstacion $$
CREATE PROCEDURE IOT_TraerModulosSkyEstacion(IN IdEstacion INT)
BEGIN
  SELECT m.IdEstacion, m.IdModuloSKY, s.ModuloSKY, m.ParametrosConfig, m.Precio, m.FechaInicioOperacion,
         m.FechaVencimientoLicencia, m.FechaRenovacionContrato, m.Activo, m.FechaModificacion
  FROM EstacionModuloSKY m JOIN ModuloSKY s ON s.IdModuloSKY = m.IdModuloSKY
  WHERE m.IdEstacion = IdEstacion ORDER BY s.ModuloSKY;
END $$

DELIMITER ;
