/*
 * Shapes for copying station data into a client database: authorizations, databases to sync, shop
 * sale lines and payments, fuel payments, shifts, fuel sales and shop sales. Each is a plain
 * property bag. Shared ids link rows across types: IdVentaCanastilla ties a shop sale to its lines
 * and payments, and IdVenta ties a fuel sale to its payments.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class AutorizacionBDClienteModel
    {
        public string CuentaCliente { get; set; }
        public bool EsPorcentajeDescuento { get; set; }
        public DateTime FechaAutorizacion { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public string FormaPago { get; set; }
        public int IdAutorizacionOnLine { get; set; }
        public int IdVenta { get; set; }
        public string IdentificadorWeb { get; set; }
        public string NIT { get; set; }
        public string Nombre { get; set; }
        public decimal Saldo { get; set; }
        /// <summary>
        /// The discount is an int while the balance is decimal. EsPorcentajeDescuento is the only
        /// field here that says how the discount number is read.
        /// </summary>
        public int ValorDescuento { get; set; }
    }

    /// <summary>
    /// One row per station and database name, with an Activo flag.
    /// </summary>
    public class BDSincronizarModel
    {
        public bool Activo { get; set; }
        public int IdEstacion { get; set; }
        public string NombreBD { get; set; }
    }

    /// <summary>
    /// Total is stored beside quantity and unit price rather than derived. For example, 3 units at
    /// 2500 give 7500 before tax only if the writer computes it that way.
    /// </summary>
    public class DetalleVentaCanastaBDCModel
    {
        public int Cantidad { get; set; }
        public string CodigoBarras { get; set; }
        public int IdVentaCanastilla { get; set; }
        public decimal Impuesto { get; set; }
        public decimal PrecioUnitario { get; set; }
        public string ProductoCanasta { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Same fields as PagoVentaModel except the sale key, which is IdVentaCanastilla instead of
    /// IdVenta.
    /// </summary>
    public class PagoVentaCanastillaBDCModel
    {
        public string FormaPago { get; set; }
        public int IdAprobacion { get; set; }
        public string IdFormaPago { get; set; }
        public int IdVentaCanastilla { get; set; }
        public decimal Valor { get; set; }
    }

    public class PagoVentaModel
    {
        public string FormaPago { get; set; }
        public int IdAprobacion { get; set; }
        public string IdFormaPago { get; set; }
        public int IdVenta { get; set; }
        public decimal Valor { get; set; }
    }

    /// <summary>
    /// Posiciones holds all positions of the shift in one string, so any split into separate
    /// numbers happens outside this class.
    /// </summary>
    public class TurnoBDClienteModel
    {
        public string Documento { get; set; }
        public DateTime FechaApertura { get; set; }
        public DateTime FechaCierre { get; set; }
        public int IdIslero { get; set; }
        public int IdTurno { get; set; }
        public int IdTurnoLocal { get; set; }
        public int NumeroTerminalLocal { get; set; }
        public string Posiciones { get; set; }
        public string Vendedor { get; set; }
    }

    /// <summary>
    /// Keeps both start and end readings next to the sold amounts, and nothing here ties Volumen to
    /// VolumenFinal minus VolumenInicial. Local dispenser, position and grade numbers sit beside
    /// both IdVenta and IdVentaLocal.
    /// </summary>
    public class VentaBDClienteModel
    {
        public decimal Descuento { get; set; }
        public decimal Dinero { get; set; }
        public decimal DineroFinal { get; set; }
        public decimal DineroInicial { get; set; }
        public decimal DineroNeto { get; set; }
        public string FamiliaProducto { get; set; }
        public DateTime FechaFinal { get; set; }
        public DateTime FechaInicial { get; set; }
        public int IdEstacion { get; set; }
        public int IdTurno { get; set; }
        public int IdVendedor { get; set; }
        public int IdVenta { get; set; }
        public int IdVentaLocal { get; set; }
        public int Isla { get; set; }
        public int Kilometraje { get; set; }
        public string NombreProducto { get; set; }
        public int NumeroDispensadorLocal { get; set; }
        public int NumeroGradoLocal { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public string Placa { get; set; }
        public decimal Precio { get; set; }
        public string TipoTransaccion { get; set; }
        public string Vendedor { get; set; }
        public decimal Volumen { get; set; }
        public decimal VolumenFinal { get; set; }
        public decimal VolumenInicial { get; set; }
    }

    /// <summary>
    /// FechaAnulada and Motivo sit beside the Anulada flag with no check. On a sale that was never
    /// voided they keep DateTime.MinValue and null unless set. Gross, net, tax and discount are
    /// stored separately.
    /// </summary>
    public class VentaCanastillaBDClienteModel
    {
        public bool Anulada { get; set; }
        public string Cliente { get; set; }
        public decimal Descuento { get; set; }
        public DateTime FechaAnulada { get; set; }
        public DateTime FechaInicioTurno { get; set; }
        public DateTime FechaVenta { get; set; }
        public int IdEstacion { get; set; }
        public int IdTurno { get; set; }
        public int IdVentaCanastilla { get; set; }
        public decimal Impuesto { get; set; }
        public int Isla { get; set; }
        public string Motivo { get; set; }
        public string Nit { get; set; }
        public int NoRecibo { get; set; }
        public string Prefijo { get; set; }
        public string Responsable { get; set; }
        public decimal ValorBruto { get; set; }
        public decimal ValorNeto { get; set; }
        public string Vendedor { get; set; }
    }
}
