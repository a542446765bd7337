-- Stored procedures called by 005_TelleVo/src/DescuentoClienteEDSDA.cs (discounts of a fleet customer).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_ActualizarDescuentoClienteEDS $$
CREATE PROCEDURE IOT_ActualizarDescuentoClienteEDS(IN IdDescuentoClienteEDS INT, IN Valor DECIMAL(18,2),
  IN EsPorcentaje BOOLEAN, IN FechaFinalizacion DATETIME, IN Activo BOOLEAN)
BEGIN
  UPDATE DescuentoClienteEDS d SET d.Valor = Valor, d.EsPorcentaje = EsPorcentaje, d.FechaFinalizacion = FechaFinalizacion,
    d.Activo = Activo
  WHERE d.IdDescuentoClienteEDS = IdDescuentoClienteEDS;
END $$

-- Returns the new id (ExecuteScalar); an active discount becomes the customer's discount, -1 for an unknown customer
DROP PROCEDURE IF EXISTS IOT_InsertarDescuentoClienteEDS $$
CREATE PROCEDURE IOT_InsertarDescuentoClienteEDS(IN IdClienteEDS INT, IN Valor DECIMAL(18,2), IN EsPorcentaje BOOLEAN,
  IN FechaFinalizacion DATETIME, IN Activo BOOLEAN)
BEGIN
  DECLARE vId INT DEFAULT -1;
  IF EXISTS (SELECT 1 FROM ClienteEDS c WHERE c.IdClienteEDS = IdClienteEDS) THEN
    INSERT INTO DescuentoClienteEDS (IdClienteEDS, Valor, EsPorcentaje, FechaFinalizacion, Activo)
    VALUES (IdClienteEDS, Valor, COALESCE(EsPorcentaje, 0), FechaFinalizacion, COALESCE(Activo, 1));
    SET vId = LAST_INSERT_ID();
    UPDATE ClienteEDS c SET c.IdDescuentoClienteEDS = vId WHERE c.IdClienteEDS = IdClienteEDS AND COALESCE(Activo, 1) = 1;
  END IF;
  SELECT vId AS IdDescuentoClienteEDS;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDescuentoClienteEDS $$
CREATE PROCEDURE IOT_TraerDescuentoClienteEDS(IN IdDescuentoClienteEDS INT)
BEGIN
  SELECT d.IdDescuentoClienteEDS, d.IdClienteEDS, d.Valor, d.EsPorcentaje, d.FechaCreacion, d.FechaFinalizacion, d.Activo
  FROM DescuentoClienteEDS d WHERE d.IdDescuentoClienteEDS = IdDescuentoClienteEDS;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDescuentosClienteEDS $$
CREATE PROCEDURE IOT_TraerDescuentosClienteEDS(IN IdClienteEDS INT)
BEGIN
  SELECT d.IdDescuentoClienteEDS, d.IdClienteEDS, d.Valor, d.EsPorcentaje, d.FechaCreacion, d.FechaFinalizacion, d.Activo
  FROM DescuentoClienteEDS d WHERE d.IdClienteEDS = IdClienteEDS ORDER BY d.Activo DESC, d.FechaCreacion DESC;
END $$

DELIMITER ;
