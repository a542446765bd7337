-- Stored procedure called by 005_TelleVo/src/UsuarioSoporteDA.cs (support staff login).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_AutenticarUsuarioSoporte $$
CREATE PROCEDURE IOT_AutenticarUsuarioSoporte(IN usuario VARCHAR(100), IN clave VARCHAR(200))
BEGIN
  SELECT s.IdUsuarioSoporte, s.Nombre, s.Apellido, s.Usuario, s.Activo
  FROM UsuarioSoporte s WHERE s.Usuario = usuario AND s.Clave = clave AND s.Activo = 1;
END $$

DELIMITER ;
