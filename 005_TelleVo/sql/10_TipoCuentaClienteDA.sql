-- Stored procedure called by 005_TelleVo/src/TipoCuentaClienteDA.cs.
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_TraerTiposCuentaCliente $$
CREATE PROCEDURE IOT_TraerTiposCuentaCliente()
BEGIN
  SELECT t.IdTipoCuentaCliente, t.TipoCuentaCliente, t.IdFormaPago FROM TipoCuentaCliente t ORDER BY t.TipoCuentaCliente;
END $$

DELIMITER ;
