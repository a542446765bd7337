-- Stored procedures called by 005_TelleVo/src/RolEstacionDA.cs (roles of a station and their resources).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerRolesEstacion $$
CREATE PROCEDURE IOT_TraerRolesEstacion(IN IdEstacion INT)
BEGIN
  SELECT r.IdRol, r.IdEstacion, r.NombreRol, r.Activo FROM RolEstacion r WHERE r.IdEstacion = IdEstacion ORDER BY r.NombreRol;
END $$

-- Resultado: the new IdRol, or -1 when the station already has a role with that name
DROP PROCEDURE IF EXISTS IOT_InsertarRolEstacion $$
CREATE PROCEDURE IOT_InsertarRolEstacion(IN IdEstacion INT, IN NombreRol VARCHAR(100), IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM RolEstacion r WHERE r.IdEstacion = IdEstacion AND r.NombreRol = NombreRol) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO RolEstacion (IdEstacion, NombreRol, Activo) VALUES (IdEstacion, NombreRol, COALESCE(Activo, 1));
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Every resource, with what the role has of it (IdRecursoRol 0 and inactive when it has nothing yet)
DROP PROCEDURE IF EXISTS IOT_TraerRolEstacion $$
CREATE PROCEDURE IOT_TraerRolEstacion(IN IdEstacion INT, IN IdRol INT)
BEGIN
  SELECT r.IdEstacion, r.IdRol, r.NombreRol, r.Activo AS RolEstacionActivo, COALESCE(rr.IdRecursoRol, 0) AS IdRecursoRol,
         c.IdRecurso, c.NombreRecurso, COALESCE(rr.Activo, 0) AS RecursoRolEstacionActivo
  FROM RolEstacion r CROSS JOIN Recurso c
  LEFT JOIN RecursoRolEstacion rr ON rr.IdEstacion = r.IdEstacion AND rr.IdRol = r.IdRol AND rr.IdRecurso = c.IdRecurso
  WHERE r.IdEstacion = IdEstacion AND r.IdRol = IdRol ORDER BY c.IdRecurso;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRol $$
CREATE PROCEDURE IOT_TraerRol(IN IdEstacion INT, IN IdRol INT)
BEGIN
  SELECT r.IdRol, r.IdEstacion, r.NombreRol, r.Activo FROM RolEstacion r WHERE r.IdEstacion = IdEstacion AND r.IdRol = IdRol;
END $$

-- Resultado: 1 updated, 0 not found, -1 when another role of the station has that name
DROP PROCEDURE IF EXISTS IOT_ActualizarRolEstacion $$
CREATE PROCEDURE IOT_ActualizarRolEstacion(IN IdRol INT, IN IdEstacion INT, IN NombreRol VARCHAR(100), IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM RolEstacion r WHERE r.IdEstacion = IdEstacion AND r.NombreRol = NombreRol AND r.IdRol <> IdRol) THEN
    SET Resultado = -1;
  ELSE
    SELECT COUNT(*) INTO Resultado FROM RolEstacion r WHERE r.IdRol = IdRol AND r.IdEstacion = IdEstacion;
    UPDATE RolEstacion r SET r.NombreRol = NombreRol, r.Activo = COALESCE(Activo, r.Activo)
    WHERE r.IdRol = IdRol AND r.IdEstacion = IdEstacion;
  END IF;
END $$

-- Every sub-resource, with what the role has of it (NULL columns when it has nothing yet)
DROP PROCEDURE IF EXISTS IOT_TraerSubRecursosRolEstacion $$
CREATE PROCEDURE IOT_TraerSubRecursosRolEstacion(IN IdEstacion INT, IN IdRol INT)
BEGIN
  SELECT r.IdEstacion, r.IdRol, r.NombreRol, r.Activo AS RolEstacionActivo, sr.IdSubRecursoRolEstacion, s.IdSubRecurso,
         s.IdRecurso, s.NombreSubRecurso, sr.Activo AS SubRecursoRolEstacionActivo
  FROM RolEstacion r CROSS JOIN SubRecurso s
  LEFT JOIN SubRecursoRolEstacion sr ON sr.IdEstacion = r.IdEstacion AND sr.IdRol = r.IdRol AND sr.IdSubRecurso = s.IdSubRecurso
  WHERE r.IdEstacion = IdEstacion AND r.IdRol = IdRol ORDER BY s.IdRecurso, s.IdSubRecurso;
END $$

DELIMITER ;
