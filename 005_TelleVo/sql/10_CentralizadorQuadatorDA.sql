-- Stored procedures called by 005_TelleVo/src/CentralizadorQuadatorDA.cs: the stations Satelite (Quadator) knows by a
-- code of theirs, and the authorisations Quadator reports as missing on its side.
DELIMITER $$

-- Stations with system SATE in one of their three slots and the code Satelite knows them by
DROP PROCEDURE IF EXISTS IOT_TraerCodigosEDSQuadator $$
CREATE PROCEDURE IOT_TraerCodigosEDSQuadator()
BEGIN
  SELECT e.IdEstacion, e.NombreEstacion,
         CASE 'SATE' WHEN e.IdTipoSistema1 THEN e.CodigoEDSSistema1 WHEN e.IdTipoSistema2 THEN e.CodigoEDSSistema2
           ELSE e.CodigoEDSSistema3 END AS CodigoEDSQuadator
  FROM Estacion e
  WHERE e.Activo = 1 AND 'SATE' IN (e.IdTipoSistema1, e.IdTipoSistema2, e.IdTipoSistema3)
  ORDER BY e.IdEstacion;
END $$

-- The Satelite authorisation of that number is missing at Quadator: it is marked unsynchronised again, so that the
-- synchronisation (IOT_TraerAutorizacionesQuadatorNoSincronizadas) sends it once more. Resultado: rows marked.
DROP PROCEDURE IF EXISTS IOT_ActualizarAutorizacionesFaltantesQuadator $$
CREATE PROCEDURE IOT_ActualizarAutorizacionesFaltantesQuadator(IN NumeroAutorizacionOnLine VARCHAR(50), OUT Resultado INT)
BEGIN
  UPDATE AutorizacionOnLine a SET a.Sincronizado = 0
  WHERE a.NumeroAutorizacionOnLine = NumeroAutorizacionOnLine AND a.IdTipoSistema = 'SATE';
  SET Resultado = ROW_COUNT();
END $$

DELIMITER ;
