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
         AS NumeroFactura, v.EsRecuperada, v.Sincronizada, v.FechaIngreso,
       t.IdProducto, pr.IdFamiliaProducto, pr.Nombre AS NombreProducto, tt.Nombre AS NombreTipoTransaccion
FROM Venta v
LEFT JOIN TipoTransaccion tt ON tt.IdTipoTransaccion = v.IdTipoTransaccion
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
  -- a sale on an authorised SKY credit is charged to the customer's account once
  UPDATE AutorizacionOnLine a JOIN CuentaClienteEDS c ON c.IdCuentaCliente = a.IdCuentaCliente
  SET c.SaldoActual = c.SaldoActual - COALESCE(Valor, 0),
      a.IdVenta = (SELECT v.IdVenta FROM Venta v WHERE v.IdEstacion = vEstacion AND v.IdVentaLocal = vLocal)
  WHERE a.IdEstacion = vEstacion AND a.NumeroAutorizacionOnLine = NumeroAutorizacionOnLine
    AND a.IdEstadoAutorizacion = 'AUTOR' AND a.IdTipoSistema = 'SKY' AND a.IdVenta IS NULL;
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
  WHERE v.IdEstacion = IdEstacion AND v.IdIslero = IdIslero AND v.FechaInicioTurno = FechaApertura AND pv.Anulado = 0;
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

