-- Stored procedures called by 005_TelleVo/src/DispensadorDA.cs (IOT_TraerDispensadores: 10_EstacionDA.sql).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerPosicionesDispensador $$
CREATE PROCEDURE IOT_TraerPosicionesDispensador(IN IdDispensador VARCHAR(50))
BEGIN
  SELECT v.* FROM vPosicion v WHERE v.IdDispensador = IdDispensador AND v.Activo = 1 ORDER BY v.NumeroPosicionLocal;
END $$

-- cambiarEstadoDispensador sends only IdDispensador and Activo; ActualizarDispensador every column and reads
-- Resultado (1 updated, 0 not found). Parameters left NULL keep their value.
DROP PROCEDURE IF EXISTS IOT_ActualizarDispensador $$
CREATE PROCEDURE IOT_ActualizarDispensador(IN IdDispensador VARCHAR(50), IN IdIsla INT, IN NumeroDispensadorLocal INT,
  IN Marca VARCHAR(100), IN Modelo VARCHAR(100), IN PPUx10 BOOLEAN, IN Activo BOOLEAN, IN ProximoServicio DECIMAL(18,3),
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Dispensador d WHERE d.IdDispensador = IdDispensador;
  UPDATE Dispensador d SET d.IdIsla = COALESCE(IdIsla, d.IdIsla),
    d.NumeroDispensadorLocal = COALESCE(NumeroDispensadorLocal, d.NumeroDispensadorLocal),
    d.Marca = COALESCE(Marca, d.Marca), d.Modelo = COALESCE(Modelo, d.Modelo), d.PPUx10 = COALESCE(PPUx10, d.PPUx10),
    d.Activo = COALESCE(Activo, d.Activo), d.ProximoServicio = COALESCE(ProximoServicio, d.ProximoServicio),
    d.FechaActualizacion = NOW()
  WHERE d.IdDispensador = IdDispensador;
END $$

-- DispensadorDA.insertarPosicion sends 4 parameters; PosicionDA.InsertarPosicion all, reading Resultado (new id)
DROP PROCEDURE IF EXISTS IOT_InsertarPosicion $$
CREATE PROCEDURE IOT_InsertarPosicion(IN NumeroPosicionLocal INT, IN NumeroGrados INT, IN IdDispensador VARCHAR(50),
  IN NoImpresora INT, IN NoIbutton INT, IN NoTag INT, IN NoBanda INT, IN Multiplo15 INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados, NoImpresora, NoIbutton, NoTag, NoBanda,
                        Multiplo15, Activo)
  VALUES (IdDispensador, NumeroPosicionLocal, COALESCE(NumeroGrados, 0), COALESCE(NoImpresora, 0),
          COALESCE(NoIbutton, 0), COALESCE(NoTag, 0), COALESCE(NoBanda, 0), COALESCE(Multiplo15, 0), COALESCE(Activo, 1));
  SET Resultado = LAST_INSERT_ID();
END $$

-- Replaces a dispenser's MAC. Resultado: 1 done, 0 old MAC not found, -1 new MAC already in use
DROP PROCEDURE IF EXISTS IOT_ActualizarMacDispensador $$
CREATE PROCEDURE IOT_ActualizarMacDispensador(IN AntiguaMac VARCHAR(50), IN NuevaMac VARCHAR(50), OUT Resultado INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Dispensador d WHERE d.IdDispensador = AntiguaMac) THEN
    SET Resultado = 0;
  ELSEIF EXISTS (SELECT 1 FROM Dispensador d WHERE d.IdDispensador = NuevaMac) THEN
    SET Resultado = -1;
  ELSE
    UPDATE Dispensador d SET d.IdDispensador = NuevaMac, d.FechaActualizacion = NOW() WHERE d.IdDispensador = AntiguaMac;
    UPDATE Posicion p SET p.IdDispensador = NuevaMac WHERE p.IdDispensador = AntiguaMac;
    SET Resultado = 1;
  END IF;
END $$

-- Resultado: 1 inserted, 0 when the MAC already exists
DROP PROCEDURE IF EXISTS IOT_InsertarDispensador $$
CREATE PROCEDURE IOT_InsertarDispensador(IN IdDispensador VARCHAR(50), IN IdIsla INT, IN NumeroDispensadorLocal INT,
  IN Marca VARCHAR(100), IN Modelo VARCHAR(100), IN PPUx10 BOOLEAN, IN Activo BOOLEAN, IN ProximoServicio DECIMAL(18,3),
  OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Dispensador d WHERE d.IdDispensador = IdDispensador) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO Dispensador (IdDispensador, IdIsla, NumeroDispensadorLocal, Marca, Modelo, PPUx10, Activo, ProximoServicio)
    VALUES (IdDispensador, IdIsla, NumeroDispensadorLocal, Marca, Modelo, COALESCE(PPUx10, 0), COALESCE(Activo, 1),
            COALESCE(ProximoServicio, 0));
    SET Resultado = 1;
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDispensador $$
CREATE PROCEDURE IOT_TraerDispensador(IN IdDispensador VARCHAR(50))
BEGIN
  SELECT d.IdDispensador, i.IdEstacion, d.IdIsla, i.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo,
         d.PPUx10, d.Activo, d.ProximoServicio, d.DigitosDinero, d.IpLocal
  FROM Dispensador d JOIN Isla i ON i.IdIsla = d.IdIsla WHERE d.IdDispensador = IdDispensador;
END $$

DELIMITER ;
