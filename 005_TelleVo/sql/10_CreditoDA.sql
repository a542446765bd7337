-- Stored procedures called by 005_TelleVo/src/CreditoDA.cs (online fleet-credit authorisations at the pump and in
-- the shop, balances, Quadator synchronisation). Tables in 02_tablas_credito.sql.

-- What a credit authorisation keeps beyond the sales area's columns (02_tablas_ventas.sql creates the table)
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS IdProducto INT;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS FechaAutorizacion DATETIME;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS IdVenta INT;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS IdCuentaCliente INT;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS VentaZero BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS EsDinero BOOLEAN NOT NULL DEFAULT 1;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS Nombre VARCHAR(200);
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS NIT VARCHAR(30);
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS ValorDescuento DECIMAL(18,3);
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS EsPorcentajeDescuento BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS InformacionAdicional VARCHAR(2000);
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS IdPropietarioRed INT;
ALTER TABLE AutorizacionOnLine ADD COLUMN IF NOT EXISTS Sincronizado BOOLEAN NOT NULL DEFAULT 0;

DELIMITER $$

-- Credit networks the station's owner belongs to
DROP PROCEDURE IF EXISTS IOT_TraerPropietariosRed $$
CREATE PROCEDURE IOT_TraerPropietariosRed(IN IdEstacion INT)
BEGIN
  SELECT r.IdPropietarioRed, pr.Nombre
  FROM Estacion e JOIN PropietarioRedEDS r ON r.IdPropietarioEDS = e.IdPropietarioEDS
  JOIN PropietarioRed pr ON pr.IdPropietarioRed = r.IdPropietarioRed AND pr.Activo = 1
  WHERE e.IdEstacion = IdEstacion ORDER BY r.IdPropietarioRed;
END $$

-- Account behind an identifier usable at a station: the identifier's owner is the station's owner or, with a
-- network, both owners are in it. vCod: '00' found, '01' unknown identifier, '02' wrong PIN, '03' no active account.
DROP PROCEDURE IF EXISTS IOT_BuscarCuentaIdentificador $$
CREATE PROCEDURE IOT_BuscarCuentaIdentificador(IN pIdEstacion INT, IN pIdentificador VARCHAR(100),
  IN pIdTipo VARCHAR(10), IN pClave VARCHAR(50), IN pRed INT, OUT vCod VARCHAR(10), OUT vMsg VARCHAR(500),
  OUT vPropId INT, OUT vPlaca VARCHAR(20), OUT vCuenta INT)
BEGIN
  DECLARE vProp INT;
  DECLARE vClave VARCHAR(50);
  SET vCod = '00', vMsg = 'Autorizado', vPropId = NULL, vPlaca = NULL, vCuenta = NULL;
  SELECT e.IdPropietarioEDS INTO vProp FROM Estacion e WHERE e.IdEstacion = pIdEstacion;
  SELECT i.IdPropietarioEDS, i.Placa, i.Clave INTO vPropId, vPlaca, vClave FROM Identificador i
  WHERE i.IdTipoIdentificador = pIdTipo AND i.Identificador = pIdentificador AND i.Activo = 1
    AND (i.IdPropietarioEDS = vProp OR (SELECT COUNT(*) FROM PropietarioRedEDS r JOIN PropietarioRed pr
         ON pr.IdPropietarioRed = r.IdPropietarioRed AND pr.Activo = 1
         WHERE r.IdPropietarioRed = pRed AND r.IdPropietarioEDS IN (vProp, i.IdPropietarioEDS)) = 2)
  LIMIT 1;
  IF vPropId IS NULL THEN
    SET vCod = '01', vMsg = 'Identificador no registrado o inactivo';
  ELSEIF vClave IS NOT NULL AND vClave <> COALESCE(pClave, '') THEN
    SET vCod = '02', vMsg = 'Clave del identificador incorrecta';
  ELSE
    SELECT c.IdCuentaCliente INTO vCuenta
    FROM Vehiculo v JOIN CuentaClienteEDS c ON c.IdCuentaCliente = v.IdCuentaCliente
    JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS
    WHERE v.IdPropietarioEDS = vPropId AND v.Placa = vPlaca AND v.Activo = 1 AND c.Activo = 1 AND cl.Activo = 1
      AND (c.FechaFinalizacion IS NULL OR c.FechaFinalizacion >= NOW()) LIMIT 1;
    IF vCuenta IS NULL THEN SET vCod = '03', vMsg = 'El vehiculo no tiene una cuenta activa'; END IF;
  END IF;
