-- Stored procedures called by 005_TelleVo/src/CortesProgramadosDA.cs: the station's programmed cuts (hour and day)
-- and the cuts the POS reports (Corte; IdCorteLocal = the POS's cut number, EstacionDA reads its maximum as NumCorte).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_InsertarCorteProgramado $$
CREATE PROCEDURE IOT_InsertarCorteProgramado(IN IdEstacion INT, IN Hora TIME, IN Dia INT, OUT IdCorteProgramado INT)
BEGIN
  INSERT INTO CorteProgramado (IdEstacion, Hora, Dia) VALUES (IdEstacion, TIME_FORMAT(Hora, '%H:%i'), Dia);
  SET IdCorteProgramado = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarCorteProgramado $$
CREATE PROCEDURE IOT_ActualizarCorteProgramado(IN IdCorteProgramado INT, IN IdEstacion INT, IN Hora VARCHAR(8), IN Dia INT,
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM CorteProgramado c WHERE c.IdCorteProgramado = IdCorteProgramado;
  UPDATE CorteProgramado c SET c.IdEstacion = IdEstacion, c.Hora = TIME_FORMAT(Hora, '%H:%i'), c.Dia = Dia
  WHERE c.IdCorteProgramado = IdCorteProgramado;
END $$

-- IOT_TraerCortesProgramadosEstacion (also called by EstacionDA) is in 10_EstacionDA.sql

DROP PROCEDURE IF EXISTS IOT_TraerCorteProgramado $$
CREATE PROCEDURE IOT_TraerCorteProgramado(IN IdCorteProgramado INT)
BEGIN
  SELECT c.IdCorteProgramado, c.IdEstacion, c.Hora, c.Dia, c.Activo
  FROM CorteProgramado c WHERE c.IdCorteProgramado = IdCorteProgramado;
END $$

-- A cut done by the station: matched to its programmed cut by hour; reported again (same number) it is updated
DROP PROCEDURE IF EXISTS IOT_ReportarCorte $$
CREATE PROCEDURE IOT_ReportarCorte(IN IdEstacion INT, IN FechaCorte DATETIME, IN IdCorte INT)
BEGIN
  DECLARE vProgramado INT;
  IF NOT EXISTS (SELECT 1 FROM Estacion e WHERE e.IdEstacion = IdEstacion) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_ReportarCorte: la estacion no existe';
  END IF;
  SELECT MIN(c.IdCorteProgramado) INTO vProgramado FROM CorteProgramado c
  WHERE c.IdEstacion = IdEstacion AND c.Activo = 1 AND LEFT(c.Hora, 5) = DATE_FORMAT(FechaCorte, '%H:%i');
  UPDATE Corte k SET k.FechaCorte = FechaCorte, k.IdCorteProgramado = vProgramado, k.FechaReporte = NOW()
  WHERE k.IdEstacion = IdEstacion AND k.IdCorteLocal = IdCorte;
  IF NOT EXISTS (SELECT 1 FROM Corte k WHERE k.IdEstacion = IdEstacion AND k.IdCorteLocal = IdCorte) THEN
    INSERT INTO Corte (IdEstacion, IdCorteLocal, IdCorteProgramado, FechaCorte, Realizado, FechaRealizado, FechaReporte)
    VALUES (IdEstacion, IdCorte, vProgramado, FechaCorte, 1, FechaCorte, NOW());
  END IF;
END $$

DELIMITER ;
