-- Fleet credit area: customers of an owner (ClienteEDS) with their accounts (CuentaClienteEDS, balance and credit
-- line), balance top-ups, discounts, vehicles and their restrictions (visits, values, days, stations, product
-- families), credit networks of owners (PropietarioRed) and what the online authorisations need.
-- The identifier of a vehicle (01: Identificador) leads to its plate, the plate to the vehicle, the vehicle to
-- its account. MariaDB, sql_mode=MSSQL. AutorizacionOnLine (02_tablas_ventas.sql, loaded after this file) is
-- extended at the top of 10_CreditoDA.sql.

CREATE TABLE IF NOT EXISTS ClienteEDS (
  IdClienteEDS INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(200) NOT NULL,
  NIT VARCHAR(30),
  Direccion VARCHAR(200),
  Telefono VARCHAR(50),
  Contacto VARCHAR(200),
  Email VARCHAR(200),
  IdDescuentoClienteEDS INT,
  IdPropietarioEDS INT NOT NULL,
  IdEstacion INT,
  IdUsuario INT,
  InformacionAdicional BOOLEAN NOT NULL DEFAULT 0,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_ClienteEDS_Propietario (IdPropietarioEDS)
);
-- IdFormaPago: payment form a sale authorised on such an account is paid with
CREATE TABLE IF NOT EXISTS TipoCuentaCliente (
  IdTipoCuentaCliente VARCHAR(10) PRIMARY KEY,
  TipoCuentaCliente VARCHAR(100) NOT NULL,
  IdFormaPago VARCHAR(10)
);
-- SaldoActual: what the customer may still spend (prepaid balance or what is left of the credit line)
CREATE TABLE IF NOT EXISTS CuentaClienteEDS (
  IdCuentaCliente INT AUTO_INCREMENT PRIMARY KEY,
  IdClienteEDS INT NOT NULL,
  Nombre VARCHAR(200),
  IdTipoCuentaCliente VARCHAR(10),
  CupoApertura DECIMAL(18,2) NOT NULL DEFAULT 0,
  SaldoActual DECIMAL(18,2) NOT NULL DEFAULT 0,
  FechaCreacion DATETIME,
  FechaFinalizacion DATETIME,
  CentroCosto VARCHAR(100),
  IdNivelPrecio INT,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_CuentaClienteEDS_Cliente (IdClienteEDS)
);
CREATE TABLE IF NOT EXISTS SaldoCuentaClienteEDS (
  IdSaldoCuentaClienteEDS INT AUTO_INCREMENT PRIMARY KEY,
  IdCuentaCliente INT NOT NULL,
  AdicionSaldo DECIMAL(18,2) NOT NULL,
  SaldoAnterior DECIMAL(18,2),
  Observacion VARCHAR(500),
  IdUsuario INT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_SaldoCuenta (IdCuentaCliente)
);
CREATE TABLE IF NOT EXISTS DescuentoClienteEDS (
  IdDescuentoClienteEDS INT AUTO_INCREMENT PRIMARY KEY,
  IdClienteEDS INT NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  EsPorcentaje BOOLEAN NOT NULL DEFAULT 0,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FechaFinalizacion DATETIME,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_Descuento_Cliente (IdClienteEDS)
);
CREATE TABLE IF NOT EXISTS TipoVehiculo (
  IdTipoVehiculo VARCHAR(10) PRIMARY KEY,
  TipoVehiculo VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Vehiculo (
  IdVehiculo INT AUTO_INCREMENT PRIMARY KEY,
  IdPropietarioEDS INT NOT NULL,
  Placa VARCHAR(20) NOT NULL,
  IdTipoVehiculo VARCHAR(10),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdClienteEDS INT,
  IdPropietario INT,
  IdCuentaCliente INT,
  IdDescuentoClienteEDS INT,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_Vehiculo (IdPropietarioEDS, Placa),
  KEY IX_Vehiculo_Cuenta (IdCuentaCliente)
);
-- Limits of a vehicle: visits per day/week/month; per visit, week and month in money, or in volume (PorVolumen)
CREATE TABLE IF NOT EXISTS RestriccionVehiculo (
  IdRestriccionVehiculo INT AUTO_INCREMENT PRIMARY KEY,
  IdPropietarioEDS INT NOT NULL,
  Placa VARCHAR(20) NOT NULL,
  VisitasDia INT NOT NULL DEFAULT 0,
  VisitasSemana INT NOT NULL DEFAULT 0,
  VisitasMes INT NOT NULL DEFAULT 0,
  PorVolumen BOOLEAN NOT NULL DEFAULT 0,
  ValorVisita DECIMAL(18,3) NOT NULL DEFAULT 0,
  ValorSemana DECIMAL(18,3) NOT NULL DEFAULT 0,
  ValorMes DECIMAL(18,3) NOT NULL DEFAULT 0,
  Activa BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_Restriccion (IdPropietarioEDS, Placa)
);
-- Allowed days (1 = Sunday ... 7 = Saturday), stations and product families; none listed = all allowed
CREATE TABLE IF NOT EXISTS RestriccionDia (
  IdRestriccionDia INT AUTO_INCREMENT PRIMARY KEY,
  IdRestriccionVehiculo INT NOT NULL,
  Dia INT NOT NULL,
  KEY IX_RestriccionDia (IdRestriccionVehiculo)
);
CREATE TABLE IF NOT EXISTS RestriccionEstacion (
  IdRestriccionEstacion INT AUTO_INCREMENT PRIMARY KEY,
  IdRestriccionVehiculo INT NOT NULL,
  IdEstacion INT NOT NULL,
  KEY IX_RestriccionEstacion (IdRestriccionVehiculo)
);
CREATE TABLE IF NOT EXISTS RestriccionFamiliaProducto (
  IdRestriccionFamiliaProducto INT AUTO_INCREMENT PRIMARY KEY,
  IdRestriccionVehiculo INT NOT NULL,
  IdFamiliaProducto VARCHAR(10) NOT NULL,
  KEY IX_RestriccionFamilia (IdRestriccionVehiculo)
);
-- Credit networks: owners whose stations accept each other's customers
CREATE TABLE IF NOT EXISTS PropietarioRed (
  IdPropietarioRed INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(200) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS PropietarioRedEDS (
  IdPropietarioRed INT NOT NULL,
  IdPropietarioEDS INT NOT NULL,
  PRIMARY KEY (IdPropietarioRed, IdPropietarioEDS)
);

-- PIN of an identifier (ClaveIdentificador of the POS); NULL = none asked
ALTER TABLE Identificador ADD COLUMN IF NOT EXISTS Clave VARCHAR(50);
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS IdTipoIdentificador VARCHAR(10);
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS FechaInicioTurno DATETIME;
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS IdCuentaCliente INT;
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS Placa VARCHAR(20);
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS IdPropietarioRed INT;
ALTER TABLE AutorizacionCanastillaCredito ADD COLUMN IF NOT EXISTS Mensaje VARCHAR(500);

INSERT IGNORE INTO TipoSistema (IdTipoSistema, TipoSistema) VALUES ('SKY', 'Credito SKY');
INSERT IGNORE INTO FormaPago (IdFormaPago, FormaPago) VALUES ('CREDI', 'Credito'), ('PREPA', 'Prepago');
INSERT IGNORE INTO TipoCuentaCliente (IdTipoCuentaCliente, TipoCuentaCliente, IdFormaPago) VALUES
  ('CREDI', 'Credito', 'CREDI'), ('PREPA', 'Prepago', 'PREPA');
INSERT IGNORE INTO TipoVehiculo (IdTipoVehiculo, TipoVehiculo) VALUES
  ('AUTO', 'Automovil'), ('CAMIO', 'Camion'), ('BUS', 'Bus'), ('MOTO', 'Motocicleta');
