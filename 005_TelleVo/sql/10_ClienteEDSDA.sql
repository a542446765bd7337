-- Stored procedures called by 005_TelleVo/src/ClienteEDSDA.cs (fleet customers of an owner).
DELIMITER $$

-- Resultado: the new customer's id, 0 when the owner already has a customer with that NIT
DROP PROCEDURE IF EXISTS IOT_InsertarClienteEDS $$
CREATE PROCEDURE IOT_InsertarClienteEDS(IN Nombre VARCHAR(200), IN NIT VARCHAR(30), IN Direccion VARCHAR(200),
  IN Telefono VARCHAR(50), IN Contacto VARCHAR(200), IN Email VARCHAR(200), IN IdPropietarioEDS INT, IN Activo BOOLEAN,
  IN IdEstacion INT, IN IdUsuario INT, OUT Resultado INT)
BEGIN
  IF EXISTS (SELECT 1 FROM ClienteEDS c WHERE c.IdPropietarioEDS = IdPropietarioEDS AND c.NIT = NIT) THEN
    SET Resultado = 0;
  ELSE
    INSERT INTO ClienteEDS (Nombre, NIT, Direccion, Telefono, Contacto, Email, IdPropietarioEDS, Activo, IdEstacion, IdUsuario)
    VALUES (Nombre, NIT, Direccion, Telefono, Contacto, Email, IdPropietarioEDS, COALESCE(Activo, 1), IdEstacion, IdUsuario);
    SET Resultado = LAST_INSERT_ID();
  END IF;
END $$

-- Resultado: 1 updated, 0 no such customer
DROP PROCEDURE IF EXISTS IOT_ActualizarClienteEDS $$
CREATE PROCEDURE IOT_ActualizarClienteEDS(IN IdClienteEDS INT, IN Nombre VARCHAR(200), IN NIT VARCHAR(30),
  IN Direccion VARCHAR(200), IN Telefono VARCHAR(50), IN Contacto VARCHAR(200), IN Email VARCHAR(200),
  IN IdDescuentoClienteEDS INT, IN IdPropietarioEDS INT, IN Activo BOOLEAN, OUT Resultado INT)
BEGIN
  SET Resultado = (SELECT COUNT(*) FROM ClienteEDS c WHERE c.IdClienteEDS = IdClienteEDS);
  UPDATE ClienteEDS c SET c.Nombre = Nombre, c.NIT = NIT, c.Direccion = Direccion, c.Telefono = Telefono,
    c.Contacto = Contacto, c.Email = Email, c.IdDescuentoClienteEDS = NULLIF(IdDescuentoClienteEDS, 0),
    c.IdPropietarioEDS = IdPropietarioEDS, c.Activo = Activo
  WHERE c.IdClienteEDS = IdClienteEDS;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerClienteEDS $$
CREATE PROCEDURE IOT_TraerClienteEDS(IN IdClienteEDS INT)
BEGIN
  SELECT c.* FROM ClienteEDS c WHERE c.IdClienteEDS = IdClienteEDS;
END $$

-- Customers registered at the station
DROP PROCEDURE IF EXISTS IOT_TraerClientesEDS $$
CREATE PROCEDURE IOT_TraerClientesEDS(IN idEstacion INT)
BEGIN
  SELECT c.* FROM ClienteEDS c WHERE c.IdEstacion = idEstacion ORDER BY c.Nombre;
END $$

-- Customers an owner's stations share, with the station each was registered at
DROP PROCEDURE IF EXISTS IOT_TraerClientesCompartidos $$
CREATE PROCEDURE IOT_TraerClientesCompartidos(IN IdPropietarioEDS INT)
BEGIN
  SELECT c.*, e.NombreEstacion FROM ClienteEDS c LEFT JOIN Estacion e ON e.IdEstacion = c.IdEstacion
  WHERE c.IdPropietarioEDS = IdPropietarioEDS ORDER BY c.Nombre;
END $$

DELIMITER ;
