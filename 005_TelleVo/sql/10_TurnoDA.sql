-- Stored procedures called by 005_TelleVo/src/TurnoDA.cs: attendant login and shifts (MariaDB, sql_mode=MSSQL).
-- A shift's positions are IdPosicion values separated by ',' or ';' (as IOT_TraerIslasTurnoAbierto reads them).
DELIMITER $$

-- Clave arrives as IsleroBL stores it (EncriptionHelper.Encrypt)
DROP PROCEDURE IF EXISTS IOT_AutenticarIslero $$
CREATE PROCEDURE IOT_AutenticarIslero(IN Cedula VARCHAR(30), IN Clave VARCHAR(200), IN IdEstacion INT)
BEGIN
  SELECT i.IdIslero, i.IdEstacion, i.Cedula, i.Nombres, i.Apellidos, i.EsAdmin, i.Activo
  FROM Islero i
  WHERE i.Cedula = Cedula AND i.Clave = Clave AND i.IdEstacion = IdEstacion AND i.Activo = 1;
END $$

-- New shift of an attendant of the station; the same attendant and opening time again gives the same shift
DROP PROCEDURE IF EXISTS IOT_InsertarTurno $$
CREATE PROCEDURE IOT_InsertarTurno(IN IdIslero INT, IN FechaInicial DATETIME, IN FechaFinal DATETIME, IN Abierto BOOLEAN,
  IN idEstacion INT, IN strPosiciones VARCHAR(1000), IN NumeroTerminalLocal INT)
BEGIN
  DECLARE vId INT;
  DECLARE vLista VARCHAR(1000) DEFAULT REPLACE(REPLACE(COALESCE(strPosiciones, ''), ';', ','), ' ', '');
  IF NOT EXISTS (SELECT 1 FROM Islero i WHERE i.IdIslero = IdIslero AND i.IdEstacion = idEstacion) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarTurno: el islero no es de la estacion';
  END IF;
  SELECT MAX(t.IdTurno) INTO vId FROM Turno t
  WHERE t.IdIslero = IdIslero AND t.IdEstacion = idEstacion AND t.FechaApertura = FechaInicial;
  IF vId IS NULL THEN
    INSERT INTO Turno (IdIslero, IdEstacion, FechaApertura, FechaCierre, Abierto, NumeroTerminalLocal, Posiciones)
    VALUES (IdIslero, idEstacion, FechaInicial, FechaFinal, COALESCE(Abierto, FechaFinal IS NULL), NumeroTerminalLocal, vLista);
    SET vId = LAST_INSERT_ID();
  ELSE
    UPDATE Turno t SET t.FechaCierre = FechaFinal, t.Abierto = COALESCE(Abierto, FechaFinal IS NULL), t.Posiciones = vLista
    WHERE t.IdTurno = vId;
    DELETE FROM TurnoPosicion WHERE TurnoPosicion.IdTurno = vId;
  END IF;
  INSERT INTO TurnoPosicion (IdTurno, IdPosicion)
  SELECT vId, vp.IdPosicion FROM vPosicion vp
  WHERE vp.IdEstacion = idEstacion AND FIND_IN_SET(vp.IdPosicion, vLista) > 0;
  SELECT vId AS IdTurno;
END $$

-- Shift of one island (MQTT "abrir turno")
DROP PROCEDURE IF EXISTS IOT_AbrirTurno $$
CREATE PROCEDURE IOT_AbrirTurno(IN IdIslero INT, IN IdIsla INT, OUT IdTurno INT)
BEGIN
  INSERT INTO Turno (IdIslero, IdEstacion, IdIsla, FechaApertura, Abierto, Posiciones)
  SELECT i.IdIslero, i.IdEstacion, IdIsla, NOW(), 1,
         (SELECT GROUP_CONCAT(vp.IdPosicion) FROM vPosicion vp WHERE vp.IdIsla = IdIsla)
  FROM Islero i WHERE i.IdIslero = IdIslero;
  SET IdTurno = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), -1);
  INSERT INTO TurnoPosicion (IdTurno, IdPosicion) SELECT IdTurno, vp.IdPosicion FROM vPosicion vp WHERE vp.IdIsla = IdIsla AND IdTurno > 0;
END $$

