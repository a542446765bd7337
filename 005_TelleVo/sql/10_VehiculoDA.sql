-- Stored procedures called by 005_TelleVo/src/VehiculoDA.cs (vehicles of an owner's fleet customers, and the
-- spreadsheet export/import of an account's vehicles with their identifier and restrictions).
DELIMITER $$

DROP PROCEDURE IF EXISTS IOT_ActualizarVehiculo $$
CREATE PROCEDURE IOT_ActualizarVehiculo(IN idPropietarioEDS INT, IN placa VARCHAR(20), IN idTipoVehiculo VARCHAR(10),
  IN activo BOOLEAN, IN idClienteEDS INT, IN idPropietario INT, IN idCuentaCliente INT, IN idDescuentoClienteEDS INT)
BEGIN
  UPDATE Vehiculo v SET v.IdTipoVehiculo = idTipoVehiculo, v.Activo = activo, v.IdClienteEDS = idClienteEDS,
    v.IdPropietario = idPropietario, v.IdCuentaCliente = idCuentaCliente,
    v.IdDescuentoClienteEDS = NULLIF(idDescuentoClienteEDS, 0), v.FechaActualizacion = NOW()
  WHERE v.IdPropietarioEDS = idPropietarioEDS AND v.Placa = UPPER(placa);
END $$

-- Returns the new id (ExecuteScalar); a plate the owner already has fails on the unique key
DROP PROCEDURE IF EXISTS IOT_InsertarVehiculo $$
CREATE PROCEDURE IOT_InsertarVehiculo(IN idPropietarioEDS INT, IN placa VARCHAR(20), IN idTipoVehiculo VARCHAR(10),
  IN activo BOOLEAN, IN idClienteEDS INT, IN idPropietario INT, IN idCuentaCliente INT, IN idDescuentoClienteEDS INT)
BEGIN
  INSERT INTO Vehiculo (IdPropietarioEDS, Placa, IdTipoVehiculo, Activo, IdClienteEDS, IdPropietario, IdCuentaCliente,
    IdDescuentoClienteEDS)
  VALUES (idPropietarioEDS, UPPER(placa), idTipoVehiculo, COALESCE(activo, 1), idClienteEDS, idPropietario, idCuentaCliente,
    NULLIF(idDescuentoClienteEDS, 0));
  SELECT LAST_INSERT_ID() AS IdVehiculo;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVehiculo $$
CREATE PROCEDURE IOT_TraerVehiculo(IN IdPropietarioEDS INT, IN Placa VARCHAR(20))
BEGIN
  SELECT v.*, t.TipoVehiculo, c.Nombre AS NombreCliente, cu.Nombre AS NombreCuenta
  FROM Vehiculo v LEFT JOIN TipoVehiculo t ON t.IdTipoVehiculo = v.IdTipoVehiculo
  LEFT JOIN ClienteEDS c ON c.IdClienteEDS = v.IdClienteEDS LEFT JOIN CuentaClienteEDS cu ON cu.IdCuentaCliente = v.IdCuentaCliente
  WHERE v.IdPropietarioEDS = IdPropietarioEDS AND v.Placa = UPPER(Placa);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVehiculosPorClienteEDS $$
CREATE PROCEDURE IOT_TraerVehiculosPorClienteEDS(IN IdClienteEDS INT)
BEGIN
  SELECT v.*, t.TipoVehiculo, cu.Nombre AS NombreCuenta
  FROM Vehiculo v LEFT JOIN TipoVehiculo t ON t.IdTipoVehiculo = v.IdTipoVehiculo
  LEFT JOIN CuentaClienteEDS cu ON cu.IdCuentaCliente = v.IdCuentaCliente
  WHERE v.IdClienteEDS = IdClienteEDS ORDER BY v.Placa;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerVehiculosPorCuenta $$
CREATE PROCEDURE IOT_TraerVehiculosPorCuenta(IN IdCuentaCliente INT)
BEGIN
  SELECT v.*, t.TipoVehiculo FROM Vehiculo v LEFT JOIN TipoVehiculo t ON t.IdTipoVehiculo = v.IdTipoVehiculo
  WHERE v.IdCuentaCliente = IdCuentaCliente ORDER BY v.Placa;
END $$

-- Plates containing the text, of the owner and (when given) of one customer
DROP PROCEDURE IF EXISTS IOT_TraerVehiculosPorPlaca $$
CREATE PROCEDURE IOT_TraerVehiculosPorPlaca(IN IdPropietarioEDS INT, IN IdClienteEDS INT, IN Placa VARCHAR(20))
BEGIN
  SELECT v.*, t.TipoVehiculo FROM Vehiculo v LEFT JOIN TipoVehiculo t ON t.IdTipoVehiculo = v.IdTipoVehiculo
  WHERE v.IdPropietarioEDS = IdPropietarioEDS AND (COALESCE(IdClienteEDS, 0) = 0 OR v.IdClienteEDS = IdClienteEDS)
    AND v.Placa LIKE CONCAT('%', UPPER(Placa), '%')
  ORDER BY v.Placa;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTiposVehiculo $$
CREATE PROCEDURE IOT_TraerTiposVehiculo()
BEGIN
  SELECT t.IdTipoVehiculo, t.TipoVehiculo FROM TipoVehiculo t ORDER BY t.TipoVehiculo;
END $$

-- One row per vehicle of the account, columns named as VehiculoExportarModel (families and days: 1 allowed, 0 not;
-- Acumulado*: approved authorisations and the sales made with them this day/week/month)
DROP PROCEDURE IF EXISTS IOT_TraerVehiculosPorCuentaExportar $$
CREATE PROCEDURE IOT_TraerVehiculosPorCuentaExportar(IN IdCuentaCliente INT)
BEGIN
  DECLARE vIniSem DATE DEFAULT DATE_SUB(CURDATE(), INTERVAL WEEKDAY(CURDATE()) DAY);
  DECLARE vIniMes DATE DEFAULT DATE_SUB(CURDATE(), INTERVAL DAYOFMONTH(CURDATE()) - 1 DAY);
  SELECT cl.Nombre AS NombreCliente, cu.Nombre AS NombreCuenta, v.Placa, i.IdTipoIdentificador, i.Identificador,
    COALESCE(r.VisitasDia, 0) AS VisitasDia, COALESCE(r.VisitasSemana, 0) AS VisitasSemana, COALESCE(r.VisitasMes, 0) AS VisitasMes,
    COALESCE(r.PorVolumen, 0) AS PorVolumen, COALESCE(r.ValorVisita, 0) AS ValorVisita,
    COALESCE(r.ValorSemana, 0) AS ValorSemana, COALESCE(r.ValorMes, 0) AS ValorMes,
    (SELECT COUNT(*) FROM AutorizacionOnLine a WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa
       AND a.IdEstadoAutorizacion = 'AUTOR' AND a.FechaSolicitud >= CURDATE()) AS AcumuladoVisitasDia,
    (SELECT COUNT(*) FROM AutorizacionOnLine a WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa
       AND a.IdEstadoAutorizacion = 'AUTOR' AND a.FechaSolicitud >= vIniSem) AS AcumuladoVisitasSemana,
    (SELECT COUNT(*) FROM AutorizacionOnLine a WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa
       AND a.IdEstadoAutorizacion = 'AUTOR' AND a.FechaSolicitud >= vIniMes) AS AcumuladoVisitasMes,
    (SELECT COALESCE(SUM(ve.Dinero), 0) FROM AutorizacionOnLine a JOIN Venta ve ON ve.IdEstacion = a.IdEstacion AND ve.NumeroAutorizacionOnLine = a.NumeroAutorizacionOnLine
       WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa AND a.FechaSolicitud >= CURDATE()) AS AcumuladoValorDia,
    (SELECT COALESCE(SUM(ve.Dinero), 0) FROM AutorizacionOnLine a JOIN Venta ve ON ve.IdEstacion = a.IdEstacion AND ve.NumeroAutorizacionOnLine = a.NumeroAutorizacionOnLine
       WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa AND a.FechaSolicitud >= vIniSem) AS AcumuladoValorSemana,
    (SELECT COALESCE(SUM(ve.Dinero), 0) FROM AutorizacionOnLine a JOIN Venta ve ON ve.IdEstacion = a.IdEstacion AND ve.NumeroAutorizacionOnLine = a.NumeroAutorizacionOnLine
       WHERE a.IdCuentaCliente = v.IdCuentaCliente AND a.Placa = v.Placa AND a.FechaSolicitud >= vIniMes) AS AcumuladoValorMes,
    IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'CORR') AS CORR, IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'DIES') AS DIES,
    IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'EXTR') AS EXTR, IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'PLUS') AS PLUS,
    IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'PREM') AS PREM, IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'SUPM') AS SUPM,
    IOT_PermiteFamilia(r.IdRestriccionVehiculo, 'SUPR') AS SUPR,
    IOT_PermiteDia(r.IdRestriccionVehiculo, 1) AS DOMINGO, IOT_PermiteDia(r.IdRestriccionVehiculo, 2) AS LUNES,
    IOT_PermiteDia(r.IdRestriccionVehiculo, 3) AS MARTES, IOT_PermiteDia(r.IdRestriccionVehiculo, 4) AS MIERCOLES,
    IOT_PermiteDia(r.IdRestriccionVehiculo, 5) AS JUEVES, IOT_PermiteDia(r.IdRestriccionVehiculo, 6) AS VIERNES,
    IOT_PermiteDia(r.IdRestriccionVehiculo, 7) AS SABADO
  FROM Vehiculo v JOIN CuentaClienteEDS cu ON cu.IdCuentaCliente = v.IdCuentaCliente
  JOIN ClienteEDS cl ON cl.IdClienteEDS = cu.IdClienteEDS
  LEFT JOIN Identificador i ON i.IdIdentificador = (SELECT MAX(x.IdIdentificador) FROM Identificador x
    WHERE x.IdPropietarioEDS = v.IdPropietarioEDS AND x.Placa = v.Placa AND x.Activo = 1)
  LEFT JOIN RestriccionVehiculo r ON r.IdRestriccionVehiculo = (SELECT MAX(y.IdRestriccionVehiculo) FROM RestriccionVehiculo y
    WHERE y.IdPropietarioEDS = v.IdPropietarioEDS AND y.Placa = v.Placa AND y.Activa = 1)
  WHERE v.IdCuentaCliente = IdCuentaCliente ORDER BY v.Placa;
