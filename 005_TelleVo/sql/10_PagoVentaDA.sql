-- Stored procedure called by 005_TelleVo/src/PagoVentaDA.cs: the MercadoPago payment of a fuel sale (by IdVenta).
DELIMITER $$

-- Resultado = -1 when the sale does not exist; the sale's payment of that kind is updated, or added
DROP PROCEDURE IF EXISTS IOT_ActualizarPagoVentaMercadoPago $$
CREATE PROCEDURE IOT_ActualizarPagoVentaMercadoPago(IN IdVenta INT, IN Referencia VARCHAR(200), IN IdFormaPago VARCHAR(10),
  IN Valor DECIMAL(18,3), OUT Resultado INT)
BEGIN
  SET Resultado = IF(EXISTS (SELECT 1 FROM Venta v WHERE v.IdVenta = IdVenta), 1, -1);
  IF Resultado = 1 AND NOT EXISTS (SELECT 1 FROM PagoVenta pv WHERE pv.IdVenta = IdVenta AND pv.IdFormaPago = IdFormaPago) THEN
    INSERT INTO PagoVenta (IdVenta, IdVentaLocal, IdEstacion, IdFormaPago, Valor)
    SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, IdFormaPago, Valor FROM Venta v WHERE v.IdVenta = IdVenta;
  END IF;
  UPDATE PagoVenta pv SET pv.Referencia = Referencia, pv.Valor = Valor
  WHERE pv.IdVenta = IdVenta AND pv.IdFormaPago = IdFormaPago;
END $$

DELIMITER ;
