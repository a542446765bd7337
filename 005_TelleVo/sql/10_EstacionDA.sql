-- Stored procedures called by 005_TelleVo/src/EstacionDA.cs (MariaDB, sql_mode=MSSQL).
-- Parameters are named as EstacionDA adds them; result columns as the BL classes read them.

-- One station row with everything the POS reads (Estacion entity)
CREATE OR REPLACE VIEW vEstacion AS
SELECT e.IdEstacion, e.NombreEstacion, e.Activo, e.IdBandera, b.NombreBandera, e.CodigoRedeban, e.Direccion,
       e.Telefono, e.Nit, e.IdTipoSistema1, e.IdTipoSistema2, e.IdTipoSistema3,
       e.CodigoEDSSistema1, e.CodigoEDSSistema2, e.CodigoEDSSistema3, e.mqttURL, e.mqttUser, e.mqttPass, e.mqttSSL,
       e.IdPropietarioEDS, p.NombrePropietario, e.CalificacionDian, e.IdControladorEDS, e.PCC,
       (SELECT GROUP_CONCAT(DISTINCT c.Hora ORDER BY c.Hora SEPARATOR ';') FROM CorteProgramado c
         WHERE c.IdEstacion = e.IdEstacion AND c.Activo = 1) AS HorasCorte,
       e.CerrarCorteTurno AS CerrarTurnoEnCorte, e.CerrarCorteTurno AS CerrarTurnoCorte, e.CerrarCorteTurno,
       r.Encabezado AS EncabezadoRecibo, r.PieDePagina AS PieDePaginaRecibo,
       EXISTS (SELECT 1 FROM CorteProgramado c WHERE c.IdEstacion = e.IdEstacion AND c.Activo = 1) AS CortesProgramados,
       NOW() AS FechaServidor,
       COALESCE((SELECT MAX(k.IdCorteLocal) FROM Corte k WHERE k.IdEstacion = e.IdEstacion), 0) AS NumCorte,
       e.MacBeagle, e.Ambiente
FROM Estacion e
LEFT JOIN Bandera b ON b.IdBandera = e.IdBandera
LEFT JOIN PropietarioEDS p ON p.IdPropietarioEDS = e.IdPropietarioEDS
LEFT JOIN ParametrosRecibo r ON r.IdEstacion = e.IdEstacion;

-- One grade row (Grado entity) with its position, dispenser, tank, product and price
CREATE OR REPLACE VIEW vGrado AS
SELECT i.IdEstacion, d.IdDispensador, d.NumeroDispensadorLocal, g.IdGrado, g.NumeroGradoLocal, g.IdPosicion,
       p.NumeroPosicionLocal, pr.IdFamiliaProducto AS FamiliaProducto, f.Nombre AS NombreFamiliaProducto,
       g.IdTanque, t.NumeroTanqueLocal, g.IdNivelPrecio, g.IdNivelPrecio AS NivelPrecio, pp.Precio, pp.IdPrecioProducto,
       g.Activo, f.ColorFondo, f.ColorEtiqueta, t.IdProducto, pr.Nombre AS NombreProducto, i.IdIsla, i.NumeroIslaLocal
FROM Grado g
JOIN Posicion p ON p.IdPosicion = g.IdPosicion
JOIN Dispensador d ON d.IdDispensador = p.IdDispensador
JOIN Isla i ON i.IdIsla = d.IdIsla
JOIN Tanque t ON t.IdTanque = g.IdTanque
JOIN Producto pr ON pr.IdProducto = t.IdProducto
LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = pr.IdFamiliaProducto
LEFT JOIN PrecioProducto pp ON pp.IdEstacion = i.IdEstacion AND pp.IdFamiliaProducto = pr.IdFamiliaProducto
      AND pp.IdNivelPrecio = g.IdNivelPrecio;

-- One position row (Posicion entity) with its dispenser and island
CREATE OR REPLACE VIEW vPosicion AS
SELECT p.IdPosicion, p.NumeroPosicionLocal, p.NumeroGrados, p.IdDispensador, d.NumeroDispensadorLocal, d.IdIsla,
       i.NumeroIslaLocal, i.IdEstacion, p.NoImpresora, p.NoIbutton, p.NoTag, p.NoBanda, p.Multiplo15,
       p.Multiplo15 AS Multipo15Posicion, p.Activo, p.IdEstadoPosicion, ep.EstadoPosicion, p.FechaCambioEstado
FROM Posicion p
JOIN Dispensador d ON d.IdDispensador = p.IdDispensador
JOIN Isla i ON i.IdIsla = d.IdIsla
LEFT JOIN EstadoPosicion ep ON ep.IdEstadoPosicion = p.IdEstadoPosicion;

-- One tank row (Tanque entity)
CREATE OR REPLACE VIEW vTanque AS
SELECT t.IdTanque, t.NumeroTanqueLocal, t.VolumenTanque, t.AlturaTanque, t.Activo, t.IdProducto, t.IdEstacion,
       t.FechaActualizacion, pr.IdFamiliaProducto AS FamiliaProducto, pr.Nombre AS NombreProducto,
       CONCAT(t.NumeroTanqueLocal, ' - ', pr.Nombre) AS NumeroYNombreProducto,
       COALESCE(t.NumeroTanqueVeederRoot, t.NumeroTanqueLocal) AS NumeroTanqueVeederRoot
