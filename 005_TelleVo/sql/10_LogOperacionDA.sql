-- Stored procedure called by 005_TelleVo/src/LogOperacionDA.cs (requests/answers exchanged with outside services).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_InsertarOperacionWeb $$
CREATE PROCEDURE IOT_InsertarOperacionWeb(IN FechaPeticion DATETIME, IN FechaRespuesta DATETIME, IN Peticion MEDIUMTEXT,
  IN Respuesta MEDIUMTEXT, IN IdTipoOperacionWeb VARCHAR(10), IN IdTipoSistema VARCHAR(10), IN IdEstacion INT,
  IN IdVenta INT)
BEGIN
  INSERT INTO OperacionWeb (FechaPeticion, FechaRespuesta, Peticion, Respuesta, IdTipoOperacionWeb, IdTipoSistema,
                            IdEstacion, IdVenta)
  VALUES (FechaPeticion, FechaRespuesta, Peticion, Respuesta, IdTipoOperacionWeb, IdTipoSistema, IdEstacion, IdVenta);
END $$

DELIMITER ;
