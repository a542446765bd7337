-- Stored procedures called by 005_TelleVo/src/RecursosDA.cs (resources = pages of the admin site).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerRecursos $$
CREATE PROCEDURE IOT_TraerRecursos()
BEGIN
  SELECT r.IdRecurso, r.NombreRecurso, r.Descripcion FROM Recurso r ORDER BY r.IdRecurso;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerSubRecursos $$
CREATE PROCEDURE IOT_TraerSubRecursos()
BEGIN
  SELECT s.IdSubRecurso, s.IdRecurso, s.NombreSubRecurso, s.DescripcionSubRecurso FROM SubRecurso s
  ORDER BY s.IdRecurso, s.IdSubRecurso;
END $$

DELIMITER ;
