-- Stored procedures called by 005_TelleVo/src/TanqueDA.cs (IOT_TraerTanques, IOT_InsertarTanque: 10_EstacionDA.sql).
-- InsertarAforoTanque runs inline SQL and a bulk copy on table AforoTanque.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerTanque $$
CREATE PROCEDURE IOT_TraerTanque(IN IdTanque INT)
BEGIN
  SELECT v.* FROM vTanque v WHERE v.IdTanque = IdTanque;
END $$

-- Fuel in the tank of a grade: last measured volume, less the sales of the tank's grades and plus/minus the
-- tank movements since that measurement
DROP PROCEDURE IF EXISTS IOT_TraerInventarioCombustible $$
CREATE PROCEDURE IOT_TraerInventarioCombustible(IN IdEstacion INT, IN IdGrado INT)
BEGIN
  DECLARE vTanque INT;
  DECLARE vFecha DATETIME;
  DECLARE vVolumen DECIMAL(18,3);
  SELECT v.IdTanque INTO vTanque FROM vGrado v WHERE v.IdGrado = IdGrado AND v.IdEstacion = IdEstacion;
  SELECT a.FechaMedicion, a.Volumen INTO vFecha, vVolumen FROM AlturasTanque a
  WHERE a.IdTanque = vTanque AND a.Volumen IS NOT NULL ORDER BY a.FechaMedicion DESC, a.IdAlturaTanque DESC LIMIT 1;
  SELECT vTanque AS IdTanque,
         COALESCE(vVolumen, 0)
         - COALESCE((SELECT SUM(ve.Volumen) FROM Venta ve JOIN Grado g ON g.IdGrado = ve.IdGrado
                     WHERE g.IdTanque = vTanque AND ve.IdEstacion = IdEstacion
                       AND (vFecha IS NULL OR ve.FechaFinal > vFecha)), 0)
         + COALESCE((SELECT SUM(m.Volumen * t.Signo) FROM MovimientoTanque m
                     JOIN TipoMovimientoTanque t ON t.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque
                     WHERE m.IdTanque = vTanque AND (vFecha IS NULL OR m.FechaMovimiento > vFecha)), 0) AS Inventario,
         vFecha AS FechaMedicion
  FROM DUAL WHERE vTanque IS NOT NULL;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTiposMovimientoTanqueVisibles $$
CREATE PROCEDURE IOT_TraerTiposMovimientoTanqueVisibles()
BEGIN
  SELECT t.IdTipoMovimientoTanque, t.Nombre, t.Signo FROM TipoMovimientoTanque t WHERE t.Visible = 1 ORDER BY t.Nombre;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimosMovimientosTanque $$
CREATE PROCEDURE IOT_TraerUltimosMovimientosTanque(IN IdTanque INT)
BEGIN
  SELECT m.IdMovimientoTanque, m.IdTanque, m.IdEstacion, m.IdTipoMovimientoTanque, t.Nombre AS TipoMovimientoTanque,
         m.Volumen, m.Comentario, m.FechaMovimiento, m.IdUsuario, m.TipoUsuario, m.FechaIngreso
  FROM MovimientoTanque m JOIN TipoMovimientoTanque t ON t.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque
  WHERE m.IdTanque = IdTanque ORDER BY m.FechaMovimiento DESC, m.IdMovimientoTanque DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarMovimientoTanque $$
CREATE PROCEDURE IOT_InsertarMovimientoTanque(IN IdTanque INT, IN IdEstacion INT, IN IdTipoMovimientoTanque INT,
  IN Volumen DECIMAL(18,3), IN Comentario VARCHAR(500), IN FechaMovimiento DATETIME, IN IdUsuario INT,
  IN TipoUsuario VARCHAR(20))
BEGIN
  INSERT INTO MovimientoTanque (IdTanque, IdEstacion, IdTipoMovimientoTanque, Volumen, Comentario, FechaMovimiento,
                                IdUsuario, TipoUsuario)
  VALUES (IdTanque, IdEstacion, IdTipoMovimientoTanque, Volumen, Comentario, FechaMovimiento, IdUsuario, TipoUsuario);
  SELECT LAST_INSERT_ID() AS IdMovimientoTanque;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimasAlturasTanque $$
CREATE PROCEDURE IOT_TraerUltimasAlturasTanque(IN IdTanque INT)
BEGIN
  SELECT a.IdAlturaTanque, a.IdTanque, a.FechaMedicion, a.Altura, a.AlturaAgua, a.Volumen, a.VolumenAgua,
         a.IdUsuario, a.TipoUsuario, a.FechaIngreso
  FROM AlturasTanque a WHERE a.IdTanque = IdTanque ORDER BY a.FechaMedicion DESC, a.IdAlturaTanque DESC LIMIT 50;
END $$

-- Price levels (with the station's price) of the grades that draw from the tank
DROP PROCEDURE IF EXISTS IOT_TraerNivelPrecioTanque $$
CREATE PROCEDURE IOT_TraerNivelPrecioTanque(IN IdTanque INT)
BEGIN
  SELECT DISTINCT v.IdNivelPrecio, n.Nombre, n.Descripcion, v.FamiliaProducto, v.Precio
  FROM vGrado v JOIN NivelPrecio n ON n.IdNivelPrecio = v.IdNivelPrecio
  WHERE v.IdTanque = IdTanque ORDER BY v.IdNivelPrecio;
END $$

-- cambiarEstadoTanque sends only IdTanque and Activo; ActualizarTanque every column and reads
-- Resultado (1 updated, 0 not found). Parameters left NULL keep their value.
DROP PROCEDURE IF EXISTS IOT_ActualizarTanque $$
CREATE PROCEDURE IOT_ActualizarTanque(IN IdTanque INT, IN NumeroTanqueLocal INT, IN VolumenTanque DOUBLE,
  IN AlturaTanque DOUBLE, IN Activo BOOLEAN, IN IdProducto INT, IN IdEstacion INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Tanque t WHERE t.IdTanque = IdTanque;
  UPDATE Tanque t SET t.NumeroTanqueLocal = COALESCE(NumeroTanqueLocal, t.NumeroTanqueLocal),
    t.VolumenTanque = COALESCE(VolumenTanque, t.VolumenTanque), t.AlturaTanque = COALESCE(AlturaTanque, t.AlturaTanque),
    t.Activo = COALESCE(Activo, t.Activo), t.IdProducto = COALESCE(IdProducto, t.IdProducto),
    t.IdEstacion = COALESCE(IdEstacion, t.IdEstacion), t.FechaActualizacion = NOW()
  WHERE t.IdTanque = IdTanque;
END $$

DELIMITER ;
