-- Stored procedure called by 005_TelleVo/src/RolUsuarioPropietarioFlotaDA.cs.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerRolesUsuarioPropietarioFlota $$
CREATE PROCEDURE IOT_TraerRolesUsuarioPropietarioFlota()
BEGIN
  SELECT r.IdRol, r.Rol, r.Activo FROM RolUsuarioPropietarioFlota r ORDER BY r.Rol;
END $$

DELIMITER ;