FROM Tanque t
JOIN Producto pr ON pr.IdProducto = t.IdProducto;

-- One terminal row (Terminal entity)
CREATE OR REPLACE VIEW vTerminal AS
SELECT t.IdEstacion, t.NumeroTerminalLocal, t.Imei, t.Tipo, t.Imprimir, t.Activo, t.LectorBanda,
       COALESCE(t.FechaUltimaActualizacionCreditos, CAST('1900-01-01' AS DATETIME)) AS FechaUltimaActualizacionCreditos
FROM Terminal t;

DELIMITER $$

-- Volume of a tank at a height, interpolated on its calibration table (AforoTanque)
DROP FUNCTION IF EXISTS fn_VolumenAforo $$
CREATE FUNCTION fn_VolumenAforo(pIdTanque INT, pAltura DECIMAL(18,3)) RETURNS DECIMAL(18,3)
READS SQL DATA
BEGIN
  DECLARE h0, v0, h1, v1 DECIMAL(18,3);
  SELECT a.Altura, a.Volumen INTO h0, v0 FROM AforoTanque a
   WHERE a.IdTanque = pIdTanque AND a.Altura <= pAltura ORDER BY a.Altura DESC LIMIT 1;
  SELECT a.Altura, a.Volumen INTO h1, v1 FROM AforoTanque a
   WHERE a.IdTanque = pIdTanque AND a.Altura > pAltura ORDER BY a.Altura LIMIT 1;
  IF h0 IS NULL THEN RETURN NULL; END IF;
  IF h1 IS NULL OR h1 = h0 THEN RETURN v0; END IF;
  RETURN v0 + (v1 - v0) * (pAltura - h0) / (h1 - h0);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIslasSinTurno $$
CREATE PROCEDURE IOT_TraerIslasSinTurno(IN IdEstacion INT)
BEGIN
  SELECT i.IdIsla, i.NumeroIslaLocal, i.IdEstacion, i.Activo, i.FechaActualizacion
  FROM Isla i
  WHERE i.IdEstacion = IdEstacion AND i.Activo = 1
    AND NOT EXISTS (SELECT 1 FROM Turno t WHERE t.Abierto = 1 AND t.IdIsla = i.IdIsla)
    AND NOT EXISTS (SELECT 1 FROM Turno t JOIN TurnoPosicion tp ON tp.IdTurno = t.IdTurno
                     JOIN vPosicion vp ON vp.IdPosicion = tp.IdPosicion
                    WHERE t.Abierto = 1 AND vp.IdIsla = i.IdIsla)
  ORDER BY i.NumeroIslaLocal;
END $$

-- PosicionesAbiertas: the IdPosicion list of the open shift, separated by ',' or ';'
DROP PROCEDURE IF EXISTS IOT_TraerIslasTurnoAbierto $$
CREATE PROCEDURE IOT_TraerIslasTurnoAbierto(IN IdEstacion INT, IN PosicionesAbiertas VARCHAR(1000))
BEGIN
  SELECT DISTINCT i.IdIsla, i.NumeroIslaLocal, i.IdEstacion, i.Activo, i.FechaActualizacion
  FROM Isla i JOIN vPosicion vp ON vp.IdIsla = i.IdIsla
  WHERE i.IdEstacion = IdEstacion
    AND FIND_IN_SET(vp.IdPosicion, REPLACE(REPLACE(COALESCE(PosicionesAbiertas, ''), ';', ','), ' ', '')) > 0
  ORDER BY i.NumeroIslaLocal;
END $$

-- imei given (POS): only the active dispensers, and only for a terminal registered at the station
DROP PROCEDURE IF EXISTS IOT_TraerDispensadores $$
CREATE PROCEDURE IOT_TraerDispensadores(IN IdEstacion INT, IN imei VARCHAR(50))
BEGIN
  SELECT d.IdDispensador, i.IdEstacion, d.IdIsla, i.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo,
         d.PPUx10, d.Activo, d.ProximoServicio, d.DigitosDinero, d.IpLocal
  FROM Dispensador d JOIN Isla i ON i.IdIsla = d.IdIsla
  WHERE i.IdEstacion = IdEstacion
    AND (imei IS NULL OR (d.Activo = 1 AND EXISTS (SELECT 1 FROM Terminal t
          WHERE t.IdEstacion = i.IdEstacion AND t.Imei = imei AND t.Activo = 1)))
  ORDER BY d.NumeroDispensadorLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerDatafonos $$
CREATE PROCEDURE IOT_TraerDatafonos(IN IdEstacion INT)
BEGIN
  SELECT d.IdDatafono, d.IdCorto, d.IdEstacion, d.Activo
  FROM Datafono d WHERE d.IdEstacion = IdEstacion ORDER BY d.IdCorto;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUsuariosCredibanco $$