END $$

-- Authorises a credit sale at the pump from the account's balance, the vehicle's restrictions (days, stations,
-- product families, visits, values per visit/week/month in money or volume) and the customer's discount.
-- Writes the authorisation (approved or rejected) and answers one row named as RespuestaAutorizacionOnLine.
DROP PROCEDURE IF EXISTS IOT_InsertarAutorizacionOnLineSKY $$
CREATE PROCEDURE IOT_InsertarAutorizacionOnLineSKY(IN IdEstacion INT, IN IdGrado INT, IN Kilometraje INT,
  IN IdentificadorWeb VARCHAR(100), IN IdTipoIdentificador VARCHAR(10), IN IdIslero INT, IN FechaInicioTurno DATETIME,
  IN IdTipoSistema VARCHAR(10), IN ClaveIdentificador VARCHAR(50), IN IdPropietarioRed INT)
BEGIN
  DECLARE vCod, vFormaPago, vFamilia VARCHAR(10);
  DECLARE vMsg VARCHAR(500);
  DECLARE vPlaca, vDispensador VARCHAR(50);
  DECLARE vNombre VARCHAR(200);
  DECLARE vNIT VARCHAR(30);
  DECLARE vPropId, vCuenta, vDesc, vNivel, vProducto, vPosLocal, vRestr, vId INT;
  DECLARE vVisDia, vVisSem, vVisMes, vNDia, vNSem, vNMes, vModo INT DEFAULT 0;
  DECLARE vSaldo, vPpu, vMax, vValorDesc, vLimVis, vLimSem, vLimMes, vConSem, vConMes DECIMAL(18,3) DEFAULT 0;
  DECLARE vPorVol, vEsPorc, vInfo BOOLEAN DEFAULT 0;
  DECLARE vIniSem DATE DEFAULT DATE_SUB(CURDATE(), INTERVAL WEEKDAY(CURDATE()) DAY);
  DECLARE vIniMes DATE DEFAULT DATE_SUB(CURDATE(), INTERVAL DAYOFMONTH(CURDATE()) - 1 DAY);

  CALL IOT_BuscarCuentaIdentificador(IdEstacion, IdentificadorWeb, IdTipoIdentificador, ClaveIdentificador,
    IdPropietarioRed, vCod, vMsg, vPropId, vPlaca, vCuenta);
  SELECT p.IdProducto, p.IdFamiliaProducto, po.IdDispensador, po.NumeroPosicionLocal, g.IdNivelPrecio
    INTO vProducto, vFamilia, vDispensador, vPosLocal, vNivel
  FROM Grado g JOIN Tanque t ON t.IdTanque = g.IdTanque JOIN Producto p ON p.IdProducto = t.IdProducto
  JOIN Posicion po ON po.IdPosicion = g.IdPosicion
  WHERE g.IdGrado = IdGrado AND t.IdEstacion = IdEstacion;
  IF vCod = '00' AND vProducto IS NULL THEN SET vCod = '05', vMsg = 'El grado no existe en la estacion'; END IF;
  IF vCuenta IS NOT NULL THEN
    SELECT c.SaldoActual, COALESCE(NULLIF(c.IdNivelPrecio, 0), vNivel), cl.Nombre, cl.NIT, cl.InformacionAdicional, tc.IdFormaPago,
           COALESCE(v.IdDescuentoClienteEDS, cl.IdDescuentoClienteEDS)
      INTO vSaldo, vNivel, vNombre, vNIT, vInfo, vFormaPago, vDesc
    FROM CuentaClienteEDS c JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS
    JOIN Vehiculo v ON v.IdCuentaCliente = c.IdCuentaCliente AND v.IdPropietarioEDS = vPropId AND v.Placa = vPlaca
    LEFT JOIN TipoCuentaCliente tc ON tc.IdTipoCuentaCliente = c.IdTipoCuentaCliente
    WHERE c.IdCuentaCliente = vCuenta;
    SELECT pp.Precio INTO vPpu FROM PrecioProducto pp
    WHERE pp.IdEstacion = IdEstacion AND pp.IdFamiliaProducto = vFamilia AND pp.IdNivelPrecio = vNivel;
    SELECT r.IdRestriccionVehiculo, r.VisitasDia, r.VisitasSemana, r.VisitasMes, r.PorVolumen, r.ValorVisita,
           r.ValorSemana, r.ValorMes
      INTO vRestr, vVisDia, vVisSem, vVisMes, vPorVol, vLimVis, vLimSem, vLimMes
    FROM RestriccionVehiculo r WHERE r.IdPropietarioEDS = vPropId AND r.Placa = vPlaca AND r.Activa = 1 LIMIT 1;
    -- what the vehicle has used: approved authorisations and the sales made with them (the POS sends the number)
    SELECT COUNT(CASE WHEN a.FechaSolicitud >= CURDATE() THEN 1 END), COUNT(CASE WHEN a.FechaSolicitud >= vIniSem THEN 1 END),
           COUNT(CASE WHEN a.FechaSolicitud >= vIniMes THEN 1 END),
           COALESCE(SUM(CASE WHEN a.FechaSolicitud >= vIniSem THEN IF(vPorVol, ve.Volumen, ve.Dinero) END), 0),
           COALESCE(SUM(CASE WHEN a.FechaSolicitud >= vIniMes THEN IF(vPorVol, ve.Volumen, ve.Dinero) END), 0)
      INTO vNDia, vNSem, vNMes, vConSem, vConMes
    FROM AutorizacionOnLine a LEFT JOIN Venta ve ON ve.IdEstacion = a.IdEstacion AND ve.NumeroAutorizacionOnLine = a.NumeroAutorizacionOnLine
    WHERE a.IdCuentaCliente = vCuenta AND a.Placa = vPlaca AND a.IdEstadoAutorizacion = 'AUTOR'
      AND a.FechaSolicitud >= LEAST(vIniSem, vIniMes);
    SET vModo = IF(vRestr IS NULL, 0, IF(vPorVol, 2, 1));
    SET vMax = IF(vPorVol, IF(vPpu > 0, vSaldo / vPpu, 0), vSaldo);
    IF vLimVis > 0 THEN SET vMax = LEAST(vMax, vLimVis); END IF;
    IF vLimSem > 0 THEN SET vMax = LEAST(vMax, vLimSem - vConSem); END IF;
    IF vLimMes > 0 THEN SET vMax = LEAST(vMax, vLimMes - vConMes); END IF;
    SELECT d.Valor, d.EsPorcentaje INTO vValorDesc, vEsPorc FROM DescuentoClienteEDS d
    WHERE d.IdDescuentoClienteEDS = vDesc AND d.Activo = 1 AND (d.FechaFinalizacion IS NULL OR d.FechaFinalizacion >= NOW());
    IF vCod <> '00' THEN
      SET vMax = 0;
    ELSEIF vSaldo <= 0 THEN
      SET vCod = '03', vMsg = 'Saldo insuficiente';
    ELSEIF vRestr IS NOT NULL AND EXISTS (SELECT 1 FROM RestriccionDia x WHERE x.IdRestriccionVehiculo = vRestr)
        AND NOT EXISTS (SELECT 1 FROM RestriccionDia x WHERE x.IdRestriccionVehiculo = vRestr AND x.Dia = DAYOFWEEK(NOW())) THEN
      SET vCod = '04', vMsg = 'Dia no permitido para el vehiculo';
    ELSEIF vRestr IS NOT NULL AND EXISTS (SELECT 1 FROM RestriccionEstacion x WHERE x.IdRestriccionVehiculo = vRestr)
        AND NOT EXISTS (SELECT 1 FROM RestriccionEstacion x WHERE x.IdRestriccionVehiculo = vRestr AND x.IdEstacion = IdEstacion) THEN
      SET vCod = '04', vMsg = 'Estacion no permitida para el vehiculo';
    ELSEIF vRestr IS NOT NULL AND EXISTS (SELECT 1 FROM RestriccionFamiliaProducto x WHERE x.IdRestriccionVehiculo = vRestr)
        AND NOT EXISTS (SELECT 1 FROM RestriccionFamiliaProducto x WHERE x.IdRestriccionVehiculo = vRestr AND x.IdFamiliaProducto = vFamilia) THEN
      SET vCod = '04', vMsg = 'Producto no permitido para el vehiculo';
    ELSEIF (vVisDia > 0 AND vNDia >= vVisDia) OR (vVisSem > 0 AND vNSem >= vVisSem) OR (vVisMes > 0 AND vNMes >= vVisMes) THEN
      SET vCod = '04', vMsg = 'El vehiculo excede las visitas permitidas';
    ELSEIF vMax <= 0 THEN
      SET vCod = '04', vMsg = 'El vehiculo no tiene cupo disponible';
    END IF;
  END IF;

  INSERT INTO AutorizacionOnLine (IdEstacion, IdentificadorWeb, IdTipoIdentificador, IdDispensador, NumeroPosicionLocal,
    IdGrado, IdProducto, IdIslero, FechaInicioTurno, Kilometraje, Placa, IdEstadoAutorizacion, IdFormaPago, IdTipoSistema,
    Saldo, Dinero, Volumen, Precio, Mensaje, FechaAutorizacion, IdCuentaCliente, EsDinero, Nombre, NIT, ValorDescuento,
    EsPorcentajeDescuento, IdPropietarioRed)
  VALUES (IdEstacion, IdentificadorWeb, IdTipoIdentificador, vDispensador, vPosLocal, IdGrado, vProducto, IdIslero,
    FechaInicioTurno, Kilometraje, vPlaca, IF(vCod = '00', 'AUTOR', 'RECHA'), vFormaPago, IdTipoSistema, vSaldo,
    IF(vCod = '00', IF(vPorVol, vMax * vPpu, vMax), 0), IF(vCod = '00' AND vPorVol, vMax, 0), vPpu, vMsg,
    IF(vCod = '00', NOW(), NULL), vCuenta, NOT vPorVol, vNombre, vNIT, vValorDesc, vEsPorc, IdPropietarioRed);
  SET vId = LAST_INSERT_ID();
  UPDATE AutorizacionOnLine a SET a.NumeroAutorizacionOnLine = CAST(vId AS CHAR)
  WHERE a.IdAutorizacionOnLine = vId AND vCod = '00';

  SELECT vCod = '00' AS autorizado, vCod AS codRespuesta, a.NumeroAutorizacionOnLine, vMsg AS mensajeRespuesta,
         a.EsDinero AS esDinero, a.IdFormaPago AS idFormaPago, vNombre AS nombreCliente, vPlaca AS placa,
         a.Dinero AS dineroAutorizado, a.Volumen AS volumenAutorizado, vPpu AS ppu, vSaldo AS saldo,
         vNDia AS visitaDia, vNSem AS visitaSem, vNMes AS visitaMes,
         IF(vPorVol, vLimVis, 0) AS volVisita, 0 AS volDia, IF(vPorVol, vConSem, 0) AS volSem, IF(vPorVol, vConMes, 0) AS volMes,
         IF(vPorVol, 0, vLimVis) AS dinVisita, 0 AS dinDia, IF(vPorVol, 0, vConSem) AS dinSem, IF(vPorVol, 0, vConMes) AS dinMes,
         COALESCE(vValorDesc, 0) AS valorDescuneto, vEsPorc AS EsPorcentajeDescuento, vModo AS ModoControl,
         vInfo AS InformacionAdicional
  FROM AutorizacionOnLine a WHERE a.IdAutorizacionOnLine = vId;
