-- Stored procedures called by 005_TelleVo/src/ProductoDA.cs (TraerProductosEDS runs inline SQL on
-- Tanque, Producto and FamiliaProducto).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerProductos $$
CREATE PROCEDURE IOT_TraerProductos()
BEGIN
  SELECT p.IdProducto, p.Nombre, p.Activo, p.IdFamiliaProducto, f.Nombre AS NombreFamiliaProducto
  FROM Producto p JOIN FamiliaProducto f ON f.IdFamiliaProducto = p.IdFamiliaProducto ORDER BY p.Nombre;
END $$

-- The code of the product that a grade dispenses, in an outside system (SATE, ...)
DROP PROCEDURE IF EXISTS IOT_TraerProductoTipoSistema $$
CREATE PROCEDURE IOT_TraerProductoTipoSistema(IN IdGrado INT, IN IdTipoSistema VARCHAR(10))
BEGIN
  SELECT s.IdProducto, s.IdTipoSistema, s.CodigoProductoSistema
  FROM Grado g JOIN Tanque t ON t.IdTanque = g.IdTanque
  JOIN ProductoTipoSistema s ON s.IdProducto = t.IdProducto AND s.IdTipoSistema = IdTipoSistema
  WHERE g.IdGrado = IdGrado;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerNivelPrecio $$
CREATE PROCEDURE IOT_TraerNivelPrecio()
BEGIN
  SELECT n.IdNivelPrecio, n.Nombre, n.Descripcion FROM NivelPrecio n ORDER BY n.IdNivelPrecio;
END $$

DELIMITER ;