END $$

DROP FUNCTION IF EXISTS IOT_PermiteFamilia $$
CREATE FUNCTION IOT_PermiteFamilia(pRestr INT, pFamilia VARCHAR(10)) RETURNS INT READS SQL DATA
  RETURN pRestr IS NULL OR NOT EXISTS (SELECT 1 FROM RestriccionFamiliaProducto f WHERE f.IdRestriccionVehiculo = pRestr)
    OR EXISTS (SELECT 1 FROM RestriccionFamiliaProducto f WHERE f.IdRestriccionVehiculo = pRestr AND f.IdFamiliaProducto = pFamilia) $$

DROP FUNCTION IF EXISTS IOT_PermiteDia $$
CREATE FUNCTION IOT_PermiteDia(pRestr INT, pDia INT) RETURNS INT READS SQL DATA
  RETURN pRestr IS NULL OR NOT EXISTS (SELECT 1 FROM RestriccionDia d WHERE d.IdRestriccionVehiculo = pRestr)
    OR EXISTS (SELECT 1 FROM RestriccionDia d WHERE d.IdRestriccionVehiculo = pRestr AND d.Dia = pDia) $$

-- One imported row: the vehicle on the account, its identifier, and its restriction with allowed families and days
-- (a family or day marked 1/SI/S/X is allowed; none marked = all allowed). Acumulado* are computed, not imported.
DROP PROCEDURE IF EXISTS IOT_InsertarVehiculoPorCuenta $$
CREATE PROCEDURE IOT_InsertarVehiculoPorCuenta(IN IdPropietarioEDS INT, IN IdEstacion INT, IN IdUsuario INT,
  IN IdClienteEDS INT, IN IdCuentaCliente INT, IN NombreCliente VARCHAR(200), IN NombreCuenta VARCHAR(200),
  IN Placa VARCHAR(20), IN IdTipoIdentificador VARCHAR(10), IN Identificador VARCHAR(100), IN VisitasDia INT,
  IN VisitasSemana INT, IN VisitasMes INT, IN PorVolumen BOOLEAN, IN ValorVisita DECIMAL(18,3), IN ValorSemana DECIMAL(18,3),
  IN ValorMes DECIMAL(18,3), IN AcumuladoVisitasDia DECIMAL(18,3), IN AcumuladoVisitasSemana DECIMAL(18,3),
  IN AcumuladoVisitasMes DECIMAL(18,3), IN AcumuladoValorDia DECIMAL(18,3), IN AcumuladoValorSemana DECIMAL(18,3),
  IN AcumuladoValorMes DECIMAL(18,3), IN Corriente VARCHAR(10), IN Diesel VARCHAR(10), IN Extra VARCHAR(10),
  IN Plus VARCHAR(10), IN Premium VARCHAR(10), IN Supreme VARCHAR(10), IN Super VARCHAR(10), IN Domingo INT, IN Lunes INT,
  IN Martes INT, IN Miercoles INT, IN Jueves INT, IN Viernes INT, IN Sabado INT)