END $$

-- Balance of the account behind an identifier (SolicitaSaldo)
DROP PROCEDURE IF EXISTS IOT_TraerSaldoOnLine $$
CREATE PROCEDURE IOT_TraerSaldoOnLine(IN IdEstacion INT, IN IdentificadorWeb VARCHAR(100),
  IN IdTipoIdentificador VARCHAR(10), IN ClaveIdentificador VARCHAR(50))
BEGIN
  DECLARE vCod VARCHAR(10);
  DECLARE vMsg VARCHAR(500);
  DECLARE vPlaca VARCHAR(20);
  DECLARE vPropId, vCuenta INT;
  CALL IOT_BuscarCuentaIdentificador(IdEstacion, IdentificadorWeb, IdTipoIdentificador, ClaveIdentificador,
    (SELECT MIN(r.IdPropietarioRed) FROM Estacion e JOIN PropietarioRedEDS r ON r.IdPropietarioEDS = e.IdPropietarioEDS
     JOIN PropietarioRedEDS r2 ON r2.IdPropietarioRed = r.IdPropietarioRed JOIN Identificador i ON i.IdPropietarioEDS = r2.IdPropietarioEDS
     WHERE e.IdEstacion = IdEstacion AND i.Identificador = IdentificadorWeb AND i.IdTipoIdentificador = IdTipoIdentificador),
    vCod, vMsg, vPropId, vPlaca, vCuenta);
  IF vCuenta IS NULL THEN
    SELECT 0 AS SaldoDisponible, 0 AS SaldoAprobacion, vMsg AS Mensaje, NULL AS NombreCliente, vPlaca AS Placa,
           IdentificadorWeb AS NroTarjeta;
  ELSE
    SELECT c.SaldoActual AS SaldoDisponible, c.CupoApertura AS SaldoAprobacion, 'Consulta exitosa' AS Mensaje,
           cl.Nombre AS NombreCliente, vPlaca AS Placa, IdentificadorWeb AS NroTarjeta
    FROM CuentaClienteEDS c JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS WHERE c.IdCuentaCliente = vCuenta;
  END IF;
