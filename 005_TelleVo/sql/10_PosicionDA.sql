-- Stored procedures called by 005_TelleVo/src/PosicionDA.cs (IOT_InsertarPosicion: 10_DispensadorDA.sql,
-- IOT_InsertarGrado: 10_GradoDA.sql, IOT_TraerPosiciones: 10_EstacionDA.sql).
DELIMITER $$

-- cambiarEstadoPosicion sends only IdPosicion and Activo; ActualizarPosicion every column and reads
-- Resultado (1 updated, 0 not found). Parameters left NULL keep their value.
DROP PROCEDURE IF EXISTS IOT_ActualizarPosicion $$
CREATE PROCEDURE IOT_ActualizarPosicion(IN IdPosicion INT, IN NumeroPosicionLocal INT, IN NumeroGrados INT,
  IN IdDispensador VARCHAR(50), IN NoImpresora INT, IN NoIbutton INT, IN NoTag INT, IN NoBanda INT, IN Activo BOOLEAN,
  OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Posicion p WHERE p.IdPosicion = IdPosicion;
  UPDATE Posicion p SET p.NumeroPosicionLocal = COALESCE(NumeroPosicionLocal, p.NumeroPosicionLocal),
    p.NumeroGrados = COALESCE(NumeroGrados, p.NumeroGrados), p.IdDispensador = COALESCE(IdDispensador, p.IdDispensador),
    p.NoImpresora = COALESCE(NoImpresora, p.NoImpresora), p.NoIbutton = COALESCE(NoIbutton, p.NoIbutton),
    p.NoTag = COALESCE(NoTag, p.NoTag), p.NoBanda = COALESCE(NoBanda, p.NoBanda), p.Activo = COALESCE(Activo, p.Activo)
  WHERE p.IdPosicion = IdPosicion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDispensadorPosicion $$
CREATE PROCEDURE IOT_TraerDispensadorPosicion(IN IdPosicion INT)
BEGIN
  SELECT d.IdDispensador, v.IdEstacion, d.IdIsla, v.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo,
         d.PPUx10, d.Activo, d.ProximoServicio, d.DigitosDinero, v.IdPosicion, v.NumeroPosicionLocal
  FROM vPosicion v JOIN Dispensador d ON d.IdDispensador = v.IdDispensador WHERE v.IdPosicion = IdPosicion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstadoPosiciones $$
CREATE PROCEDURE IOT_TraerEstadoPosiciones(IN IdEstacion INT)
BEGIN
  SELECT v.IdPosicion, v.NumeroPosicionLocal, v.IdDispensador, v.NumeroDispensadorLocal, v.IdEstadoPosicion,
         v.EstadoPosicion, v.FechaCambioEstado
  FROM vPosicion v WHERE v.IdEstacion = IdEstacion AND v.Activo = 1 ORDER BY v.NumeroPosicionLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPosicion $$
CREATE PROCEDURE IOT_TraerPosicion(IN IdPosicion INT)
BEGIN
  SELECT v.* FROM vPosicion v WHERE v.IdPosicion = IdPosicion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProductoGrado $$
CREATE PROCEDURE IOT_TraerProductoGrado(IN IdGrado INT)
BEGIN
  SELECT v.IdGrado, v.IdProducto, v.NombreProducto, v.FamiliaProducto, v.NombreFamiliaProducto, v.IdNivelPrecio,
         v.Precio, v.IdTanque
  FROM vGrado v WHERE v.IdGrado = IdGrado;
END $$

-- The active grades of a position, as the POS configures them (Grado entity)
DROP PROCEDURE IF EXISTS IOT_TraerProductosPosicion $$
CREATE PROCEDURE IOT_TraerProductosPosicion(IN IdPosicion INT)
BEGIN
  SELECT v.* FROM vGrado v WHERE v.IdPosicion = IdPosicion AND v.Activo = 1 ORDER BY v.NumeroGradoLocal;
END $$

DELIMITER ;
