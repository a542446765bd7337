-- Stored procedures called by 005_TelleVo/src/RestriccionVehiculoDA.cs (limits of a vehicle, with its allowed days,
-- stations and product families; none listed = all allowed).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_ActualizarRestriccionVehiculo $$
CREATE PROCEDURE IOT_ActualizarRestriccionVehiculo(IN IdRestriccionVehiculo INT, IN IdPropietarioEDS INT, IN Placa VARCHAR(20),
  IN VisitasDia INT, IN VisitasSemana INT, IN VisitasMes INT, IN PorVolumen BOOLEAN, IN ValorVisita DECIMAL(18,3),
  IN ValorSemana DECIMAL(18,3), IN ValorMes DECIMAL(18,3), IN Activa BOOLEAN)
BEGIN
  UPDATE RestriccionVehiculo r SET r.IdPropietarioEDS = IdPropietarioEDS, r.Placa = UPPER(Placa), r.VisitasDia = VisitasDia,
    r.VisitasSemana = VisitasSemana, r.VisitasMes = VisitasMes, r.PorVolumen = PorVolumen, r.ValorVisita = ValorVisita,
    r.ValorSemana = ValorSemana, r.ValorMes = ValorMes, r.Activa = Activa
  WHERE r.IdRestriccionVehiculo = IdRestriccionVehiculo;
END $$

DROP PROCEDURE IF EXISTS IOT_EliminarRestriccionesDia $$
CREATE PROCEDURE IOT_EliminarRestriccionesDia(IN IdRestriccionVehiculo INT)
BEGIN
  DELETE FROM RestriccionDia WHERE RestriccionDia.IdRestriccionVehiculo = IdRestriccionVehiculo;
END $$

DROP PROCEDURE IF EXISTS IOT_EliminarRestriccionesEstacion $$
CREATE PROCEDURE IOT_EliminarRestriccionesEstacion(IN IdRestriccionVehiculo INT)
BEGIN
  DELETE FROM RestriccionEstacion WHERE RestriccionEstacion.IdRestriccionVehiculo = IdRestriccionVehiculo;
END $$

DROP PROCEDURE IF EXISTS IOT_EliminarRestriccionesFamiliaProducto $$
CREATE PROCEDURE IOT_EliminarRestriccionesFamiliaProducto(IN IdRestriccionVehiculo INT)
BEGIN
  DELETE FROM RestriccionFamiliaProducto WHERE RestriccionFamiliaProducto.IdRestriccionVehiculo = IdRestriccionVehiculo;
END $$

-- Returns the new id (ExecuteScalar)
DROP PROCEDURE IF EXISTS IOT_InsertarRestriccionVehiculo $$
CREATE PROCEDURE IOT_InsertarRestriccionVehiculo(IN IdPropietarioEDS INT, IN Placa VARCHAR(20), IN VisitasDia INT,
  IN VisitasSemana INT, IN VisitasMes INT, IN PorVolumen BOOLEAN, IN ValorVisita DECIMAL(18,3), IN ValorSemana DECIMAL(18,3),
  IN ValorMes DECIMAL(18,3), IN Activa BOOLEAN)
BEGIN
  INSERT INTO RestriccionVehiculo (IdPropietarioEDS, Placa, VisitasDia, VisitasSemana, VisitasMes, PorVolumen, ValorVisita,
    ValorSemana, ValorMes, Activa)
  VALUES (IdPropietarioEDS, UPPER(Placa), VisitasDia, VisitasSemana, VisitasMes, PorVolumen, ValorVisita, ValorSemana,
    ValorMes, COALESCE(Activa, 1));
  SELECT LAST_INSERT_ID() AS IdRestriccionVehiculo;
END $$

-- Dia: 1 = Sunday ... 7 = Saturday; anything else is an error
DROP PROCEDURE IF EXISTS IOT_InsertarRestriccionDia $$
CREATE PROCEDURE IOT_InsertarRestriccionDia(IN IdRestriccionVehiculo INT, IN Dia INT)
BEGIN
  IF Dia NOT BETWEEN 1 AND 7 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Dia no valido (1 domingo ... 7 sabado)';
  END IF;
  INSERT INTO RestriccionDia (IdRestriccionVehiculo, Dia) VALUES (IdRestriccionVehiculo, Dia);
  SELECT LAST_INSERT_ID() AS IdRestriccionDia;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarRestriccionEstacion $$
CREATE PROCEDURE IOT_InsertarRestriccionEstacion(IN IdRestriccionVehiculo INT, IN IdEstacion INT)
BEGIN
  INSERT INTO RestriccionEstacion (IdRestriccionVehiculo, IdEstacion) VALUES (IdRestriccionVehiculo, IdEstacion);
  SELECT LAST_INSERT_ID() AS IdRestriccionEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarRestriccionFamiliaProducto $$
CREATE PROCEDURE IOT_InsertarRestriccionFamiliaProducto(IN IdRestriccionVehiculo INT, IN IdFamiliaProducto VARCHAR(10))
BEGIN
  INSERT INTO RestriccionFamiliaProducto (IdRestriccionVehiculo, IdFamiliaProducto) VALUES (IdRestriccionVehiculo, IdFamiliaProducto);
  SELECT LAST_INSERT_ID() AS IdRestriccionFamiliaProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRestriccionesDia $$
CREATE PROCEDURE IOT_TraerRestriccionesDia(IN IdRestriccionVehiculo INT)
BEGIN
  SELECT d.IdRestriccionDia, d.IdRestriccionVehiculo, d.Dia FROM RestriccionDia d
  WHERE d.IdRestriccionVehiculo = IdRestriccionVehiculo ORDER BY d.Dia;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRestriccionesEstacion $$
CREATE PROCEDURE IOT_TraerRestriccionesEstacion(IN IdRestriccionVehiculo INT)
BEGIN
  SELECT x.IdRestriccionEstacion, x.IdRestriccionVehiculo, x.IdEstacion, e.NombreEstacion
  FROM RestriccionEstacion x LEFT JOIN Estacion e ON e.IdEstacion = x.IdEstacion
  WHERE x.IdRestriccionVehiculo = IdRestriccionVehiculo ORDER BY x.IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRestriccionesFamiliaProducto $$
CREATE PROCEDURE IOT_TraerRestriccionesFamiliaProducto(IN IdRestriccionVehiculo INT)
BEGIN
  SELECT x.IdRestriccionFamiliaProducto, x.IdRestriccionVehiculo, x.IdFamiliaProducto, f.Nombre
  FROM RestriccionFamiliaProducto x LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = x.IdFamiliaProducto
  WHERE x.IdRestriccionVehiculo = IdRestriccionVehiculo ORDER BY x.IdFamiliaProducto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerRestriccionVehiculo $$
CREATE PROCEDURE IOT_TraerRestriccionVehiculo(IN IdPropietarioEDS INT, IN Placa VARCHAR(20))
BEGIN
  SELECT r.* FROM RestriccionVehiculo r WHERE r.IdPropietarioEDS = IdPropietarioEDS AND r.Placa = UPPER(Placa)
  ORDER BY r.Activa DESC, r.IdRestriccionVehiculo DESC;
END $$

DELIMITER ;
