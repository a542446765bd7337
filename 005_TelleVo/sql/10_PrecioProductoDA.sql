-- Stored procedure called by 005_TelleVo/src/PrecioProductoDA.cs.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerPrecioProductos $$
CREATE PROCEDURE IOT_TraerPrecioProductos(IN IdEstacion INT)
BEGIN
  SELECT p.IdPrecioProducto, p.IdEstacion, p.IdFamiliaProducto, f.Nombre AS NombreFamiliaProducto,
         p.IdNivelPrecio, n.Nombre AS NombreNivelPrecio, p.Precio, p.FechaActualizacion,
         (SELECT COUNT(*) FROM HoraFeliz h WHERE h.IdPrecioProducto = p.IdPrecioProducto) AS HorasFelices
  FROM PrecioProducto p
  LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = p.IdFamiliaProducto
  LEFT JOIN NivelPrecio n ON n.IdNivelPrecio = p.IdNivelPrecio
  WHERE p.IdEstacion = IdEstacion ORDER BY p.IdFamiliaProducto, p.IdNivelPrecio;
END $$

DELIMITER ;
