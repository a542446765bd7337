-- Stored procedures called by 005_TelleVo/src/VentaDA.cs: fuel sales and their payments, shift summaries,
-- programming, loyalty/credit/card-network bookkeeping and the shop (canastilla) sales (MariaDB, sql_mode=MSSQL).
-- A sale is known to the POS by (IdEstacion, IdVentaLocal): its receipt number.

-- One sale with its product and attendant
CREATE OR REPLACE VIEW vVenta AS
SELECT v.IdVenta, v.IdVentaLocal, v.IdVentaLocal AS Recibo, v.IdEstacion, v.IdDispensador, v.IdPosicion,
       v.NumeroPosicionLocal, v.IdGrado, v.NumeroGradoLocal, v.FechaInicial, v.FechaFinal, v.Volumen, v.Dinero, v.Precio,
       v.VolumenInicial, v.VolumenFinal, v.DineroInicial, v.DineroFinal, v.Descuento, v.DineroNeto, v.IdIslero,
       CONCAT_WS(' ', i.Nombres, i.Apellidos) AS NombreIslero, v.IdTurno, v.FechaInicioTurno,
       v.FechaInicioTurnoCerrada, v.IdTipoTransaccion, v.IdentificadorWeb, v.IdTipoIdentificador,
       v.NumeroAutorizacionOnLine, v.IdAutorizacionOnLine, v.Placa, v.Kilometraje, v.IdProgramacionTerminal,
       v.NumeroTerminalLocal, v.IdEstadoTransaccionPago, v.InformacionAdicional, v.Nit, v.NombreCliente,
       v.DireccionCliente, (SELECT MAX(f.NumeroFactura) FROM Factura f WHERE f.IdVenta = v.IdVenta AND f.Anulada = 0)
         AS NumeroFactura, v.Recuperada, v.Sincronizada, v.FechaIngreso,
       t.IdProducto, pr.IdFamiliaProducto, pr.Nombre AS NombreProducto
FROM Venta v
LEFT JOIN Grado g ON g.IdGrado = v.IdGrado
LEFT JOIN Tanque t ON t.IdTanque = g.IdTanque
LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto
LEFT JOIN Islero i ON i.IdIslero = v.IdIslero;

DELIMITER $$

-- A dispense reported by a POS, a controller (MAC = IdDispensador) or MQTT. The station, position and grade come
-- from the dispenser; the shift from the attendant and its opening time (else the open shift of the position);
-- the sale type from the POS programming. Sent again (same receipt) it is updated. Returns the receipt number.
DROP PROCEDURE IF EXISTS IOT_InsertarVenta $$
CREATE PROCEDURE IOT_InsertarVenta(IN IdVentaLocal INT, IN MAC VARCHAR(50), IN FechaFinVenta DATETIME, IN Cantidad DOUBLE,
  IN Valor DOUBLE, IN CantidadFinal DOUBLE, IN ValorFinal DOUBLE, IN CantidadInicial DOUBLE, IN ValorInicial DOUBLE,
  IN Precio DOUBLE, IN Posicion INT, IN Manguera INT, IN FechaIniVenta DATETIME, IN IdIslero INT, IN IdGrado INT,
  IN FechaInicioTurno DATETIME, IN FechaInicioTurnoCerrada DATETIME, IN NumeroAutorizacionOnLine VARCHAR(50),
  IN Placa VARCHAR(20), IN Kilometraje INT, IN IdProgramacionTerminal INT, IN NumeroTerminalLocal INT)
