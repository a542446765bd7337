/*
 * WCF message contracts and XML data types for the credit-authorization, fuel-sale and shift-start
 * and shift-close SOAP calls, plus the LiberarCupo response. Each request sends a Credencial as a
 * SOAP header and its payload as the single member of a body element named after the operation.
 * Each response wraps one result object. All elements share one namespace, so wrapper names,
 * member names and namespaces here must match what the service sends and expects.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using IOTWebClient.Data;

// Contratos de mensaje y tipos de ProcesosFleetStar que faltan en el primer commit, escritos desde 17_IOTWebClient.cs,
// ObtevikService.cs y el patron de LiberarCupoRequest (SOAP 1.1 document/literal, http://tempuri.org/).
namespace IOTWebClient.ServiceObtevik
{
    /// <summary>
    /// Because IsWrapped is set, the body is a single SolicitarAutorizacionCredito element holding
    /// solicitud, and that wrapper name and namespace must match the service operation.
    /// </summary>
    [MessageContract(WrapperName = "SolicitarAutorizacionCredito", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SolicitarAutorizacionCreditoRequest
    {
        /// <summary>
        /// Sent as a SOAP header, outside the wrapped body element.
        /// </summary>
        [MessageHeader(Namespace = "http://tempuri.org/")] public Credencial Credencial;
        /// <summary>
        /// The field name becomes the element name, so renaming solicitud changes what goes on the
        /// wire. Order 0 puts it first in the wrapper.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public SolicitudVentaCredito solicitud;
    }
    /// <summary>
    /// Response wrappers follow the wrapped SOAP convention: the operation name plus Response,
    /// holding a member named after the operation plus Result.
    /// </summary>
    [MessageContract(WrapperName = "SolicitarAutorizacionCreditoResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SolicitarAutorizacionCreditoResponse
    {
        /// <summary>
        /// The member name must match the result element the service returns, or the value is not
        /// read into this field.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public ResultadoAutorizacion SolicitarAutorizacionCreditoResult;
    }
    [MessageContract(WrapperName = "RegistrarVentaCombustible", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarVentaCombustibleRequest
    {
        [MessageHeader(Namespace = "http://tempuri.org/")] public Credencial Credencial;
        /// <summary>
        /// The body carries the whole sale as a single element named venta.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public VentaCombustible venta;
    }
    [MessageContract(WrapperName = "RegistrarVentaCombustibleResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarVentaCombustibleResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public ResultadoSolicitud RegistrarVentaCombustibleResult;
    }
    [MessageContract(WrapperName = "LiberarCupoResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class LiberarCupoResponse
    {
        /// <summary>
        /// LiberarCupo returns the same ResultadoSolicitud shape as the sale and shift
        /// registrations.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public ResultadoSolicitud LiberarCupoResult;
    }
    /// <summary>
    /// Shift start and shift close send the same Turno payload and differ only in their wrapper
    /// names.
    /// </summary>
    [MessageContract(WrapperName = "RegistrarInicioTurno", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarInicioTurnoRequest
    {
        [MessageHeader(Namespace = "http://tempuri.org/")] public Credencial Credencial;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public Turno turno;
    }
    [MessageContract(WrapperName = "RegistrarInicioTurnoResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarInicioTurnoResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public ResultadoSolicitud RegistrarInicioTurnoResult;
    }
    [MessageContract(WrapperName = "RegistrarCierreTurno", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarCierreTurnoRequest
    {
        [MessageHeader(Namespace = "http://tempuri.org/")] public Credencial Credencial;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public Turno turno;
    }
    [MessageContract(WrapperName = "RegistrarCierreTurnoResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RegistrarCierreTurnoResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public ResultadoSolicitud RegistrarCierreTurnoResult;
    }

    /// <summary>
    /// These three types are declared without members, so each one serializes as an empty element.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")] public class SolicitudCredito { }
    [XmlType(Namespace = "http://tempuri.org/")] public class InformacionEDS { }
    [XmlType(Namespace = "http://tempuri.org/")] public class Turno { }

    /// <summary>
    /// As an XmlType class, its public fields become child elements named after the fields.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SolicitudVentaCredito
    {
        public string CodigoEDS;
        public string CodigoMaterial;
        public double Kilometraje;
        public string Placa;
        public string NumeroIdentificador;
        public TipoIdentificador TipoIdentificador;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ResultadoAutorizacion
    {
        public int IdAutorizacion;
        public double Cupo;
        public string CodigoCliente;
        public string NombreCliente;
        public string Placa;
        public double Saldo;
        public double PrecioVentaEDS;
        public string Mensaje;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ResultadoSolicitud
    {
        public EstadoSolicitud Estado;
        public string Mensaje;
    }

    /// <summary>
    /// Public fields map to elements in declaration order, so reordering them changes the element
    /// order the service receives.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class VentaCombustible
    {
        public string CodigoPosicion;
        public int IdTurno;
        public bool VentaManual;
        public DateTime FechaHoraInicio;
        public DateTime FechaHoraFin;
        public double LecturaInicial;
        public double LecturaFinal;
        public string Placa;
        public double Kilometraje;
        public string NumeroManifiesto;
        public string ResponsableCredito;
        public string CodigoEDS;
        public int IdCorteTV;
        public int IdTurnoHorario;
        public string IdentificacionVendedor;
        public string NumeroDocumento;
        public double TotalVenta;
        public int IdAutorizacion;
        /// <summary>
        /// Each array becomes an element named after its field, with one child per entry, and a
        /// null array is left out of the message.
        /// </summary>
        public FormaPago[] FormasPago;
        public DetalleVentaMaterial[] DetalleVentaMaterial;
    }
}
