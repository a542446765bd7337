using System;
using System.Web;

namespace Entidades
{
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class DetalleVentaCanastilla {
    
    private int idDetalleVentaCanastillaField;
    
    private int idVentaCanastillaField;
    
    private int idProductoCanastillaField;
    
    private string nombreProductoField;
    
    private decimal precioUnitarioField;
    
    private int cantidadField;
    
    private decimal impuestoField;
    
    private decimal totalField;
    
    private string codigoBarrasField;
    
    private string codigoSistemaField;

    /// <remarks/>
    public int idDetalleVentaCanastilla {
      get {
        return this.idDetalleVentaCanastillaField;
      }
      set {
        this.idDetalleVentaCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public int idVentaCanastilla {
      get {
        return this.idVentaCanastillaField;
      }
      set {
        this.idVentaCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public int idProductoCanastilla {
      get {
        return this.idProductoCanastillaField;
      }
      set {
        this.idProductoCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public string nombreProducto {
      get {
        return this.nombreProductoField;
      }
      set {
        this.nombreProductoField = value;
      }
    }
    
    /// <remarks/>
    public decimal precioUnitario {
      get {
        return this.precioUnitarioField;
      }
      set {
        this.precioUnitarioField = value;
      }
    }
    
    /// <remarks/>
    public int cantidad {
      get {
        return this.cantidadField;
      }
      set {
        this.cantidadField = value;
      }
    }
    
    /// <remarks/>
    public decimal impuesto {
      get {
        return this.impuestoField;
      }
      set {
        this.impuestoField = value;
      }
    }
    
    /// <remarks/>
    public decimal total {
      get {
        return this.totalField;
      }
      set {
        this.totalField = value;
      }
    }
    
    /// <remarks/>
    public string codigoBarras {
      get {
        return this.codigoBarrasField;
      }
      set {
        this.codigoBarrasField = value;
      }
    }
    
    /// <remarks/>
    public string codigoSistema {
      get {
        return this.codigoSistemaField;
      }
      set {
        this.codigoSistemaField = value;
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class VentaCanastilla {
    
    private int idVentaCanastillaField;
    
    private int reciboField;
    
    private string prefijoField;
    
    private int idEstacionField;
    
    private System.DateTime fechaVentaField;
    
    private string numeroResolucionField;
    
    private System.DateTime fechaInicioResolucionField;
    
    private System.DateTime fechaFinResolucionField;
    
    private int rangoInicialField;
    
    private int rangoFinalField;
    
    private string nitField;
    
    private string clienteField;
    
    private string direccionClienteField;
    
    private string telefonoClienteField;
    
    private string placaField;
    
    private decimal valorBrutoField;
    
    private decimal impuestoField;
    
    private decimal descuentoField;
    
    private decimal valorNetoField;
    
    private System.Collections.Generic.List<DetalleVentaCanastilla> detalleVentaCanastillaField;
    
    private System.DateTime fechaInicioTurnoField;
    
    private System.DateTime fechaInicioTurnoCerradaField;
    
    private System.Collections.Generic.List<PagoVenta> pagosVentaField;
    
    private int idIsleroField;
    
    private string cedulaField;
    
    private string nombresField;
    
    private string apellidosField;
    
    private System.Collections.Generic.List<PagoVentaCanastilla> pagoVentaCanastillaField;
    
    private int numeroIslaLocalField;
    
    private int numeroPosicionLocalField;
    
    private int numeroTerminalLocalField;
    
    private string imeiField;
    
    private bool anuladaField;
    
    private System.DateTime fechaAnuladaField;
    
    private string motivoField;
    
    private string responsableField;

    /// <remarks/>
    public int idVentaCanastilla {
      get {
        return this.idVentaCanastillaField;
      }
      set {
        this.idVentaCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public int recibo {
      get {
        return this.reciboField;
      }
      set {
        this.reciboField = value;
      }
    }
    
    /// <remarks/>
    public string prefijo {
      get {
        return this.prefijoField;
      }
      set {
        this.prefijoField = value;
      }
    }
    
    /// <remarks/>
    public int idEstacion {
      get {
        return this.idEstacionField;
      }
      set {
        this.idEstacionField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaVenta {
      get {
        return this.fechaVentaField;
      }
      set {
        this.fechaVentaField = value;
      }
    }
    
    /// <remarks/>
    public string NumeroResolucion {
      get {
        return this.numeroResolucionField;
      }
      set {
        this.numeroResolucionField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaInicioResolucion {
      get {
        return this.fechaInicioResolucionField;
      }
      set {
        this.fechaInicioResolucionField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaFinResolucion {
      get {
        return this.fechaFinResolucionField;
      }
      set {
        this.fechaFinResolucionField = value;
      }
    }
    
    /// <remarks/>
    public int rangoInicial {
      get {
        return this.rangoInicialField;
      }
      set {
        this.rangoInicialField = value;
      }
    }
    
    /// <remarks/>
    public int rangoFinal {
      get {
        return this.rangoFinalField;
      }
      set {
        this.rangoFinalField = value;
      }
    }
    
    /// <remarks/>
    public string nit {
      get {
        return this.nitField;
      }
      set {
        this.nitField = value;
      }
    }
    
    /// <remarks/>
    public string cliente {
      get {
        return this.clienteField;
      }
      set {
        this.clienteField = value;
      }
    }
    
    /// <remarks/>
    public string direccionCliente {
      get {
        return this.direccionClienteField;
      }
      set {
        this.direccionClienteField = value;
      }
    }
    
    /// <remarks/>
    public string telefonoCliente {
      get {
        return this.telefonoClienteField;
      }
      set {
        this.telefonoClienteField = value;
      }
    }
    
    /// <remarks/>
    public string placa {
      get {
        return this.placaField;
      }
      set {
        this.placaField = value;
      }
    }
    
    /// <remarks/>
    public decimal valorBruto {
      get {
        return this.valorBrutoField;
      }
      set {
        this.valorBrutoField = value;
      }
    }
    
    /// <remarks/>
    public decimal impuesto {
      get {
        return this.impuestoField;
      }
      set {
        this.impuestoField = value;
      }
    }
    
    /// <remarks/>
    public decimal descuento {
      get {
        return this.descuentoField;
      }
      set {
        this.descuentoField = value;
      }
    }
    
    /// <remarks/>
    public decimal valorNeto {
      get {
        return this.valorNetoField;
      }
      set {
        this.valorNetoField = value;
      }
    }
    
    /// <remarks/>
    public System.Collections.Generic.List<DetalleVentaCanastilla> detalleVentaCanastilla {
      get {
        return this.detalleVentaCanastillaField;
      }
      set {
        this.detalleVentaCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaInicioTurno {
      get {
        return this.fechaInicioTurnoField;
      }
      set {
        this.fechaInicioTurnoField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaInicioTurnoCerrada {
      get {
        return this.fechaInicioTurnoCerradaField;
      }
      set {
        this.fechaInicioTurnoCerradaField = value;
      }
    }
    
    /// <remarks/>
    public System.Collections.Generic.List<PagoVenta> pagosVenta {
      get {
        return this.pagosVentaField;
      }
      set {
        this.pagosVentaField = value;
      }
    }
    
    /// <remarks/>
    public int idIslero {
      get {
        return this.idIsleroField;
      }
      set {
        this.idIsleroField = value;
      }
    }
    
    /// <remarks/>
    public string Cedula {
      get {
        return this.cedulaField;
      }
      set {
        this.cedulaField = value;
      }
    }
    
    /// <remarks/>
    public string Nombres {
      get {
        return this.nombresField;
      }
      set {
        this.nombresField = value;
      }
    }
    
    /// <remarks/>
    public string Apellidos {
      get {
        return this.apellidosField;
      }
      set {
        this.apellidosField = value;
      }
    }
    
    /// <remarks/>
    public System.Collections.Generic.List<PagoVentaCanastilla> pagoVentaCanastilla {
      get {
        return this.pagoVentaCanastillaField;
      }
      set {
        this.pagoVentaCanastillaField = value;
      }
    }
    
    /// <remarks/>
    public int numeroIslaLocal {
      get {
        return this.numeroIslaLocalField;
      }
      set {
        this.numeroIslaLocalField = value;
      }
    }
    
    /// <remarks/>
    public int numeroPosicionLocal {
      get {
        return this.numeroPosicionLocalField;
      }
      set {
        this.numeroPosicionLocalField = value;
      }
    }
    
    /// <remarks/>
    public int numeroTerminalLocal {
      get {
        return this.numeroTerminalLocalField;
      }
      set {
        this.numeroTerminalLocalField = value;
      }
    }
    
    /// <remarks/>
    public string imei {
      get {
        return this.imeiField;
      }
      set {
        this.imeiField = value;
      }
    }
    
    /// <remarks/>
    public bool Anulada {
      get {
        return this.anuladaField;
      }
      set {
        this.anuladaField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime FechaAnulada {
      get {
        return this.fechaAnuladaField;
      }
      set {
        this.fechaAnuladaField = value;
      }
    }
    
    /// <remarks/>
    public string Motivo {
      get {
        return this.motivoField;
      }
      set {
        this.motivoField = value;
      }
    }
    
    /// <remarks/>
    public string Responsable {
      get {
        return this.responsableField;
      }
      set {
        this.responsableField = value;
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class PagoVenta {
    
    private decimal valorField;
    
    private string idFormaPagoField;
    
    private string referenciaPagoField;

    /// <remarks/>
    public decimal valor {
      get {
        return this.valorField;
      }
      set {
        this.valorField = value;
      }
    }
    
    /// <remarks/>
    public string idFormaPago {
      get {
        return this.idFormaPagoField;
      }
      set {
        this.idFormaPagoField = value;
      }
    }
    
    /// <remarks/>
    public string referenciaPago {
      get {
        return this.referenciaPagoField;
      }
      set {
        this.referenciaPagoField = value;
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class ConsignacionTurno {
    
    private int idConsignacionTurnoField;
    
    private int idTurnoField;
    
    private decimal billetesField;
    
    private decimal monedasField;
    
    private System.DateTime fechaConsignacionField;
    
    private int idIsleroField;
    
    private System.DateTime fechaInicioTurnoField;

    /// <remarks/>
    public int idConsignacionTurno {
      get {
        return this.idConsignacionTurnoField;
      }
      set {
        this.idConsignacionTurnoField = value;
      }
    }
    
    /// <remarks/>
    public int idTurno {
      get {
        return this.idTurnoField;
      }
      set {
        this.idTurnoField = value;
      }
    }
    
    /// <remarks/>
    public decimal billetes {
      get {
        return this.billetesField;
      }
      set {
        this.billetesField = value;
      }
    }
    
    /// <remarks/>
    public decimal monedas {
      get {
        return this.monedasField;
      }
      set {
        this.monedasField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaConsignacion {
      get {
        return this.fechaConsignacionField;
      }
      set {
        this.fechaConsignacionField = value;
      }
    }
    
    /// <remarks/>
    public int idIslero {
      get {
        return this.idIsleroField;
      }
      set {
        this.idIsleroField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime fechaInicioTurno {
      get {
        return this.fechaInicioTurnoField;
      }
      set {
        this.fechaInicioTurnoField = value;
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class ProductoCanastilla {

    public bool ControlInventario { get; set; }
    
    private int idProductoField;
    
    private string nombreField;
    
    private string descripcionField;
    
    private string codigoBarrasField;
    
    private string codigoSistemaField;
    
    private int cantidadField;
    
    private decimal precioField;
    
    private decimal impuestoField;
    
    private string nombreCategoriaProductoField;
    
    private int idCategoriaProductoField;
    
    private int idPropietarioEDSField;
    
    private string imagenField;
    
    private bool activoField;

    /// <remarks/>
    public int IdProducto {
      get {
        return this.idProductoField;
      }
      set {
        this.idProductoField = value;
      }
    }
    
    /// <remarks/>
    public string Nombre {
      get {
        return this.nombreField;
      }
      set {
        this.nombreField = value;
      }
    }
    
    /// <remarks/>
    public string Descripcion {
      get {
        return this.descripcionField;
      }
      set {
        this.descripcionField = value;
      }
    }
    
    /// <remarks/>
    public string CodigoBarras {
      get {
        return this.codigoBarrasField;
      }
      set {
        this.codigoBarrasField = value;
      }
    }
    
    /// <remarks/>
    public string CodigoSistema {
      get {
        return this.codigoSistemaField;
      }
      set {
        this.codigoSistemaField = value;
      }
    }
    
    /// <remarks/>
    public int Cantidad {
      get {
        return this.cantidadField;
      }
      set {
        this.cantidadField = value;
      }
    }
    
    /// <remarks/>
    public decimal Precio {
      get {
        return this.precioField;
      }
      set {
        this.precioField = value;
      }
    }
    
    /// <remarks/>
    public decimal Impuesto {
      get {
        return this.impuestoField;
      }
      set {
        this.impuestoField = value;
      }
    }
    
    /// <remarks/>
    public string NombreCategoriaProducto {
      get {
        return this.nombreCategoriaProductoField;
      }
      set {
        this.nombreCategoriaProductoField = value;
      }
    }
    
    /// <remarks/>
    public int IdCategoriaProducto {
      get {
        return this.idCategoriaProductoField;
      }
      set {
        this.idCategoriaProductoField = value;
      }
    }
    
    /// <remarks/>
    public int IdPropietarioEDS {
      get {
        return this.idPropietarioEDSField;
      }
      set {
        this.idPropietarioEDSField = value;
      }
    }
    
    /// <remarks/>
    public string Imagen {
      get {
        return this.imagenField;
      }
      set {
        this.imagenField = value;
      }
    }
    
    /// <remarks/>
    public bool Activo {
      get {
        return this.activoField;
      }
      set {
        this.activoField = value;
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class RespuestaSaldoOnLine {
    
    private decimal saldoDisponibleField;
    
    private decimal saldoAprobacionField;
    
    private string mensajeField;
    
    private string nombreClienteField;
    
    private string placaField;
    
    private string nroTarjetaField;

    /// <remarks/>
    public decimal saldoDisponible {
      get {
        return this.saldoDisponibleField;
      }
      set {
        this.saldoDisponibleField = value;
      }
    }
    
    /// <remarks/>
    public decimal saldoAprobacion {
      get {
        return this.saldoAprobacionField;
      }
      set {
        this.saldoAprobacionField = value;
      }
    }
    
    /// <remarks/>
    public string mensaje {
      get {
        return this.mensajeField;
      }
      set {
        this.mensajeField = value;
      }
    }
    
    /// <remarks/>
    public string nombreCliente {
      get {
        return this.nombreClienteField;
      }
      set {
        this.nombreClienteField = value;
      }
    }
    
    /// <remarks/>
    public string placa {
      get {
        return this.placaField;
      }
      set {
        this.placaField = value;
      }
    }
    
    /// <remarks/>
    public string nroTarjeta {
      get {
        return this.nroTarjetaField;
      }
      set {
        this.nroTarjetaField = value;
      }
    }
  }
}
