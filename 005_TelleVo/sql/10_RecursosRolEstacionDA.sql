-- Stored procedures called by 005_TelleVo/src/RecursosRolEstacionDA.cs (resources granted to a station role).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerRecursosRolEstacion $$
CREATE PROCEDURE IOT_TraerRecursosRolEstacion(IN IdEstacion INT)
BEGIN
  SELECT rr.IdRecursoRol, rr.IdEstacion, rr.IdRecurso, rr.IdRol, r.NombreRol, c.NombreRecurso, rr.Activo
  FROM RecursoRolEstacion rr JOIN Recurso c ON c.IdRecurso = rr.IdRecurso
  JOIN RolEstacion r ON r.IdRol = rr.IdRol
  WHERE rr.IdEstacion = IdEstacion ORDER BY rr.IdRol, rr.IdRecurso;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRecursosRol $$
CREATE PROCEDURE IOT_TraerRecursosRol(IN IdEstacion INT, IN IdRol INT)
BEGIN
  SELECT rr.IdRecursoRol, rr.IdEstacion, rr.IdRecurso, rr.IdRol, c.NombreRecurso, rr.Activo
  FROM RecursoRolEstacion rr JOIN Recurso c ON c.IdRecurso = rr.IdRecurso
  WHERE rr.IdEstacion = IdEstacion AND rr.IdRol = IdRol ORDER BY rr.IdRecurso;
END $$

-- Grants a resource (or sets its state when granted already). Resultado: its IdRecursoRol
DROP PROCEDURE IF EXISTS IOT_InsertarRecursoRolEstacion $$
CREATE PROCEDURE IOT_InsertarRecursoRolEstacion(IN IdEstacion INT, IN IdRecurso INT, IN IdRol INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  INSERT INTO RecursoRolEstacion (IdEstacion, IdRecurso, IdRol, Activo) VALUES (IdEstacion, IdRecurso, IdRol, COALESCE(Activo, 1))
  ON DUPLICATE KEY UPDATE Activo = VALUES(Activo);
  SELECT rr.IdRecursoRol INTO Resultado FROM RecursoRolEstacion rr
  WHERE rr.IdEstacion = IdEstacion AND rr.IdRecurso = IdRecurso AND rr.IdRol = IdRol;
END $$

-- Resultado: 1 updated, 0 the role does not have the resource
DROP PROCEDURE IF EXISTS IOT_ActualizarRecursoRolEstacion $$
CREATE PROCEDURE IOT_ActualizarRecursoRolEstacion(IN IdEstacion INT, IN IdRecurso INT, IN IdRol INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM RecursoRolEstacion rr
  WHERE rr.IdEstacion = IdEstacion AND rr.IdRecurso = IdRecurso AND rr.IdRol = IdRol;
  UPDATE RecursoRolEstacion rr SET rr.Activo = Activo
  WHERE rr.IdEstacion = IdEstacion AND rr.IdRecurso = IdRecurso AND rr.IdRol = IdRol;
END $$

-- Grants a sub-resource (or sets its state when granted already). Resultado: its IdSubRecursoRolEstacion
DROP PROCEDURE IF EXISTS IOT_InsertarSubRecursoRolEstacion $$
CREATE PROCEDURE IOT_InsertarSubRecursoRolEstacion(IN IdEstacion INT, IN IdSubRecurso INT, IN IdRol INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  INSERT INTO SubRecursoRolEstacion (IdEstacion, IdSubRecurso, IdRol, Activo)
  VALUES (IdEstacion, IdSubRecurso, IdRol, COALESCE(Activo, 1))
  ON DUPLICATE KEY UPDATE Activo = VALUES(Activo);
  SELECT sr.IdSubRecursoRolEstacion INTO Resultado FROM SubRecursoRolEstacion sr
  WHERE sr.IdEstacion = IdEstacion AND sr.IdSubRecurso = IdSubRecurso AND sr.IdRol = IdRol;
END $$

-- Resultado: 1 updated, 0 the role does not have the sub-resource
DROP PROCEDURE IF EXISTS IOT_ActualizarSubRecursoRolEstacion $$
CREATE PROCEDURE IOT_ActualizarSubRecursoRolEstacion(IN IdEstacion INT, IN IdSubRecurso INT, IN IdRol INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM SubRecursoRolEstacion sr
  WHERE sr.IdEstacion = IdEstacion AND sr.IdSubRecurso = IdSubRecurso AND sr.IdRol = IdRol;
  UPDATE SubRecursoRolEstacion sr SET sr.Activo = Activo
  WHERE sr.IdEstacion = IdEstacion AND sr.IdSubRecurso = IdSubRecurso AND sr.IdRol = IdRol;
END $$

DELIMITER ;
