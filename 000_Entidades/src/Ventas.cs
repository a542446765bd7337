/*
 * Sale-side records: online authorizations, shop and fuel payments, scheduled sales with loyalty
 * fields, responses from several loyalty checks, invoice and resolution mappings, and
 * payment-order and operation logs. All are property bags with no behavior.
 */
using System;

namespace Entidades
{
    /// <summary>
    /// One online authorization carrying station, dispenser position, product, worker and client
    /// data together with the amounts. Saldo, Dinero, Volumen and Precio are decimals, kilometres
    /// are an int, and EsDinero and VentaZero are independent flags.
    /// </summary>
    public class AutorizacionOnLine
    {
        public int IdAutorizacionOnLine { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public string IdentificadorWeb { get; set; }
        public int IdEstacion { get; set; }
        public string IdDispensador { get; set; }
        /// <summary>
        /// This property is spelled NumeroPosionLocal, unlike NumeroPosicionLocal in
        /// ProgramacionVenta, so code that maps between the two classes must use each spelling as
        /// it stands.
        /// </summary>
        public int NumeroPosionLocal { get; set; }
        public int IdProducto { get; set; }
        public string NombreProducto { get; set; }
        public string IdEstadoAutorizacion { get; set; }
        public int Kilometraje { get; set; }
        public int IdIslero { get; set; }
        public string NombreIslero { get; set; }
        public DateTime FechaInicioTurno { get; set; }
        public DateTime FechaAutorizacion { get; set; }
        public decimal Saldo { get; set; }
        public decimal Dinero { get; set; }
        public decimal Volumen { get; set; }
        public decimal Precio { get; set; }
        public int IdVenta { get; set; }
        public int IdCuentaCliente { get; set; }
        public bool VentaZero { get; set; }
        public bool EsDinero { get; set; }
        public string Nombre { get; set; }
        public string NIT { get; set; }
        public string Placa { get; set; }
        public string IdFormaPago { get; set; }
        public string FormaPago { get; set; }
        public string IdTipoSistema { get; set; }
        public string TipoSistema { get; set; }
        public string Mensaje { get; set; }
    }

    /// <summary>
    /// Shop payment with gateway and reference strings beside the approval id. Valor is decimal.
    /// </summary>
    public class PagoVentaCanastilla
    {
        public int IdPagoCanastilla { get; set; }
        public int IdVentaCanastilla { get; set; }
        public string IdFormaPago { get; set; }
        public string FormaPago { get; set; }
        public int IdAprobacion { get; set; }
        public string Pasarela { get; set; }
        public string Referencia { get; set; }
        public decimal Valor { get; set; }
    }

    public class PagoVentaCombustible
    {
        public int IdVentaLocal { get; set; }
        public int IdAprobacion { get; set; }
        public decimal Valor { get; set; }
        public string IdFormaPago { get; set; }
    }

    /// <summary>
    /// The names are lower camel case and valor is a float, unlike the decimal amounts in the other
    /// payment classes. A float holds about seven significant digits, so large amounts can round
    /// when converted.
    /// </summary>
    public class PagoVentaPuntored
    {
        public int idPuntoredTransaccion { get; set; }
        public string idFormaPago { get; set; }
        public float valor { get; set; }
        public string referencia { get; set; }
    }

    /// <summary>
    /// A scheduled sale for one terminal and position. It carries both server ids (IdPosicion,
    /// IdGrado) and local numbers (NumeroPosicionLocal, NumeroGradoLocal), the preset value and
    /// price, vehicle data, and a group of loyalty fields.
    /// </summary>
    public class ProgramacionVenta
    {
        public DateTime FechaProgramacion { get; set; }
        public int IdEstacion { get; set; }
        public int IdProgramacionTerminal { get; set; }
        public int NumeroTerminalLocal { get; set; }
        public string IdTipoProgramacion { get; set; }
        public decimal ValorProgramado { get; set; }
        public string Placa { get; set; }
        public int Kilometraje { get; set; }
        public string IdDispensador { get; set; }
        public int IdPosicion { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public int IdGrado { get; set; }
        public int NumeroGradoLocal { get; set; }
        public string IdTipoTransaccion { get; set; }
        public string IdentificadorWeb { get; set; }
        public int IdIslero { get; set; }
        public DateTime FechaInicioTurno { get; set; }
        /// <summary>
        /// Two shift-start dates are kept, one of them for a closed shift.
        /// </summary>
        public DateTime FechaInicioTurnoCerrada { get; set; }
        public decimal Precio { get; set; }
        public int IdAutorizacionOnLine { get; set; }
        public string IdTipoIdentificacionFidelidad { get; set; }
        public string IdentificacionFidelidad { get; set; }
        /// <summary>
        /// Spelled Fedelidad, unlike the other Fidelidad fields, so lookups by name must match this
        /// spelling.
        /// </summary>
        public string IdTipoSistemaFedelidad { get; set; }
        public bool programacionPosVenta { get; set; }
        public bool Acumula { get; set; }
        public bool Redime { get; set; }
        /// <summary>
        /// The loyalty score is an int, its money value a decimal, and the expiring amount an int
        /// with a separate expiry date.
        /// </summary>
        public int puntajeFidelidad { get; set; }
        public decimal puntajeEnDineroFidelidad { get; set; }
        public int puntajeExpiraFidelidad { get; set; }
        public DateTime fechaExpiraFidelidad { get; set; }
    }