END $$

-- Credit for a shop (canastilla) sale: the amount asked is taken from the account's balance when it covers it.
-- Answers one row named as RespuestaAutorizacionCreditoCanastaModel.
DROP PROCEDURE IF EXISTS IOT_SolicitarCretidoCanasta $$
CREATE PROCEDURE IOT_SolicitarCretidoCanasta(IN IdEstacion INT, IN IdentificadorWeb VARCHAR(100),
  IN IdTipoIdentificador VARCHAR(10), IN IdIslero INT, IN FechaInicioTurno DATETIME, IN ClaveIdentificador VARCHAR(50),
  IN ValorSolicitado DECIMAL(18,2), IN IdPropietarioRed INT)
BEGIN
  DECLARE vCod VARCHAR(10);
  DECLARE vMsg VARCHAR(500);
  DECLARE vPlaca VARCHAR(20);
  DECLARE vPropId, vCuenta, vId INT;
  DECLARE vSaldo DECIMAL(18,2) DEFAULT 0;
  CALL IOT_BuscarCuentaIdentificador(IdEstacion, IdentificadorWeb, IdTipoIdentificador, ClaveIdentificador,
    IdPropietarioRed, vCod, vMsg, vPropId, vPlaca, vCuenta);
  SELECT c.SaldoActual INTO vSaldo FROM CuentaClienteEDS c WHERE c.IdCuentaCliente = vCuenta FOR UPDATE;
  IF vCod = '00' AND (ValorSolicitado IS NULL OR ValorSolicitado <= 0) THEN
    SET vCod = '06', vMsg = 'Valor solicitado no valido';
  ELSEIF vCod = '00' AND vSaldo < ValorSolicitado THEN
    SET vCod = '03', vMsg = 'Saldo insuficiente';
  END IF;
  IF vCod = '00' THEN
    UPDATE CuentaClienteEDS c SET c.SaldoActual = c.SaldoActual - ValorSolicitado, c.FechaActualizacion = NOW()
    WHERE c.IdCuentaCliente = vCuenta;
  END IF;
  INSERT INTO AutorizacionCanastillaCredito (IdEstacion, IdentificadorWeb, IdTipoIdentificador, IdIslero, FechaInicioTurno,
    ValorSolicitado, IdEstadoAutorizacion, IdCuentaCliente, Placa, IdPropietarioRed, Mensaje)
  VALUES (IdEstacion, IdentificadorWeb, IdTipoIdentificador, IdIslero, FechaInicioTurno, ValorSolicitado,
    IF(vCod = '00', 'AUTOR', 'RECHA'), vCuenta, vPlaca, IdPropietarioRed, vMsg);
  SET vId = LAST_INSERT_ID();
  SELECT vId AS IdAutorizacionCanastillaCredito, vPlaca AS Placa, COALESCE(c.SaldoActual, 0) AS Saldo,
         cl.IdClienteEDS AS IdCliente, cl.Nombre AS NombreCliente, cl.NIT, cl.Direccion, cl.Telefono,
         COALESCE(d.Valor, 0) AS ValorDescuento, vPropId AS IdPropietario,
         IF(vCod = '00', 'AUTOR', 'RECHA') AS IdEstadoAutorizacion, vMsg AS Mensaje, vCod = '00' AS autorizado
  FROM (SELECT 1 AS x) u LEFT JOIN CuentaClienteEDS c ON c.IdCuentaCliente = vCuenta
  LEFT JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS
  LEFT JOIN DescuentoClienteEDS d ON d.IdDescuentoClienteEDS = cl.IdDescuentoClienteEDS AND d.Activo = 1
    AND (d.FechaFinalizacion IS NULL OR d.FechaFinalizacion >= NOW());
