-- Stored procedures called by 005_TelleVo/src/UsuarioDA.cs (users of the admin site; the clave arrives as the
-- caller stores it). IOT_AutenticarUsuarioPropietarioFlota: 10_UsuarioPropietarioFlotaDA.sql.
DELIMITER $$

-- The user, when usuario and clave match an active user
DROP PROCEDURE IF EXISTS IOT_AutenticarUsuario $$
CREATE PROCEDURE IOT_AutenticarUsuario(IN usuario VARCHAR(100), IN clave VARCHAR(200))
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Direccion, u.Email, u.Telefono, u.IdRolUsuario, r.RolUsuario,
         u.IdPropietarioEDS, p.NombrePropietario, u.Activo
  FROM Usuario u LEFT JOIN RolUsuario r ON r.IdRolUsuario = u.IdRolUsuario
  LEFT JOIN PropietarioEDS p ON p.IdPropietarioEDS = u.IdPropietarioEDS
  WHERE u.Usuario = usuario AND u.Clave = clave AND u.Activo = 1;
END $$

-- Resultado: 1 updated, 0 not found, -1 when the user name belongs to another user. An empty clave keeps the old one
DROP PROCEDURE IF EXISTS IOT_ActualizarUsuario $$
CREATE PROCEDURE IOT_ActualizarUsuario(IN IdUsuario INT, IN Nombre VARCHAR(100), IN Apellido VARCHAR(100),
  IN Usuario VARCHAR(100), IN Clave VARCHAR(200), IN Direccion VARCHAR(200), IN Email VARCHAR(200), IN Telefono VARCHAR(50),
  IN IdRolUsuario VARCHAR(10), IN IdPropietarioEDS INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Usuario u WHERE u.Usuario = Usuario AND u.IdUsuario <> IdUsuario) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM Usuario u WHERE u.IdUsuario = IdUsuario;
    UPDATE Usuario u SET u.Nombre = Nombre, u.Apellido = Apellido, u.Usuario = Usuario,
      u.Clave = COALESCE(NULLIF(Clave, ''), u.Clave), u.Direccion = Direccion, u.Email = Email, u.Telefono = Telefono,
      u.IdRolUsuario = IdRolUsuario, u.IdPropietarioEDS = IdPropietarioEDS, u.Activo = COALESCE(Activo, u.Activo)
    WHERE u.IdUsuario = IdUsuario;
  END IF;
END $$

-- Resultado: the new IdUsuario, or -1 when the user name exists. IdEstacion > 0 also gives the user that
-- station with role IdRolEstacion
DROP PROCEDURE IF EXISTS IOT_InsertarUsuario $$
CREATE PROCEDURE IOT_InsertarUsuario(IN Nombre VARCHAR(100), IN Apellido VARCHAR(100), IN Usuario VARCHAR(100),
  IN Clave VARCHAR(200), IN Direccion VARCHAR(200), IN Email VARCHAR(200), IN Telefono VARCHAR(50),
  IN IdRolUsuario VARCHAR(10), IN IdPropietarioEDS INT, IN Activo BOOLEAN, IN IdEstacion INT, IN IdRolEstacion INT,
  OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Usuario u WHERE u.Usuario = Usuario) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO Usuario (Nombre, Apellido, Usuario, Clave, Direccion, Email, Telefono, IdRolUsuario, IdPropietarioEDS, Activo)
    VALUES (Nombre, Apellido, Usuario, Clave, Direccion, Email, Telefono, IdRolUsuario, IdPropietarioEDS, COALESCE(Activo, 1));
    SET Resultado = LAST_INSERT_ID();
    IF COALESCE(IdEstacion, 0) > 0 THEN
      INSERT INTO UsuarioEstacion (IdUsuario, IdEstacion, IdRolEstacion) VALUES (Resultado, IdEstacion, NULLIF(IdRolEstacion, 0));
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUsuario $$
CREATE PROCEDURE IOT_TraerUsuario(IN IdUsuario INT)
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Clave, u.Direccion, u.Email, u.Telefono, u.IdRolUsuario,
         r.RolUsuario, u.IdPropietarioEDS, u.Activo
  FROM Usuario u LEFT JOIN RolUsuario r ON r.IdRolUsuario = u.IdRolUsuario WHERE u.IdUsuario = IdUsuario;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUsuarios $$
CREATE PROCEDURE IOT_TraerUsuarios(IN IdPropietarioEDS INT)
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Direccion, u.Email, u.Telefono, u.IdRolUsuario, r.RolUsuario,
         u.IdPropietarioEDS, u.Activo
  FROM Usuario u LEFT JOIN RolUsuario r ON r.IdRolUsuario = u.IdRolUsuario
  WHERE u.IdPropietarioEDS = IdPropietarioEDS ORDER BY u.Nombre, u.Apellido;
END $$

DELIMITER ;
