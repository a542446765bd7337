-- Stored procedures called by 005_TelleVo/src/NivelPrecioDA.cs (adds the next price level).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerNivelPrecioMax $$
CREATE PROCEDURE IOT_TraerNivelPrecioMax()
BEGIN
  SELECT COALESCE(MAX(n.IdNivelPrecio), 0) AS IdNivel FROM NivelPrecio n;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarNivelPrecio $$
CREATE PROCEDURE IOT_InsertarNivelPrecio(IN IdNivelPrecio INT, IN Nombre VARCHAR(100), IN Descripcion VARCHAR(200))
BEGIN
  INSERT INTO NivelPrecio (IdNivelPrecio, Nombre, Descripcion) VALUES (IdNivelPrecio, Nombre, Descripcion);
  SELECT IdNivelPrecio AS IdNivelPrecio;
END $$

DELIMITER ;