BEGIN
  DECLARE vEstacion, vPosicion, vGrado, vTurno, vLocal INT;
  DECLARE vTipo VARCHAR(10);
  DECLARE vIdent VARCHAR(100);
  SELECT vp.IdEstacion, vp.IdPosicion INTO vEstacion, vPosicion FROM vPosicion vp
  WHERE vp.IdDispensador = MAC AND vp.NumeroPosicionLocal = Posicion LIMIT 1;
  IF vEstacion IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarVenta: dispensador o posicion no existe';
  END IF;
  SET vGrado = NULLIF(IdGrado, 0);
  IF vGrado IS NULL THEN
    SELECT g.IdGrado INTO vGrado FROM Grado g WHERE g.IdPosicion = vPosicion AND g.NumeroGradoLocal = Manguera LIMIT 1;
  END IF;
  SELECT MAX(t.IdTurno) INTO vTurno FROM Turno t
  WHERE t.IdEstacion = vEstacion AND t.IdIslero = IdIslero AND t.FechaApertura = FechaInicioTurno;
  IF vTurno IS NULL THEN
    SELECT MAX(t.IdTurno) INTO vTurno FROM Turno t JOIN TurnoPosicion tp ON tp.IdTurno = t.IdTurno
    WHERE t.Abierto = 1 AND tp.IdPosicion = vPosicion;
  END IF;
  SELECT p.IdTipoTransaccion, p.IdentificadorWeb INTO vTipo, vIdent FROM ProgramacionVenta p
  WHERE p.IdEstacion = vEstacion AND p.NumeroTerminalLocal = NumeroTerminalLocal
    AND p.IdProgramacionTerminal = NULLIF(IdProgramacionTerminal, 0) LIMIT 1;
  SET vLocal = NULLIF(IdVentaLocal, 0);
  IF vLocal IS NULL THEN
    SELECT COALESCE(MAX(v.IdVentaLocal), 0) + 1 INTO vLocal FROM Venta v WHERE v.IdEstacion = vEstacion;
  END IF;
  INSERT INTO Venta (IdEstacion, IdVentaLocal, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal,
    FechaInicial, FechaFinal, Volumen, Dinero, Precio, VolumenInicial, VolumenFinal, DineroInicial, DineroFinal, DineroNeto,
    IdIslero, IdTurno, FechaInicioTurno, FechaInicioTurnoCerrada, IdTipoTransaccion, IdentificadorWeb,
    NumeroAutorizacionOnLine, Placa, Kilometraje, IdProgramacionTerminal, NumeroTerminalLocal)
  VALUES (vEstacion, vLocal, MAC, vPosicion, Posicion, vGrado, Manguera, FechaIniVenta, FechaFinVenta,
    COALESCE(Cantidad, 0), COALESCE(Valor, 0), COALESCE(Precio, 0), CantidadInicial, CantidadFinal, ValorInicial, ValorFinal,
    COALESCE(Valor, 0), NULLIF(IdIslero, 0), vTurno, FechaInicioTurno, FechaInicioTurnoCerrada, COALESCE(vTipo, 'EFEC'),
    vIdent, NumeroAutorizacionOnLine, Placa, Kilometraje, IdProgramacionTerminal, NumeroTerminalLocal)
  ON DUPLICATE KEY UPDATE Venta.Volumen = COALESCE(Cantidad, 0), Venta.Dinero = COALESCE(Valor, 0),
    Venta.Precio = COALESCE(Precio, 0), Venta.FechaFinal = FechaFinVenta, Venta.VolumenFinal = CantidadFinal,
    Venta.DineroFinal = ValorFinal, Venta.DineroNeto = COALESCE(Valor, 0) - Venta.Descuento,
    Venta.Placa = COALESCE(Placa, Venta.Placa), Venta.Kilometraje = COALESCE(Kilometraje, Venta.Kilometraje);
  SELECT vLocal AS IdVentaLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_EliminarPagosVenta $$
CREATE PROCEDURE IOT_EliminarPagosVenta(IN IdVentaLocal INT, IN IdEstacion INT)
BEGIN
  DELETE FROM PagoVenta WHERE PagoVenta.IdVentaLocal = IdVentaLocal AND PagoVenta.IdEstacion = IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPagoVenta $$
CREATE PROCEDURE IOT_InsertarPagoVenta(IN IdVentaLocal INT, IN IdEstacion INT, IN Valor DOUBLE, IN idFormaPago VARCHAR(10),
  IN referencia VARCHAR(200))
BEGIN
  INSERT INTO PagoVenta (IdVenta, IdVentaLocal, IdEstacion, IdFormaPago, Valor, Referencia)
  SELECT (SELECT v.IdVenta FROM Venta v WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal),
         IdVentaLocal, IdEstacion, idFormaPago, Valor, referencia;
END $$

