-- Stored procedures called by 005_TelleVo/src/UsuarioPropietarioFlotaDA.cs and UsuarioDA.cs (fleet owners'
-- users, tied to a credit customer IdClienteEDS).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_AutenticarUsuarioPropietarioFlota $$
CREATE PROCEDURE IOT_AutenticarUsuarioPropietarioFlota(IN usuario VARCHAR(100), IN clave VARCHAR(200))
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Email, u.Direccion, u.Telefono, u.IdRolUsuario, r.Rol,
         u.IdPropietarioEDS, u.IdClienteEDS, u.Activo
  FROM UsuarioPropietarioFlota u LEFT JOIN RolUsuarioPropietarioFlota r ON r.IdRol = u.IdRolUsuario
  WHERE u.Usuario = usuario AND u.Clave = clave AND u.Activo = 1;
END $$

-- Resultado: 1 updated, 0 not found, -1 when the user name belongs to another user. An empty clave keeps the old one
DROP PROCEDURE IF EXISTS IOT_ActualizarUsuarioPropietarioFlota $$
CREATE PROCEDURE IOT_ActualizarUsuarioPropietarioFlota(IN IdUsuario INT, IN Nombre VARCHAR(100), IN Apellido VARCHAR(100),
  IN Usuario VARCHAR(100), IN Clave VARCHAR(200), IN Email VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN IdRolUsuario VARCHAR(10), IN IdClienteEDS INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM UsuarioPropietarioFlota u WHERE u.Usuario = Usuario AND u.IdUsuario <> IdUsuario) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM UsuarioPropietarioFlota u WHERE u.IdUsuario = IdUsuario;
    UPDATE UsuarioPropietarioFlota u SET u.Nombre = Nombre, u.Apellido = Apellido, u.Usuario = Usuario,
      u.Clave = COALESCE(NULLIF(Clave, ''), u.Clave), u.Email = Email, u.Direccion = Direccion, u.Telefono = Telefono,
      u.IdRolUsuario = IdRolUsuario, u.IdClienteEDS = IdClienteEDS, u.Activo = COALESCE(Activo, u.Activo)
    WHERE u.IdUsuario = IdUsuario;
  END IF;
END $$

-- Resultado: the new IdUsuario, or -1 when the user name exists
DROP PROCEDURE IF EXISTS IOT_InsertarUsuarioPropietarioFlota $$
CREATE PROCEDURE IOT_InsertarUsuarioPropietarioFlota(IN Nombre VARCHAR(100), IN Apellido VARCHAR(100), IN Usuario VARCHAR(100),
  IN Clave VARCHAR(200), IN Email VARCHAR(200), IN Direccion VARCHAR(200), IN Telefono VARCHAR(50),
  IN IdRolUsuario VARCHAR(10), IN IdPropietarioEDS INT, IN IdClienteEDS INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM UsuarioPropietarioFlota u WHERE u.Usuario = Usuario) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO UsuarioPropietarioFlota (Nombre, Apellido, Usuario, Clave, Email, Direccion, Telefono, IdRolUsuario,
                                         IdPropietarioEDS, IdClienteEDS, Activo)
    VALUES (Nombre, Apellido, Usuario, Clave, Email, Direccion, Telefono, IdRolUsuario, IdPropietarioEDS, IdClienteEDS,
            COALESCE(Activo, 1));
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUsuarioPropietarioFlota $$
CREATE PROCEDURE IOT_TraerUsuarioPropietarioFlota(IN IdUsuario INT)
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Clave, u.Email, u.Direccion, u.Telefono, u.IdRolUsuario, r.Rol,
         u.IdPropietarioEDS, u.IdClienteEDS, u.Activo
  FROM UsuarioPropietarioFlota u LEFT JOIN RolUsuarioPropietarioFlota r ON r.IdRol = u.IdRolUsuario
  WHERE u.IdUsuario = IdUsuario;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUsuariosPropietarioFlota $$
CREATE PROCEDURE IOT_TraerUsuariosPropietarioFlota(IN IdClienteEDS INT)
BEGIN
  SELECT u.IdUsuario, u.Nombre, u.Apellido, u.Usuario, u.Email, u.Direccion, u.Telefono, u.IdRolUsuario, r.Rol,
         u.IdPropietarioEDS, u.IdClienteEDS, u.Activo
  FROM UsuarioPropietarioFlota u LEFT JOIN RolUsuarioPropietarioFlota r ON r.IdRol = u.IdRolUsuario
  WHERE u.IdClienteEDS = IdClienteEDS ORDER BY u.Nombre, u.Apellido;
END $$

DELIMITER ;
