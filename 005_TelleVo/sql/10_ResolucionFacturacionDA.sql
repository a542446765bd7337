-- Stored procedures called by 005_TelleVo/src/ResolucionFacturacionDA.cs. The four billing-resolution procedures
-- below are also called by CanastillaDA with fewer parameters (TipoResolucion/TipoFactura then arrive as NULL and keep
-- their value; CanastillaDA.InsertarResolucionFacturacion reads the new id from the result set, ResolucionFacturacionDA
-- from Resultado).
DELIMITER $$

-- Resultado (and the result set): the new id, or -1 when the range or the dates are reversed (nothing is saved)
DROP PROCEDURE IF EXISTS IOT_InsertarResolucionFacturacion $$
CREATE PROCEDURE IOT_InsertarResolucionFacturacion(IN IdEstacion INT, IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME,
  IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT, IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT,
  IN FacturasAlerta INT, IN IdUsuario INT, IN TipoResolucion VARCHAR(20), OUT Resultado INT)
BEGIN
  SET Resultado = -1;
  IF RangoFinal >= RangoInicial AND FechaFin >= FechaInicio THEN
    INSERT INTO ResolucionFacturacion (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Prefijo,
      Activa, DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion)
    VALUES (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Prefijo, COALESCE(Activa, 1),
      DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion);
    SET Resultado = LAST_INSERT_ID();
  END IF;
  SELECT Resultado;
END $$

