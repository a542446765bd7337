/*
 * Plain data classes for the shop side of a station: warehouses, product categories, per-warehouse
 * stock rows, shop products, billing resolutions and a small operation-log key. None carries
 * logic. Each is a set of auto-properties that other layers fill and read, so every value keeps
 * its type default (0, false, null, DateTime.MinValue) until it is set.
 */
using System;

namespace Entidades
{
    /// <summary>
    /// Warehouse record keyed by IdBodega. It carries both an island number and a station id, plus
    /// three independent flags.
    /// </summary>
    public class BodegaCanasta
    {
        public int IdBodega { get; set; }
        public int NumIsla { get; set; }
        public int IdEstacion { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public bool Activo { get; set; }
        public bool Principal { get; set; }
        public bool InvGlobal { get; set; }
    }

    public class CategoriaProductoCanastilla
    {
        public int IdCategoriaProducto { get; set; }
        public string NombreCategoria { get; set; }
        public int IdPropietarioEDS { get; set; }
        public bool Activo { get; set; }
    }

    /// <summary>
    /// Stock row for one product in one warehouse. The minimum, maximum and current counts are
    /// plain ints with nothing tying them together, so no rule here keeps StockMinimo at or below
    /// StockMaximo.
    /// </summary>
    public class ProductoBodegaModel
    {
        public int IdBodega { get; set; }
        public int IdProductoCanastilla { get; set; }
        public int StockMinimo { get; set; }
        public int StockMaximo { get; set; }
        public int StockActual { get; set; }
        public bool ControlInventario { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public int IdUsuario { get; set; }
        public string TipoActualizacion { get; set; }
    }

    /// <summary>
    /// Same stock fields as ProductoBodegaModel plus the product name and both codes, with
    /// ControlInventario left out.
    /// </summary>
    public class ProductoBodegaTablaModel
    {
        public int IdBodega { get; set; }
        public int IdProductoCanastilla { get; set; }
        public string Nombre { get; set; }
        public string CodigoSistema { get; set; }
        public string CodigoBarras { get; set; }
        public bool Activo { get; set; }
        public int StockMaximo { get; set; }
        public int StockMinimo { get; set; }
        public int StockActual { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public int IdUsuario { get; set; }
        public string TipoActualizacion { get; set; }
    }

    public class ProductoCanastaModel
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string CodigoBarras { get; set; }
        public string CodigoSistema { get; set; }
        /// <summary>
        /// Price and tax are strings here, unlike the decimals used elsewhere, so any arithmetic on
        /// them needs a parse first.
        /// </summary>
        public string Precio { get; set; }
        public string Impuesto { get; set; }
    }

    public class ResolucionFacturacion
    {
        public int IdResolucionFacturacion { get; set; }
        public int IdEstacion { get; set; }
        public string NumeroDocumento { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        /// <summary>
        /// The numbering range is two plain ints, and nothing here checks that RangoInicial is not
        /// above RangoFinal.
        /// </summary>
        public int RangoInicial { get; set; }
        public int RangoFinal { get; set; }
        public string Prefijo { get; set; }
        public bool Activa { get; set; }
        public int DiasAlerta { get; set; }
        public int FacturasAlerta { get; set; }
        public string TipoResolucion { get; set; }
        public string ClaveTecnica { get; set; }
        public string TipoFactura { get; set; }
    }

    /// <summary>
    /// Adds a single invoice number to all resolution fields through inheritance, so an instance
    /// can be passed wherever a ResolucionFacturacion is expected.
    /// </summary>
    public class ResolucionPOSModel : ResolucionFacturacion
    {
        public int NumeroFactura { get; set; }
    }

    public class LogOperacion
    {
        public int IdEstacion { get; set; }
        public int IdUsuario { get; set; }
    }
}
