-- Stored procedures called by 005_TelleVo/src/ResolucionFacturacionElectronicaDA.cs: invoices of fuel sales under an
-- electronic resolution (vFactura, ResolucionFacturacion.TipoFactura = 'ELECTRONICA'; 10_ResolucionFacturacionDA.sql).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturasElectronicasEstacion $$
CREATE PROCEDURE IOT_TraerFacturasElectronicasEstacion(IN IdEstacion INT)
BEGIN
  SELECT f.* FROM vFactura f WHERE f.IdEstacion = IdEstacion AND f.TipoFactura = 'ELECTRONICA'
  ORDER BY f.Fecha DESC, f.IdFactura DESC;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturasElectronicasNumFactura $$
CREATE PROCEDURE IOT_TraerFacturasElectronicasNumFactura(IN IdEstacion INT, IN NumFactura INT)
BEGIN
  SELECT f.* FROM vFactura f
  WHERE f.IdEstacion = IdEstacion AND f.NumeroFactura = NumFactura AND f.TipoFactura = 'ELECTRONICA' ORDER BY f.IdFactura;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFacturaElectronica $$
CREATE PROCEDURE IOT_TraerFacturaElectronica(IN IdResolucion INT, IN Factura INT)
BEGIN
  SELECT f.* FROM vFactura f
  WHERE f.IdResolucionFacturacion = IdResolucion AND f.NumeroFactura = Factura AND f.TipoFactura = 'ELECTRONICA';
END $$

-- Returns the number of invoices voided
DROP PROCEDURE IF EXISTS IOT_AnularFacturaElectronica $$
CREATE PROCEDURE IOT_AnularFacturaElectronica(IN IdResolucion INT, IN Factura INT, IN Motivo VARCHAR(500),
  IN FechaAnulacion DATETIME, IN IdUsuario INT)
BEGIN
  IF EXISTS (SELECT 1 FROM ResolucionFacturacion r WHERE r.IdResolucionFacturacion = IdResolucion AND r.TipoFactura = 'ELECTRONICA') THEN
    CALL IOT_AnularFactura(IdResolucion, Factura, Motivo, FechaAnulacion, IdUsuario);
  ELSE
    SELECT 0 AS Anuladas;
  END IF;
END $$

DELIMITER ;
