-- Stored procedures called by 005_TelleVo/src/IdentificadorDA.cs (vehicle identifiers: TAG, iButton, RF-ID).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_ActualizarIdentificador $$
CREATE PROCEDURE IOT_ActualizarIdentificador(IN IdIdentificador INT, IN IdTipoIdentificador VARCHAR(10),
  IN Identificador VARCHAR(100), IN Activo BOOLEAN, IN IdPropietarioEDS INT, IN Placa VARCHAR(20))
BEGIN
  UPDATE Identificador i SET i.IdTipoIdentificador = IdTipoIdentificador, i.Identificador = Identificador,
    i.Activo = Activo, i.IdPropietarioEDS = IdPropietarioEDS, i.Placa = UPPER(Placa), i.FechaActualizacion = NOW()
  WHERE i.IdIdentificador = IdIdentificador;
END $$

-- Returns the new id (ExecuteScalar); an identifier already registered fails on the unique key
DROP PROCEDURE IF EXISTS IOT_InsertarIdentificador $$
CREATE PROCEDURE IOT_InsertarIdentificador(IN IdTipoIdentificador VARCHAR(10), IN Identificador VARCHAR(100),
  IN Activo BOOLEAN, IN IdPropietarioEDS INT, IN Placa VARCHAR(20))
BEGIN
  INSERT INTO Identificador (IdTipoIdentificador, Identificador, Activo, IdPropietarioEDS, Placa)
  VALUES (IdTipoIdentificador, Identificador, COALESCE(Activo, 1), IdPropietarioEDS, UPPER(Placa));
  SELECT LAST_INSERT_ID() AS IdIdentificador;
END $$

-- Enrols an identifier for a plate from a station's POS, for the station's owner.
-- Answers one cell with the message shown on the POS.
DROP PROCEDURE IF EXISTS IOT_InsertarIdentificadorPlaca $$
CREATE PROCEDURE IOT_InsertarIdentificadorPlaca(IN IdTipoIdentificador VARCHAR(10), IN Identificador VARCHAR(100),
  IN Activo BOOLEAN, IN IdEstacion INT, IN Placa VARCHAR(20), IN IdUsuario INT)
BEGIN
  DECLARE vPropietario INT;
  DECLARE vId INT;
  DECLARE vPlaca VARCHAR(20);
  DECLARE vActivo BOOLEAN;
  SELECT e.IdPropietarioEDS INTO vPropietario FROM Estacion e WHERE e.IdEstacion = IdEstacion;
  SELECT i.IdIdentificador, i.Placa, i.Activo INTO vId, vPlaca, vActivo FROM Identificador i
  WHERE i.IdTipoIdentificador = IdTipoIdentificador AND i.Identificador = Identificador;
  IF vPropietario IS NULL THEN
    SELECT 'La estacion no existe' AS Mensaje;
  ELSEIF COALESCE(TRIM(Identificador), '') = '' OR COALESCE(TRIM(Placa), '') = '' THEN
    SELECT 'Identificador y placa son obligatorios' AS Mensaje;
  ELSEIF NOT EXISTS (SELECT 1 FROM TipoIdentificador t WHERE t.IdTipoIdentificador = IdTipoIdentificador) THEN
    SELECT CONCAT('Tipo de identificador no existe: ', IdTipoIdentificador) AS Mensaje;
  ELSEIF vId IS NOT NULL AND vActivo = 1 AND vPlaca <> UPPER(TRIM(Placa)) THEN
    SELECT CONCAT('El identificador ya esta asignado a la placa ', vPlaca) AS Mensaje;
  ELSEIF vId IS NOT NULL THEN
    UPDATE Identificador i SET i.Placa = UPPER(TRIM(Placa)), i.Activo = COALESCE(Activo, 1),
      i.IdPropietarioEDS = vPropietario, i.IdEstacion = IdEstacion, i.IdUsuario = IdUsuario, i.FechaActualizacion = NOW()
    WHERE i.IdIdentificador = vId;
    SELECT CONCAT('Identificador actualizado para la placa ', UPPER(TRIM(Placa))) AS Mensaje;
  ELSE
    INSERT INTO Identificador (IdTipoIdentificador, Identificador, Activo, IdPropietarioEDS, Placa, IdEstacion, IdUsuario)
    VALUES (IdTipoIdentificador, Identificador, COALESCE(Activo, 1), vPropietario, UPPER(TRIM(Placa)), IdEstacion, IdUsuario);
    SELECT CONCAT('Identificador registrado para la placa ', UPPER(TRIM(Placa))) AS Mensaje;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIdentificadoresVehiculo $$
CREATE PROCEDURE IOT_TraerIdentificadoresVehiculo(IN IdPropietarioEDS INT, IN Placa VARCHAR(20))
BEGIN
  SELECT i.IdIdentificador, i.IdTipoIdentificador, t.Nombre AS NombreIdentificador, i.Identificador, i.Activo,
         i.IdPropietarioEDS, i.Placa, i.FechaActualizacion
  FROM Identificador i JOIN TipoIdentificador t ON t.IdTipoIdentificador = i.IdTipoIdentificador
  WHERE i.IdPropietarioEDS = IdPropietarioEDS AND i.Placa = UPPER(Placa)
  ORDER BY i.Activo DESC, i.FechaActualizacion DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTiposIdentificador $$
CREATE PROCEDURE IOT_TraerTiposIdentificador()
BEGIN
  SELECT t.IdTipoIdentificador, t.Nombre, t.Descripcion FROM TipoIdentificador t ORDER BY t.Nombre;
END $$

DELIMITER ;
