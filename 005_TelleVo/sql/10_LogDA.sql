-- Stored procedures called by 005_TelleVo/src/LogDA.cs (MQTT packet log and web-operation log).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerLogPaquetes $$
CREATE PROCEDURE IOT_TraerLogPaquetes(IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT p.IdPaquete, p.IdDispositivo, p.Comando, p.Mensaje, p.Topic, p.FechaIngreso
  FROM Paquete p WHERE p.FechaIngreso BETWEEN FechaInicio AND FechaFin ORDER BY p.FechaIngreso, p.IdPaquete;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerOperacionesWeb $$
CREATE PROCEDURE IOT_TraerOperacionesWeb(IN FechaInicio DATETIME, IN FechaFin DATETIME, IN IdEstacion INT)
BEGIN
  SELECT o.IdOperacionWeb, o.FechaPeticion, o.FechaRespuesta, o.Peticion, o.Respuesta, o.IdTipoOperacionWeb,
         o.IdTipoSistema, o.IdEstacion, o.IdVenta
  FROM OperacionWeb o
  WHERE o.IdEstacion = IdEstacion AND o.FechaPeticion BETWEEN FechaInicio AND FechaFin
  ORDER BY o.FechaPeticion, o.IdOperacionWeb;
END $$

DELIMITER ;
