-- Stored procedures called by 005_TelleVo/src/RolUsuarioDA.cs.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerRolesUsuario $$
CREATE PROCEDURE IOT_TraerRolesUsuario()
BEGIN
  SELECT r.IdRolUsuario, r.RolUsuario FROM RolUsuario r WHERE r.Activo = 1 ORDER BY r.RolUsuario;
END $$

-- The active roles of a station, under the same column names
DROP PROCEDURE IF EXISTS IOT_TraerRolesUsuarioEstacion $$
CREATE PROCEDURE IOT_TraerRolesUsuarioEstacion(IN IdEstacion INT)
BEGIN
  SELECT r.IdRol AS IdRolUsuario, r.NombreRol AS RolUsuario FROM RolEstacion r
  WHERE r.IdEstacion = IdEstacion AND r.Activo = 1 ORDER BY r.NombreRol;
END $$

DELIMITER ;