BEGIN
  DECLARE vPlaca VARCHAR(20) DEFAULT UPPER(TRIM(Placa));
  DECLARE vRestr INT;
  INSERT INTO Vehiculo (IdPropietarioEDS, Placa, IdClienteEDS, IdCuentaCliente, Activo)
  VALUES (IdPropietarioEDS, vPlaca, IdClienteEDS, IdCuentaCliente, 1)
  ON DUPLICATE KEY UPDATE IdClienteEDS = VALUES(IdClienteEDS), IdCuentaCliente = VALUES(IdCuentaCliente), Activo = 1,
    FechaActualizacion = NOW();
  IF COALESCE(TRIM(Identificador), '') <> '' THEN
    INSERT INTO Identificador (IdTipoIdentificador, Identificador, Activo, IdPropietarioEDS, Placa, IdEstacion, IdUsuario)
    VALUES (IdTipoIdentificador, TRIM(Identificador), 1, IdPropietarioEDS, vPlaca, IdEstacion, IdUsuario)
    ON DUPLICATE KEY UPDATE Activo = 1, IdPropietarioEDS = VALUES(IdPropietarioEDS), Placa = VALUES(Placa),
      IdEstacion = VALUES(IdEstacion), IdUsuario = VALUES(IdUsuario), FechaActualizacion = NOW();
  END IF;
  SELECT MAX(r.IdRestriccionVehiculo) INTO vRestr FROM RestriccionVehiculo r
  WHERE r.IdPropietarioEDS = IdPropietarioEDS AND r.Placa = vPlaca;
  IF vRestr IS NULL THEN
    INSERT INTO RestriccionVehiculo (IdPropietarioEDS, Placa) VALUES (IdPropietarioEDS, vPlaca);
    SET vRestr = LAST_INSERT_ID();
  END IF;
  UPDATE RestriccionVehiculo r SET r.VisitasDia = COALESCE(VisitasDia, 0), r.VisitasSemana = COALESCE(VisitasSemana, 0),
    r.VisitasMes = COALESCE(VisitasMes, 0), r.PorVolumen = COALESCE(PorVolumen, 0), r.ValorVisita = COALESCE(ValorVisita, 0),
    r.ValorSemana = COALESCE(ValorSemana, 0), r.ValorMes = COALESCE(ValorMes, 0), r.Activa = 1
  WHERE r.IdRestriccionVehiculo = vRestr;
  DELETE FROM RestriccionFamiliaProducto WHERE IdRestriccionVehiculo = vRestr;
  INSERT INTO RestriccionFamiliaProducto (IdRestriccionVehiculo, IdFamiliaProducto)
  SELECT vRestr, f.Familia FROM (SELECT 'CORR' AS Familia, Corriente AS Marca UNION ALL SELECT 'DIES', Diesel
    UNION ALL SELECT 'EXTR', Extra UNION ALL SELECT 'PLUS', Plus UNION ALL SELECT 'PREM', Premium
    UNION ALL SELECT 'SUPM', Supreme UNION ALL SELECT 'SUPR', Super) f
  WHERE UPPER(TRIM(f.Marca)) IN ('1', 'SI', 'S', 'X', 'TRUE');
  DELETE FROM RestriccionDia WHERE IdRestriccionVehiculo = vRestr;
  INSERT INTO RestriccionDia (IdRestriccionVehiculo, Dia)
  SELECT vRestr, d.Dia FROM (SELECT 1 AS Dia, Domingo AS Marca UNION ALL SELECT 2, Lunes UNION ALL SELECT 3, Martes
    UNION ALL SELECT 4, Miercoles UNION ALL SELECT 5, Jueves UNION ALL SELECT 6, Viernes UNION ALL SELECT 7, Sabado) d
  WHERE d.Marca = 1;
END $$

DELIMITER ;
