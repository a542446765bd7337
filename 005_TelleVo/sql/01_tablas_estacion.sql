-- Core tables of the station (EDS): owners, station, forecourt equipment, products and prices,
-- terminals and payment configuration, attendants, identifiers, users/roles, SKY modules, logs,
-- and the sales/shift/tank tables that EstacionDA's procedures read and write.
-- MariaDB, loaded with sql_mode=MSSQL into database dbo. Later areas extend these with
-- ALTER TABLE ... ADD COLUMN IF NOT EXISTS.

-- Owners, flags, systems, settings
CREATE TABLE IF NOT EXISTS PropietarioEDS (
  IdPropietarioEDS INT AUTO_INCREMENT PRIMARY KEY,
  NombrePropietario VARCHAR(200) NOT NULL,
  NIT VARCHAR(30),
  Direccion VARCHAR(200),
  Telefono VARCHAR(50),
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS Bandera (
  IdBandera VARCHAR(20) PRIMARY KEY,
  NombreBandera VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS TipoSistema (
  IdTipoSistema VARCHAR(10) PRIMARY KEY,
  TipoSistema VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS ControladorEDS (
  IdControladorEDS VARCHAR(20) PRIMARY KEY,
  NombreControlador VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Parametro (
  IdParametro VARCHAR(50) NOT NULL,
  Ambiente VARCHAR(20) NOT NULL,
  Valor VARCHAR(1000),
  PRIMARY KEY (IdParametro, Ambiente)
);

-- Station
CREATE TABLE IF NOT EXISTS Estacion (
  IdEstacion INT AUTO_INCREMENT PRIMARY KEY,
  NombreEstacion VARCHAR(200) NOT NULL,
  Direccion VARCHAR(200),
  Telefono VARCHAR(50),
  Nit VARCHAR(30),
  IdBandera VARCHAR(20),
  IdPropietarioEDS INT,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdControladorEDS VARCHAR(20),
  IdTipoSistema1 VARCHAR(10),
  IdTipoSistema2 VARCHAR(10),
  IdTipoSistema3 VARCHAR(10),
  CodigoEDSSistema1 INT,
  CodigoEDSSistema2 INT,
  CodigoEDSSistema3 INT,
  mqttURL VARCHAR(200),
  mqttUser VARCHAR(100),
  mqttPass VARCHAR(100),
  mqttSSL BOOLEAN NOT NULL DEFAULT 0,
  CerrarCorteTurno BOOLEAN NOT NULL DEFAULT 0,
  MacBeagle VARCHAR(50),
  PCC VARCHAR(50),
  CodigoRedeban VARCHAR(50),
  CalificacionDian VARCHAR(50),
  MacSkyVeederRoot VARCHAR(50),
  Ambiente VARCHAR(20),
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Estacion_MacBeagle (MacBeagle),
  KEY IX_Estacion_Propietario (IdPropietarioEDS)
);
CREATE TABLE IF NOT EXISTS ParametrosRecibo (
  IdEstacion INT PRIMARY KEY,
  Encabezado VARCHAR(2000),
  PieDePagina VARCHAR(2000)
);
CREATE TABLE IF NOT EXISTS ConfiguracionRedSky (
  IdEstacion INT PRIMARY KEY,
  Pedido VARCHAR(100), Router VARCHAR(100), ReferenciaRouter VARCHAR(100),
  NombreWIFI VARCHAR(100), PasswordWIFI VARCHAR(100), UsuarioRouter VARCHAR(100), PasswordRouter VARCHAR(100),
  PasswordAccesoRedTarjetaSky VARCHAR(100), UsuarioConfigTarjetaSky VARCHAR(100), PasswordConfigTarjetaSky VARCHAR(100)
);

-- Forecourt: island > dispenser (MAC) > position (side) > grade (hose)
CREATE TABLE IF NOT EXISTS Isla (
  IdIsla INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroIslaLocal INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Isla_Estacion (IdEstacion)
);
CREATE TABLE IF NOT EXISTS Dispensador (
  IdDispensador VARCHAR(50) PRIMARY KEY,
  IdIsla INT NOT NULL,
  NumeroDispensadorLocal INT NOT NULL,
  Marca VARCHAR(100),
  Modelo VARCHAR(100),
  PPUx10 BOOLEAN NOT NULL DEFAULT 0,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  ProximoServicio DECIMAL(18,3) NOT NULL DEFAULT 0,
  DigitosDinero INT,
  IpLocal VARCHAR(50),
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Dispensador_Isla (IdIsla)
);
CREATE TABLE IF NOT EXISTS EstadoPosicion (
  IdEstadoPosicion VARCHAR(10) PRIMARY KEY,
  EstadoPosicion VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Posicion (
  IdPosicion INT AUTO_INCREMENT PRIMARY KEY,
  IdDispensador VARCHAR(50) NOT NULL,
  NumeroPosicionLocal INT NOT NULL,
  NumeroGrados INT NOT NULL DEFAULT 0,
  NoImpresora INT NOT NULL DEFAULT 0,
  NoIbutton INT NOT NULL DEFAULT 0,
  NoTag INT NOT NULL DEFAULT 0,
  NoBanda INT NOT NULL DEFAULT 0,
  Multiplo15 INT NOT NULL DEFAULT 0,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdEstadoPosicion VARCHAR(10),
  FechaCambioEstado DATETIME,
  KEY IX_Posicion_Dispensador (IdDispensador)
);

-- Products and prices
CREATE TABLE IF NOT EXISTS FamiliaProducto (
  IdFamiliaProducto VARCHAR(10) PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  ColorFondo VARCHAR(20),
  ColorEtiqueta VARCHAR(20)
);
CREATE TABLE IF NOT EXISTS Producto (
  IdProducto INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdFamiliaProducto VARCHAR(10) NOT NULL
);
CREATE TABLE IF NOT EXISTS ProductoTipoSistema (
  IdProducto INT NOT NULL,
  IdTipoSistema VARCHAR(10) NOT NULL,
  CodigoProductoSistema VARCHAR(50) NOT NULL,
  PRIMARY KEY (IdProducto, IdTipoSistema)
);
CREATE TABLE IF NOT EXISTS NivelPrecio (
  IdNivelPrecio INT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Descripcion VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS PrecioProducto (
  IdPrecioProducto INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdFamiliaProducto VARCHAR(10) NOT NULL,
  IdNivelPrecio INT NOT NULL,
  Precio DECIMAL(18,3) NOT NULL,
  SincronizadoLocal BOOLEAN NOT NULL DEFAULT 0,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio)
);
CREATE TABLE IF NOT EXISTS PrecioProductoProgramado (
  IdPrecioProductoProgramado INT AUTO_INCREMENT PRIMARY KEY,
  FechaProgramacion DATETIME NOT NULL,
  Precio DECIMAL(18,3) NOT NULL,
  IdFamiliaProducto VARCHAR(10) NOT NULL,
  IdNivelPrecio INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdUsuario INT,
  Aplicado BOOLEAN NOT NULL DEFAULT 0,
  FechaAplicacion DATETIME,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PPP_Estacion (IdEstacion)
);
CREATE TABLE IF NOT EXISTS HoraFeliz (
  IdHoraFeliz INT AUTO_INCREMENT PRIMARY KEY,
  IdPrecioProducto INT NOT NULL,
  Domingo BOOLEAN NOT NULL DEFAULT 0, Lunes BOOLEAN NOT NULL DEFAULT 0, Martes BOOLEAN NOT NULL DEFAULT 0,
  Miercoles BOOLEAN NOT NULL DEFAULT 0, Jueves BOOLEAN NOT NULL DEFAULT 0, Viernes BOOLEAN NOT NULL DEFAULT 0,
  Sabado BOOLEAN NOT NULL DEFAULT 0,
  HoraInicial VARCHAR(8) NOT NULL,
  HoraFinal VARCHAR(8) NOT NULL,
  Precio DECIMAL(18,3) NOT NULL,
  KEY IX_HoraFeliz_Precio (IdPrecioProducto)
);

-- Tanks
CREATE TABLE IF NOT EXISTS Tanque (
  IdTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroTanqueLocal INT NOT NULL,
  NumeroTanqueVeederRoot INT,
  VolumenTanque DOUBLE NOT NULL DEFAULT 0,
  AlturaTanque DOUBLE NOT NULL DEFAULT 0,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdProducto INT NOT NULL,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Tanque_Estacion (IdEstacion)
);
CREATE TABLE IF NOT EXISTS AforoTanque (
  IdAforoTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  Altura DECIMAL(18,3) NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL,
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Aforo_Tanque (IdTanque, Altura)
);
CREATE TABLE IF NOT EXISTS AlturasTanque (
  IdAlturaTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  FechaMedicion DATETIME NOT NULL,
  Altura DECIMAL(18,3),
  AlturaAgua DECIMAL(18,3),
  Volumen DECIMAL(18,3),
  VolumenAgua DECIMAL(18,3),
  VolumenTanque DECIMAL(18,3),
  IdUsuario INT,
  TipoUsuario VARCHAR(20),
  SincronizadoStorage BOOLEAN NOT NULL DEFAULT 0,
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Alturas_Tanque (IdTanque, FechaMedicion)
);
CREATE TABLE IF NOT EXISTS DescargueTanque (
  IdDescargueTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  FechaInicial DATETIME, FechaFinal DATETIME,
  VolumenInicial DECIMAL(18,3), VolumenFinal DECIMAL(18,3),
  VolumenAguaInicial DECIMAL(18,3), VolumenAguaFinal DECIMAL(18,3),
  AlturaInicial DECIMAL(18,3), AlturaFinal DECIMAL(18,3),
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Descargue_Tanque (IdTanque)
);
CREATE TABLE IF NOT EXISTS TipoMovimientoTanque (
  IdTipoMovimientoTanque INT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Signo INT NOT NULL DEFAULT 1,
  Visible BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS MovimientoTanque (
  IdMovimientoTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdTipoMovimientoTanque INT NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL,
  Comentario VARCHAR(500),
  FechaMovimiento DATETIME NOT NULL,
  IdUsuario INT,
  TipoUsuario VARCHAR(20),
  SincronizadoStorage BOOLEAN NOT NULL DEFAULT 0,
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Movimiento_Tanque (IdTanque)
);

CREATE TABLE IF NOT EXISTS Grado (
  IdGrado INT AUTO_INCREMENT PRIMARY KEY,
  IdPosicion INT NOT NULL,
  NumeroGradoLocal INT NOT NULL,
  IdTanque INT NOT NULL,
  IdNivelPrecio INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Grado_Posicion (IdPosicion)
);

-- Terminals (POS) and payment configuration
CREATE TABLE IF NOT EXISTS Terminal (
  IdTerminal INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroTerminalLocal INT NOT NULL,
  Imei VARCHAR(50) NOT NULL,
  Tipo VARCHAR(20),
  Imprimir BOOLEAN NOT NULL DEFAULT 1,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  LectorBanda BOOLEAN NOT NULL DEFAULT 0,
  FechaUltimaActualizacionCreditos DATETIME,
  IdUsuario INT,
  UNIQUE KEY UX_Terminal (IdEstacion, NumeroTerminalLocal),
  KEY IX_Terminal_Imei (Imei)
);
CREATE TABLE IF NOT EXISTS Datafono (
  IdDatafono VARCHAR(50) PRIMARY KEY,
  IdCorto VARCHAR(20),
  IdEstacion INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_Datafono_Estacion (IdEstacion)
);
CREATE TABLE IF NOT EXISTS FormaPago (
  IdFormaPago VARCHAR(10) PRIMARY KEY,
  FormaPago VARCHAR(100) NOT NULL,
  VisiblePOS BOOLEAN NOT NULL DEFAULT 1,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS FormaPagoEstacion (
  IdEstacion INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  VisiblePOS BOOLEAN NOT NULL DEFAULT 1,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  PRIMARY KEY (IdEstacion, IdFormaPago)
);
CREATE TABLE IF NOT EXISTS UsuarioCredibanco (
  IdUsuarioCredibanco INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Usuario VARCHAR(100) NOT NULL,
  Clave VARCHAR(200),
  CodigoUnico VARCHAR(50),
  Comercio VARCHAR(100),
  Correo VARCHAR(200),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_UsuarioCredibanco_Estacion (IdEstacion)
);

-- Attendants
CREATE TABLE IF NOT EXISTS Islero (
  IdIslero INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Cedula VARCHAR(30) NOT NULL,
  Nombres VARCHAR(100),
  Apellidos VARCHAR(100),
  Clave VARCHAR(200),
  Direccion VARCHAR(200),
  Telefono VARCHAR(50),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  EsAdmin BOOLEAN NOT NULL DEFAULT 0,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_Islero (IdEstacion, Cedula)
);

-- Vehicle identifiers (TAG, iButton, RF-ID)
CREATE TABLE IF NOT EXISTS TipoIdentificador (
  IdTipoIdentificador VARCHAR(10) PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Descripcion VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS Identificador (
  IdIdentificador INT AUTO_INCREMENT PRIMARY KEY,
  IdTipoIdentificador VARCHAR(10) NOT NULL,
  Identificador VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdPropietarioEDS INT NOT NULL,
  Placa VARCHAR(20),
  IdEstacion INT,
  IdUsuario INT,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_Identificador (IdTipoIdentificador, Identificador),
  KEY IX_Identificador_Placa (IdPropietarioEDS, Placa)
);

-- SKY modules
CREATE TABLE IF NOT EXISTS ModuloSKY (
  IdModuloSKY VARCHAR(10) PRIMARY KEY,
  ModuloSKY VARCHAR(100) NOT NULL,
  PrecioLista DECIMAL(18,2) NOT NULL DEFAULT 0,
  TipoFacturacion VARCHAR(20),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdUsuario INT,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE IF NOT EXISTS EstacionModuloSKY (
  IdEstacion INT NOT NULL,
  IdModuloSKY VARCHAR(10) NOT NULL,
  ParametrosConfig TEXT,
  Precio DECIMAL(18,2) NOT NULL DEFAULT 0,
  FechaInicioOperacion DATETIME,
  FechaVencimientoLicencia DATETIME,
  FechaRenovacionContrato DATETIME,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdUsuario INT,
  FechaModificacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (IdEstacion, IdModuloSKY)
);
CREATE TABLE IF NOT EXISTS FacturaModuloSKY (
  IdFacturaModuloSKY INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdModuloSKY VARCHAR(10) NOT NULL,
  Periodo CHAR(7) NOT NULL,
  Valor DECIMAL(18,2) NOT NULL,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_FacturaModulo (IdEstacion, IdModuloSKY, Periodo)
);

-- Users, roles, resources (admin site)
CREATE TABLE IF NOT EXISTS RolUsuario (
  IdRolUsuario VARCHAR(10) PRIMARY KEY,
  RolUsuario VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS Usuario (
  IdUsuario INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100), Apellido VARCHAR(100),
  Usuario VARCHAR(100) NOT NULL,
  Clave VARCHAR(200),
  Direccion VARCHAR(200), Email VARCHAR(200), Telefono VARCHAR(50),
  IdRolUsuario VARCHAR(10),
  IdPropietarioEDS INT,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_Usuario (Usuario)
);
CREATE TABLE IF NOT EXISTS UsuarioEstacion (
  IdUsuario INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdRolEstacion INT,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  PRIMARY KEY (IdUsuario, IdEstacion)
);
CREATE TABLE IF NOT EXISTS UsuarioSoporte (
  IdUsuarioSoporte INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100), Apellido VARCHAR(100),
  Usuario VARCHAR(100) NOT NULL,
  Clave VARCHAR(200),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  UNIQUE KEY UX_UsuarioSoporte (Usuario)
);
CREATE TABLE IF NOT EXISTS RolUsuarioPropietarioFlota (
  IdRol VARCHAR(10) PRIMARY KEY,
  Rol VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS UsuarioPropietarioFlota (
  IdUsuario INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100), Apellido VARCHAR(100),
  Usuario VARCHAR(100) NOT NULL,
  Clave VARCHAR(200),
  Email VARCHAR(200), Direccion VARCHAR(200), Telefono VARCHAR(50),
  IdRolUsuario VARCHAR(10),
  IdPropietarioEDS INT,
  IdClienteEDS INT,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  UNIQUE KEY UX_UsuarioPropietarioFlota (Usuario)
);
CREATE TABLE IF NOT EXISTS RolEstacion (
  IdRol INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NombreRol VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS Recurso (
  IdRecurso INT AUTO_INCREMENT PRIMARY KEY,
  NombreRecurso VARCHAR(100) NOT NULL,
  Descripcion VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS SubRecurso (
  IdSubRecurso INT AUTO_INCREMENT PRIMARY KEY,
  IdRecurso INT NOT NULL,
  NombreSubRecurso VARCHAR(100) NOT NULL,
  DescripcionSubRecurso VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS RecursoRolEstacion (
  IdRecursoRol INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdRecurso INT NOT NULL,
  IdRol INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  UNIQUE KEY UX_RecursoRol (IdEstacion, IdRol, IdRecurso)
);
CREATE TABLE IF NOT EXISTS SubRecursoRolEstacion (
  IdSubRecursoRolEstacion INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdSubRecurso INT NOT NULL,
  IdRol INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  UNIQUE KEY UX_SubRecursoRol (IdEstacion, IdRol, IdSubRecurso)
);
CREATE TABLE IF NOT EXISTS Favorito (
  IdFavorito INT AUTO_INCREMENT PRIMARY KEY,
  UrlPagina VARCHAR(500) NOT NULL,
  IdUsuarioSky INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE IF NOT EXISTS NotificacionPush (
  IdNotificacion INT AUTO_INCREMENT PRIMARY KEY,
  IdUsuario INT,
  Token VARCHAR(500),
  Titulo VARCHAR(200),
  Mensaje VARCHAR(2000),
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Entregada BOOLEAN NOT NULL DEFAULT 0,
  FechaEntrega DATETIME,
  Intentos INT NOT NULL DEFAULT 0
);

-- Logs: MQTT packets, web operations (loyalty/credit services), MercadoPago operations, errors
CREATE TABLE IF NOT EXISTS Paquete (
  IdPaquete INT AUTO_INCREMENT PRIMARY KEY,
  IdDispositivo VARCHAR(50),
  Comando VARCHAR(50),
  Mensaje TEXT,
  Topic VARCHAR(200),
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Paquete_Fecha (FechaIngreso)
);
CREATE TABLE IF NOT EXISTS TipoOperacionWeb (
  IdTipoOperacionWeb VARCHAR(10) PRIMARY KEY,
  TipoOperacionWeb VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS OperacionWeb (
  IdOperacionWeb INT AUTO_INCREMENT PRIMARY KEY,
  FechaPeticion DATETIME,
  FechaRespuesta DATETIME,
  Peticion MEDIUMTEXT,
  Respuesta MEDIUMTEXT,
  IdTipoOperacionWeb VARCHAR(10),
  IdTipoSistema VARCHAR(10),
  IdEstacion INT,
  IdVenta INT,
  KEY IX_OperacionWeb (IdEstacion, FechaPeticion)
);
CREATE TABLE IF NOT EXISTS OperacionMercadoPago (
  IdOperacionMercadoPago INT AUTO_INCREMENT PRIMARY KEY,
  FechaPeticion DATETIME,
  FechaRespuesta DATETIME,
  Peticion MEDIUMTEXT,
  Respuesta MEDIUMTEXT,
  IdEstacion INT,
  IdVenta INT
);
CREATE TABLE IF NOT EXISTS Error (
  IdError INT AUTO_INCREMENT PRIMARY KEY,
  Error TEXT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Shifts (TurnoDA), cuts
CREATE TABLE IF NOT EXISTS Turno (
  IdTurno INT AUTO_INCREMENT PRIMARY KEY,
  IdIslero INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdIsla INT,
  FechaApertura DATETIME NOT NULL,
  FechaCierre DATETIME,
  Abierto BOOLEAN NOT NULL DEFAULT 1,
  IdTurnoLocal INT,
  NumeroTerminalLocal INT,
  Posiciones VARCHAR(500),
  SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0,
  KEY IX_Turno (IdEstacion, IdIslero, FechaApertura)
);
CREATE TABLE IF NOT EXISTS TurnoPosicion (
  IdTurno INT NOT NULL,
  IdPosicion INT NOT NULL,
  PRIMARY KEY (IdTurno, IdPosicion)
);
CREATE TABLE IF NOT EXISTS TurnoTotales (
  IdTurnoTotales INT AUTO_INCREMENT PRIMARY KEY,
  IdTurno INT NOT NULL,
  IdGrado INT NOT NULL,
  TotalesIniVolumen DECIMAL(18,3), TotalesFinVolumen DECIMAL(18,3),
  TotalesIniDinero DECIMAL(18,3), TotalesFinDinero DECIMAL(18,3),
  KEY IX_TurnoTotales (IdTurno)
);
CREATE TABLE IF NOT EXISTS ConsignacionTurno (
  IdConsignacion INT AUTO_INCREMENT PRIMARY KEY,
  idTurno INT,
  IdIslero INT,
  IdEstacion INT,
  Billetes DECIMAL(18,2), Monedas DECIMAL(18,2),
  FechaConsignacion DATETIME,
  FechaInicioTurno DATETIME,
  KEY IX_Consignacion_Turno (idTurno)
);
CREATE TABLE IF NOT EXISTS CorteProgramado (
  IdCorteProgramado INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Hora VARCHAR(8) NOT NULL,
  Dia INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_CorteProgramado (IdEstacion)
);
CREATE TABLE IF NOT EXISTS Corte (
  IdCorte INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdCorteLocal INT,
  IdCorteProgramado INT,
  FechaCorte DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Realizado BOOLEAN NOT NULL DEFAULT 0,
  FechaRealizado DATETIME,
  KEY IX_Corte (IdEstacion, FechaCorte)
);

-- Sales (VentaDA) and their payments
CREATE TABLE IF NOT EXISTS Venta (
  IdVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdVentaLocal INT NOT NULL,
  IdDispensador VARCHAR(50),
  IdPosicion INT,
  NumeroPosicionLocal INT,
  IdGrado INT,
  NumeroGradoLocal INT,
  FechaInicial DATETIME,
  FechaFinal DATETIME,
  Volumen DECIMAL(18,3) NOT NULL DEFAULT 0,
  Dinero DECIMAL(18,3) NOT NULL DEFAULT 0,
  Precio DECIMAL(18,3) NOT NULL DEFAULT 0,
  VolumenInicial DECIMAL(18,3), VolumenFinal DECIMAL(18,3),
  DineroInicial DECIMAL(18,3), DineroFinal DECIMAL(18,3),
  Descuento DECIMAL(18,3) NOT NULL DEFAULT 0,
  DineroNeto DECIMAL(18,3),
  IdIslero INT,
  IdTurno INT,
  IdTurnoLocal INT,
  FechaInicioTurno DATETIME,
  FechaInicioTurnoCerrada DATETIME,
  IdTipoTransaccion VARCHAR(10),
  IdentificadorWeb VARCHAR(100),
  IdTipoIdentificador VARCHAR(10),
  NumeroAutorizacionOnLine VARCHAR(50),
  IdAutorizacionOnLine INT,
  Placa VARCHAR(20),
  Kilometraje INT,
  IdProgramacionTerminal INT,
  NumeroTerminalLocal INT,
  IdEstadoTransaccionPago VARCHAR(10),
  InformacionAdicional VARCHAR(2000),
  Sincronizada BOOLEAN NOT NULL DEFAULT 0,
  SincronizadoStorage BOOLEAN NOT NULL DEFAULT 0,
  SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0,
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_Venta (IdEstacion, IdVentaLocal),
  KEY IX_Venta_Fecha (IdEstacion, FechaFinal)
);
CREATE TABLE IF NOT EXISTS PagoVenta (
  IdPagoVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdVenta INT,
  IdVentaLocal INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,3) NOT NULL,
  Referencia VARCHAR(200),
  IdAprobacion VARCHAR(100),
  SincronizadoMercadoPago BOOLEAN NOT NULL DEFAULT 0,
  SincronizadoBDC BOOLEAN NOT NULL DEFAULT 0,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoVenta (IdEstacion, IdVentaLocal)
);
CREATE TABLE IF NOT EXISTS OrdenMercadoPago (
  IdOrden INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Fecha DATETIME,
  IdVenta DECIMAL(18,0),
  ExternalReference VARCHAR(200),
  Valor DOUBLE,
  Sincronizada BOOLEAN NOT NULL DEFAULT 0,
  OrdenGenerada BOOLEAN NOT NULL DEFAULT 0,
  Id VARCHAR(100),
  OrderStatus VARCHAR(50),
  IdTurno INT,
  Identificador VARCHAR(100),
  IdPosicion INT,
  KEY IX_Orden (IdEstacion, IdVenta)
);
-- Credit authorisation for a shop (canastilla) sale; the credit area extends it
CREATE TABLE IF NOT EXISTS AutorizacionCanastillaCredito (
  IdAutorizacionCanastillaCredito INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdentificadorWeb VARCHAR(100),
  IdIslero INT,
  ValorSolicitado DECIMAL(18,2),
  IdEstadoAutorizacion VARCHAR(10),
  IdVentaCanastilla INT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
-- Invoicing resolutions (DIAN) and the positions that use each; the invoicing area extends them
CREATE TABLE IF NOT EXISTS ResolucionFacturacion (
  IdResolucionFacturacion INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroDocumento VARCHAR(50),
  FechaInicio DATETIME, FechaFin DATETIME,
  RangoInicial INT, RangoFinal INT,
  Prefijo VARCHAR(10),
  Activa BOOLEAN NOT NULL DEFAULT 1,
  DiasAlerta INT, FacturasAlerta INT,
  IdUsuario INT,
  KEY IX_Resolucion_Estacion (IdEstacion)
);
CREATE TABLE IF NOT EXISTS ResolucionPosicion (
  IdResolucionFacturacion INT NOT NULL,
  IdPosicion INT NOT NULL,
  PRIMARY KEY (IdResolucionFacturacion, IdPosicion)
);

-- Codes the program itself uses (EllaLix.insertarIdentificadorPlaca, LogOperacionBL callers, module look-ups)
INSERT IGNORE INTO TipoIdentificador (IdTipoIdentificador, Nombre, Descripcion) VALUES
  ('TAG', 'TAG', 'Chip de radiofrecuencia del vehiculo'), ('IBUTT', 'iButton', 'Llave iButton'),
  ('RF-ID', 'RF-ID', 'Tarjeta RF-ID');
INSERT IGNORE INTO TipoSistema (IdTipoSistema, TipoSistema) VALUES
  ('SATE', 'Satelite / LifeMiles'), ('LEAL', 'Leal'), ('CRBA', 'Credibanco');
INSERT IGNORE INTO TipoOperacionWeb (IdTipoOperacionWeb, TipoOperacionWeb) VALUES
  ('REDLM', 'Redencion LifeMiles'), ('VOUCH', 'Voucher Satelite'), ('LEALP', 'Leal puntos'), ('LEALC', 'Leal canje'),
  ('RESCR', 'Respuesta Credibanco'), ('NULCR', 'Anulacion Credibanco');
INSERT IGNORE INTO ModuloSKY (IdModuloSKY, ModuloSKY) VALUES
  ('FIDTE', 'Fidelizacion Satelite'), ('LEALP', 'Leal puntos'), ('LEALC', 'Leal canje'), ('MPAGO', 'MercadoPago');