END $$

-- Pending authorisation of an outside system (Quadator/Satelite...): returns its id (ExecuteScalar)
DROP PROCEDURE IF EXISTS IOT_InsertarAutorizacionOnLine $$
CREATE PROCEDURE IOT_InsertarAutorizacionOnLine(IN IdEstacion INT, IN IdGrado INT, IN Kilometraje INT,
  IN IdentificadorWeb VARCHAR(100), IN IdIslero INT, IN FechaInicioTurno DATETIME, IN IdTipoSistema VARCHAR(10))
BEGIN
  INSERT INTO AutorizacionOnLine (IdEstacion, IdGrado, Kilometraje, IdentificadorWeb, IdIslero, FechaInicioTurno,
    IdTipoSistema, IdEstadoAutorizacion, IdProducto, IdDispensador, NumeroPosicionLocal)
  SELECT IdEstacion, IdGrado, Kilometraje, IdentificadorWeb, IdIslero, FechaInicioTurno, IdTipoSistema, 'PENDI',
         (SELECT t.IdProducto FROM Grado g JOIN Tanque t ON t.IdTanque = g.IdTanque WHERE g.IdGrado = IdGrado),
         (SELECT po.IdDispensador FROM Grado g JOIN Posicion po ON po.IdPosicion = g.IdPosicion WHERE g.IdGrado = IdGrado),
         (SELECT po.NumeroPosicionLocal FROM Grado g JOIN Posicion po ON po.IdPosicion = g.IdPosicion WHERE g.IdGrado = IdGrado);
  SELECT LAST_INSERT_ID() AS IdAutorizacionOnLine;
