-- Stored procedures called by 005_TelleVo/src/HoraFelizDA.cs (happy-hour prices of a PrecioProducto).
DELIMITER $$

-- Resultado: the new IdHoraFeliz; -1 when the hours are not a valid range or overlap another happy hour
-- of the same price on a shared day
DROP PROCEDURE IF EXISTS IOT_InsertarHoraFeliz $$
CREATE PROCEDURE IOT_InsertarHoraFeliz(IN IdPrecioProducto INT, IN Domingo BOOLEAN, IN Lunes BOOLEAN, IN Martes BOOLEAN,
  IN Miercoles BOOLEAN, IN Jueves BOOLEAN, IN Viernes BOOLEAN, IN Sabado BOOLEAN, IN HoraInicial VARCHAR(8),
  IN HoraFinal VARCHAR(8), IN Precio DECIMAL(18,3), OUT Resultado INT)
BEGIN
  IF TIME(HoraInicial) IS NULL OR TIME(HoraFinal) IS NULL OR TIME(HoraInicial) >= TIME(HoraFinal)
     OR NOT EXISTS (SELECT 1 FROM PrecioProducto p WHERE p.IdPrecioProducto = IdPrecioProducto)
     OR EXISTS (SELECT 1 FROM HoraFeliz h WHERE h.IdPrecioProducto = IdPrecioProducto
                AND TIME(h.HoraInicial) < TIME(HoraFinal) AND TIME(HoraInicial) < TIME(h.HoraFinal)
                AND ((h.Domingo AND Domingo) OR (h.Lunes AND Lunes) OR (h.Martes AND Martes) OR (h.Miercoles AND Miercoles)
                  OR (h.Jueves AND Jueves) OR (h.Viernes AND Viernes) OR (h.Sabado AND Sabado))) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO HoraFeliz (IdPrecioProducto, Domingo, Lunes, Martes, Miercoles, Jueves, Viernes, Sabado, HoraInicial,
                           HoraFinal, Precio)
    VALUES (IdPrecioProducto, COALESCE(Domingo, 0), COALESCE(Lunes, 0), COALESCE(Martes, 0), COALESCE(Miercoles, 0),
            COALESCE(Jueves, 0), COALESCE(Viernes, 0), COALESCE(Sabado, 0), HoraInicial, HoraFinal, Precio);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Resultado: 1 deleted, 0 not found
DROP PROCEDURE IF EXISTS IOT_EliminarHoraFeliz $$
CREATE PROCEDURE IOT_EliminarHoraFeliz(IN IdHoraFeliz INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM HoraFeliz h WHERE h.IdHoraFeliz = IdHoraFeliz;
  DELETE FROM HoraFeliz WHERE HoraFeliz.IdHoraFeliz = IdHoraFeliz;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerHoraFelizPorIdPrecioProducto $$
CREATE PROCEDURE IOT_TraerHoraFelizPorIdPrecioProducto(IN IdPrecioProducto INT)
BEGIN
  SELECT h.IdHoraFeliz, h.IdPrecioProducto, h.Domingo, h.Lunes, h.Martes, h.Miercoles, h.Jueves, h.Viernes, h.Sabado,
         h.HoraInicial, h.HoraFinal, h.Precio
  FROM HoraFeliz h WHERE h.IdPrecioProducto = IdPrecioProducto ORDER BY h.HoraInicial;
END $$

DELIMITER ;
