-- Stored procedure called by 005_TelleVo/src/DatosReceptorDA.cs: the departments offered for a buyer's address.
CREATE TABLE IF NOT EXISTS Departamento (
  IdDepartamento INT AUTO_INCREMENT PRIMARY KEY,
  NombreDepartamento VARCHAR(100) NOT NULL
);
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerDepartamentos $$
CREATE PROCEDURE IOT_TraerDepartamentos()
BEGIN
  SELECT d.IdDepartamento, d.NombreDepartamento FROM Departamento d ORDER BY d.NombreDepartamento;
END $$

DELIMITER ;
