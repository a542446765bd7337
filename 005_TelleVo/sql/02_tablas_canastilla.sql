-- Convenience-store (canastilla) tables: product categories and products of an owner (PropietarioEDS),
-- shop sales with their lines and payments, warehouses (bodegas) of a station with the stock of each
-- product and the log of stock movements. Used by CanastillaDA, BodegaDA and VentaDA's shop-sale procedures.
CREATE TABLE IF NOT EXISTS CategoriaProductoCanastilla (
  IdCategoriaProducto INT AUTO_INCREMENT PRIMARY KEY,
  NombreCategoria VARCHAR(100) NOT NULL,
  IdPropietarioEDS INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_CategoriaProducto_Propietario (IdPropietarioEDS)
);
-- Impuesto: percentage (19 = 19 %)
CREATE TABLE IF NOT EXISTS ProductoCanastilla (
  IdProductoCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  NombreProducto VARCHAR(200) NOT NULL,
  DescripcionProducto VARCHAR(500),
  PrecioUnitario DECIMAL(18,2) NOT NULL DEFAULT 0,
  Impuesto DECIMAL(18,2) NOT NULL DEFAULT 0,
  IdCategoriaProducto INT,
  CodigoSistema VARCHAR(50),
  CodigoBarras VARCHAR(50),
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdPropietarioEDS INT NOT NULL,
  ControlInventario BOOLEAN,
  IdUsuario INT,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_ProductoCanastilla_Propietario (IdPropietarioEDS, CodigoBarras),
  KEY IX_ProductoCanastilla_Categoria (IdCategoriaProducto)
);

-- Shop sale: Recibo is the invoice number taken from the station's active ResolucionFacturacion
CREATE TABLE IF NOT EXISTS VentaCanastilla (
  IdVentaCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Fecha DATETIME NOT NULL,
  Nit VARCHAR(30),
  Cliente VARCHAR(200),
  DireccionCliente VARCHAR(200),
  TelefonoCliente VARCHAR(50),
  Placa VARCHAR(20),
  ValorBruto DECIMAL(18,2) NOT NULL DEFAULT 0,
  Impuesto DECIMAL(18,2) NOT NULL DEFAULT 0,
  Descuento DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorNeto DECIMAL(18,2) NOT NULL DEFAULT 0,
  IdIslero INT,
  FechaInicioTurno DATETIME,
  FechaInicioTurnoCerrada DATETIME,
  NumeroIslaLocal INT,
  NumeroTerminalLocal INT,
  Imei VARCHAR(50),
  NumeroPosicionLocal INT,
  IdResolucionFacturacion INT,
  Prefijo VARCHAR(10),
  Recibo INT NOT NULL DEFAULT 0,
  Anulada BOOLEAN NOT NULL DEFAULT 0,
  FechaAnulada DATETIME,
  Motivo VARCHAR(500),
  Responsable VARCHAR(200),
  Sincronizada BOOLEAN NOT NULL DEFAULT 0,
  FechaIngreso DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_VentaCanastilla_Fecha (IdEstacion, Fecha),
  KEY IX_VentaCanastilla_Recibo (IdEstacion, Recibo)
);
CREATE TABLE IF NOT EXISTS DetalleVentaCanastilla (
  IdDetalleVentaCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdVentaCanastilla INT NOT NULL,
  IdProductoCanastilla INT NOT NULL,
  PrecioUnitario DECIMAL(18,2) NOT NULL DEFAULT 0,
  Impuesto DECIMAL(18,2) NOT NULL DEFAULT 0,
  Cantidad INT NOT NULL DEFAULT 1,
  Total DECIMAL(18,2) NOT NULL DEFAULT 0,
  KEY IX_DetalleVentaCanastilla (IdVentaCanastilla)
);
CREATE TABLE IF NOT EXISTS PagoVentaCanastilla (
  IdPagoCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdVentaCanastilla INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  Referencia VARCHAR(200),
  IdAprobacion INT,
  Pasarela VARCHAR(50),
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoVentaCanastilla (IdVentaCanastilla)
);

-- Warehouses of a station: one per island (NumIsla) and a main one (Principal); InvGlobal = stock counted for the whole station
CREATE TABLE IF NOT EXISTS Bodega (
  IdBodega INT AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  NumIsla INT NOT NULL DEFAULT 0,
  IdEstacion INT NOT NULL,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  Principal BOOLEAN NOT NULL DEFAULT 0,
  InvGlobal BOOLEAN NOT NULL DEFAULT 0,
  IdUsuario INT NOT NULL DEFAULT 0,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_Bodega_Estacion (IdEstacion, NumIsla)
);
CREATE TABLE IF NOT EXISTS ProductoBodega (
  IdBodega INT NOT NULL,
  IdProductoCanastilla INT NOT NULL,
  StockMinimo INT NOT NULL DEFAULT 0,
  StockMaximo INT NOT NULL DEFAULT 0,
  StockActual INT NOT NULL DEFAULT 0,
  Activo BOOLEAN NOT NULL DEFAULT 1,
  IdUsuario INT NOT NULL DEFAULT 0,
  TipoActualizacion VARCHAR(50) NOT NULL DEFAULT '',
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (IdBodega, IdProductoCanastilla)
);
-- Every stock change: Cantidad > 0 raises, < 0 lowers (TipoAjuste: the adjustment's reason, or VENTA)
CREATE TABLE IF NOT EXISTS MovimientoBodega (
  IdMovimientoBodega INT AUTO_INCREMENT PRIMARY KEY,
  IdBodega INT NOT NULL,
  IdProductoCanastilla INT NOT NULL,
  Cantidad INT NOT NULL,
  StockActual INT NOT NULL,
  TipoAjuste VARCHAR(50),
  IdUsuario INT,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_MovimientoBodega (IdBodega, IdProductoCanastilla)
);

-- Resolution kind and invoice type (ResolucionFacturacionDA), technical key of electronic invoicing
ALTER TABLE ResolucionFacturacion ADD COLUMN IF NOT EXISTS TipoResolucion VARCHAR(20);
ALTER TABLE ResolucionFacturacion ADD COLUMN IF NOT EXISTS TipoFactura VARCHAR(20);
ALTER TABLE ResolucionFacturacion ADD COLUMN IF NOT EXISTS ClaveTecnica VARCHAR(200);
