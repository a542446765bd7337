-- Stored procedures called by 005_TelleVo/src/MantoBDDA.cs: what the maintenance purge deletes (the DA's inline
-- DELETE FROM [dbo].[...] run as written under sql_mode=MSSQL).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerTurnosdeIslero $$
CREATE PROCEDURE IOT_TraerTurnosdeIslero(IN IdIslero INT)
BEGIN
  SELECT t.IdTurno FROM Turno t WHERE t.IdIslero = IdIslero ORDER BY t.IdTurno;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasxEliminar $$
CREATE PROCEDURE IOT_TraerVentasxEliminar(IN FechaManto DATETIME)
BEGIN
  SELECT v.IdVenta FROM Venta v WHERE COALESCE(v.FechaFinal, v.FechaIngreso) <= FechaManto ORDER BY v.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasCanastillaxEliminar $$
CREATE PROCEDURE IOT_TraerVentasCanastillaxEliminar(IN FechaManto DATETIME)
BEGIN
  SELECT v.IdVentaCanastilla FROM VentaCanastilla v WHERE v.Fecha <= FechaManto ORDER BY v.IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaCanastillaEstacion $$
CREATE PROCEDURE IOT_TraerVentaCanastillaEstacion(IN IdEstacion INT)
BEGIN
  SELECT v.IdVentaCanastilla FROM VentaCanastilla v WHERE v.IdEstacion = IdEstacion ORDER BY v.IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasEstacion $$
CREATE PROCEDURE IOT_TraerVentasEstacion(IN IdEstacion INT)
BEGIN
  SELECT v.IdVenta FROM Venta v WHERE v.IdEstacion = IdEstacion ORDER BY v.IdVenta;
END $$

DELIMITER ;
