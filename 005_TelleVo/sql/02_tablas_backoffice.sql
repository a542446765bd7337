-- Back-office area: Puntored mobile recharges (Pritalio's balance at Puntored, each station's account, balance
-- top-ups, transactions and their payments), the operations log, the client databases that SincronizadorBL
-- copies to (and the tables such a client database holds: VentaCombustible, VentaCanasta, ...; loaded into every
-- database, the client one is named by BDCliente.NombreBD). MariaDB, sql_mode=MSSQL.

-- Pritalio's balance at Puntored: one row per top-up (SaldoRecargado > 0) or per share given to a station (< 0)
CREATE TABLE IF NOT EXISTS PuntoredSaldoPritalio (
  IdSaldoPritalio INT AUTO_INCREMENT PRIMARY KEY,
  SaldoAnterior DECIMAL(18,2) NOT NULL DEFAULT 0,
  SaldoRecargado DECIMAL(18,2) NOT NULL,
  SaldoActual DECIMAL(18,2) NOT NULL,
  FechaRecargaSaldo DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FechaVencimientoSaldo DATETIME,
  Observaciones VARCHAR(500),
  IdUsuarioSky INT
);
CREATE TABLE IF NOT EXISTS PuntoredCuentaEDS (
  IdPuntoredCuentaEDS INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  SaldoActual DECIMAL(18,2) NOT NULL DEFAULT 0,
  PorcentajeGananciaPritalio DECIMAL(9,4) NOT NULL DEFAULT 0,
  Clave VARCHAR(200) NOT NULL DEFAULT '',
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdUsuarioSkyCreador INT,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FechaUltimaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_PuntoredCuentaEDS (IdEstacion)
);
CREATE TABLE IF NOT EXISTS PuntoredHistorialSaldo (
  IdHistorialSaldo INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  SaldoAnteriorEDS DECIMAL(18,2) NOT NULL,
  SaldoRecargadoEDS DECIMAL(18,2) NOT NULL,
  SaldoNuevoEDS DECIMAL(18,2) NOT NULL,
  FechaRecargaSaldo DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FechaVencimientoSaldo DATETIME,
  Observaciones VARCHAR(500),
  IdUsuarioSky INT,
  KEY IX_PuntoredHistorial (IdEstacion)
);
-- A recharge (Categoria/Paquete empty) or a mobile package sold at a station; its value leaves the station's balance
CREATE TABLE IF NOT EXISTS PuntoredTransaccion (
  IdTransaccion INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  FechaInicioTurno DATETIME,
  IdIslero INT,
  IdCorte INT,
  Fecha DATETIME NOT NULL,
  Estado VARCHAR(20),
  Valor DECIMAL(18,2) NOT NULL,
  NumCelular VARCHAR(20),
  CodigoOperador VARCHAR(20), Operador VARCHAR(100),
  CodigoCategoria VARCHAR(20), Categoria VARCHAR(100),
  CodigoPaquete VARCHAR(20), Paquete VARCHAR(200),
  Sku VARCHAR(50),
  MensajeRespuesta VARCHAR(500),
  CodigoRespuestaPuntored VARCHAR(20),
  IdPuntoredTransaccion VARCHAR(50),
  KEY IX_PuntoredTransaccion (IdEstacion, Fecha)
);
CREATE TABLE IF NOT EXISTS PuntoredPagoVenta (
  IdPagoPuntored INT AUTO_INCREMENT PRIMARY KEY,
  IdTransaccionPuntored INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,2) NOT NULL,
  Referencia VARCHAR(200),
  KEY IX_PuntoredPagoVenta (IdTransaccionPuntored)
);
CREATE TABLE IF NOT EXISTS LogOperacion (
  IdLogOperacion INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT,
  IdUsuario INT,
  Categoria VARCHAR(50),
  Descripcion TEXT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Client databases (one per station) that receive copies of the central sales, payments and shifts
CREATE TABLE IF NOT EXISTS BDCliente (
  IdEstacion INT PRIMARY KEY,
  NombreBD VARCHAR(100) NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1
);
-- Tables of a client database (SincronizarClienteDA writes them over connLocal)
CREATE TABLE IF NOT EXISTS VentaCombustible (
  IdVenta INT PRIMARY KEY, IdVentaLocal INT, IdEstacion INT, Vendedor VARCHAR(200), Isla INT,
  NumeroDispensadorLocal INT, NumeroPosicionLocal INT, NumeroGradoLocal INT, FamiliaProducto VARCHAR(10),
  NombreProducto VARCHAR(100), FechaInicial DATETIME, FechaFinal DATETIME, TipoTransaccion VARCHAR(10),
  Volumen DECIMAL(18,3), Dinero DECIMAL(18,3), Precio DECIMAL(18,3), VolumenInicial DECIMAL(18,3),
  VolumenFinal DECIMAL(18,3), DineroInicial DECIMAL(18,3), DineroFinal DECIMAL(18,3), Placa VARCHAR(20), Kilometraje INT,
  Descuento DECIMAL(18,3), DineroNeto DECIMAL(18,3), IdVendedor INT, IdTurno INT, FechaInicioTurno DATETIME,
  FechaFinTurno DATETIME
);
CREATE TABLE IF NOT EXISTS VentaOnline (
  IdAutorizacionOnline INT, IdVenta INT, FechaSolicitud DATETIME, FechaAutorizacion DATETIME, Nombre VARCHAR(200),
  NIT VARCHAR(30), CuentaCliente VARCHAR(200), Saldo DECIMAL(18,3), ValorDescuento DECIMAL(18,3),
  EsPorcentajeDescuento BOOLEAN, FormaPago VARCHAR(100), IdentificadorWeb VARCHAR(100)
);
CREATE TABLE IF NOT EXISTS PagoVentaCombustible (
  IdVenta INT, FormaPago VARCHAR(100), Valor DECIMAL(18,3), IdAprobacion INT, IdFormaPago VARCHAR(10), IdTurno INT
);
CREATE TABLE IF NOT EXISTS VentaCanasta (
  IdVentaCanastilla INT PRIMARY KEY, Prefijo VARCHAR(10), NoRecibo INT, IdEstacion INT, Vendedor VARCHAR(200),
  FechaInicioTurno DATETIME, FechaVenta DATETIME, Nit VARCHAR(30), Cliente VARCHAR(200), ValorBruto DECIMAL(18,2),
  Impuesto DECIMAL(18,2), Descuento DECIMAL(18,2), ValorNeto DECIMAL(18,2), IdTurno INT, Isla INT, Anulada BOOLEAN,
  FechaAnulada DATETIME, Motivo VARCHAR(500), Responsable VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS DetalleVentaCanasta (
  IdVentaCanastilla INT, CodigoBarras VARCHAR(50), ProductoCanasta VARCHAR(200), PrecioUnitario DECIMAL(18,2),
  Impuesto DECIMAL(18,2), Cantidad INT, Total DECIMAL(18,2)
);
CREATE TABLE IF NOT EXISTS PagoVentaCanasta (
  IdVentaCanastilla INT, FormaPago VARCHAR(100), Valor DECIMAL(18,2), IdAprobacion INT, IdFormaPago VARCHAR(10), IdTurno INT
);
-- A client database's shift also carries the attendant's document and name
ALTER TABLE Turno ADD COLUMN IF NOT EXISTS Documento VARCHAR(30);
ALTER TABLE Turno ADD COLUMN IF NOT EXISTS Vendedor VARCHAR(200);
