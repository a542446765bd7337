-- Stored procedures called by 005_TelleVo/src/FidelidadPuntosColombiaDA.cs: the stations with the Puntos Colombia module
-- (PNCOL, 02_tablas_fidelidad.sql), the data of a day's report and the history of the reports sent.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerEstacionesHabilitadasModuloPuntosColombia $$
CREATE PROCEDURE IOT_TraerEstacionesHabilitadasModuloPuntosColombia()
BEGIN
  SELECT e.IdEstacion, e.NombreEstacion, e.Nit, m.ParametrosConfig, m.FechaVencimientoLicencia
  FROM EstacionModuloSKY m JOIN Estacion e ON e.IdEstacion = m.IdEstacion
  WHERE m.IdModuloSKY = 'PNCOL' AND m.Activo = 1 AND e.Activo = 1
    AND (m.FechaVencimientoLicencia IS NULL OR m.FechaVencimientoLicencia >= NOW())
  ORDER BY e.IdEstacion;
END $$

-- The station's Puntos Colombia sales of the day: redemptions (TipoReporte REDENCION) or accumulations (any other type)
DROP PROCEDURE IF EXISTS IOT_TraerDatosReportePuntosColombia $$
CREATE PROCEDURE IOT_TraerDatosReportePuntosColombia(IN IdEstacion INT, IN TipoReporte VARCHAR(20), IN FechaReporte DATETIME)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal AS Recibo, v.FechaFinal, p.IdTipoIdentificacionFidelidad, p.IdentificacionFidelidad,
         v.NombreProducto, v.Volumen, v.Precio, v.Dinero, p.PointsEarned, p.BonusPointsEarned, p.AprobacionFidelidad,
         p.ErrorFidelidad, p.SincronizadoFidelidad,
         (SELECT COALESCE(SUM(pv.PuntosRedimidos), 0) FROM PagoVenta pv
          WHERE pv.IdEstacion = v.IdEstacion AND pv.IdVentaLocal = v.IdVentaLocal AND pv.Redencion = 1) AS PuntosRedimidos,
         (SELECT COALESCE(SUM(pv.Valor), 0) FROM PagoVenta pv
          WHERE pv.IdEstacion = v.IdEstacion AND pv.IdVentaLocal = v.IdVentaLocal AND pv.Redencion = 1) AS ValorRedimido
  FROM ProgramacionVenta p JOIN vVenta v ON v.IdEstacion = p.IdEstacion AND v.NumeroTerminalLocal = p.NumeroTerminalLocal
    AND v.IdProgramacionTerminal = p.IdProgramacionTerminal
  WHERE p.IdEstacion = IdEstacion AND p.IdTipoSistemaFidelidad = 'PNCOL' AND DATE(v.FechaFinal) = DATE(FechaReporte)
    AND (CASE WHEN TipoReporte = 'REDENCION' THEN p.Redime ELSE p.Acumula END) = 1
  ORDER BY v.FechaFinal, v.IdVentaLocal;
END $$

-- Resultado: id of the stored report, 0 if that station, type, day and sequence was already stored
DROP PROCEDURE IF EXISTS IOT_InsertarHistoricoReportesPuntosColombia $$
CREATE PROCEDURE IOT_InsertarHistoricoReportesPuntosColombia(IN Ano INT, IN Mes INT, IN Dia INT, IN IdEstacion INT,
  IN TipoReporte VARCHAR(20), IN Secuencia INT, IN Reporte MEDIUMTEXT, OUT Resultado INT)
BEGIN
  INSERT IGNORE INTO HistoricoReportesPuntosColombia (IdEstacion, TipoReporte, Ano, Mes, Dia, Secuencia, Reporte)
  VALUES (IdEstacion, TipoReporte, Ano, Mes, Dia, Secuencia, Reporte);
  SET Resultado = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
END $$

DELIMITER ;
