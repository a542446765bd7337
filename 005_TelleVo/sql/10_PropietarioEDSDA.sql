-- Stored procedures called by 005_TelleVo/src/PropietarioEDSDA.cs (station owners).
DELIMITER $$

-- Resultado: the new IdPropietarioEDS, or -1 when the NIT is already registered
DROP PROCEDURE IF EXISTS IOT_InsertarPropietarioEDS $$
CREATE PROCEDURE IOT_InsertarPropietarioEDS(IN NombrePropietario VARCHAR(200), IN NIT VARCHAR(30), IN Direccion VARCHAR(200),
  IN Telefono VARCHAR(50), OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM PropietarioEDS p WHERE p.NIT = NIT) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO PropietarioEDS (NombrePropietario, NIT, Direccion, Telefono) VALUES (NombrePropietario, NIT, Direccion, Telefono);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPropietariosEDS $$
CREATE PROCEDURE IOT_TraerPropietariosEDS()
BEGIN
  SELECT p.IdPropietarioEDS, p.NombrePropietario, p.NIT, p.Direccion, p.Telefono, p.Activo
  FROM PropietarioEDS p ORDER BY p.NombrePropietario;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPropietarioEDS $$
CREATE PROCEDURE IOT_TraerPropietarioEDS(IN IdPropietario INT)
BEGIN
  SELECT p.IdPropietarioEDS, p.NombrePropietario, p.NIT, p.Direccion, p.Telefono, p.Activo
  FROM PropietarioEDS p WHERE p.IdPropietarioEDS = IdPropietario;
END $$

-- Resultado: 1 updated, 0 not found, -1 when the NIT belongs to another owner
DROP PROCEDURE IF EXISTS IOT_ActualizarPropietarioEDS $$
CREATE PROCEDURE IOT_ActualizarPropietarioEDS(IN IdPropietarioEDS INT, IN NombrePropietario VARCHAR(200), IN NIT VARCHAR(30),
  IN Direccion VARCHAR(200), IN Telefono VARCHAR(50), OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM PropietarioEDS p WHERE p.NIT = NIT AND p.IdPropietarioEDS <> IdPropietarioEDS) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM PropietarioEDS p WHERE p.IdPropietarioEDS = IdPropietarioEDS;
    UPDATE PropietarioEDS p SET p.NombrePropietario = NombrePropietario, p.NIT = NIT, p.Direccion = Direccion,
      p.Telefono = Telefono
    WHERE p.IdPropietarioEDS = IdPropietarioEDS;
  END IF;
END $$

DELIMITER ;
