-- Sales area: what VentaDA, TurnoDA, PagoVentaDA, ResolucionFacturacion(Electronica)DA, CortesProgramadosDA,
-- OrdenMercadoPagoDA and AutorizacionOnlineDA need beyond 01_tablas_estacion.sql: the buyer's invoice data and
-- invoice number of a fuel sale, the pre-sale programming, invoices and debit notes, and the logs of the card
-- networks (Redeban / Credibanco). MariaDB, sql_mode=MSSQL.

-- Buyer data (InsertarDatosFacturaVentaLocal), a recovered sale split from another, Autogas synchronisation
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS Nit VARCHAR(30);
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS NombreCliente VARCHAR(200);
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS DireccionCliente VARCHAR(200);
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS EsRecuperada BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS IdVentaOriginal INT;
ALTER TABLE Venta ADD COLUMN IF NOT EXISTS SincronizadoAutogas BOOLEAN NOT NULL DEFAULT 0;
-- A payment's origin: points redeemed for it (loyalty), card network that approved it
ALTER TABLE PagoVenta ADD COLUMN IF NOT EXISTS PuntosRedimidos INT;
ALTER TABLE PagoVenta ADD COLUMN IF NOT EXISTS Redencion BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE PagoVenta ADD COLUMN IF NOT EXISTS Anulado BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE PagoVentaCanastilla ADD COLUMN IF NOT EXISTS Redencion BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE PagoVentaCanastilla ADD COLUMN IF NOT EXISTS Anulado BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE ResolucionFacturacion ADD COLUMN IF NOT EXISTS FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP;
ALTER TABLE Corte ADD COLUMN IF NOT EXISTS FechaReporte DATETIME;

-- Kind of a sale: cash unless its programming says otherwise (EFEC), converted or authorised on credit (CRED)
CREATE TABLE IF NOT EXISTS TipoTransaccion (
  IdTipoTransaccion VARCHAR(10) PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL
);
INSERT IGNORE INTO TipoTransaccion (IdTipoTransaccion, Nombre) VALUES ('EFEC', 'Contado'), ('CRED', 'Credito');

-- Programming of a sale by the POS (preset, plate, credit and loyalty data): the sale that follows carries the
-- same (IdEstacion, NumeroTerminalLocal, IdProgramacionTerminal); presets from MQTT have no terminal
CREATE TABLE IF NOT EXISTS ProgramacionVenta (
  IdProgramacionVenta INT AUTO_INCREMENT PRIMARY KEY,
  FechaProgramacion DATETIME,
  IdEstacion INT,
  IdProgramacionTerminal INT,
  NumeroTerminalLocal INT,
  IdTipoProgramacion VARCHAR(10),
  ValorProgramado DECIMAL(18,3),
  Placa VARCHAR(20),
  Kilometraje INT,
  IdDispensador VARCHAR(50),
  IdPosicion INT,
  NumeroPosicionLocal INT,
  IdGrado INT,
  NumeroGradoLocal INT,
  IdTipoTransaccion VARCHAR(10),
  IdentificadorWeb VARCHAR(100),
  IdIslero INT,
  FechaInicioTurno DATETIME,
  FechaInicioTurnoCerrada DATETIME,
  Precio DECIMAL(18,3),
  IdAutorizacionOnLine INT,
  IdTipoIdentificacionFidelidad VARCHAR(10),
  IdentificacionFidelidad VARCHAR(50),
  IdTipoSistemaFidelidad VARCHAR(10),
  ProgramacionPosVenta BOOLEAN NOT NULL DEFAULT 0,
  Acumula BOOLEAN NOT NULL DEFAULT 0,
  Redime BOOLEAN NOT NULL DEFAULT 0,
  PuntajeFidelidad INT,
  PuntajeEnDineroFidelidad DECIMAL(18,3),
  PuntajeExpiraFidelidad INT,
  FechaExpiraFidelidad DATETIME,
  SincronizadoFidelidad BOOLEAN NOT NULL DEFAULT 0,
  PointsEarned INT,
  BonusPointsEarned INT,
  AprobacionFidelidad VARCHAR(100),
  ErrorFidelidad VARCHAR(500),
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_ProgramacionVenta (IdEstacion, NumeroTerminalLocal, IdProgramacionTerminal)
);

-- Online authorisation of a credit or loyalty operation (credit area extends it); redemptions write one per sale
CREATE TABLE IF NOT EXISTS AutorizacionOnLine (
  IdAutorizacionOnLine INT AUTO_INCREMENT PRIMARY KEY,
  FechaSolicitud DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  IdEstacion INT,
  IdVentaLocal INT,
  IdentificadorWeb VARCHAR(100),
  IdTipoIdentificador VARCHAR(10),
  IdDispensador VARCHAR(50),
  NumeroPosicionLocal INT,
  IdGrado INT,
  IdIslero INT,
  FechaInicioTurno DATETIME,
  Kilometraje INT,
  Placa VARCHAR(20),
  IdEstadoAutorizacion VARCHAR(10),
  IdFormaPago VARCHAR(10),
  IdTipoSistema VARCHAR(10),
  NumeroAutorizacionOnLine VARCHAR(50),
  PuntosRedimidos INT,
  Saldo DECIMAL(18,3),
  Dinero DECIMAL(18,3),
  Volumen DECIMAL(18,3),
  Precio DECIMAL(18,3),
  Mensaje VARCHAR(500),
  KEY IX_AutorizacionOnLine (IdEstacion, FechaSolicitud)
);

-- Invoices printed for fuel sales under a resolution (Beagle controllers, POS), their voids and debit notes
CREATE TABLE IF NOT EXISTS Factura (
  IdFactura INT AUTO_INCREMENT PRIMARY KEY,
  IdResolucionFacturacion INT NOT NULL,
  NumeroFactura INT NOT NULL,
  IdVenta INT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Anulada BOOLEAN NOT NULL DEFAULT 0,
  MotivoAnulacion VARCHAR(500),
  FechaAnulacion DATETIME,
  IdUsuarioAnulacion INT,
  UNIQUE KEY UX_Factura (IdResolucionFacturacion, NumeroFactura)
);
CREATE TABLE IF NOT EXISTS NotaDebito (
  IdNotaDebito INT AUTO_INCREMENT PRIMARY KEY,
  IdResolucionFacturacion INT NOT NULL,
  NumeroFactura INT NOT NULL,
  Monto DECIMAL(18,3) NOT NULL,
  Motivo VARCHAR(500),
  Fecha DATETIME NOT NULL,
  IdUsuario INT
);

-- Card networks: raw frames of the card terminals, payments and rejections of Redeban / Credibanco
CREATE TABLE IF NOT EXISTS LogDatafono (
  IdLogDatafono INT AUTO_INCREMENT PRIMARY KEY,
  IdRedBancaria VARCHAR(10),
  Trama TEXT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE IF NOT EXISTS PagoRedBancaria (
  IdPago INT AUTO_INCREMENT PRIMARY KEY,
  IdRedBancaria VARCHAR(10) NOT NULL,
  IdVenta INT NOT NULL,
  IdAprobacion INT,
  IdFormaPago VARCHAR(10),
  Valor DECIMAL(18,3),
  Aprobado BOOLEAN NOT NULL DEFAULT 1,
  Anulado BOOLEAN NOT NULL DEFAULT 0,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoRedBancaria (IdVenta)
);