    /// <summary>
    /// Each loyalty response class pairs Confirm with a message. The validation classes add the
    /// client name and an errorComunicacion flag, and RespuestaValidarClienteCampeon also carries
    /// available points and a barcode as strings.
    /// </summary>
    public class RespuestaRedimirQuadator
    {
        public bool Confirm { get; set; }
        public string mensajePer { get; set; }
    }

    public class RespuestaValidarClienteFidelidadQuadator
    {
        public bool Confirm { get; set; }
        public string mensajePer { get; set; }
        public string nombreCliente { get; set; }
        public bool errorComunicacion { get; set; }
    }

    public class RespuestaValidarClienteCampeon
    {
        public bool Confirm { get; set; }
        public bool errorComunicacion { get; set; }
        public string mensajePer { get; set; }
        public string nombreCliente { get; set; }
        public string puntosDisponibles { get; set; }
        public string codigoBarras { get; set; }
    }

    public class RespuestaValidarClientePuntosColombia
    {
        public bool Confirm { get; set; }
        public bool errorComunicacion { get; set; }
        public string mensajePer { get; set; }
        public string nombreCliente { get; set; }
    }

    public class RespuestaRedimirPuntosColombia
    {
        public bool Confirm { get; set; }
        public string mensajePer { get; set; }
    }

    /// <summary>
    /// Links one resolution id to one invoice number and one sale id.
    /// </summary>
    public class FacturaBeagleModel
    {
        public int IdResolucion { get; set; }
        public int Factura { get; set; }
        public int Venta { get; set; }
    }

    public class MapeoBeagleModel
    {
        public string IdDispensador { get; set; }
        public int IdEstacion { get; set; }
        public int IdPosicion { get; set; }
    }

    /// <summary>
    /// Ties a resolution and its numbering range to a local position number, with a ResolucionComun
    /// flag.
    /// </summary>
    public class MapeoBeagleResolucionModel
    {
        public int IdResolucion { get; set; }
        public int NumPosLocal { get; set; }
        public int RangoInicial { get; set; }
        public int RangoFinal { get; set; }
        public bool ResolucionComun { get; set; }
    }

    /// <summary>
    /// Here IdVenta is decimal and Valor is double, unlike the int sale ids and decimal amounts
    /// elsewhere, so comparisons with other sale ids need a cast. Sincronizada and OrdenGenerada
    /// are separate flags, and Id and OrderStatus are strings.
    /// </summary>
    public class OrdenMercadoPagoModel
    {
        public int IdOrden { get; set; }
        public int IdEstacion { get; set; }
        public int IdPosicion { get; set; }
        public DateTime Fecha { get; set; }
        public decimal IdVenta { get; set; }
        public string ExternalReference { get; set; }
        public double Valor { get; set; }
        public bool Sincronizada { get; set; }
        public bool OrdenGenerada { get; set; }
        public string Id { get; set; }
        public string OrderStatus { get; set; }
        public int Fk_IdTurno { get; set; }
        public string Identificador { get; set; }
    }

    /// <summary>
    /// Request and response texts with their timestamps for one sale at one station.
    /// </summary>
    public class OperacionMercadoPago
    {
        public int IdEstacion { get; set; }
        public int IdVenta { get; set; }
        public DateTime FechaPeticion { get; set; }
        public DateTime FechaRespuesta { get; set; }
        public string Peticion { get; set; }
        public string Respuesta { get; set; }
    }
}
