-- Stored procedures called by 005_TelleVo/src/GradoDA.cs (IOT_TraerGrados: 10_EstacionDA.sql).
DELIMITER $$

-- Resultado: 1 when the grade exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarGrado $$
CREATE PROCEDURE IOT_ActualizarGrado(IN IdGrado INT, IN NumeroGradoLocal INT, IN IdTanque INT, IN IdNivelPrecio INT,
  IN IdPosicion INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Grado g WHERE g.IdGrado = IdGrado;
  UPDATE Grado g SET g.NumeroGradoLocal = NumeroGradoLocal, g.IdTanque = IdTanque, g.IdNivelPrecio = IdNivelPrecio,
    g.IdPosicion = IdPosicion, g.Activo = Activo, g.FechaActualizacion = NOW()
  WHERE g.IdGrado = IdGrado;
END $$

-- PosicionDA.insertarGrado (ExecuteNonQuery) and GradoDA.InsertarGrado (ExecuteScalar: the new id)
DROP PROCEDURE IF EXISTS IOT_InsertarGrado $$
CREATE PROCEDURE IOT_InsertarGrado(IN NumeroGradoLocal INT, IN IdTanque INT, IN IdNivelPrecio INT, IN IdPosicion INT,
  IN Activo BOOLEAN)
BEGIN
  INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio, Activo)
  VALUES (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio, COALESCE(Activo, 1));
  SELECT LAST_INSERT_ID() AS IdGrado;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerGrado $$
CREATE PROCEDURE IOT_TraerGrado(IN IdGrado INT)
BEGIN
  SELECT v.* FROM vGrado v WHERE v.IdGrado = IdGrado;
END $$

DELIMITER ;