END $$

-- The outside system's answer to a pending authorisation
DROP PROCEDURE IF EXISTS IOT_ActualizarAutorizacionOnLine_V2 $$
CREATE PROCEDURE IOT_ActualizarAutorizacionOnLine_V2(IN IdAutorizacionOnLine INT, IN NumeroAutorizacionOnLine VARCHAR(50),
  IN Saldo DECIMAL(18,3), IN Nombre VARCHAR(200), IN NIT VARCHAR(30), IN Placa VARCHAR(20), IN Dinero DECIMAL(18,3),
  IN Volumen DECIMAL(18,3), IN IdEstadoAutorizacion VARCHAR(10), IN IdFormaPago VARCHAR(10), IN EsDinero BOOLEAN,
  IN Mensaje VARCHAR(500), IN Precio DECIMAL(18,3), IN ValorDescuento DECIMAL(18,3), IN EsPorcentajeDescuento BOOLEAN)
BEGIN
  UPDATE AutorizacionOnLine a SET a.NumeroAutorizacionOnLine = NumeroAutorizacionOnLine, a.Saldo = Saldo,
    a.Nombre = Nombre, a.NIT = NIT, a.Placa = Placa, a.Dinero = Dinero, a.Volumen = Volumen,
    a.IdEstadoAutorizacion = IdEstadoAutorizacion, a.IdFormaPago = IdFormaPago, a.EsDinero = COALESCE(EsDinero, 1),
    a.Mensaje = Mensaje, a.Precio = Precio, a.ValorDescuento = ValorDescuento,
    a.EsPorcentajeDescuento = COALESCE(EsPorcentajeDescuento, 0), a.FechaAutorizacion = NOW()
  WHERE a.IdAutorizacionOnLine = IdAutorizacionOnLine;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarAutorizacionOnLine $$
CREATE PROCEDURE IOT_ActualizarAutorizacionOnLine(IN IdAutorizacionOnLine INT, IN NumeroAutorizacionOnLine VARCHAR(50),
  IN Saldo DECIMAL(18,3), IN Nombre VARCHAR(200), IN NIT VARCHAR(30), IN Placa VARCHAR(20), IN Dinero DECIMAL(18,3),
  IN Volumen DECIMAL(18,3), IN IdEstadoAutorizacion VARCHAR(10), IN IdFormaPago INT, IN EsDinero BOOLEAN,
  IN Mensaje VARCHAR(500), IN Precio DECIMAL(18,3), IN ValorDescuento DECIMAL(18,3), IN EsPorcentajeDescuento BOOLEAN)
