-- Stored procedures called by 005_TelleVo/src/CrearEstacionDA.cs (creating and editing a station).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerTipoSistema $$
CREATE PROCEDURE IOT_TraerTipoSistema()
BEGIN
  SELECT t.IdTipoSistema, t.TipoSistema FROM TipoSistema t WHERE t.Activo = 1 ORDER BY t.TipoSistema;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimoIdEstacion $$
CREATE PROCEDURE IOT_TraerUltimoIdEstacion()
BEGIN
  SELECT COALESCE(MAX(e.IdEstacion), 0) AS IdEstacion FROM Estacion e;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIdControlador $$
CREATE PROCEDURE IOT_TraerIdControlador()
BEGIN
  SELECT c.IdControladorEDS, c.NombreControlador FROM ControladorEDS c ORDER BY c.NombreControlador;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIdBanderas $$
CREATE PROCEDURE IOT_TraerIdBanderas()
BEGIN
  SELECT b.IdBandera, b.NombreBandera FROM Bandera b ORDER BY b.NombreBandera;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerConfigRedSky $$
CREATE PROCEDURE IOT_TraerConfigRedSky(IN IdEstacion INT)
BEGIN
  SELECT c.* FROM ConfiguracionRedSky c WHERE c.IdEstacion = IdEstacion;
END $$

-- Inserts or replaces the network set-up of the station's SKY card. Resultado: 1
DROP PROCEDURE IF EXISTS IOT_InsertarConfiguracionRedSky $$
CREATE PROCEDURE IOT_InsertarConfiguracionRedSky(IN IdEstacion INT, IN Pedido VARCHAR(100), IN Router VARCHAR(100),
  IN ReferenciaRouter VARCHAR(100), IN NombreWIFI VARCHAR(100), IN PasswordWIFI VARCHAR(100), IN UsuarioRouter VARCHAR(100),
  IN PasswordRouter VARCHAR(100), IN PasswordAccesoRedTarjetaSky VARCHAR(100), IN UsuarioConfigTarjetaSky VARCHAR(100),
  IN PasswordConfigTarjetaSky VARCHAR(100), OUT Resultado INT)
BEGIN
  REPLACE INTO ConfiguracionRedSky (IdEstacion, Pedido, Router, ReferenciaRouter, NombreWIFI, PasswordWIFI, UsuarioRouter,
    PasswordRouter, PasswordAccesoRedTarjetaSky, UsuarioConfigTarjetaSky, PasswordConfigTarjetaSky)
  VALUES (IdEstacion, Pedido, Router, ReferenciaRouter, NombreWIFI, PasswordWIFI, UsuarioRouter, PasswordRouter,
    PasswordAccesoRedTarjetaSky, UsuarioConfigTarjetaSky, PasswordConfigTarjetaSky);
  SET Resultado = 1;
END $$

-- Resultado: the new IdEstacion, or -1 when the Beagle MAC is already used by another station
DROP PROCEDURE IF EXISTS IOT_InsertarEstacion $$
CREATE PROCEDURE IOT_InsertarEstacion(IN NombreEstacion VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN Nit VARCHAR(30), IN IdBandera VARCHAR(20), IN IdPropietarioEDS INT, IN Activo BOOLEAN, IN IdControladorEDS VARCHAR(20),
  IN IdTipoSistema1 VARCHAR(10), IN IdTipoSistema2 VARCHAR(10), IN IdTipoSistema3 VARCHAR(10), IN CodigoEDSSistema1 INT,
  IN CodigoEDSSistema2 INT, IN CodigoEDSSistema3 INT, IN MQTTURL VARCHAR(200), IN MQTTUser VARCHAR(100),
  IN MQTTPass VARCHAR(100), IN MQTTSSL BOOLEAN, IN CerrarCorteTurno BOOLEAN, IN MacBeagle VARCHAR(50), IN PCC VARCHAR(50),
  OUT Resultado INT)
