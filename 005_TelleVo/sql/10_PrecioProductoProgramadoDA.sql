-- Stored procedures called by 005_TelleVo/src/PrecioProductoProgramadoDA.cs; the prices are applied by
-- IOT_ActualizarPreciosProductoProgramados (10_EstacionDA.sql).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerPreciosProductoProgramados $$
CREATE PROCEDURE IOT_TraerPreciosProductoProgramados(IN IdEstacion INT)
BEGIN
  SELECT p.IdPrecioProductoProgramado, p.FechaProgramacion, p.Precio, p.IdFamiliaProducto,
         f.Nombre AS NombreFamiliaProducto, p.IdNivelPrecio, n.Nombre AS NombreNivelPrecio, p.IdEstacion, p.IdUsuario,
         p.Aplicado, p.FechaAplicacion, p.FechaCreacion
  FROM PrecioProductoProgramado p
  LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = p.IdFamiliaProducto
  LEFT JOIN NivelPrecio n ON n.IdNivelPrecio = p.IdNivelPrecio
  WHERE p.IdEstacion = IdEstacion ORDER BY p.FechaProgramacion DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPrecioProductoProgramado $$
CREATE PROCEDURE IOT_InsertarPrecioProductoProgramado(IN FechaProgramacion DATETIME, IN Precio DECIMAL(18,3),
  IN IdFamiliaProducto VARCHAR(10), IN IdNivelPrecio INT, IN IdEstacion INT, IN IdUsuario INT)
BEGIN
  INSERT INTO PrecioProductoProgramado (FechaProgramacion, Precio, IdFamiliaProducto, IdNivelPrecio, IdEstacion, IdUsuario)
  VALUES (FechaProgramacion, Precio, IdFamiliaProducto, IdNivelPrecio, IdEstacion, IdUsuario);
  SELECT LAST_INSERT_ID() AS IdPrecioProductoProgramado;
END $$

DELIMITER ;