DROP PROCEDURE IF EXISTS IOT_CerrarTurno $$
CREATE PROCEDURE IOT_CerrarTurno(IN IdTurno INT)
BEGIN
  UPDATE Turno t SET t.Abierto = 0, t.FechaCierre = NOW() WHERE t.IdTurno = IdTurno AND t.Abierto = 1;
END $$

-- Per grade of the shift: first and last volume totalizer read by its sales
DROP PROCEDURE IF EXISTS IOT_TraerTotalesTurno $$
CREATE PROCEDURE IOT_TraerTotalesTurno(IN IdTurno INT)
BEGIN
  SELECT MIN(v.NumeroPosicionLocal) AS Posicion, MIN(v.NumeroGradoLocal) AS Grado, MIN(g.NombreProducto) AS Producto,
         MIN(v.VolumenInicial) AS TotalesIniVolumen, MAX(v.VolumenFinal) AS TotalesFinVolumen,
         MAX(v.VolumenFinal) - MIN(v.VolumenInicial) AS DiferenciaTotalesVolumen
  FROM Venta v LEFT JOIN vGrado g ON g.IdGrado = v.IdGrado
  WHERE v.IdTurno = IdTurno
  GROUP BY v.IdGrado ORDER BY Posicion, Grado;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTurno $$
CREATE PROCEDURE IOT_TraerTurno(IN IdTurno INT)
BEGIN
  SELECT t.IdTurno, t.IdIslero, t.IdEstacion, t.IdIsla, t.FechaApertura, t.FechaCierre, t.Abierto, t.IdTurnoLocal,
         t.NumeroTerminalLocal, t.Posiciones, i.Cedula, i.Nombres, i.Apellidos
  FROM Turno t JOIN Islero i ON i.IdIslero = t.IdIslero WHERE t.IdTurno = IdTurno;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTurnoByFechaAperturaIdIslero $$
CREATE PROCEDURE IOT_TraerTurnoByFechaAperturaIdIslero(IN IdIslero INT, IN FechaInicial DATETIME, IN IdEstacion INT)
BEGIN
  SELECT t.IdTurno, t.IdIslero, t.IdEstacion, t.IdIsla, t.FechaApertura, t.FechaCierre, t.Abierto, t.IdTurnoLocal,
         t.NumeroTerminalLocal, t.Posiciones
  FROM Turno t WHERE t.IdIslero = IdIslero AND t.FechaApertura = FechaInicial AND t.IdEstacion = IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTurnosAbiertos $$
CREATE PROCEDURE IOT_TraerTurnosAbiertos(IN IdIslero INT)
BEGIN
  SELECT t.IdTurno, t.IdIslero, t.IdEstacion, t.IdIsla, t.FechaApertura, t.Abierto, t.NumeroTerminalLocal, t.Posiciones
  FROM Turno t WHERE t.IdIslero = IdIslero AND t.Abierto = 1 ORDER BY t.FechaApertura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPosicionesTurno $$
CREATE PROCEDURE IOT_TraerPosicionesTurno(IN IdTurno INT)
BEGIN
  SELECT tp.IdTurno, vp.IdPosicion, vp.NumeroPosicionLocal, vp.IdDispensador, vp.NumeroDispensadorLocal, vp.IdIsla,
         vp.NumeroIslaLocal
  FROM TurnoPosicion tp JOIN vPosicion vp ON vp.IdPosicion = tp.IdPosicion
  WHERE tp.IdTurno = IdTurno ORDER BY vp.NumeroPosicionLocal;
END $$

-- TurnoDA passes the shift id under the name @IdIslero
DROP PROCEDURE IF EXISTS IOT_TraerDispensadoresTurno $$
CREATE PROCEDURE IOT_TraerDispensadoresTurno(IN IdIslero INT)
BEGIN
  SELECT DISTINCT d.IdDispensador, d.NumeroDispensadorLocal, d.IdIsla, d.Marca, d.Modelo, d.IpLocal
  FROM TurnoPosicion tp JOIN Posicion p ON p.IdPosicion = tp.IdPosicion JOIN Dispensador d ON d.IdDispensador = p.IdDispensador
  WHERE tp.IdTurno = IdIslero ORDER BY d.NumeroDispensadorLocal;
END $$

DELIMITER ;
