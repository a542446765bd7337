-- VentaDA procedure that DispensadorBL.enviarPreset (a preset sent over MQTT, through VentaBL.insertarProgramacion)
-- needs and 10_VentaDA.sql does not have yet; a later definition there replaces it.
DELIMITER $$

-- The preset of a position's grade, with the station and local numbers taken from the dispenser; IdProgramacion is
-- the new id, sent to the dispenser in the preset packet
DROP PROCEDURE IF EXISTS IOT_InsertarProgramacion $$
CREATE PROCEDURE IOT_InsertarProgramacion(IN ValorProgramado DOUBLE, IN Placa VARCHAR(20), IN Kilometraje INT,
  IN IdPosicion INT, IN IdDispensador VARCHAR(50), IN IdTipoTransaccion VARCHAR(10), IN IdGrado INT,
  IN IdentificadorWeb VARCHAR(100), IN IdTipoProgramacion VARCHAR(10), IN Precio DECIMAL(18,3), OUT IdProgramacion INT)
BEGIN
  INSERT INTO ProgramacionVenta (FechaProgramacion, IdEstacion, IdTipoProgramacion, ValorProgramado, Placa, Kilometraje,
    IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdTipoTransaccion, IdentificadorWeb, Precio)
  SELECT NOW(), g.IdEstacion, IdTipoProgramacion, ValorProgramado, Placa, Kilometraje, IdDispensador, IdPosicion,
    g.NumeroPosicionLocal, IdGrado, g.NumeroGradoLocal, IdTipoTransaccion, IdentificadorWeb, Precio
  FROM vGrado g WHERE g.IdGrado = IdGrado AND g.IdPosicion = IdPosicion AND g.IdDispensador = IdDispensador;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarProgramacion: grado no existe';
  END IF;
  SET IdProgramacion = LAST_INSERT_ID();
END $$

DELIMITER ;
