/*
 * Station-level records: cuts, per-shift totals, network setup, the shift-open message, owner,
 * products, price levels and prices, product-to-system codes, and a station account with its
 * balance history and sales summary. All are property bags with no behavior.
 * PuntoredDetalleCuentaEDS is the only one that nests others, grouping one account with two lists.
 * A separate namespace holds one invoice-detail shape.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    /// <summary>
    /// A cut carries both IdCorte and IdCorteLocal, so a row can be matched by either key, plus the
    /// id of a scheduled cut.
    /// </summary>
    public class Cortes
    {
        public int IdCorte { get; set; }
        public int IdEstacion { get; set; }
        public DateTime FechaApertura { get; set; }
        public DateTime FechaCierre { get; set; }
        public int IdCorteLocal { get; set; }
        public int IdCorteProgramado { get; set; }
    }

    public class TotalesTurnoModel
    {
        public int Posicion { get; set; }
        public int Grado { get; set; }
        public string Producto { get; set; }
        public decimal TotalesIniVolumen { get; set; }
        public decimal TotalesFinVolumen { get; set; }
        /// <summary>
        /// This difference is stored rather than computed, and nothing here keeps it equal to the
        /// final minus the initial total. For example, 1500.5 and 1620.0 give 119.5 only if the
        /// producer sets it that way.
        /// </summary>
        public decimal DiferenciaTotalesVolumen { get; set; }
    }

    /// <summary>
    /// Network and card setup for one station. Every value is a string with no format check.
    /// </summary>
    public class ConfiguracionRedSkyModel
    {
        public int IdEstacion { get; set; }
        public string Pedido { get; set; }
        public string Router { get; set; }
        public string ReferenciaRouter { get; set; }
        public string NombreWIFI { get; set; }
        public string PasswordWIFI { get; set; }
        public string UsuarioRouter { get; set; }
        public string PasswordRouter { get; set; }
        public string PasswordAccesoRedTarjetaSky { get; set; }
        public string UsuarioConfigTarjetaSky { get; set; }
        public string PasswordConfigTarjetaSky { get; set; }
    }

    /// <summary>
    /// Carries only the two ids used when a shift is opened: the worker and the island.
    /// </summary>
    public class MensajeAbrirTurno
    {
        public int idIslero { get; set; }
        public int idIsla { get; set; }
    }

    public class PropietarioEDS
    {
        public int IdPropietarioEDS { get; set; }
        public string NombrePropietario { get; set; }
        public string NIT { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
    }

    public class Producto
    {
        public int idProducto { get; set; }
        public string nombreProducto { get; set; }
        public bool activo { get; set; }
        public string idFamiliaProducto { get; set; }
        public string nombreFamiliaProducto { get; set; }
    }

    public class NivelPrecio
    {
        public int idNivelPrecio { get; set; }
        public string nivelPrecio { get; set; }
        public string descripcion { get; set; }
    }

    /// <summary>
    /// A price is keyed by product family, price level and station together, so the same family can
    /// hold a different price for each level and each station.
    /// </summary>
    public class PrecioProducto
    {
        public decimal precio { get; set; }
        public string idFamiliaProducto { get; set; }
        public int idNivelPrecio { get; set; }
        public int idEstacion { get; set; }
    }

    /// <summary>
    /// Maps one product to a code in a given system type. The code is an int, while the system type
    /// id is a string.
    /// </summary>
    public class ProductoTipoSistema
    {
        public int idProducto { get; set; }
        public string idTipoSistema { get; set; }
        public int codigoProductoSistema { get; set; }
    }

    public class PuntoredCuentaEDS
    {
        public int IdPuntoredCuentaEDS { get; set; }
        public int IdEstacion { get; set; }
        public string NombreEstacion { get; set; }
        public decimal SaldoActual { get; set; }
        public decimal PorcentajeGananciaPritalio { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaUltimaActualizacion { get; set; }
        public DateTime FechaVencimientoSaldo { get; set; }
        public string Clave { get; set; }
        public int IdUsuarioSkyCreador { get; set; }
    }

    /// <summary>
    /// SaldoNuevoEDS is stored beside the previous and recharged balances rather than derived. For
    /// example, 100000 before and 50000 recharged give 150000 only if the writer sums them.
    /// </summary>
    public class PuntoredRecargaSaldoCuenta
    {
        public int IdHistorialSaldo { get; set; }
        public int IdEstacion { get; set; }
        public decimal SaldoAnteriorEDS { get; set; }
        public decimal SaldoRecargadoEDS { get; set; }
        public decimal SaldoNuevoEDS { get; set; }
        public DateTime FechaRecargaSaldo { get; set; }
        public DateTime FechaVencimientoSaldo { get; set; }
        public string Observaciones { get; set; }
    }

    public class PuntoredConsolidadoVentasEDS
    {
        public decimal TotalDinero { get; set; }
        public int TotalTransacciones { get; set; }
        public string TipoTransaccion { get; set; }
    }

    /// <summary>
    /// Groups one account with its recharge history and its sales totals by transaction type. Both
    /// lists stay null until assigned.
    /// </summary>
    public class PuntoredDetalleCuentaEDS
    {
        public PuntoredCuentaEDS CuentaEDS { get; set; }
        public List<PuntoredRecargaSaldoCuenta> HistorialSaldo { get; set; }
        public List<PuntoredConsolidadoVentasEDS> ConsolidadoVentas { get; set; }
    }
}

namespace Entidades.Leal
{
    public class DetalleFacturaLealModel
    {
        /// <summary>
        /// Invoice number and closing date are strings here, while the subtotal is decimal.
        /// </summary>
        public string noFactura { get; set; }
        public string fechaCierre { get; set; }
        public decimal subTotal { get; set; }
    }
}