-- Resultado: 1 when the resolution exists, else 0
DROP PROCEDURE IF EXISTS IOT_ActualizarResolucionFacturacion $$
CREATE PROCEDURE IOT_ActualizarResolucionFacturacion(IN IdResolucionFacturacion INT, IN IdEstacion INT,
  IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT,
  IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN TipoResolucion VARCHAR(20),
  IN TipoFactura VARCHAR(20), OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
  UPDATE ResolucionFacturacion r SET r.IdEstacion = IdEstacion, r.NumeroDocumento = NumeroDocumento,
    r.FechaInicio = FechaInicio, r.FechaFin = FechaFin, r.RangoInicial = RangoInicial, r.RangoFinal = RangoFinal,
    r.Prefijo = Prefijo, r.Activa = Activa, r.DiasAlerta = DiasAlerta, r.FacturasAlerta = FacturasAlerta,
    r.TipoResolucion = COALESCE(TipoResolucion, r.TipoResolucion), r.TipoFactura = COALESCE(TipoFactura, r.TipoFactura)
  WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionFacturacion $$
CREATE PROCEDURE IOT_TraerResolucionFacturacion(IN IdResolucionFacturacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucionFacturacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionesFacturacion $$
CREATE PROCEDURE IOT_TraerResolucionesFacturacion(IN IdEstacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdEstacion = IdEstacion ORDER BY r.Activa DESC, r.FechaInicio DESC;
END $$

-- Electronic and contingency resolutions: TipoFactura 'ELECTRONICA' / 'CONTINGENCIA' (POS resolutions leave it NULL)
DROP PROCEDURE IF EXISTS IOT_InsertarResolucionFacturacionElectronica $$
CREATE PROCEDURE IOT_InsertarResolucionFacturacionElectronica(IN IdEstacion INT, IN NumeroDocumento VARCHAR(50),
  IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT, IN Prefijo VARCHAR(10),
  IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN IdUsuario INT, IN TipoResolucion VARCHAR(20),
  IN ClaveTecnica VARCHAR(200), OUT Resultado INT)
BEGIN
  CALL IOT_InsertarResolucionFacturacion(IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal,
    Prefijo, Activa, DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion, Resultado);
  UPDATE ResolucionFacturacion r SET r.TipoFactura = 'ELECTRONICA', r.ClaveTecnica = ClaveTecnica
  WHERE r.IdResolucionFacturacion = Resultado;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarResolucionFacturacionContingencia $$
CREATE PROCEDURE IOT_InsertarResolucionFacturacionContingencia(IN IdEstacion INT, IN NumeroDocumento VARCHAR(50),
  IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT, IN Prefijo VARCHAR(10),
  IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN IdUsuario INT, IN TipoResolucion VARCHAR(20),
  IN ClaveTecnica VARCHAR(200), OUT Resultado INT)
BEGIN
  CALL IOT_InsertarResolucionFacturacion(IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal,
    Prefijo, Activa, DiasAlerta, FacturasAlerta, IdUsuario, TipoResolucion, Resultado);
  UPDATE ResolucionFacturacion r SET r.TipoFactura = 'CONTINGENCIA', r.ClaveTecnica = ClaveTecnica
  WHERE r.IdResolucionFacturacion = Resultado;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarResolucionFacturacionElectronica $$
CREATE PROCEDURE IOT_ActualizarResolucionFacturacionElectronica(IN IdResolucionFacturacion INT, IN IdEstacion INT,
  IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT,
  IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN TipoResolucion VARCHAR(20),
  IN TipoFactura VARCHAR(20), OUT Resultado INT)
BEGIN
  CALL IOT_ActualizarResolucionFacturacion(IdResolucionFacturacion, IdEstacion, NumeroDocumento, FechaInicio, FechaFin,
    RangoInicial, RangoFinal, Prefijo, Activa, DiasAlerta, FacturasAlerta, TipoResolucion, COALESCE(TipoFactura, 'ELECTRONICA'), Resultado);
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarResolucionFacturacionContingencia $$
CREATE PROCEDURE IOT_ActualizarResolucionFacturacionContingencia(IN IdResolucionFacturacion INT, IN IdEstacion INT,
  IN NumeroDocumento VARCHAR(50), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN RangoInicial INT, IN RangoFinal INT,
  IN Prefijo VARCHAR(10), IN Activa BOOLEAN, IN DiasAlerta INT, IN FacturasAlerta INT, IN TipoResolucion VARCHAR(20),
  IN TipoFactura VARCHAR(20), OUT Resultado INT)
BEGIN
  CALL IOT_ActualizarResolucionFacturacion(IdResolucionFacturacion, IdEstacion, NumeroDocumento, FechaInicio, FechaFin,
    RangoInicial, RangoFinal, Prefijo, Activa, DiasAlerta, FacturasAlerta, TipoResolucion, COALESCE(TipoFactura, 'CONTINGENCIA'), Resultado);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionesFacturacionElectronica $$
CREATE PROCEDURE IOT_TraerResolucionesFacturacionElectronica(IN IdEstacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdEstacion = IdEstacion AND r.TipoFactura = 'ELECTRONICA'
  ORDER BY r.Activa DESC, r.FechaInicio DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionesFacturacionContingencia $$
CREATE PROCEDURE IOT_TraerResolucionesFacturacionContingencia(IN IdEstacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, r.ClaveTecnica
  FROM ResolucionFacturacion r WHERE r.IdEstacion = IdEstacion AND r.TipoFactura = 'CONTINGENCIA'
  ORDER BY r.Activa DESC, r.FechaInicio DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionFacturacionElectronica $$
CREATE PROCEDURE IOT_TraerResolucionFacturacionElectronica(IN IdResolucionFacturacion INT)
BEGIN
  CALL IOT_TraerResolucionFacturacion(IdResolucionFacturacion);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerResolucionFacturacionContingencia $$
CREATE PROCEDURE IOT_TraerResolucionFacturacionContingencia(IN IdResolucionFacturacion INT)
BEGIN
  CALL IOT_TraerResolucionFacturacion(IdResolucionFacturacion);
END $$

-- Active resolutions of the station of a POS terminal
DROP PROCEDURE IF EXISTS IOT_TraerResolucionPOS $$
CREATE PROCEDURE IOT_TraerResolucionPOS(IN Imei VARCHAR(50))
BEGIN
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Prefijo, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    r.TipoResolucion, r.TipoFactura, t.NumeroTerminalLocal,
    (SELECT MAX(f.NumeroFactura) FROM Factura f WHERE f.IdResolucionFacturacion = r.IdResolucionFacturacion) AS UltimaFactura
  FROM Terminal t JOIN ResolucionFacturacion r ON r.IdEstacion = t.IdEstacion
  WHERE t.Imei = Imei AND t.Activo = 1 AND r.Activa = 1 ORDER BY r.IdResolucionFacturacion;
END $$

-- Invoices of fuel sales (Factura) with their sale; electronic ones are those of an ELECTRONICA resolution
CREATE OR REPLACE VIEW vFactura AS
SELECT f.IdFactura, f.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.Prefijo, r.TipoFactura, f.NumeroFactura,
       CONCAT(COALESCE(r.Prefijo, ''), f.NumeroFactura) AS Factura, f.Fecha, f.Anulada, f.MotivoAnulacion, f.FechaAnulacion,
       f.IdVenta, v.IdVentaLocal, v.FechaFinal, v.Volumen, v.Dinero, v.Precio, v.Placa, v.Nit, v.NombreCliente,
       v.DireccionCliente, v.NumeroPosicionLocal,
       (SELECT COALESCE(SUM(n.Monto), 0) FROM NotaDebito n WHERE n.IdResolucionFacturacion = f.IdResolucionFacturacion
          AND n.NumeroFactura = f.NumeroFactura) AS NotasDebito
FROM Factura f JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = f.IdResolucionFacturacion
LEFT JOIN Venta v ON v.IdVenta = f.IdVenta $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturasEstacion $$
CREATE PROCEDURE IOT_TraerFacturasEstacion(IN IdEstacion INT)
BEGIN
  SELECT f.* FROM vFactura f WHERE f.IdEstacion = IdEstacion AND COALESCE(f.TipoFactura, '') <> 'ELECTRONICA'
  ORDER BY f.Fecha DESC, f.IdFactura DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturasNumFactura $$
CREATE PROCEDURE IOT_TraerFacturasNumFactura(IN IdEstacion INT, IN NumFactura INT)
BEGIN
  SELECT f.* FROM vFactura f WHERE f.IdEstacion = IdEstacion AND f.NumeroFactura = NumFactura
    AND COALESCE(f.TipoFactura, '') <> 'ELECTRONICA' ORDER BY f.IdFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturasEstacionxFecha $$
CREATE PROCEDURE IOT_TraerFacturasEstacionxFecha(IN IdEstacion INT, IN FechaIni DATETIME, IN FechaFin DATETIME)
BEGIN
  SELECT f.* FROM vFactura f WHERE f.IdEstacion = IdEstacion AND f.Fecha BETWEEN FechaIni AND FechaFin
    AND COALESCE(f.TipoFactura, '') <> 'ELECTRONICA' ORDER BY f.Fecha, f.IdFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFactura $$
CREATE PROCEDURE IOT_TraerFactura(IN IdResolucion INT, IN Factura INT)
BEGIN
  SELECT f.* FROM vFactura f WHERE f.IdResolucionFacturacion = IdResolucion AND f.NumeroFactura = Factura;
END $$

-- Returns the number of invoices voided (0 when it does not exist or was already voided)
DROP PROCEDURE IF EXISTS IOT_AnularFactura $$
CREATE PROCEDURE IOT_AnularFactura(IN IdResolucion INT, IN Factura INT, IN Motivo VARCHAR(500), IN FechaAnulacion DATETIME,
  IN IdUsuario INT)
BEGIN
  DECLARE vId INT;
  SELECT f.IdFactura INTO vId FROM Factura f
  WHERE f.IdResolucionFacturacion = IdResolucion AND f.NumeroFactura = Factura AND f.Anulada = 0;
  UPDATE Factura f SET f.Anulada = 1, f.MotivoAnulacion = Motivo, f.FechaAnulacion = FechaAnulacion,
    f.IdUsuarioAnulacion = IdUsuario WHERE f.IdFactura = vId;
  SELECT COUNT(vId) AS Anuladas;
END $$

DROP PROCEDURE IF EXISTS IOT_CrearNotaDebito $$
CREATE PROCEDURE IOT_CrearNotaDebito(IN IdResolucion INT, IN Factura INT, IN Monto DOUBLE, IN Motivo VARCHAR(500),
  IN Fecha DATETIME, IN IdUsuario INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Factura f WHERE f.IdResolucionFacturacion = IdResolucion AND f.NumeroFactura = Factura) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'IOT_CrearNotaDebito: la factura no existe';
  END IF;
  INSERT INTO NotaDebito (IdResolucionFacturacion, NumeroFactura, Monto, Motivo, Fecha, IdUsuario)
  VALUES (IdResolucion, Factura, Monto, Motivo, Fecha, IdUsuario);
END $$

-- Invoice number a Beagle controller gave a sale (Venta = the receipt of the sale at the resolution's station)
DROP PROCEDURE IF EXISTS IOT_InsertarFacturaBeagle $$
CREATE PROCEDURE IOT_InsertarFacturaBeagle(IN IdResolucion INT, IN Factura INT, IN Venta INT)
BEGIN
  INSERT INTO Factura (IdResolucionFacturacion, NumeroFactura, IdVenta)
  SELECT r.IdResolucionFacturacion, Factura,
         (SELECT v.IdVenta FROM Venta v WHERE v.IdEstacion = r.IdEstacion AND v.IdVentaLocal = Venta)
  FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucion
  ON DUPLICATE KEY UPDATE IdVenta = VALUES(IdVenta);
  SELECT COALESCE(MAX(f.IdFactura), 0) AS IdFactura FROM Factura f
  WHERE f.IdResolucionFacturacion = IdResolucion AND f.NumeroFactura = Factura;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarDatosFacturaVentaLocal $$
CREATE PROCEDURE IOT_InsertarDatosFacturaVentaLocal(IN IdVentaLocal INT, IN IdEstacion INT, IN nit VARCHAR(30),
  IN nombre VARCHAR(200), IN direccion VARCHAR(200))
BEGIN
  UPDATE Venta v SET v.Nit = nit, v.NombreCliente = nombre, v.DireccionCliente = direccion
  WHERE v.IdVentaLocal = IdVentaLocal AND v.IdEstacion = IdEstacion;
END $$

-- The resolution a fuel sale is printed with, and its invoice number: the first call numbers the sale with the
-- next number of the active resolution of its position (else of the station's resolution without positions; the
-- numbers are shared with the shop sales' receipts of that resolution)
DROP PROCEDURE IF EXISTS IOT_TraerResolucionEstacion $$
CREATE PROCEDURE IOT_TraerResolucionEstacion(IN IdEstacion INT, IN IdVentaLocal INT)
BEGIN
  DECLARE vVenta, vPosicion, vRes, vNum INT;
  SELECT v.IdVenta, v.IdPosicion INTO vVenta, vPosicion FROM Venta v
  WHERE v.IdEstacion = IdEstacion AND v.IdVentaLocal = IdVentaLocal;
  SELECT f.IdResolucionFacturacion, f.NumeroFactura INTO vRes, vNum FROM Factura f
  WHERE f.IdVenta = vVenta AND f.Anulada = 0 ORDER BY f.IdFactura DESC LIMIT 1;
  IF vRes IS NULL THEN
    SELECT r.IdResolucionFacturacion INTO vRes FROM ResolucionFacturacion r
    WHERE r.IdEstacion = IdEstacion AND r.Activa = 1 AND COALESCE(r.TipoFactura, '') = ''
      AND (EXISTS (SELECT 1 FROM ResolucionPosicion rp WHERE rp.IdResolucionFacturacion = r.IdResolucionFacturacion
                   AND rp.IdPosicion = vPosicion)
           OR NOT EXISTS (SELECT 1 FROM ResolucionPosicion rp WHERE rp.IdResolucionFacturacion = r.IdResolucionFacturacion))
    ORDER BY EXISTS (SELECT 1 FROM ResolucionPosicion rp WHERE rp.IdResolucionFacturacion = r.IdResolucionFacturacion) DESC,
      r.IdResolucionFacturacion DESC LIMIT 1;
    IF vRes IS NOT NULL AND vVenta IS NOT NULL THEN
      SELECT GREATEST(r.RangoInicial - 1,
               COALESCE((SELECT MAX(f.NumeroFactura) FROM Factura f WHERE f.IdResolucionFacturacion = vRes), 0),
               COALESCE((SELECT MAX(c.Recibo) FROM VentaCanastilla c WHERE c.IdResolucionFacturacion = vRes), 0)) + 1 INTO vNum
      FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = vRes;
      INSERT INTO Factura (IdResolucionFacturacion, NumeroFactura, IdVenta) VALUES (vRes, vNum, vVenta);
    END IF;
  END IF;
  SELECT r.IdResolucionFacturacion, r.IdEstacion, r.NumeroDocumento, r.Prefijo, r.FechaInicio, r.FechaFin, r.RangoInicial,
    r.RangoFinal, r.Activa, COALESCE(r.DiasAlerta, 0) AS DiasAlerta, COALESCE(r.FacturasAlerta, 0) AS FacturasAlerta,
    vNum AS NumeroFactura
  FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = vRes;
END $$

DELIMITER ;
