-- Stored procedures called by 005_TelleVo/src/DatafonoDA.cs (IOT_TraerDatafonos: 10_EstacionDA.sql).
DELIMITER $$

-- Resultado: 1 inserted, 0 when the card terminal already exists
DROP PROCEDURE IF EXISTS IOT_InsertarDatafono $$
CREATE PROCEDURE IOT_InsertarDatafono(IN IdEstacion INT, IN IdDatafono VARCHAR(50), IN IdCorto VARCHAR(20),
  IN Activo BOOLEAN, OUT Resultado BOOLEAN)
BEGIN
  IF EXISTS (SELECT 1 FROM Datafono d WHERE d.IdDatafono = IdDatafono) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO Datafono (IdDatafono, IdCorto, IdEstacion, Activo) VALUES (IdDatafono, IdCorto, IdEstacion, COALESCE(Activo, 1));
    SET Resultado = 1;
  END IF;
END $$

-- Resultado: 1 when the card terminal exists (its state is set), else 0
DROP PROCEDURE IF EXISTS IOT_DesactivarDatafono $$
CREATE PROCEDURE IOT_DesactivarDatafono(IN IdDatafono VARCHAR(50), IN Activo BOOLEAN, OUT Resultado BOOLEAN)
BEGIN
  SELECT COUNT(*) > 0 INTO Resultado FROM Datafono d WHERE d.IdDatafono = IdDatafono;
  UPDATE Datafono d SET d.Activo = Activo WHERE d.IdDatafono = IdDatafono;
END $$

DELIMITER ;