CREATE PROCEDURE IOT_TraerUsuariosCredibanco(IN IdEstacion INT)
BEGIN
  SELECT u.IdEstacion, u.Usuario, u.Clave, u.CodigoUnico, u.Comercio, u.Correo
  FROM UsuarioCredibanco u WHERE u.IdEstacion = IdEstacion AND u.Activo = 1 ORDER BY u.IdUsuarioCredibanco;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIdEstacion $$
CREATE PROCEDURE IOT_TraerIdEstacion(IN macBeagle VARCHAR(50))
BEGIN
  SELECT e.IdEstacion FROM Estacion e WHERE e.MacBeagle = macBeagle AND e.Activo = 1 LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimoCorte $$
CREATE PROCEDURE IOT_TraerUltimoCorte(IN IdEstacion INT)
BEGIN
  SELECT COALESCE(MAX(k.IdCorteLocal), 0) AS IdCorteLocal FROM Corte k WHERE k.IdEstacion = IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerHoraFelizEstacion $$
CREATE PROCEDURE IOT_TraerHoraFelizEstacion(IN IdEstacion INT)
BEGIN
  SELECT h.IdHoraFeliz, h.IdPrecioProducto, p.IdEstacion, p.IdFamiliaProducto, p.IdNivelPrecio,
         h.Domingo, h.Lunes, h.Martes, h.Miercoles, h.Jueves, h.Viernes, h.Sabado,
         h.HoraInicial, h.HoraFinal, h.Precio, p.Precio AS PrecioNormal
  FROM HoraFeliz h JOIN PrecioProducto p ON p.IdPrecioProducto = h.IdPrecioProducto
  WHERE p.IdEstacion = IdEstacion
  ORDER BY p.IdFamiliaProducto, p.IdNivelPrecio, h.HoraInicial;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTerminalesEstacion $$
