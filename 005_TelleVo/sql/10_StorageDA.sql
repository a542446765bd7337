-- Stored procedures called by 005_TelleVo/src/StorageDA.cs: sales, tank readings and tank movements of an owner's
-- stations not yet sent to storage (the DA marks them with inline UPDATE ... SincronizadoStorage = 1).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasPendientesSincronizarStorage $$
CREATE PROCEDURE IOT_TraerVentasPendientesSincronizarStorage(IN IdPropietarioEDS INT)
BEGIN
  SELECT v.*, e.NombreEstacion FROM vVenta v JOIN Venta s ON s.IdVenta = v.IdVenta JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE e.IdPropietarioEDS = IdPropietarioEDS AND s.SincronizadoStorage = 0 AND v.FechaFinal IS NOT NULL ORDER BY v.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerAlturasTanquePendientesSincronizarStorage $$
CREATE PROCEDURE IOT_TraerAlturasTanquePendientesSincronizarStorage(IN IdPropietarioEDS INT)
BEGIN
  SELECT a.IdAlturaTanque, a.IdTanque, t.IdEstacion, t.NumeroTanqueLocal, a.FechaMedicion, a.Altura, a.AlturaAgua, a.Volumen,
         a.VolumenAgua, a.VolumenTanque
  FROM AlturasTanque a JOIN Tanque t ON t.IdTanque = a.IdTanque JOIN Estacion e ON e.IdEstacion = t.IdEstacion
  WHERE e.IdPropietarioEDS = IdPropietarioEDS AND a.SincronizadoStorage = 0 ORDER BY a.IdTanque, a.FechaMedicion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerMovimientosTanquePendientesSincronizarStorage $$
CREATE PROCEDURE IOT_TraerMovimientosTanquePendientesSincronizarStorage(IN IdPropietarioEDS INT)
BEGIN
  SELECT m.IdMovimientoTanque, m.IdTanque, m.IdEstacion, t.NumeroTanqueLocal, m.IdTipoMovimientoTanque, tm.Nombre AS TipoMovimiento,
         m.Volumen * COALESCE(tm.Signo, 1) AS Volumen, m.Comentario, m.FechaMovimiento
  FROM MovimientoTanque m JOIN Tanque t ON t.IdTanque = m.IdTanque JOIN Estacion e ON e.IdEstacion = m.IdEstacion
  LEFT JOIN TipoMovimientoTanque tm ON tm.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque
  WHERE e.IdPropietarioEDS = IdPropietarioEDS AND m.SincronizadoStorage = 0 ORDER BY m.IdMovimientoTanque;
END $$

DELIMITER ;