-- Sale data corrected from the back office
DROP PROCEDURE IF EXISTS IOT_ActualizarKilometrajeVenta $$
CREATE PROCEDURE IOT_ActualizarKilometrajeVenta(IN Idventa INT, IN Kilometraje INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Venta v WHERE v.IdVenta = Idventa;
  UPDATE Venta v SET v.Kilometraje = Kilometraje WHERE v.IdVenta = Idventa;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarPlacaVenta $$
CREATE PROCEDURE IOT_ActualizarPlacaVenta(IN IdVenta INT, IN Placa VARCHAR(20), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Venta v WHERE v.IdVenta = IdVenta;
  UPDATE Venta v SET v.Placa = Placa WHERE v.IdVenta = IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarDatosVenta $$
CREATE PROCEDURE IOT_ActualizarDatosVenta(IN IdVenta INT, IN PPU DOUBLE, IN Volumen DOUBLE, IN Dinero DOUBLE,
  IN Descuento DOUBLE, IN DineroNeto DOUBLE, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Venta v WHERE v.IdVenta = IdVenta;
  UPDATE Venta v SET v.Precio = PPU, v.Volumen = Volumen, v.Dinero = Dinero, v.Descuento = Descuento, v.DineroNeto = DineroNeto
  WHERE v.IdVenta = IdVenta;
END $$

-- Self-check report: per day, position and grade, what the sales dispensed against what the totalizers moved
DROP PROCEDURE IF EXISTS IOT_TraerReporteAutoverficacion $$
CREATE PROCEDURE IOT_TraerReporteAutoverficacion(IN IdEstacion INT, IN FechaInicio DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT DATE(v.FechaFinal) AS Fecha, v.NumeroPosicionLocal, v.NumeroGradoLocal, MIN(v.NombreProducto) AS NombreProducto,
         COUNT(*) AS Ventas, SUM(v.Volumen) AS Volumen, SUM(v.Dinero) AS Dinero,
         MAX(v.VolumenFinal) - MIN(v.VolumenInicial) AS VolumenTotalizador,
         MAX(v.VolumenFinal) - MIN(v.VolumenInicial) - SUM(v.Volumen) AS Diferencia
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal BETWEEN FechaInicio AND FechaFin
  GROUP BY DATE(v.FechaFinal), v.NumeroPosicionLocal, v.NumeroGradoLocal ORDER BY Fecha, v.NumeroPosicionLocal, v.NumeroGradoLocal;
END $$

-- Sales of a month by product (FechaIncial sic, as VentaDA names it)
DROP PROCEDURE IF EXISTS IOT_TraerVentasMes $$
CREATE PROCEDURE IOT_TraerVentasMes(IN IdEstacion INT, IN FechaIncial DATETIME, IN FechaFinal DATETIME)
BEGIN
  SELECT v.IdFamiliaProducto, MIN(v.NombreProducto) AS NombreProducto, COUNT(*) AS Ventas, SUM(v.Volumen) AS Volumen,
         SUM(v.Dinero) AS Dinero
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.FechaFinal >= FechaIncial AND v.FechaFinal < FechaFinal
  GROUP BY v.IdFamiliaProducto ORDER BY v.IdFamiliaProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentas $$
CREATE PROCEDURE IOT_TraerUltimasVentas()
BEGIN
  SELECT v.* FROM vVenta v ORDER BY v.IdVenta DESC LIMIT 100;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaByIdVenta $$
CREATE PROCEDURE IOT_TraerVentaByIdVenta(IN IdVenta INT, IN IdEstacion INT)
BEGIN
  DECLARE vLocal INT;
  SELECT v.IdVentaLocal INTO vLocal FROM Venta v WHERE v.IdVenta = IdVenta AND v.IdEstacion = IdEstacion;
  CALL IOT_TraerVenta(vLocal, IdEstacion);
END $$

-- Summaries for the back office: the last 100 sales, the recovered ones of a day, one sale
DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasResumida $$
CREATE PROCEDURE IOT_TraerUltimasVentasResumida(IN IdEstacion INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.FechaInicial, v.FechaFinal, v.IdPosicion, v.NumeroPosicionLocal, v.IdProducto,
         v.NombreProducto, v.Descuento, v.Dinero, v.DineroNeto, v.Volumen, v.Precio, v.IdTipoTransaccion, v.NombreTipoTransaccion,
         v.Placa, v.Kilometraje, v.IdIslero, v.NombreIslero, v.EsRecuperada
  FROM vVenta v WHERE v.IdEstacion = IdEstacion ORDER BY v.IdVenta DESC LIMIT 100;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentasRecuperadasResumida $$
CREATE PROCEDURE IOT_TraerVentasRecuperadasResumida(IN IdEstacion INT, IN Fecha DATETIME)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.FechaInicial, v.FechaFinal, v.NumeroPosicionLocal, v.NombreProducto,
         v.Dinero, v.DineroNeto, v.Volumen, v.Precio, v.IdTipoTransaccion, v.Placa, v.IdIslero, v.NombreIslero, v.EsRecuperada
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.EsRecuperada = 1 AND DATE(v.FechaFinal) = DATE(Fecha)
  ORDER BY v.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaResumidaPorIdVentaLocal $$
CREATE PROCEDURE IOT_TraerVentaResumidaPorIdVentaLocal(IN IdEstacion INT, IN IdVentaLocal INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.FechaInicial, v.FechaFinal, v.NumeroPosicionLocal, v.NombreProducto,
         v.Dinero, v.DineroNeto, v.Volumen, v.Precio, v.IdTipoTransaccion, v.Placa, v.IdIslero, v.NombreIslero, v.EsRecuperada
  FROM vVenta v WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaResumida $$
CREATE PROCEDURE IOT_TraerVentaResumida(IN IdVenta INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.FechaInicial, v.FechaFinal, v.NumeroPosicionLocal, v.NombreProducto,
         v.Dinero, v.DineroNeto, v.Volumen, v.Precio, v.IdTipoTransaccion, v.Placa, v.IdIslero, v.NombreIslero, v.EsRecuperada
  FROM vVenta v WHERE v.IdVenta = IdVenta;
END $$

-- A sale recovered in two: the original keeps what is left, a new sale (next receipt, EsRecuperada) gets DineroDest.
-- Resultado: the new IdVenta, 0 when the sale does not exist or DineroDest is not below its value.
DROP PROCEDURE IF EXISTS IOT_DividirVentaRecuperada $$
CREATE PROCEDURE IOT_DividirVentaRecuperada(IN IdVentaOri INT, IN DineroDest DECIMAL(18,3), OUT Resultado INT)
BEGIN
  DECLARE vDinero, vPrecio DECIMAL(18,3);
  DECLARE vEstacion INT;
  SELECT v.Dinero, NULLIF(v.Precio, 0), v.IdEstacion INTO vDinero, vPrecio, vEstacion FROM Venta v WHERE v.IdVenta = IdVentaOri;
  SET Resultado = 0;
  IF vDinero > DineroDest AND DineroDest > 0 THEN
    INSERT INTO Venta (IdEstacion, IdVentaLocal, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal,
      FechaInicial, FechaFinal, Volumen, Dinero, Precio, DineroNeto, IdIslero, IdTurno, FechaInicioTurno, FechaInicioTurnoCerrada,
      IdTipoTransaccion, NumeroTerminalLocal, EsRecuperada, IdVentaOriginal)
    SELECT v.IdEstacion, (SELECT MAX(x.IdVentaLocal) + 1 FROM Venta x WHERE x.IdEstacion = vEstacion), v.IdDispensador,
      v.IdPosicion, v.NumeroPosicionLocal, v.IdGrado, v.NumeroGradoLocal, v.FechaInicial, v.FechaFinal,
      COALESCE(DineroDest / vPrecio, 0), DineroDest, v.Precio, DineroDest, v.IdIslero, v.IdTurno, v.FechaInicioTurno,
      v.FechaInicioTurnoCerrada, v.IdTipoTransaccion, v.NumeroTerminalLocal, 1, v.IdVenta
    FROM Venta v WHERE v.IdVenta = IdVentaOri;
    SET Resultado = LAST_INSERT_ID();
    UPDATE Venta v SET v.Dinero = v.Dinero - DineroDest, v.DineroNeto = v.Dinero - v.Descuento,
      v.Volumen = COALESCE(v.Dinero / vPrecio, v.Volumen)
    WHERE v.IdVenta = IdVentaOri;
  END IF;
END $$

-- Payments of a shop sale (IdVentaCanastilla). Removing them marks the sale for synchronisation again: the rows
-- affected (1 when the sale exists) tell VentaDA.insertarPagosVentaCanastilla to insert the new ones.
DROP PROCEDURE IF EXISTS IOT_EliminarPagosVentaCanastilla $$
CREATE PROCEDURE IOT_EliminarPagosVentaCanastilla(IN IdVentaCanastilla INT)
BEGIN
  DELETE FROM PagoVentaCanastilla WHERE PagoVentaCanastilla.IdVentaCanastilla = IdVentaCanastilla;
  UPDATE VentaCanastilla v SET v.Sincronizada = 0 WHERE v.IdVentaCanastilla = IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarPagoVentaCanastilla $$
CREATE PROCEDURE IOT_InsertarPagoVentaCanastilla(IN IdVentaCanastilla INT, IN Valor DOUBLE, IN idFormaPago VARCHAR(10),
  IN referencia VARCHAR(200))
BEGIN
  INSERT INTO PagoVentaCanastilla (IdVentaCanastilla, IdFormaPago, Valor, Referencia)
  VALUES (IdVentaCanastilla, idFormaPago, Valor, referencia);
END $$

-- Payments of one kind of a sale voided at the card network (fuel: receipt; shop: IdVentaCanastilla)
DROP PROCEDURE IF EXISTS IOT_EliminarPagosVentaPorId $$
CREATE PROCEDURE IOT_EliminarPagosVentaPorId(IN IdVentaLocal INT, IN IdEstacion INT, IN TipoPago VARCHAR(10))
BEGIN
  DELETE FROM PagoVenta WHERE PagoVenta.IdVentaLocal = IdVentaLocal AND PagoVenta.IdEstacion = IdEstacion
    AND PagoVenta.IdFormaPago = TipoPago;
END $$

DROP PROCEDURE IF EXISTS IOT_EliminarPagosVentaCanastillaPorId $$
CREATE PROCEDURE IOT_EliminarPagosVentaCanastillaPorId(IN IdVentaLocal INT, IN IdEstacion INT, IN TipoPago VARCHAR(10))
BEGIN
  DELETE g FROM PagoVentaCanastilla g JOIN VentaCanastilla v ON v.IdVentaCanastilla = g.IdVentaCanastilla
  WHERE v.IdVentaCanastilla = IdVentaLocal AND v.IdEstacion = IdEstacion AND g.IdFormaPago = TipoPago;
END $$

-- Loyalty redemption paid on a sale: its authorisation (points redeemed), the sale points to it
DROP PROCEDURE IF EXISTS IOT_InsertarAutorizacionOnLineRedencion $$
CREATE PROCEDURE IOT_InsertarAutorizacionOnLineRedencion(IN IdVentaLocal INT, IN IdEstacion INT,
  IN IdFormaPagoAutorizada VARCHAR(10), IN IdentificadorWeb VARCHAR(100), IN IdTipoSistema VARCHAR(10),
  IN NumeroAutorizacionOnLine VARCHAR(50), IN puntosRedimidos INT)
BEGIN
  INSERT INTO AutorizacionOnLine (IdEstacion, IdVentaLocal, IdentificadorWeb, IdEstadoAutorizacion, IdFormaPago, IdTipoSistema,
    NumeroAutorizacionOnLine, PuntosRedimidos, Dinero)
  VALUES (IdEstacion, IdVentaLocal, IdentificadorWeb, 'AUTOR', IdFormaPagoAutorizada, IdTipoSistema, NumeroAutorizacionOnLine,
    puntosRedimidos, (SELECT SUM(pv.Valor) FROM PagoVenta pv WHERE pv.IdEstacion = IdEstacion AND pv.IdVentaLocal = IdVentaLocal
                      AND pv.IdFormaPago = IdFormaPagoAutorizada));
  UPDATE PagoVenta pv SET pv.Redencion = 1, pv.PuntosRedimidos = puntosRedimidos
  WHERE pv.IdEstacion = IdEstacion AND pv.IdVentaLocal = IdVentaLocal AND pv.IdFormaPago = IdFormaPagoAutorizada;
  UPDATE Venta v SET v.IdAutorizacionOnLine = LAST_INSERT_ID(), v.NumeroAutorizacionOnLine = NumeroAutorizacionOnLine
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
END $$

-- Redemption cancelled: its payments go, its authorisation is voided
DROP PROCEDURE IF EXISTS IOT_EliminarPagosVentaRedencion $$
CREATE PROCEDURE IOT_EliminarPagosVentaRedencion(IN IdVentaLocal INT, IN IdEstacion INT)
BEGIN
  DELETE FROM PagoVenta WHERE PagoVenta.IdVentaLocal = IdVentaLocal AND PagoVenta.IdEstacion = IdEstacion AND PagoVenta.Redencion = 1;
  UPDATE AutorizacionOnLine a SET a.IdEstadoAutorizacion = 'ANULA'
  WHERE a.IdEstacion = IdEstacion AND a.IdVentaLocal = IdVentaLocal AND a.PuntosRedimidos IS NOT NULL;
END $$

-- Accumulation of points for the sale cancelled (its programming no longer accumulates)
DROP PROCEDURE IF EXISTS IOT_EliminarAcumulacionPuntos $$
CREATE PROCEDURE IOT_EliminarAcumulacionPuntos(IN IdVentaLocal INT, IN IdEstacion INT)
BEGIN
  UPDATE ProgramacionVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion AND v.NumeroTerminalLocal = p.NumeroTerminalLocal
    AND v.IdProgramacionTerminal = p.IdProgramacionTerminal
  SET p.Acumula = 0
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
END $$

-- Preset sent to a dispenser over MQTT (DispensadorBL.enviarPreset, no POS terminal): station and local numbers from
-- the grade of the dispenser's position; IdProgramacion = the new id (as 10_MensajeDA_extra.sql had it)
DROP PROCEDURE IF EXISTS IOT_InsertarProgramacion $$
CREATE PROCEDURE IOT_InsertarProgramacion(IN ValorProgramado DOUBLE, IN Placa VARCHAR(20), IN Kilometraje INT, IN IdPosicion INT,
  IN IdDispensador VARCHAR(50), IN IdTipoTransaccion VARCHAR(10), IN IdGrado INT, IN IdentificadorWeb VARCHAR(100),
  IN IdTipoProgramacion VARCHAR(10), IN Precio DECIMAL(18,3), OUT IdProgramacion INT)
BEGIN
  INSERT INTO ProgramacionVenta (FechaProgramacion, IdEstacion, IdTipoProgramacion, ValorProgramado, Placa, Kilometraje,
    IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdTipoTransaccion, IdentificadorWeb, Precio)
  SELECT NOW(), g.IdEstacion, IdTipoProgramacion, ValorProgramado, Placa, Kilometraje, IdDispensador, IdPosicion,
    g.NumeroPosicionLocal, IdGrado, g.NumeroGradoLocal, IdTipoTransaccion, IdentificadorWeb, Precio
  FROM vGrado g WHERE g.IdGrado = IdGrado AND g.IdPosicion = IdPosicion AND g.IdDispensador = IdDispensador;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_InsertarProgramacion: grado no existe';
  END IF;
  SET IdProgramacion = LAST_INSERT_ID();
END $$

-- Programming of a sale (IdVenta)
DROP PROCEDURE IF EXISTS IOT_TraerProgramacionVenta $$
CREATE PROCEDURE IOT_TraerProgramacionVenta(IN IdVenta INT)
BEGIN
  SELECT p.* FROM ProgramacionVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion
    AND v.NumeroTerminalLocal = p.NumeroTerminalLocal AND v.IdProgramacionTerminal = p.IdProgramacionTerminal
  WHERE v.IdVenta = IdVenta;
END $$

-- Loyalty accumulations not yet sent to the loyalty system of the programming (SATE, LEAL, PNCOL Puntos Colombia,
-- FIDCA Campeon), of the stations of an environment (Estacion.Ambiente)
CREATE OR REPLACE VIEW vFidelizacionVenta AS
SELECT p.IdProgramacionVenta, p.IdTipoSistemaFidelidad, p.IdTipoIdentificacionFidelidad, p.IdentificacionFidelidad,
       p.PuntajeFidelidad, p.Acumula, p.Redime, p.SincronizadoFidelidad, e.Ambiente, v.IdVenta, v.IdVentaLocal, v.IdEstacion,
       v.FechaFinal, v.Volumen, v.Dinero, v.Precio, v.IdFamiliaProducto, v.IdProducto, v.NombreProducto, v.Placa, v.IdIslero,
       e.CodigoEDSSistema1, e.CodigoEDSSistema2, e.CodigoEDSSistema3
FROM ProgramacionVenta p
JOIN vVenta v ON v.IdEstacion = p.IdEstacion AND v.NumeroTerminalLocal = p.NumeroTerminalLocal
     AND v.IdProgramacionTerminal = p.IdProgramacionTerminal
JOIN Estacion e ON e.IdEstacion = v.IdEstacion
WHERE p.Acumula = 1 AND p.SincronizadoFidelidad = 0 $$

DROP PROCEDURE IF EXISTS IOT_TraerFidelizacionVentasNoSincronizadas $$
CREATE PROCEDURE IOT_TraerFidelizacionVentasNoSincronizadas(IN Ambiente VARCHAR(20))
BEGIN
  SELECT f.* FROM vFidelizacionVenta f WHERE f.Ambiente = Ambiente AND f.IdTipoSistemaFidelidad = 'SATE' ORDER BY f.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFidelizacionVentasNoSincronizadasLeal $$
CREATE PROCEDURE IOT_TraerFidelizacionVentasNoSincronizadasLeal(IN Ambiente VARCHAR(20))
BEGIN
  SELECT f.* FROM vFidelizacionVenta f WHERE f.Ambiente = Ambiente AND f.IdTipoSistemaFidelidad = 'LEAL' ORDER BY f.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFidelizacionVentasNoSincronizadasPuntosColombia $$
CREATE PROCEDURE IOT_TraerFidelizacionVentasNoSincronizadasPuntosColombia(IN Ambiente VARCHAR(20), IN IdEstacion INT,
  IN IdVentaLocal INT)
BEGIN
  SELECT f.* FROM vFidelizacionVenta f
  WHERE (Ambiente IS NULL OR f.Ambiente = Ambiente) AND f.IdTipoSistemaFidelidad = 'PNCOL'
    AND f.IdEstacion = IdEstacion AND f.IdVentaLocal = IdVentaLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFidelizacionVentasNoSincronizadasCampeo $$
CREATE PROCEDURE IOT_TraerFidelizacionVentasNoSincronizadasCampeo(IN Ambiente VARCHAR(20))
BEGIN
  SELECT f.* FROM vFidelizacionVenta f WHERE f.Ambiente = Ambiente AND f.IdTipoSistemaFidelidad = 'FIDCA' ORDER BY f.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarSincronizadoFidelizacion $$
CREATE PROCEDURE IOT_ActualizarSincronizadoFidelizacion(IN IdProgramacionVenta INT, IN Sincronizado BOOLEAN, IN PointsEarned INT,
  IN BonusPointsEarned INT, IN AprobacionFidelidad VARCHAR(100), IN ErrorFidelidad VARCHAR(500))
BEGIN
  UPDATE ProgramacionVenta p SET p.SincronizadoFidelidad = Sincronizado, p.PointsEarned = PointsEarned,
    p.BonusPointsEarned = BonusPointsEarned, p.AprobacionFidelidad = AprobacionFidelidad, p.ErrorFidelidad = ErrorFidelidad
  WHERE p.IdProgramacionVenta = IdProgramacionVenta;
END $$

-- Cash sales not yet reported to Autogas, of the stations of an environment
DROP PROCEDURE IF EXISTS IOT_TraerVentasEfectivoNoSincronizadasAutogas $$
CREATE PROCEDURE IOT_TraerVentasEfectivoNoSincronizadasAutogas(IN Ambiente VARCHAR(20))
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.FechaFinal, v.Volumen, v.Dinero, v.Precio, v.IdFamiliaProducto,
         v.NombreProducto, v.Placa, e.CodigoEDSSistema1, e.CodigoEDSSistema2, e.CodigoEDSSistema3
  FROM Venta w JOIN vVenta v ON v.IdVenta = w.IdVenta JOIN Estacion e ON e.IdEstacion = w.IdEstacion
  WHERE e.Ambiente = Ambiente AND w.IdTipoTransaccion = 'EFEC' AND w.SincronizadoAutogas = 0 ORDER BY v.IdVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarSincronizadoEfectivoAutogas $$
CREATE PROCEDURE IOT_ActualizarSincronizadoEfectivoAutogas(IN IdVenta INT, IN Sincronizado BOOLEAN)
BEGIN
  UPDATE Venta v SET v.SincronizadoAutogas = Sincronizado WHERE v.IdVenta = IdVenta;
END $$

-- Offline credit list for the POS: identifiers (and plates, type PLACA) of the station owner's active vehicles with
-- the balance of their account, changed since the POS's last download
DROP PROCEDURE IF EXISTS IOT_TraerCreditosContingencia $$
CREATE PROCEDURE IOT_TraerCreditosContingencia(IN IdEstacion INT, IN FechaUltimaActualizacion DATETIME)
BEGIN
  SELECT COALESCE(i.IdTipoIdentificador, 'PLACA') AS IdTipoIdentificador, COALESCE(i.Identificador, ve.Placa) AS Identificador,
         ve.Placa, c.IdCuentaCliente, c.SaldoActual, cl.Nombre AS NombreCliente, cl.NIT, c.IdTipoCuentaCliente,
         (ve.Activo AND c.Activo AND COALESCE(i.Activo, 1)) AS Activo,
         GREATEST(ve.FechaActualizacion, c.FechaActualizacion, COALESCE(i.FechaActualizacion, ve.FechaActualizacion)) AS FechaActualizacion
  FROM Estacion e
  JOIN Vehiculo ve ON ve.IdPropietarioEDS = e.IdPropietarioEDS
  JOIN CuentaClienteEDS c ON c.IdCuentaCliente = ve.IdCuentaCliente
  JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS
  LEFT JOIN Identificador i ON i.IdPropietarioEDS = ve.IdPropietarioEDS AND i.Placa = ve.Placa
  WHERE e.IdEstacion = IdEstacion
    AND GREATEST(ve.FechaActualizacion, c.FechaActualizacion, COALESCE(i.FechaActualizacion, ve.FechaActualizacion))
        >= COALESCE(FechaUltimaActualizacion, '1900-01-01')
  ORDER BY ve.Placa;
END $$

-- A cash sale charged to a fleet account: the identifier (or the plate, type PLACA) leads to the vehicle and its account;
-- the sale becomes CRED, paid whole with the account type's payment form, and the account balance goes down
DROP PROCEDURE IF EXISTS IOT_ConvertirVentaEfectivoACreditoCuenta $$
CREATE PROCEDURE IOT_ConvertirVentaEfectivoACreditoCuenta(IN pIdVentaLocal INT, IN pIdEstacion INT,
  IN pIdentificadorWeb VARCHAR(100), IN pIdTipoIdentificador VARCHAR(10), IN pKilometraje INT)
BEGIN
  DECLARE vPlaca VARCHAR(20);
  DECLARE vCuenta INT;
  DECLARE vForma VARCHAR(10);
  DECLARE vDinero DECIMAL(18,3);
  SELECT COALESCE(i.Placa, IF(pIdTipoIdentificador = 'PLACA', pIdentificadorWeb, NULL)) INTO vPlaca
  FROM Estacion e LEFT JOIN Identificador i ON i.IdPropietarioEDS = e.IdPropietarioEDS AND i.Activo = 1
    AND i.IdTipoIdentificador = pIdTipoIdentificador AND i.Identificador = pIdentificadorWeb
  WHERE e.IdEstacion = pIdEstacion;
  SELECT c.IdCuentaCliente, tc.IdFormaPago INTO vCuenta, vForma
  FROM Estacion e JOIN Vehiculo ve ON ve.IdPropietarioEDS = e.IdPropietarioEDS AND ve.Placa = vPlaca AND ve.Activo = 1
  JOIN CuentaClienteEDS c ON c.IdCuentaCliente = ve.IdCuentaCliente AND c.Activo = 1
  LEFT JOIN TipoCuentaCliente tc ON tc.IdTipoCuentaCliente = c.IdTipoCuentaCliente
  WHERE e.IdEstacion = pIdEstacion;
  SELECT v.Dinero INTO vDinero FROM Venta v
  WHERE v.IdEstacion = pIdEstacion AND v.IdVentaLocal = pIdVentaLocal AND COALESCE(v.IdTipoTransaccion, 'EFEC') = 'EFEC';
  IF vCuenta IS NULL OR vDinero IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'ConvertirVentaEfectivoACredito: venta de contado o cuenta del vehiculo no existe';
  END IF;
  UPDATE Venta v SET v.IdTipoTransaccion = 'CRED', v.IdentificadorWeb = pIdentificadorWeb,
    v.IdTipoIdentificador = pIdTipoIdentificador, v.Placa = vPlaca, v.Kilometraje = COALESCE(pKilometraje, v.Kilometraje)
  WHERE v.IdEstacion = pIdEstacion AND v.IdVentaLocal = pIdVentaLocal;
  CALL IOT_EliminarPagosVenta(pIdVentaLocal, pIdEstacion);
  CALL IOT_InsertarPagoVenta(pIdVentaLocal, pIdEstacion, vDinero, COALESCE(vForma, 'CREDI'), CONCAT('Cuenta ', vCuenta));
  UPDATE CuentaClienteEDS c SET c.SaldoActual = c.SaldoActual - vDinero, c.FechaActualizacion = NOW()
  WHERE c.IdCuentaCliente = vCuenta;
END $$

DROP PROCEDURE IF EXISTS IOT_ConvertarVetaEfectivoACredito $$
CREATE PROCEDURE IOT_ConvertarVetaEfectivoACredito(IN IdVentaLocal INT, IN IdEstacion INT, IN IdentificadorWeb VARCHAR(100),
  IN IdTipoIdentificador VARCHAR(10))
BEGIN
  CALL IOT_ConvertirVentaEfectivoACreditoCuenta(IdVentaLocal, IdEstacion, IdentificadorWeb, IdTipoIdentificador, NULL);
END $$

-- As above by plate (pIdTipoIdentificador 'PLACA'); returns the converted sale
DROP PROCEDURE IF EXISTS IOT_ConvertirVentaEfectivoACredito $$
CREATE PROCEDURE IOT_ConvertirVentaEfectivoACredito(IN pIdVentaLocal INT, IN pIdEstacion INT, IN pIdentificadorWeb VARCHAR(100),
  IN pIdTipoIdentificador VARCHAR(10), IN pKilometraje INT)
BEGIN
  CALL IOT_ConvertirVentaEfectivoACreditoCuenta(pIdVentaLocal, pIdEstacion, pIdentificadorWeb, pIdTipoIdentificador, pKilometraje);
  CALL IOT_TraerVenta(pIdVentaLocal, pIdEstacion);
END $$

-- Card networks (RDB Redeban, CRBA Credibanco): the card terminal of a position asks for the sale to charge
-- (the position's last sale without an approved card payment) or to void (its last sale with one)
DROP PROCEDURE IF EXISTS RDB_TraerVentaPendientePagoRedeban $$
CREATE PROCEDURE RDB_TraerVentaPendientePagoRedeban(IN CodigoRedeban VARCHAR(50), IN NumeroPosicionLocal INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.Dinero, v.Volumen, v.IdTipoTransaccion, v.IdEstadoTransaccionPago, v.IdIslero
  FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE e.CodigoRedeban = CodigoRedeban AND v.NumeroPosicionLocal = NumeroPosicionLocal
    AND NOT EXISTS (SELECT 1 FROM PagoRedBancaria r WHERE r.IdVenta = v.IdVenta AND r.Aprobado = 1 AND r.Anulado = 0)
  ORDER BY v.FechaFinal DESC, v.IdVenta DESC LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS RDB_TraerVentaPendientePagoCredibanco $$
CREATE PROCEDURE RDB_TraerVentaPendientePagoCredibanco(IN CodigoRedeban VARCHAR(50), IN NumeroPosicionLocal INT)
BEGIN
  CALL RDB_TraerVentaPendientePagoRedeban(CodigoRedeban, NumeroPosicionLocal);
END $$

DROP PROCEDURE IF EXISTS RDB_TraerVentaPendienteAnulacionRedeban $$
CREATE PROCEDURE RDB_TraerVentaPendienteAnulacionRedeban(IN CodigoRedeban VARCHAR(50), IN NumeroPosicionLocal INT)
BEGIN
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.Dinero, v.Volumen, v.IdTipoTransaccion, v.IdEstadoTransaccionPago, v.IdIslero
  FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE e.CodigoRedeban = CodigoRedeban AND v.NumeroPosicionLocal = NumeroPosicionLocal
    AND EXISTS (SELECT 1 FROM PagoRedBancaria r WHERE r.IdVenta = v.IdVenta AND r.Aprobado = 1 AND r.Anulado = 0)
  ORDER BY v.FechaFinal DESC, v.IdVenta DESC LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarLogDatafono $$
CREATE PROCEDURE IOT_InsertarLogDatafono(IN idRedBancaria VARCHAR(10), IN trama TEXT)
BEGIN
  INSERT INTO LogDatafono (IdRedBancaria, Trama) VALUES (idRedBancaria, trama);
END $$

-- An approved card payment: kept for the network and added to the sale's payments (IdAprobacion)
DROP PROCEDURE IF EXISTS RDB_RegistrarPagoRedBancaria $$
CREATE PROCEDURE RDB_RegistrarPagoRedBancaria(IN pRed VARCHAR(10), IN pIdVenta INT, IN pIdAprobacion INT, IN pIdFormaPago VARCHAR(10),
  IN pValor DOUBLE, OUT pIdPago INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Venta v WHERE v.IdVenta = pIdVenta) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'RDB: la venta no existe';
  END IF;
  INSERT INTO PagoRedBancaria (IdRedBancaria, IdVenta, IdAprobacion, IdFormaPago, Valor) VALUES (pRed, pIdVenta, pIdAprobacion, pIdFormaPago, pValor);
  SET pIdPago = LAST_INSERT_ID();
  INSERT INTO PagoVenta (IdVenta, IdVentaLocal, IdEstacion, IdFormaPago, Valor, Referencia, IdAprobacion)
  SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, pIdFormaPago, pValor, pRed, pIdAprobacion FROM Venta v WHERE v.IdVenta = pIdVenta;
  UPDATE Venta v SET v.IdEstadoTransaccionPago = 'APRO' WHERE v.IdVenta = pIdVenta;
END $$

DROP PROCEDURE IF EXISTS RDB_InsertarPagoRedeban $$
CREATE PROCEDURE RDB_InsertarPagoRedeban(IN idVenta INT, IN idAprobacion INT, IN idFormaPago VARCHAR(10), IN valor DOUBLE,
  OUT idPago INT)
BEGIN
  CALL RDB_RegistrarPagoRedBancaria('RDB', idVenta, idAprobacion, idFormaPago, valor, idPago);
END $$

-- Credibanco gives the receipt (IdVentaLocal): the newest sale with that receipt still without an approved card payment
DROP PROCEDURE IF EXISTS RDB_InsertarPagoCredibanco $$
CREATE PROCEDURE RDB_InsertarPagoCredibanco(IN idVenta INT, IN idAprobacion INT, IN idFormaPago VARCHAR(10), IN valor DOUBLE,
  OUT idPago INT)
BEGIN
  DECLARE vVenta INT;
  SELECT MAX(v.IdVenta) INTO vVenta FROM Venta v WHERE v.IdVentaLocal = idVenta
    AND NOT EXISTS (SELECT 1 FROM PagoRedBancaria r WHERE r.IdVenta = v.IdVenta AND r.Aprobado = 1 AND r.Anulado = 0);
  CALL RDB_RegistrarPagoRedBancaria('CRBA', vVenta, idAprobacion, idFormaPago, valor, idPago);
END $$

DROP PROCEDURE IF EXISTS RDB_InsertarRechazoPagoRedeban $$
CREATE PROCEDURE RDB_InsertarRechazoPagoRedeban(IN idVenta INT, IN valor DOUBLE)
BEGIN
  INSERT INTO PagoRedBancaria (IdRedBancaria, IdVenta, Valor, Aprobado) VALUES ('RDB', idVenta, valor, 0);
  UPDATE Venta v SET v.IdEstadoTransaccionPago = 'RECH' WHERE v.IdVenta = idVenta;
END $$

-- Card payment voided at the network (Wompi, Bold...): the sale's (or shop sale's) approved card payments are voided
DROP PROCEDURE IF EXISTS IOT_AnularPagoRedBancaria $$
CREATE PROCEDURE IOT_AnularPagoRedBancaria(IN Idventa INT, OUT Resultado INT)
BEGIN
  UPDATE PagoRedBancaria r SET r.Anulado = 1 WHERE r.IdVenta = Idventa AND r.Aprobado = 1 AND r.Anulado = 0;
  SET Resultado = ROW_COUNT() > 0;
  UPDATE PagoVenta pv SET pv.Anulado = 1 WHERE pv.IdVenta = Idventa AND pv.IdAprobacion IS NOT NULL AND pv.Anulado = 0;
  SET Resultado = Resultado OR ROW_COUNT() > 0;
  UPDATE PagoVentaCanastilla g SET g.Anulado = 1 WHERE g.IdVentaCanastilla = Idventa AND g.IdAprobacion IS NOT NULL AND g.Anulado = 0;
  SET Resultado = Resultado OR ROW_COUNT() > 0;
  UPDATE Venta v SET v.IdEstadoTransaccionPago = 'ANUL' WHERE v.IdVenta = Idventa AND Resultado;
END $$

-- Shop (canastilla) sales, on the tables of 02_tablas_canastilla.sql. A product by its barcode among the station
-- owner's products (columns as CanastillaBL reads a product)
DROP PROCEDURE IF EXISTS IOT_TraerProductoCanastilla $$
CREATE PROCEDURE IOT_TraerProductoCanastilla(IN IdEstacion INT, IN CodigoBarras VARCHAR(50))
BEGIN
  SELECT p.IdProductoCanastilla, p.NombreProducto, p.DescripcionProducto, p.PrecioUnitario, p.Impuesto,
    COALESCE(p.IdCategoriaProducto, 0) AS IdCategoriaProducto, c.NombreCategoria AS NombreCategoriaProducto,
    p.CodigoSistema, p.CodigoBarras, p.Activo, p.IdPropietarioEDS, p.ControlInventario
  FROM Estacion e JOIN ProductoCanastilla p ON p.IdPropietarioEDS = e.IdPropietarioEDS
  LEFT JOIN CategoriaProductoCanastilla c ON c.IdCategoriaProducto = p.IdCategoriaProducto
  WHERE e.IdEstacion = IdEstacion AND p.CodigoBarras = CodigoBarras AND p.Activo = 1
  ORDER BY p.IdProductoCanastilla DESC LIMIT 1;
END $$

-- A shop sale: its receipt is the next number of the station's active POS resolution (one without positions first;
-- numbers shared with the fuel invoices of that resolution). Returns IdVentaCanastilla.
DROP PROCEDURE IF EXISTS IOT_InsertarVentaCanastilla $$
CREATE PROCEDURE IOT_InsertarVentaCanastilla(IN IdEstacion INT, IN Fecha DATETIME, IN Nit VARCHAR(30), IN Cliente VARCHAR(200),
  IN DireccionCliente VARCHAR(200), IN TelefonoCliente VARCHAR(50), IN Placa VARCHAR(20), IN ValorBruto DOUBLE, IN Impuesto DOUBLE,
  IN Descuento DOUBLE, IN ValorNeto DOUBLE, IN IdIslero INT, IN FechaInicioTurno DATETIME, IN FechaInicioTurnoCerrada DATETIME,
  IN NumeroIslaLocal INT, IN NumeroTerminalLocal INT, IN imei VARCHAR(50), IN NumeroPosicionLocal INT)
BEGIN
  DECLARE vRes, vRecibo INT;
  DECLARE vPrefijo VARCHAR(10);
  SELECT r.IdResolucionFacturacion, r.Prefijo INTO vRes, vPrefijo FROM ResolucionFacturacion r
  WHERE r.IdEstacion = IdEstacion AND r.Activa = 1 AND COALESCE(r.TipoFactura, '') = ''
  ORDER BY EXISTS (SELECT 1 FROM ResolucionPosicion rp WHERE rp.IdResolucionFacturacion = r.IdResolucionFacturacion),
    r.IdResolucionFacturacion DESC LIMIT 1;
  SELECT GREATEST(COALESCE((SELECT MAX(v.Recibo) FROM VentaCanastilla v WHERE v.IdResolucionFacturacion = vRes), 0),
                  COALESCE((SELECT MAX(f.NumeroFactura) FROM Factura f WHERE f.IdResolucionFacturacion = vRes), 0),
                  COALESCE((SELECT r.RangoInicial - 1 FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = vRes),
                           (SELECT MAX(v.Recibo) FROM VentaCanastilla v WHERE v.IdEstacion = IdEstacion), 0)) + 1 INTO vRecibo;
  INSERT INTO VentaCanastilla (IdEstacion, Fecha, Nit, Cliente, DireccionCliente, TelefonoCliente, Placa, ValorBruto, Impuesto,
    Descuento, ValorNeto, IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada, NumeroIslaLocal, NumeroTerminalLocal, Imei,
    NumeroPosicionLocal, IdResolucionFacturacion, Prefijo, Recibo)
  VALUES (IdEstacion, COALESCE(Fecha, NOW()), Nit, Cliente, DireccionCliente, TelefonoCliente, Placa, COALESCE(ValorBruto, 0),
    COALESCE(Impuesto, 0), COALESCE(Descuento, 0), COALESCE(ValorNeto, 0), IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada,
    NumeroIslaLocal, NumeroTerminalLocal, imei, NumeroPosicionLocal, vRes, vPrefijo, vRecibo);
  SELECT LAST_INSERT_ID() AS IdVentaCanastilla;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarDetalleVentaCanastilla $$
CREATE PROCEDURE IOT_InsertarDetalleVentaCanastilla(IN IdVentaCanastilla INT, IN IdProductoCanastilla INT, IN PrecioUnitario DOUBLE,
  IN Impuesto DOUBLE, IN Cantidad INT, IN Total DOUBLE)
BEGIN
  INSERT INTO DetalleVentaCanastilla (IdVentaCanastilla, IdProductoCanastilla, PrecioUnitario, Impuesto, Cantidad, Total)
  VALUES (IdVentaCanastilla, IdProductoCanastilla, PrecioUnitario, COALESCE(Impuesto, 0), Cantidad, Total);
END $$

-- What a sale takes out of stock: from the warehouse of the sale's island (NumIsla, else the island of position
-- Posicion) that has the product, else from the main one; logged as a VENTA movement
DROP PROCEDURE IF EXISTS IOT_CambiarStockProductoPorVenta $$
CREATE PROCEDURE IOT_CambiarStockProductoPorVenta(IN IdEstacion INT, IN NumIsla INT, IN Posicion INT, IN IdProducto INT,
  IN Cantidad INT, IN Fecha DATETIME, IN IdUsuario INT)
BEGIN
  DECLARE vIsla, vBodega INT;
  SET vIsla = NULLIF(NumIsla, 0);
  IF vIsla IS NULL THEN
    SELECT MIN(vp.NumeroIslaLocal) INTO vIsla FROM vPosicion vp WHERE vp.IdEstacion = IdEstacion AND vp.NumeroPosicionLocal = Posicion;
  END IF;
  SELECT b.IdBodega INTO vBodega FROM Bodega b JOIN ProductoBodega pb ON pb.IdBodega = b.IdBodega
  WHERE b.IdEstacion = IdEstacion AND b.Activo = 1 AND pb.IdProductoCanastilla = IdProducto AND pb.Activo = 1
    AND (b.NumIsla = vIsla OR b.Principal = 1)
  ORDER BY b.NumIsla = vIsla DESC, b.Principal DESC LIMIT 1;
  IF vBodega IS NOT NULL THEN
    UPDATE ProductoBodega pb SET pb.StockActual = pb.StockActual - Cantidad, pb.TipoActualizacion = 'VENTA',
      pb.IdUsuario = COALESCE(IdUsuario, 0), pb.FechaActualizacion = COALESCE(Fecha, NOW())
    WHERE pb.IdBodega = vBodega AND pb.IdProductoCanastilla = IdProducto;
    INSERT INTO MovimientoBodega (IdBodega, IdProductoCanastilla, Cantidad, StockActual, TipoAjuste, IdUsuario, Fecha)
    SELECT vBodega, IdProducto, -Cantidad, pb.StockActual, 'VENTA', IdUsuario, COALESCE(Fecha, NOW())
    FROM ProductoBodega pb WHERE pb.IdBodega = vBodega AND pb.IdProductoCanastilla = IdProducto;
  END IF;
END $$

-- Shop sales of the station made since the given time (the POS's shift start), newest receipt first
DROP PROCEDURE IF EXISTS IOT_TraerUltimasVentasCanastilla $$
CREATE PROCEDURE IOT_TraerUltimasVentasCanastilla(IN IdEstacion INT, IN FechaInicioTurnoCerrada DATETIME)
BEGIN
  SELECT v.IdVentaCanastilla, v.IdEstacion, v.Fecha, v.Nit, v.Cliente, v.ValorBruto, v.Impuesto, v.Descuento, v.ValorNeto,
    v.IdIslero, COALESCE(v.FechaInicioTurno, v.Fecha) AS FechaInicioTurno,
    COALESCE(v.FechaInicioTurnoCerrada, v.Fecha) AS FechaInicioTurnoCerrada, v.NumeroIslaLocal, v.Prefijo, v.Recibo,
    r.NumeroDocumento, v.Anulada
  FROM VentaCanastilla v LEFT JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = v.IdResolucionFacturacion
  WHERE v.IdEstacion = IdEstacion AND v.Fecha >= FechaInicioTurnoCerrada
  ORDER BY v.Recibo DESC, v.IdVentaCanastilla DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVentaCanastillaByRecibo $$
CREATE PROCEDURE IOT_TraerVentaCanastillaByRecibo(IN IdEstacion INT, IN Recibo INT)
BEGIN
  DECLARE vId INT;
  SELECT MAX(v.IdVentaCanastilla) INTO vId FROM VentaCanastilla v WHERE v.IdEstacion = IdEstacion AND v.Recibo = Recibo;
  CALL IOT_TraerVentaCanastilla(vId);
END $$

-- Void of a shop sale by receipt: its stock goes back to the warehouse it left. Resultado 1 done, 0 not found or already void
DROP PROCEDURE IF EXISTS IOT_AnularVentaCanastilla $$
CREATE PROCEDURE IOT_AnularVentaCanastilla(IN pIdRecibo INT, IN pIdEstacion INT, IN pResponsable VARCHAR(200),
  IN pMotivo VARCHAR(500), OUT Resultado INT)
BEGIN
  DECLARE vId, vIsla, vPos INT;
  SELECT MAX(v.IdVentaCanastilla) INTO vId FROM VentaCanastilla v
  WHERE v.IdEstacion = pIdEstacion AND v.Recibo = pIdRecibo AND v.Anulada = 0;
  SET Resultado = vId IS NOT NULL;
  IF vId IS NOT NULL THEN
    UPDATE VentaCanastilla v SET v.Anulada = 1, v.FechaAnulada = NOW(), v.Responsable = pResponsable, v.Motivo = pMotivo
    WHERE v.IdVentaCanastilla = vId;
    SELECT v.NumeroIslaLocal, v.NumeroPosicionLocal INTO vIsla, vPos FROM VentaCanastilla v WHERE v.IdVentaCanastilla = vId;
    BEGIN
      DECLARE vFin BOOLEAN DEFAULT 0;
      DECLARE vProducto, vCantidad INT;
      DECLARE c CURSOR FOR SELECT d.IdProductoCanastilla, d.Cantidad FROM DetalleVentaCanastilla d WHERE d.IdVentaCanastilla = vId;
      DECLARE CONTINUE HANDLER FOR NOT FOUND SET vFin = 1;
      OPEN c;
      devolver: LOOP
        FETCH c INTO vProducto, vCantidad;
        IF vFin THEN LEAVE devolver; END IF;
        CALL IOT_CambiarStockProductoPorVenta(pIdEstacion, vIsla, vPos, vProducto, -vCantidad, NOW(), NULL);
      END LOOP;
      CLOSE c;
    END;
  END IF;
END $$

DELIMITER ;