-- The sale (first table) and its payments (second)
DROP PROCEDURE IF EXISTS IOT_TraerVenta $$
CREATE PROCEDURE IOT_TraerVenta(IN IdVentaLocal INT, IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
  SELECT pv.IdPagoVenta, pv.IdVentaLocal, pv.IdFormaPago, f.FormaPago, pv.Valor, pv.Referencia, pv.IdAprobacion
  FROM PagoVenta pv LEFT JOIN FormaPago f ON f.IdFormaPago = pv.IdFormaPago
  WHERE pv.IdEstacion = IdEstacion AND pv.IdVentaLocal = IdVentaLocal ORDER BY pv.IdPagoVenta;
END $$

-- Last sale of a position (NumeroPosicionLocal of the station) and its payments
DROP PROCEDURE IF EXISTS IOT_TraerVentaporPosicion $$
CREATE PROCEDURE IOT_TraerVentaporPosicion(IN IdPosicionLocal INT, IN IdEstacion INT)
BEGIN
  DECLARE vLocal INT;
  SELECT v.IdVentaLocal INTO vLocal FROM Venta v
  WHERE v.IdEstacion = IdEstacion AND v.NumeroPosicionLocal = IdPosicionLocal
  ORDER BY v.FechaFinal DESC, v.IdVenta DESC LIMIT 1;
  CALL IOT_TraerVenta(vLocal, IdEstacion);
END $$

-- The last sale of each position of the station sold by the attendant since the shift began
DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasPorPosicion $$
CREATE PROCEDURE IOT_TraerUltimasVentasPorPosicion(IN FechaInicioTurno DATETIME, IN IdIslero INT, IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vVenta v
  WHERE v.IdVenta IN (SELECT MAX(x.IdVenta) FROM Venta x
                      WHERE x.IdEstacion = IdEstacion AND x.IdIslero = IdIslero AND x.FechaFinal >= FechaInicioTurno
                      GROUP BY x.NumeroPosicionLocal)
  ORDER BY v.NumeroPosicionLocal;
END $$

-- Shift summary (MensajeResumenTurno): the sales, their payments, the cash deposits, totals by product
DROP PROCEDURE IF EXISTS IOT_TraerVentasTurno $$
CREATE PROCEDURE IOT_TraerVentasTurno(IN IdIslero VARCHAR(20), IN FechaApertura DATETIME, IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vVenta v
  WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaApertura
  ORDER BY v.FechaFinal;
  SELECT pv.IdVentaLocal, pv.IdFormaPago AS idFormaPago, pv.Valor AS valor
  FROM PagoVenta pv JOIN Venta v ON v.IdEstacion = pv.IdEstacion AND v.IdVentaLocal = pv.IdVentaLocal
  WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaApertura;
  SELECT COALESCE(SUM(c.Billetes), 0) AS billetes, COALESCE(SUM(c.Monedas), 0) AS monedas
  FROM ConsignacionTurno c WHERE c.IdEstacion = IdEstacion AND c.IdIslero = IdIslero AND c.FechaInicioTurno = FechaApertura;
  SELECT v.IdFamiliaProducto, MAX(v.Precio) AS Precio, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero,
         COUNT(*) AS Transacciones
  FROM vVenta v
  WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaApertura
  GROUP BY v.IdFamiliaProducto ORDER BY v.IdFamiliaProducto;
END $$

-- Cash deposit of the attendant's shift (the shift and the station from the attendant and its opening time)
DROP PROCEDURE IF EXISTS IOT_InsertarConsignacion $$
CREATE PROCEDURE IOT_InsertarConsignacion(IN billetes DOUBLE, IN monedas DOUBLE, IN fechaConsignacion DATETIME,
  IN IdIslero INT, IN FechaInicioTurno DATETIME)
BEGIN
  INSERT INTO ConsignacionTurno (idTurno, IdIslero, IdEstacion, Billetes, Monedas, FechaConsignacion, FechaInicioTurno)
  SELECT (SELECT MAX(t.IdTurno) FROM Turno t WHERE t.IdIslero = i.IdIslero AND t.FechaApertura = FechaInicioTurno),
         i.IdIslero, i.IdEstacion, billetes, monedas, fechaConsignacion, FechaInicioTurno
  FROM Islero i WHERE i.IdIslero = IdIslero;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarConsignacion: el islero no existe';
  END IF;
  SELECT LAST_INSERT_ID() AS IdConsignacion;
END $$

-- Programming of a sale by a POS (sent again: updated)
DROP PROCEDURE IF EXISTS IOT_InsertarProgramacionVenta $$
CREATE PROCEDURE IOT_InsertarProgramacionVenta(IN FechaProgramacion DATETIME, IN IdEstacion INT,
  IN IdProgramacionTerminal INT, IN NumeroTerminalLocal INT, IN IdTipoProgramacion VARCHAR(10), IN ValorProgramado DOUBLE,
  IN Placa VARCHAR(20), IN Kilometraje INT, IN IdDispensador VARCHAR(50), IN IdPosicion INT, IN NumeroPosicionLocal INT,
  IN IdGrado INT, IN NumeroGradoLocal INT, IN IdTipoTransaccion VARCHAR(10), IN IdentificadorWeb VARCHAR(100),
  IN IdIslero INT, IN FechaInicioTurno DATETIME, IN FechaInicioTurnoCerrada DATETIME, IN Precio DOUBLE,
  IN IdAutorizacionOnLine INT, IN IdTipoIdentificacionFidelidad VARCHAR(10), IN IdentificacionFidelidad VARCHAR(50),
  IN IdTipoSistemaFidelidad VARCHAR(10), IN ProgramacionPosVenta BOOLEAN, IN Acumula BOOLEAN, IN Redime BOOLEAN,
  IN puntajeFidelidad INT, IN PuntajeEnDineroFidelidad DOUBLE, IN PuntajeExpiraFidelidad INT,
  IN FechaExpiraFidelidad DATETIME)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Estacion e WHERE e.IdEstacion = IdEstacion) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarProgramacionVenta: la estacion no existe';
  END IF;
  DELETE FROM ProgramacionVenta WHERE ProgramacionVenta.IdEstacion = IdEstacion
    AND ProgramacionVenta.NumeroTerminalLocal = NumeroTerminalLocal AND ProgramacionVenta.IdProgramacionTerminal = IdProgramacionTerminal;
  INSERT INTO ProgramacionVenta (FechaProgramacion, IdEstacion, IdProgramacionTerminal, NumeroTerminalLocal, IdTipoProgramacion,
    ValorProgramado, Placa, Kilometraje, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal,
    IdTipoTransaccion, IdentificadorWeb, IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada, Precio, IdAutorizacionOnLine,
    IdTipoIdentificacionFidelidad, IdentificacionFidelidad, IdTipoSistemaFidelidad, ProgramacionPosVenta, Acumula, Redime,
    PuntajeFidelidad, PuntajeEnDineroFidelidad, PuntajeExpiraFidelidad, FechaExpiraFidelidad)
  VALUES (FechaProgramacion, IdEstacion, IdProgramacionTerminal, NumeroTerminalLocal, IdTipoProgramacion, ValorProgramado,
    Placa, Kilometraje, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdTipoTransaccion,
    IdentificadorWeb, IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada, Precio, NULLIF(IdAutorizacionOnLine, 0),
    IdTipoIdentificacionFidelidad, IdentificacionFidelidad, IdTipoSistemaFidelidad, COALESCE(ProgramacionPosVenta, 0),
    COALESCE(Acumula, 0), COALESCE(Redime, 0), puntajeFidelidad, PuntajeEnDineroFidelidad, PuntajeExpiraFidelidad,
    FechaExpiraFidelidad);
  -- a sale stored before its programming takes its type now
  UPDATE Venta v SET v.IdTipoTransaccion = COALESCE(IdTipoTransaccion, v.IdTipoTransaccion),
    v.IdentificadorWeb = COALESCE(IdentificadorWeb, v.IdentificadorWeb)
  WHERE v.IdEstacion = IdEstacion AND v.NumeroTerminalLocal = NumeroTerminalLocal AND v.IdProgramacionTerminal = IdProgramacionTerminal;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarInformacionAdicionalVenta $$
CREATE PROCEDURE IOT_InsertarInformacionAdicionalVenta(IN IdVentaLocal INT, IN IdEstacion INT, IN Placa VARCHAR(20),
  IN Kilometraje INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Venta v WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarInformacionAdicionalVenta: la venta no existe';
  END IF;
  UPDATE Venta v SET v.Placa = Placa, v.Kilometraje = Kilometraje
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
END $$

-- Payment of a fuel sale confirmed outside the POS (MercadoPago QR): the sale's payment of that kind gets the
-- approval and value, or is added. Resultado = 1 when the sale exists.
DROP PROCEDURE IF EXISTS IOT_ActualizarPagoVentaCombustible $$
CREATE PROCEDURE IOT_ActualizarPagoVentaCombustible(IN idEstacion INT, IN idVentaLocal INT, IN idAprobacion VARCHAR(100),
  IN valor DOUBLE, IN idFormaPago VARCHAR(10), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Venta v WHERE v.IdEstacion = idEstacion AND v.IdVentaLocal = idVentaLocal;
  IF Resultado > 0 AND NOT EXISTS (SELECT 1 FROM PagoVenta pv
      WHERE pv.IdEstacion = idEstacion AND pv.IdVentaLocal = idVentaLocal AND pv.IdFormaPago = idFormaPago) THEN
    CALL IOT_InsertarPagoVenta(idVentaLocal, idEstacion, valor, idFormaPago, NULL);
  END IF;
  UPDATE PagoVenta pv SET pv.IdAprobacion = idAprobacion, pv.Valor = valor
  WHERE pv.IdEstacion = idEstacion AND pv.IdVentaLocal = idVentaLocal AND pv.IdFormaPago = idFormaPago;
END $$

DELIMITER ;
