-- Stored procedures called by 005_TelleVo/src/IsleroDA.cs (IOT_TraerIslerosEstacion: 10_EstacionDA.sql).
-- Clave arrives already encrypted by IsleroBL.
DELIMITER $$

-- Resultado: 1 updated, 0 not found, -1 the cedula belongs to another attendant of the station
DROP PROCEDURE IF EXISTS IOT_ActualizarIslero $$
CREATE PROCEDURE IOT_ActualizarIslero(IN IdIslero INT, IN IdEstacion INT, IN Cedula VARCHAR(30), IN Nombres VARCHAR(100),
  IN Apellidos VARCHAR(100), IN Clave VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN Activo BOOLEAN, IN EsAdmin BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Islero i WHERE i.IdEstacion = IdEstacion AND i.Cedula = Cedula AND i.IdIslero <> IdIslero) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM Islero i WHERE i.IdIslero = IdIslero;
    UPDATE Islero i SET i.IdEstacion = IdEstacion, i.Cedula = Cedula, i.Nombres = Nombres, i.Apellidos = Apellidos,
      i.Clave = COALESCE(Clave, i.Clave), i.Direccion = Direccion, i.Telefono = Telefono, i.Activo = Activo,
      i.EsAdmin = COALESCE(EsAdmin, 0), i.FechaActualizacion = NOW()
    WHERE i.IdIslero = IdIslero;
  END IF;
END $$

-- Resultado: the new IdIslero, or -1 when the cedula is already registered at the station
DROP PROCEDURE IF EXISTS IOT_InsertarIslero $$
CREATE PROCEDURE IOT_InsertarIslero(IN IdEstacion INT, IN Cedula VARCHAR(30), IN Nombres VARCHAR(100),
  IN Apellidos VARCHAR(100), IN Clave VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN Activo BOOLEAN, IN EsAdmin BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Islero i WHERE i.IdEstacion = IdEstacion AND i.Cedula = Cedula) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, Activo, EsAdmin)
    VALUES (IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, COALESCE(Activo, 1), COALESCE(EsAdmin, 0));
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIslero $$
CREATE PROCEDURE IOT_TraerIslero(IN IdIslero INT)
BEGIN
  SELECT i.IdIslero, i.IdEstacion, i.Cedula, i.Nombres, i.Apellidos, i.Clave, i.Direccion, i.Telefono,
         i.Activo, i.EsAdmin
  FROM Islero i WHERE i.IdIslero = IdIslero;
END $$

DELIMITER ;
