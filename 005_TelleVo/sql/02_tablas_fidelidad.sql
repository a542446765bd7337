-- Loyalty area: the SKY modules of the loyalty programmes the code names besides FIDTE/LEALP/LEALC (01_tablas_estacion.sql):
-- FIDCA Campeon (FidelidadCampeonBL, ParametrosConfig Usuario::u;;Contrasena::p) and PNCOL Puntos Colombia (the stations
-- FidelidadPuntosColombiaDA lists), as MensajeImprimirVenta names them; and the history of the Puntos Colombia reports.
INSERT IGNORE INTO ModuloSKY (IdModuloSKY, ModuloSKY) VALUES ('FIDCA', 'Fidelizacion Campeon'), ('PNCOL', 'Puntos Colombia');
INSERT IGNORE INTO TipoSistema (IdTipoSistema, TipoSistema) VALUES ('FIDCA', 'Campeon'), ('PNCOL', 'Puntos Colombia');
INSERT IGNORE INTO TipoOperacionWeb (IdTipoOperacionWeb, TipoOperacionWeb) VALUES ('REDPC', 'Redencion Puntos Colombia');

-- Each report sent to Puntos Colombia (one per station, type, day and sequence)
CREATE TABLE IF NOT EXISTS HistoricoReportesPuntosColombia (
  IdHistoricoReporte INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  TipoReporte VARCHAR(20) NOT NULL,
  Ano INT NOT NULL,
  Mes INT NOT NULL,
  Dia INT NOT NULL,
  Secuencia INT NOT NULL,
  Reporte MEDIUMTEXT,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UX_HistoricoReportePC (IdEstacion, TipoReporte, Ano, Mes, Dia, Secuencia)
);
