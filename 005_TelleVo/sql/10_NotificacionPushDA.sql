-- Stored procedures called by 005_TelleVo/src/NotificacionPushDA.cs (push notifications waiting to be sent).
DELIMITER $$

-- Marks a notification delivered. Resultado: 1 done, 0 not found
DROP PROCEDURE IF EXISTS IOT_ActualizarDatosEntregaNotificacionPush $$
CREATE PROCEDURE IOT_ActualizarDatosEntregaNotificacionPush(IN IdNotificacion INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM NotificacionPush n WHERE n.IdNotificacion = IdNotificacion;
  UPDATE NotificacionPush n SET n.Entregada = 1, n.FechaEntrega = NOW(), n.Intentos = n.Intentos + 1
  WHERE n.IdNotificacion = IdNotificacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerNotificacionesPushPendientesEntrega $$
CREATE PROCEDURE IOT_TraerNotificacionesPushPendientesEntrega()
BEGIN
  SELECT n.IdNotificacion, n.IdUsuario, n.Token, n.Titulo, n.Mensaje, n.FechaCreacion, n.Intentos
  FROM NotificacionPush n WHERE n.Entregada = 0 ORDER BY n.FechaCreacion, n.IdNotificacion;
END $$

DELIMITER ;
