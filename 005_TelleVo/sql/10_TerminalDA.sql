-- Stored procedures called by 005_TelleVo/src/TerminalDA.cs (IOT_TraerTerminal, IOT_ActualizarTerminal: 10_EstacionDA.sql).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerTerminales $$
CREATE PROCEDURE IOT_TraerTerminales(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vTerminal v WHERE v.IdEstacion = IdEstacion ORDER BY v.NumeroTerminalLocal;
END $$

-- Resultado: 1 inserted, -1 when the station already has that terminal number or the IMEI is active elsewhere
DROP PROCEDURE IF EXISTS IOT_InsertarTerminal $$
CREATE PROCEDURE IOT_InsertarTerminal(IN IdEstacion INT, IN NumeroTerminalLocal INT, IN Imei VARCHAR(50),
  IN Tipo VARCHAR(20), IN Imprimir BOOLEAN, IN Activo BOOLEAN, IN LectorBanda BOOLEAN, IN IdUsuario INT,
  OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Terminal t WHERE (t.IdEstacion = IdEstacion AND t.NumeroTerminalLocal = NumeroTerminalLocal)
             OR (t.Imei = Imei AND t.Activo = 1)) THEN
    SET Resultado = -1;
  ELSE
    INSERT INTO Terminal (IdEstacion, NumeroTerminalLocal, Imei, Tipo, Imprimir, Activo, LectorBanda, IdUsuario)
    VALUES (IdEstacion, NumeroTerminalLocal, Imei, Tipo, COALESCE(Imprimir, 1), COALESCE(Activo, 1),
            COALESCE(LectorBanda, 0), IdUsuario);
    SET Resultado = 1;
  END IF;
END $$

DELIMITER ;
