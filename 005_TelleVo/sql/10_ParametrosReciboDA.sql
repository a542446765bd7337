-- Stored procedures called by 005_TelleVo/src/ParametrosReciboDA.cs (receipt header and footer of a station).
DELIMITER $$

-- Resultado: 1 updated, 0 the station has no receipt parameters yet
DROP PROCEDURE IF EXISTS IOT_ActualizarParametrosRecibo $$
CREATE PROCEDURE IOT_ActualizarParametrosRecibo(IN IdEstacion INT, IN Encabezado VARCHAR(2000), IN PieDePagina VARCHAR(2000),
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM ParametrosRecibo r WHERE r.IdEstacion = IdEstacion;
  UPDATE ParametrosRecibo r SET r.Encabezado = Encabezado, r.PieDePagina = PieDePagina WHERE r.IdEstacion = IdEstacion;
END $$

-- Resultado: 1 inserted, 0 when the station already has them
DROP PROCEDURE IF EXISTS IOT_InsertarParametrosRecibo $$
CREATE PROCEDURE IOT_InsertarParametrosRecibo(IN IdEstacion INT, IN Encabezado VARCHAR(2000), IN PieDePagina VARCHAR(2000),
  OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM ParametrosRecibo r WHERE r.IdEstacion = IdEstacion) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO ParametrosRecibo (IdEstacion, Encabezado, PieDePagina) VALUES (IdEstacion, Encabezado, PieDePagina);
    SET Resultado = 1;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerParametrosRecibo $$
CREATE PROCEDURE IOT_TraerParametrosRecibo(IN IdEstacion INT)
BEGIN
  SELECT r.IdEstacion, r.Encabezado, r.PieDePagina FROM ParametrosRecibo r WHERE r.IdEstacion = IdEstacion;
END $$

DELIMITER ;
