-- Stored procedure called by 005_TelleVo/src/AutorizacionOnlineDA.cs: the rejected online authorisations of a station
-- (AutorizacionOnLine: 02_tablas_ventas.sql, credit columns added by 10_CreditoDA.sql; IdEstadoAutorizacion 'RECHA').
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerAutorizacionesOnLineRechazadas $$
CREATE PROCEDURE IOT_TraerAutorizacionesOnLineRechazadas(IN IdEstacion INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT a.IdAutorizacionOnLine, a.FechaSolicitud, a.IdentificadorWeb, a.IdEstacion, a.IdDispensador,
         COALESCE(a.NumeroPosicionLocal, 0) AS NumeroPosionLocal, COALESCE(a.IdProducto, 0) AS IdProducto,
         pr.Nombre AS NombreProducto, a.IdEstadoAutorizacion, COALESCE(a.Kilometraje, 0) AS Kilometraje,
         COALESCE(a.IdIslero, 0) AS IdIslero, i.Nombres AS NombreIslero, i.Apellidos AS ApellidoIslero,
         COALESCE(a.FechaInicioTurno, a.FechaSolicitud) AS FechaInicioTurno, a.FechaAutorizacion, a.Saldo, a.Dinero,
         a.Volumen, a.Precio, a.IdVenta, a.IdCuentaCliente, a.VentaZero, a.EsDinero, a.Nombre, a.NIT, a.Placa,
         a.IdFormaPago, f.FormaPago, a.IdTipoSistema, ts.TipoSistema, a.Mensaje
  FROM AutorizacionOnLine a
  LEFT JOIN Producto pr ON pr.IdProducto = a.IdProducto
  LEFT JOIN Islero i ON i.IdIslero = a.IdIslero
  LEFT JOIN FormaPago f ON f.IdFormaPago = a.IdFormaPago
  LEFT JOIN TipoSistema ts ON ts.IdTipoSistema = a.IdTipoSistema
  WHERE a.IdEstacion = IdEstacion AND a.IdEstadoAutorizacion = 'RECHA'
    AND a.FechaSolicitud BETWEEN FechaInicial AND FechaFinal
  ORDER BY a.FechaSolicitud;
END $$

DELIMITER ;
