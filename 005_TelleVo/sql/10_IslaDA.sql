-- Stored procedures called by 005_TelleVo/src/IslaDA.cs (IOT_InsertarIsla and IOT_TraerIslas: 10_EstacionDA.sql).
DELIMITER $$

-- Resultado: 1 when the island exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarIsla $$
CREATE PROCEDURE IOT_ActualizarIsla(IN IdIsla INT, IN IdEstacion INT, IN NumeroIslaLocal INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Isla i WHERE i.IdIsla = IdIsla;
  UPDATE Isla i SET i.IdEstacion = IdEstacion, i.NumeroIslaLocal = NumeroIslaLocal, i.Activo = Activo,
    i.FechaActualizacion = NOW()
  WHERE i.IdIsla = IdIsla;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarEstadoIsla $$
CREATE PROCEDURE IOT_ActualizarEstadoIsla(IN IdIsla INT, IN Activo BOOLEAN)
BEGIN
  UPDATE Isla i SET i.Activo = Activo, i.FechaActualizacion = NOW() WHERE i.IdIsla = IdIsla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIsla $$
CREATE PROCEDURE IOT_TraerIsla(IN IdIsla INT)
BEGIN
  SELECT i.IdIsla, i.NumeroIslaLocal, i.IdEstacion, i.Activo, i.FechaActualizacion FROM Isla i WHERE i.IdIsla = IdIsla;
END $$

DELIMITER ;