CREATE PROCEDURE IOT_TraerTerminalesEstacion(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vTerminal v WHERE v.IdEstacion = IdEstacion ORDER BY v.NumeroTerminalLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerFormasPagoEstacion $$
CREATE PROCEDURE IOT_TraerFormasPagoEstacion(IN IdEstacion INT)
BEGIN
  SELECT f.IdFormaPago, f.FormaPago, fe.VisiblePOS
  FROM FormaPagoEstacion fe JOIN FormaPago f ON f.IdFormaPago = fe.IdFormaPago
  WHERE fe.IdEstacion = IdEstacion AND fe.Activo = 1 AND f.Activo = 1
  ORDER BY f.FormaPago;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerMacSkyVeederRoot $$
CREATE PROCEDURE IOT_TraerMacSkyVeederRoot(IN idEstacion INT)
BEGIN
  SELECT e.MacSkyVeederRoot AS MacSky FROM Estacion e
  WHERE e.IdEstacion = idEstacion AND e.MacSkyVeederRoot IS NOT NULL;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTerminal $$
CREATE PROCEDURE IOT_TraerTerminal(IN Imei VARCHAR(50))
BEGIN
  SELECT v.* FROM vTerminal v WHERE v.Imei = Imei ORDER BY v.IdEstacion, v.NumeroTerminalLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_RegistrarVentaAutorizacionCanastilla $$
CREATE PROCEDURE IOT_RegistrarVentaAutorizacionCanastilla(IN idAutorizacionCreditoCanasta INT, IN idVentaCanastilla INT)
BEGIN
  UPDATE AutorizacionCanastillaCredito a SET a.IdVentaCanastilla = idVentaCanastilla
  WHERE a.IdAutorizacionCanastillaCredito = idAutorizacionCreditoCanasta;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIslerosEstacion $$
CREATE PROCEDURE IOT_TraerIslerosEstacion(IN IdEstacion INT)
BEGIN
  SELECT i.IdIslero, i.IdEstacion, i.Cedula, i.Nombres, i.Apellidos, i.Clave, i.Direccion, i.Telefono,
         i.Activo, i.EsAdmin
  FROM Islero i WHERE i.IdEstacion = IdEstacion ORDER BY i.Nombres, i.Apellidos;
END $$

-- Maintenance view: also tells how many shifts each attendant has (MantoBD deletes by attendant)
DROP PROCEDURE IF EXISTS IOT_TraerIslerosEstacionManto $$
CREATE PROCEDURE IOT_TraerIslerosEstacionManto(IN IdEstacion INT)
BEGIN
  SELECT i.IdIslero, i.IdEstacion, i.Cedula, i.Nombres, i.Apellidos, i.Clave, i.Direccion, i.Telefono,
         i.Activo, i.EsAdmin, (SELECT COUNT(*) FROM Turno t WHERE t.IdIslero = i.IdIslero) AS Turnos
  FROM Islero i WHERE i.IdEstacion = IdEstacion ORDER BY i.IdIslero;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPosiciones $$
CREATE PROCEDURE IOT_TraerPosiciones(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vPosicion v WHERE v.IdEstacion = IdEstacion
  ORDER BY v.NumeroDispensadorLocal, v.NumeroPosicionLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerGrados $$
CREATE PROCEDURE IOT_TraerGrados(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vGrado v WHERE v.IdEstacion = IdEstacion
  ORDER BY v.NumeroDispensadorLocal, v.NumeroPosicionLocal, v.NumeroGradoLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerMapeoBeagle $$
CREATE PROCEDURE IOT_TraerMapeoBeagle(IN IdEstacion INT)
BEGIN
  SELECT v.IdDispensador, v.IdEstacion, v.IdPosicion, v.NumeroPosicionLocal
  FROM vPosicion v WHERE v.IdEstacion = IdEstacion AND v.Activo = 1
  ORDER BY v.NumeroPosicionLocal;
END $$

-- The active resolution of each position: its own one, else the station's common one
DROP PROCEDURE IF EXISTS IOT_TraerMapeoBeagleResolucion $$
CREATE PROCEDURE IOT_TraerMapeoBeagleResolucion(IN IdEstacion INT)
BEGIN
  SELECT r.IdResolucionFacturacion AS IdResolucion, v.NumeroPosicionLocal AS NumPosLocal, r.RangoInicial,
         r.RangoFinal, (rp.IdPosicion IS NULL) AS ResolucionComun
  FROM vPosicion v
  JOIN ResolucionFacturacion r ON r.IdEstacion = v.IdEstacion AND r.Activa = 1
  LEFT JOIN ResolucionPosicion rp ON rp.IdResolucionFacturacion = r.IdResolucionFacturacion
  WHERE v.IdEstacion = IdEstacion AND v.Activo = 1
    AND (rp.IdPosicion = v.IdPosicion OR (rp.IdPosicion IS NULL AND NOT EXISTS (
          SELECT 1 FROM ResolucionPosicion rp2 JOIN ResolucionFacturacion r2
            ON r2.IdResolucionFacturacion = rp2.IdResolucionFacturacion AND r2.Activa = 1
          WHERE rp2.IdPosicion = v.IdPosicion)))
    AND (rp.IdPosicion IS NOT NULL OR NOT EXISTS (SELECT 1 FROM ResolucionPosicion rp3
          WHERE rp3.IdResolucionFacturacion = r.IdResolucionFacturacion))
  ORDER BY v.NumeroPosicionLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIslas $$
CREATE PROCEDURE IOT_TraerIslas(IN IdEstacion INT)
BEGIN
  SELECT i.IdIsla, i.NumeroIslaLocal, i.IdEstacion, i.Activo, i.FechaActualizacion
  FROM Isla i WHERE i.IdEstacion = IdEstacion ORDER BY i.NumeroIslaLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerIdUltimaVentaLocal $$
CREATE PROCEDURE IOT_TraerIdUltimaVentaLocal(IN IdEstacion INT)
BEGIN
  SELECT MAX(v.IdVentaLocal) AS IdVentaLocal FROM Venta v WHERE v.IdEstacion = IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerPreciosProducto $$
CREATE PROCEDURE IOT_TraerPreciosProducto(IN IdEstacion INT)
BEGIN
  SELECT p.IdPrecioProducto, p.IdEstacion, p.IdFamiliaProducto, f.Nombre AS NombreFamiliaProducto,
         p.IdNivelPrecio, n.Nombre AS NombreNivelPrecio, p.Precio, p.FechaActualizacion
  FROM PrecioProducto p
  LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = p.IdFamiliaProducto
  LEFT JOIN NivelPrecio n ON n.IdNivelPrecio = p.IdNivelPrecio
  WHERE p.IdEstacion = IdEstacion ORDER BY p.IdFamiliaProducto, p.IdNivelPrecio;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerTanques $$
CREATE PROCEDURE IOT_TraerTanques(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vTanque v WHERE v.IdEstacion = IdEstacion ORDER BY v.NumeroTanqueLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstacion $$
CREATE PROCEDURE IOT_TraerEstacion(IN IdEstacion INT)
BEGIN
  SELECT v.* FROM vEstacion v WHERE v.IdEstacion = IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCortesProgramadosEstacion $$
CREATE PROCEDURE IOT_TraerCortesProgramadosEstacion(IN IdEstacion INT)
BEGIN
  SELECT c.IdCorteProgramado, c.IdEstacion, c.Hora, c.Dia, c.Activo
  FROM CorteProgramado c WHERE c.IdEstacion = IdEstacion AND c.Activo = 1 ORDER BY c.Dia, c.Hora;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerParametro $$
CREATE PROCEDURE IOT_TraerParametro(IN IdParametro VARCHAR(50), IN Ambiente VARCHAR(20))
BEGIN
  SELECT p.IdParametro, p.Ambiente, p.Valor FROM Parametro p
  WHERE p.IdParametro = IdParametro AND p.Ambiente = Ambiente;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarParametro $$
CREATE PROCEDURE IOT_ActualizarParametro(IN IdParametro VARCHAR(50), IN Valor VARCHAR(1000), IN Ambiente VARCHAR(20))
BEGIN
  INSERT INTO Parametro (IdParametro, Ambiente, Valor) VALUES (IdParametro, Ambiente, Valor)
  ON DUPLICATE KEY UPDATE Valor = VALUES(Valor);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProductoTipoSistemaByIdProducto $$
CREATE PROCEDURE IOT_TraerProductoTipoSistemaByIdProducto(IN IdProducto INT, IN IdTipoSistema VARCHAR(10))
BEGIN
  SELECT s.IdProducto, s.IdTipoSistema, s.CodigoProductoSistema FROM ProductoTipoSistema s
  WHERE s.IdProducto = IdProducto AND s.IdTipoSistema = IdTipoSistema;
END $$

-- IdModuloSKY NULL: every active module of the station
DROP PROCEDURE IF EXISTS IOT_TraerModulosEstacion $$
CREATE PROCEDURE IOT_TraerModulosEstacion(IN IdEstacion INT, IN IdModuloSKY VARCHAR(10))
BEGIN
  SELECT m.IdEstacion, m.IdModuloSKY, m.ParametrosConfig, m.Activo, m.Precio, m.FechaModificacion
  FROM EstacionModuloSKY m
  WHERE m.IdEstacion = IdEstacion AND m.Activo = 1 AND (IdModuloSKY IS NULL OR m.IdModuloSKY = IdModuloSKY)
    AND (m.FechaVencimientoLicencia IS NULL OR m.FechaVencimientoLicencia >= CURDATE());
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstaciones $$
CREATE PROCEDURE IOT_TraerEstaciones()
BEGIN
  SELECT v.* FROM vEstacion v ORDER BY v.NombreEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstacionesPropietario $$
CREATE PROCEDURE IOT_TraerEstacionesPropietario(IN idPropietarioEDS INT)
BEGIN
  SELECT v.* FROM vEstacion v WHERE v.IdPropietarioEDS = idPropietarioEDS ORDER BY v.NombreEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerEstacionesUsuario $$
CREATE PROCEDURE IOT_TraerEstacionesUsuario(IN IdUsuario INT)
BEGIN
  SELECT v.*, ue.IdRolEstacion FROM vEstacion v
  JOIN UsuarioEstacion ue ON ue.IdEstacion = v.IdEstacion
  WHERE ue.IdUsuario = IdUsuario AND ue.Activo = 1 ORDER BY v.NombreEstacion;
END $$

-- Also called by IslaDA.InsertarIsla, which reads the new id with ExecuteScalar
DROP PROCEDURE IF EXISTS IOT_InsertarIsla $$
CREATE PROCEDURE IOT_InsertarIsla(IN IdEstacion INT, IN NumeroIslaLocal INT, IN Activo BOOLEAN)
BEGIN
  INSERT INTO Isla (IdEstacion, NumeroIslaLocal, Activo) VALUES (IdEstacion, NumeroIslaLocal, COALESCE(Activo, 1));
  SELECT LAST_INSERT_ID() AS IdIsla;
END $$

-- EstacionDA.actualizarTerminal sends the first 4 parameters; TerminalDA.ActualizarTerminal the others
-- too, with OUT Resultado: 1 when the terminal exists, else 0. Parameters left NULL keep their value.
DROP PROCEDURE IF EXISTS IOT_ActualizarTerminal $$
CREATE PROCEDURE IOT_ActualizarTerminal(IN IdEstacion INT, IN NumeroTerminalLocal INT, IN Imei VARCHAR(50),
  IN FechaUltimaActualizacionCreditos DATETIME, IN Tipo VARCHAR(20), IN Imprimir BOOLEAN, IN Activo BOOLEAN,
  IN LectorBanda BOOLEAN, IN IdUsuario INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Terminal t
  WHERE t.IdEstacion = IdEstacion AND t.NumeroTerminalLocal = NumeroTerminalLocal;
  UPDATE Terminal t SET
    t.Imei = COALESCE(Imei, t.Imei),
    t.FechaUltimaActualizacionCreditos = COALESCE(FechaUltimaActualizacionCreditos, t.FechaUltimaActualizacionCreditos),
    t.Tipo = COALESCE(Tipo, t.Tipo), t.Imprimir = COALESCE(Imprimir, t.Imprimir), t.Activo = COALESCE(Activo, t.Activo),
    t.LectorBanda = COALESCE(LectorBanda, t.LectorBanda), t.IdUsuario = COALESCE(IdUsuario, t.IdUsuario)
  WHERE t.IdEstacion = IdEstacion AND t.NumeroTerminalLocal = NumeroTerminalLocal;
END $$

-- Sets a price (new prices go to the dispensers at the next local sync)
DROP PROCEDURE IF EXISTS IOT_InsertarPrecioProducto $$
CREATE PROCEDURE IOT_InsertarPrecioProducto(IN Precio DECIMAL(18,3), IN IdFamiliaProducto VARCHAR(10),
  IN IdNivelPrecio INT, IN IdEstacion INT)
BEGIN
  INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, SincronizadoLocal, FechaActualizacion)
  VALUES (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, 0, NOW())
  ON DUPLICATE KEY UPDATE Precio = VALUES(Precio), SincronizadoLocal = 0, FechaActualizacion = NOW();
END $$

-- Applies the scheduled prices that are due, for the stations of the environment
DROP PROCEDURE IF EXISTS IOT_ActualizarPreciosProductoProgramados $$
CREATE PROCEDURE IOT_ActualizarPreciosProductoProgramados(IN Ambiente VARCHAR(20))
BEGIN
  CREATE TEMPORARY TABLE IF NOT EXISTS tmpPPP (IdPrecioProductoProgramado INT PRIMARY KEY);
  DELETE FROM tmpPPP;
  INSERT INTO tmpPPP
  SELECT p.IdPrecioProductoProgramado FROM PrecioProductoProgramado p JOIN Estacion e ON e.IdEstacion = p.IdEstacion
  WHERE p.Aplicado = 0 AND p.FechaProgramacion <= NOW()
    AND (Ambiente IS NULL OR e.Ambiente IS NULL OR e.Ambiente = Ambiente)
    AND NOT EXISTS (SELECT 1 FROM PrecioProductoProgramado q WHERE q.Aplicado = 0 AND q.FechaProgramacion <= NOW()
          AND q.IdEstacion = p.IdEstacion AND q.IdFamiliaProducto = p.IdFamiliaProducto
          AND q.IdNivelPrecio = p.IdNivelPrecio
          AND (q.FechaProgramacion > p.FechaProgramacion OR (q.FechaProgramacion = p.FechaProgramacion
               AND q.IdPrecioProductoProgramado > p.IdPrecioProductoProgramado)));
  INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, SincronizadoLocal, FechaActualizacion)
  SELECT p.IdEstacion, p.IdFamiliaProducto, p.IdNivelPrecio, p.Precio, 0, NOW()
  FROM PrecioProductoProgramado p JOIN tmpPPP t ON t.IdPrecioProductoProgramado = p.IdPrecioProductoProgramado
  ON DUPLICATE KEY UPDATE Precio = VALUES(Precio), SincronizadoLocal = 0, FechaActualizacion = NOW();
  UPDATE PrecioProductoProgramado p JOIN Estacion e ON e.IdEstacion = p.IdEstacion
  SET p.Aplicado = 1, p.FechaAplicacion = NOW()
  WHERE p.Aplicado = 0 AND p.FechaProgramacion <= NOW()
    AND (Ambiente IS NULL OR e.Ambiente IS NULL OR e.Ambiente = Ambiente);
  DROP TEMPORARY TABLE tmpPPP;
END $$

-- Grades whose price changed since the last sync; returns them once and marks the prices synced
DROP PROCEDURE IF EXISTS IOT_TraerPreciosGradosSincronizarLocal $$
CREATE PROCEDURE IOT_TraerPreciosGradosSincronizarLocal()
BEGIN
  CREATE TEMPORARY TABLE IF NOT EXISTS tmpPrecioSync (IdPrecioProducto INT PRIMARY KEY);
  DELETE FROM tmpPrecioSync;
  INSERT INTO tmpPrecioSync SELECT p.IdPrecioProducto FROM PrecioProducto p WHERE p.SincronizadoLocal = 0;
  SELECT v.IdEstacion, e.mqttURL, v.IdDispensador, v.NumeroDispensadorLocal, v.IdPosicion, v.NumeroPosicionLocal,
         v.IdGrado, v.NumeroGradoLocal, v.FamiliaProducto, v.IdNivelPrecio, v.Precio
  FROM vGrado v JOIN tmpPrecioSync t ON t.IdPrecioProducto = v.IdPrecioProducto
  JOIN Estacion e ON e.IdEstacion = v.IdEstacion
  WHERE v.Activo = 1 ORDER BY v.IdEstacion, v.IdDispensador, v.NumeroPosicionLocal, v.NumeroGradoLocal;
  UPDATE PrecioProducto p JOIN tmpPrecioSync t ON t.IdPrecioProducto = p.IdPrecioProducto SET p.SincronizadoLocal = 1;
  DROP TEMPORARY TABLE tmpPrecioSync;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerProgramacionVeederRoot $$
CREATE PROCEDURE IOT_TraerProgramacionVeederRoot()
BEGIN
  SELECT e.IdEstacion, e.MacSkyVeederRoot AS MacSky, e.mqttURL, e.mqttUser, e.mqttPass, e.mqttSSL
  FROM Estacion e WHERE e.Activo = 1 AND e.MacSkyVeederRoot IS NOT NULL ORDER BY e.IdEstacion;
END $$

-- EstacionDA.insertarTanque sends Activa; TanqueDA.InsertarTanque sends activo and reads OUT Resultado (new id)
DROP PROCEDURE IF EXISTS IOT_InsertarTanque $$
CREATE PROCEDURE IOT_InsertarTanque(IN NumeroTanqueLocal INT, IN VolumenTanque DOUBLE, IN AlturaTanque DOUBLE,
  IN Activo BOOLEAN, IN Activa BOOLEAN, IN IdProducto INT, IN IdEstacion INT, OUT Resultado INT)
BEGIN
  INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, VolumenTanque, AlturaTanque, Activo, IdProducto)
  VALUES (IdEstacion, NumeroTanqueLocal, COALESCE(VolumenTanque, 0), COALESCE(AlturaTanque, 0),
          COALESCE(Activo, Activa, 1), IdProducto);
  SET Resultado = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarAlturaTanque $$
CREATE PROCEDURE IOT_InsertarAlturaTanque(IN IdTanque INT, IN FechaMedicion DATETIME, IN Altura DECIMAL(18,3),
  IN AlturaAgua DECIMAL(18,3), IN idUsuario INT, IN tipoUsuario VARCHAR(20))
BEGIN
  INSERT INTO AlturasTanque (IdTanque, FechaMedicion, Altura, AlturaAgua, Volumen, VolumenAgua, IdUsuario, TipoUsuario)
  VALUES (IdTanque, FechaMedicion, Altura, AlturaAgua, fn_VolumenAforo(IdTanque, Altura),
          fn_VolumenAforo(IdTanque, AlturaAgua), idUsuario, tipoUsuario);
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarAlturaTanqueVeederRoot $$
CREATE PROCEDURE IOT_InsertarAlturaTanqueVeederRoot(IN IdEstacion INT, IN NumeroTanqueLocal INT,
  IN VolumenTanque DECIMAL(18,3), IN FechaMedicion DATETIME, IN AlturaMedida DECIMAL(18,3),
  IN VolumenMedido DECIMAL(18,3), IN AlturaAguaMedida DECIMAL(18,3), IN VolumenAguaMedida DECIMAL(18,3))
BEGIN
  INSERT INTO AlturasTanque (IdTanque, FechaMedicion, Altura, AlturaAgua, Volumen, VolumenAgua, VolumenTanque, TipoUsuario)
  SELECT t.IdTanque, FechaMedicion, AlturaMedida, AlturaAguaMedida, VolumenMedido, VolumenAguaMedida, VolumenTanque, 'VEEDER'
  FROM Tanque t WHERE t.IdEstacion = IdEstacion
    AND COALESCE(t.NumeroTanqueVeederRoot, t.NumeroTanqueLocal) = NumeroTanqueLocal LIMIT 1;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Tanque no existe';
  END IF;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarDescargueTanqueVeederRoot $$
CREATE PROCEDURE IOT_InsertarDescargueTanqueVeederRoot(IN IdEstacion INT, IN NumeroTanqueLocal INT,
  IN FechaInicial DATETIME, IN FechaFinal DATETIME, IN VolumenInicial DECIMAL(18,3), IN VolumenFinal DECIMAL(18,3),
  IN VolumenAguaInicial DECIMAL(18,3), IN VolumenAguaFinal DECIMAL(18,3), IN AlturaInicial DECIMAL(18,3),
  IN AlturaFinal DECIMAL(18,3))
BEGIN
  INSERT INTO DescargueTanque (IdTanque, FechaInicial, FechaFinal, VolumenInicial, VolumenFinal, VolumenAguaInicial,
                               VolumenAguaFinal, AlturaInicial, AlturaFinal)
  SELECT t.IdTanque, FechaInicial, FechaFinal, VolumenInicial, VolumenFinal, VolumenAguaInicial, VolumenAguaFinal,
         AlturaInicial, AlturaFinal
  FROM Tanque t WHERE t.IdEstacion = IdEstacion
    AND COALESCE(t.NumeroTanqueVeederRoot, t.NumeroTanqueLocal) = NumeroTanqueLocal LIMIT 1;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Tanque no existe';
  END IF;
END $$

-- State of the forecourt: each position's state and the last packet of its dispenser
DROP PROCEDURE IF EXISTS IOT_TraerEstadoEDS $$
CREATE PROCEDURE IOT_TraerEstadoEDS(IN IdEstacion INT)
BEGIN
  SELECT v.IdEstacion, v.IdDispensador, v.NumeroDispensadorLocal, v.IdPosicion, v.NumeroPosicionLocal,
         v.IdEstadoPosicion, v.EstadoPosicion, v.FechaCambioEstado,
         (SELECT MAX(q.FechaIngreso) FROM Paquete q WHERE q.IdDispositivo = v.IdDispensador) AS FechaUltimoPaquete,
         EXISTS (SELECT 1 FROM Turno t JOIN TurnoPosicion tp ON tp.IdTurno = t.IdTurno
                 WHERE t.Abierto = 1 AND tp.IdPosicion = v.IdPosicion) AS TurnoAbierto
  FROM vPosicion v WHERE v.IdEstacion = IdEstacion AND v.Activo = 1
  ORDER BY v.NumeroDispensadorLocal, v.NumeroPosicionLocal;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerCortesProgramadosByDia $$
CREATE PROCEDURE IOT_TraerCortesProgramadosByDia(IN Dia INT)
BEGIN
  SELECT c.IdCorteProgramado, c.IdEstacion, c.Hora, c.Dia, e.CerrarCorteTurno, e.mqttURL
  FROM CorteProgramado c JOIN Estacion e ON e.IdEstacion = c.IdEstacion
  WHERE c.Dia = Dia AND c.Activo = 1 AND e.Activo = 1 ORDER BY c.Hora, c.IdEstacion;
END $$

DROP PROCEDURE IF EXISTS IOT_TraerUltimoCorteByEstacion $$
CREATE PROCEDURE IOT_TraerUltimoCorteByEstacion(IN IdEstacion INT)
BEGIN
  SELECT k.IdCorte, k.IdEstacion, k.IdCorteLocal, k.IdCorteProgramado, k.FechaCorte, k.Realizado, k.FechaRealizado
  FROM Corte k WHERE k.IdEstacion = IdEstacion ORDER BY k.FechaCorte DESC, k.IdCorte DESC LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarCorteByEstacion $$
CREATE PROCEDURE IOT_InsertarCorteByEstacion(IN IdEstacion INT, IN IdCorteLocal INT, IN IdCorteProgramado INT,
  OUT Resultado INT)
BEGIN
  INSERT INTO Corte (IdEstacion, IdCorteLocal, IdCorteProgramado, FechaCorte)
  VALUES (IdEstacion, IdCorteLocal, IdCorteProgramado, NOW());
  SET Resultado = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarCorteByEstacion $$
CREATE PROCEDURE IOT_ActualizarCorteByEstacion(IN IdEstacion INT, IN IdCorte INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM Corte k WHERE k.IdEstacion = IdEstacion AND k.IdCorte = IdCorte;
  UPDATE Corte k SET k.Realizado = 1, k.FechaRealizado = NOW()
  WHERE k.IdEstacion = IdEstacion AND k.IdCorte = IdCorte;
END $$

-- Sale payments made with MercadoPago (IdFormaPago 'MPAGO') not yet synchronised
DROP PROCEDURE IF EXISTS IOT_TraerVentasMercadoPagoPorSincronizar $$
CREATE PROCEDURE IOT_TraerVentasMercadoPagoPorSincronizar()
BEGIN
  SELECT pv.IdPagoVenta AS IdVentaMercadoPago, pv.IdEstacion, v.IdVenta, pv.IdVentaLocal, pv.Valor, pv.Referencia,
         pv.IdAprobacion, pv.Fecha
  FROM PagoVenta pv LEFT JOIN Venta v ON v.IdEstacion = pv.IdEstacion AND v.IdVentaLocal = pv.IdVentaLocal
  WHERE pv.IdFormaPago = 'MPAGO' AND pv.SincronizadoMercadoPago = 0 ORDER BY pv.IdPagoVenta;
END $$

DROP PROCEDURE IF EXISTS IOT_ActualizarSincronizaVentaMercadoPago $$
CREATE PROCEDURE IOT_ActualizarSincronizaVentaMercadoPago(IN IdEstacion INT, IN IdVentaMercadoPago INT, OUT Resultado INT)
BEGIN
  SELECT COUNT(*) INTO Resultado FROM PagoVenta pv
  WHERE pv.IdPagoVenta = IdVentaMercadoPago AND pv.IdEstacion = IdEstacion;
  UPDATE PagoVenta pv SET pv.SincronizadoMercadoPago = 1
  WHERE pv.IdPagoVenta = IdVentaMercadoPago AND pv.IdEstacion = IdEstacion;
END $$

-- Orders generated whose QR has not been paid/read yet
DROP PROCEDURE IF EXISTS IOT_TraerOrdenesMercadoPagoPorSincronizar $$
CREATE PROCEDURE IOT_TraerOrdenesMercadoPagoPorSincronizar()
BEGIN
  SELECT o.IdOrden, o.IdEstacion, o.Fecha, o.IdVenta, o.ExternalReference, o.Valor, o.Sincronizada, o.OrdenGenerada,
         o.Id, o.OrderStatus, o.IdTurno, o.Identificador, o.IdPosicion
  FROM OrdenMercadoPago o WHERE o.OrdenGenerada = 1 AND o.Sincronizada = 0 ORDER BY o.Fecha;
END $$

DROP PROCEDURE IF EXISTS IOT_InsertarOperacionMercadoPago $$
CREATE PROCEDURE IOT_InsertarOperacionMercadoPago(IN FechaPeticion DATETIME, IN FechaRespuesta DATETIME,
  IN Peticion MEDIUMTEXT, IN Respuesta MEDIUMTEXT, IN IdEstacion INT, IN IdVenta INT)
BEGIN
  INSERT INTO OperacionMercadoPago (FechaPeticion, FechaRespuesta, Peticion, Respuesta, IdEstacion, IdVenta)
  VALUES (FechaPeticion, FechaRespuesta, Peticion, Respuesta, IdEstacion, IdVenta);
END $$

DROP PROCEDURE IF EXISTS IOT_TraerOrdenMercadoPagoByIdVentaLocal $$
CREATE PROCEDURE IOT_TraerOrdenMercadoPagoByIdVentaLocal(IN IdEstacion INT, IN IdVentaLocal VARCHAR(20))
BEGIN
  SELECT o.IdOrden, o.IdEstacion, o.Fecha, o.IdVenta, o.ExternalReference, o.Valor, o.Sincronizada, o.OrdenGenerada,
         o.Id, o.OrderStatus, o.IdTurno, o.Identificador, o.IdPosicion
  FROM OrdenMercadoPago o WHERE o.IdEstacion = IdEstacion AND o.IdVenta = CAST(IdVentaLocal AS DECIMAL(18,0))
  ORDER BY o.IdOrden DESC LIMIT 1;
END $$

DELIMITER ;
