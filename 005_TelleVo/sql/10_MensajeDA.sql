-- Stored procedures called by 005_TelleVo/src/MensajeDA.cs (packets the stations publish over MQTT) and
-- IOT_InsertarError, the error log every DA writes to when a command fails.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_InsertarError $$
CREATE PROCEDURE IOT_InsertarError(IN error TEXT)
BEGIN
  INSERT INTO Error (Error) VALUES (error);
END $$

-- Topic holds the station id taken from the topic (Mensaje.idEstacion)
DROP PROCEDURE IF EXISTS IOT_InsertarPaquete $$
CREATE PROCEDURE IOT_InsertarPaquete(IN IdDispositivo VARCHAR(50), IN Comando VARCHAR(50), IN mensaje TEXT,
  IN Topic VARCHAR(200))
BEGIN
  INSERT INTO Paquete (IdDispositivo, Comando, Mensaje, Topic) VALUES (IdDispositivo, Comando, mensaje, Topic);
END $$

-- AT+R0: state of a position of the dispenser (MAC) that sent it; the state is registered if new
DROP PROCEDURE IF EXISTS IOT_ActualizarEstadoPosicion $$
CREATE PROCEDURE IOT_ActualizarEstadoPosicion(IN IdDispensador VARCHAR(50), IN NumeroPosicionLocal INT,
  IN IdEstadoPosicion VARCHAR(10))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Posicion p WHERE p.IdDispensador = IdDispensador
                 AND p.NumeroPosicionLocal = NumeroPosicionLocal) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Posicion no existe';
  END IF;
  INSERT IGNORE INTO EstadoPosicion (IdEstadoPosicion, EstadoPosicion) VALUES (IdEstadoPosicion, IdEstadoPosicion);
  UPDATE Posicion p SET p.IdEstadoPosicion = IdEstadoPosicion, p.FechaCambioEstado = NOW()
  WHERE p.IdDispensador = IdDispensador AND p.NumeroPosicionLocal = NumeroPosicionLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimosMensajes $$
CREATE PROCEDURE IOT_TraerUltimosMensajes()
BEGIN
  SELECT p.IdPaquete, p.IdDispositivo, p.Comando, p.Mensaje, p.Topic, p.FechaIngreso
  FROM Paquete p ORDER BY p.IdPaquete DESC LIMIT 100;
END $$

DELIMITER ;