BEGIN
  CALL IOT_ActualizarAutorizacionOnLine_V2(IdAutorizacionOnLine, NumeroAutorizacionOnLine, Saldo, Nombre, NIT, Placa,
    Dinero, Volumen, IdEstadoAutorizacion, CAST(IdFormaPago AS CHAR), EsDinero, Mensaje, Precio, ValorDescuento,
    EsPorcentajeDescuento);
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarInformacionAdicionalQuadator $$
CREATE PROCEDURE IOT_InsertarInformacionAdicionalQuadator(IN IdAutorizacionOnline INT, IN InfoAdicional VARCHAR(2000))
BEGIN
  UPDATE AutorizacionOnLine a SET a.InformacionAdicional = InfoAdicional WHERE a.IdAutorizacionOnLine = IdAutorizacionOnline;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La autorizacion no existe';
  END IF;
END $$

-- Satelite (Quadator) authorisations of the environment's stations not yet synchronised
DROP PROCEDURE IF EXISTS IOT_TraerAutorizacionesQuadatorNoSincronizadas $$
CREATE PROCEDURE IOT_TraerAutorizacionesQuadatorNoSincronizadas(IN Ambiente VARCHAR(20))
BEGIN
  SELECT a.* FROM AutorizacionOnLine a JOIN Estacion e ON e.IdEstacion = a.IdEstacion
  WHERE e.Ambiente = Ambiente AND a.IdTipoSistema = 'SATE' AND a.Sincronizado = 0 ORDER BY a.IdAutorizacionOnLine;
END $$

DROP PROCEDURE IF EXISTS IOT_sincronizarAutorizacionOnLine $$
CREATE PROCEDURE IOT_sincronizarAutorizacionOnLine(IN IdAutorizacionOnLine INT, IN sincronizado BOOLEAN)
BEGIN
  UPDATE AutorizacionOnLine a SET a.Sincronizado = sincronizado WHERE a.IdAutorizacionOnLine = IdAutorizacionOnLine;
END $$

-- Sales made with an approved authorisation whose authorisation is not synchronised yet
DROP PROCEDURE IF EXISTS IOT_TraerVentasOnLineNoSincronizadas $$
CREATE PROCEDURE IOT_TraerVentasOnLineNoSincronizadas(IN Ambiente VARCHAR(20))
BEGIN
  SELECT v.*, a.IdTipoSistema, a.IdFormaPago, a.NumeroAutorizacionOnLine AS NumeroAutorizacion
  FROM Venta v JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine
  JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE e.Ambiente = Ambiente AND a.IdEstadoAutorizacion = 'AUTOR' AND a.Sincronizado = 0 ORDER BY v.IdVenta;
END $$

-- A cash sale (receipt) of the station that Satelite knows by the code CodigoEstacionQuadator
DROP PROCEDURE IF EXISTS IOT_TraerVentaEfectivoQuadator $$
CREATE PROCEDURE IOT_TraerVentaEfectivoQuadator(IN Recibo INT, IN CodigoEstacionQuadator INT)
BEGIN
  SELECT v.* FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE v.IdVentaLocal = Recibo AND v.IdAutorizacionOnLine IS NULL
    AND ((e.IdTipoSistema1 = 'SATE' AND e.CodigoEDSSistema1 = CodigoEstacionQuadator)
      OR (e.IdTipoSistema2 = 'SATE' AND e.CodigoEDSSistema2 = CodigoEstacionQuadator)
      OR (e.IdTipoSistema3 = 'SATE' AND e.CodigoEDSSistema3 = CodigoEstacionQuadator));
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFormasPagoVenta $$
CREATE PROCEDURE IOT_TraerFormasPagoVenta(IN idVenta INT)
BEGIN
  SELECT p.IdPagoVenta, p.IdFormaPago, f.FormaPago, p.Valor, p.Referencia, p.IdAprobacion
  FROM PagoVenta p JOIN Venta v ON v.IdEstacion = p.IdEstacion AND v.IdVentaLocal = p.IdVentaLocal
  LEFT JOIN FormaPago f ON f.IdFormaPago = p.IdFormaPago
  WHERE v.IdVenta = idVenta ORDER BY p.IdPagoVenta;
END $$

DELIMITER ;