BEGIN
  IF COALESCE(MacBeagle, '') <> '' AND EXISTS (SELECT 1 FROM Estacion e WHERE e.MacBeagle = MacBeagle) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO Estacion (NombreEstacion, Direccion, Telefono, Nit, IdBandera, IdPropietarioEDS, Activo, IdControladorEDS,
      IdTipoSistema1, IdTipoSistema2, IdTipoSistema3, CodigoEDSSistema1, CodigoEDSSistema2, CodigoEDSSistema3,
      mqttURL, mqttUser, mqttPass, mqttSSL, CerrarCorteTurno, MacBeagle, PCC)
    VALUES (NombreEstacion, Direccion, Telefono, Nit, IdBandera, IdPropietarioEDS, COALESCE(Activo, 1), IdControladorEDS,
      NULLIF(IdTipoSistema1, ''), NULLIF(IdTipoSistema2, ''), NULLIF(IdTipoSistema3, ''), CodigoEDSSistema1,
      CodigoEDSSistema2, CodigoEDSSistema3, MQTTURL, MQTTUser, MQTTPass, COALESCE(MQTTSSL, 0),
      COALESCE(CerrarCorteTurno, 0), NULLIF(MacBeagle, ''), PCC);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Resultado: 1 updated, 0 not found, -1 when the Beagle MAC is used by another station
DROP PROCEDURE IF EXISTS IOT_ActualizarEstacion $$
CREATE PROCEDURE IOT_ActualizarEstacion(IN NombreEstacion VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN Nit VARCHAR(30), IN IdBandera VARCHAR(20), IN IdPropietarioEDS INT, IN Activo BOOLEAN, IN IdControladorEDS VARCHAR(20),
  IN IdTipoSistema1 VARCHAR(10), IN IdTipoSistema2 VARCHAR(10), IN IdTipoSistema3 VARCHAR(10), IN CodigoEDSSistema1 INT,
  IN CodigoEDSSistema2 INT, IN CodigoEDSSistema3 INT, IN MQTTURL VARCHAR(200), IN MQTTUser VARCHAR(100),
  IN MQTTPass VARCHAR(100), IN MQTTSSL BOOLEAN, IN CerrarCorteTurno BOOLEAN, IN MacBeagle VARCHAR(50), IN PCC VARCHAR(50),
  IN IdEstacion INT, OUT Resultado INT)
BEGIN
  IF COALESCE(MacBeagle, '') <> ''
     AND EXISTS (SELECT 1 FROM Estacion e WHERE e.MacBeagle = MacBeagle AND e.IdEstacion <> IdEstacion) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM Estacion e WHERE e.IdEstacion = IdEstacion;
    UPDATE Estacion e SET e.NombreEstacion = NombreEstacion, e.Direccion = Direccion, e.Telefono = Telefono, e.Nit = Nit,
      e.IdBandera = IdBandera, e.IdPropietarioEDS = IdPropietarioEDS, e.Activo = COALESCE(Activo, e.Activo),
      e.IdControladorEDS = IdControladorEDS, e.IdTipoSistema1 = NULLIF(IdTipoSistema1, ''),
      e.IdTipoSistema2 = NULLIF(IdTipoSistema2, ''), e.IdTipoSistema3 = NULLIF(IdTipoSistema3, ''),
      e.CodigoEDSSistema1 = CodigoEDSSistema1, e.CodigoEDSSistema2 = CodigoEDSSistema2,
      e.CodigoEDSSistema3 = CodigoEDSSistema3, e.mqttURL = MQTTURL, e.mqttUser = MQTTUser, e.mqttPass = MQTTPass,
      e.mqttSSL = COALESCE(MQTTSSL, e.mqttSSL), e.CerrarCorteTurno = COALESCE(CerrarCorteTurno, e.CerrarCorteTurno),
      e.MacBeagle = NULLIF(MacBeagle, ''), e.PCC = PCC
    WHERE e.IdEstacion = IdEstacion;
  END IF;
END $$

DELIMITER ;
