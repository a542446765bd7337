#pragma warning disable 1591

namespace IOTControl.WSEllaLix {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MensajeVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MensajeVeederRootDescargueTanque))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Mensaje {
        
        private string direccionMACField;
        
        private string comandoField;

        private string mensajeField;

        private string idEstacionField;
        
        /// <remarks/>
        public string direccionMAC {
            get {
                return this.direccionMACField;
            }
            set {
                this.direccionMACField = value;
            }
        }
        
        /// <remarks/>
        public string comando {
            get {
                return this.comandoField;
            }
            set {
                this.comandoField = value;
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
        public string idEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MensajeVenta : Mensaje {
        
        private System.DateTime fechaFinVentaField;
        
        private decimal cantidadField;
        
        private decimal valorField;
        
        private decimal cantidadFinalField;
        
        private decimal valorFinalField;
        
        private decimal cantidadInicialField;
        
        private decimal valorInicialField;
        
        private decimal precioField;
        
        private int posicionField;
        
        private int mangueraField;
        
        private string tipoPresetField;
        
        private decimal valorPresetField;
        
        private string placaField;
        
        private int kilometrajeField;
        
        private string nitField;
        
        private System.DateTime fechaIniVentaField;
        
        private int numeroTerminalLocalField;
        
        private int idProgramacionField;
        
        private string numeroAutorizacionOnLineField;

        private int idVentaLocalField;
        
        /// <remarks/>
        public System.DateTime fechaFinVenta {
            get {
                return this.fechaFinVentaField;
            }
            set {
                this.fechaFinVentaField = value;
            }
        }
        
        /// <remarks/>
        public decimal cantidad {
            get {
                return this.cantidadField;
            }
            set {
                this.cantidadField = value;
            }
        }
        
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
        public decimal cantidadFinal {
            get {
                return this.cantidadFinalField;
            }
            set {
                this.cantidadFinalField = value;
            }
        }
        
        /// <remarks/>
        public decimal valorFinal {
            get {
                return this.valorFinalField;
            }
            set {
                this.valorFinalField = value;
            }
        }
        
        /// <remarks/>
        public decimal cantidadInicial {
            get {
                return this.cantidadInicialField;
            }
            set {
                this.cantidadInicialField = value;
            }
        }
        
        /// <remarks/>
        public decimal valorInicial {
            get {
                return this.valorInicialField;
            }
            set {
                this.valorInicialField = value;
            }
        }
        
        /// <remarks/>
        public decimal precio {
            get {
                return this.precioField;
            }
            set {
                this.precioField = value;
            }
        }
        
        /// <remarks/>
        public int posicion {
            get {
                return this.posicionField;
            }
            set {
                this.posicionField = value;
            }
        }
        
        /// <remarks/>
        public int manguera {
            get {
                return this.mangueraField;
            }
            set {
                this.mangueraField = value;
            }
        }
        
        /// <remarks/>
        public string tipoPreset {
            get {
                return this.tipoPresetField;
            }
            set {
                this.tipoPresetField = value;
            }
        }
        
        /// <remarks/>
        public decimal valorPreset {
            get {
                return this.valorPresetField;
            }
            set {
                this.valorPresetField = value;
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
        public int kilometraje {
            get {
                return this.kilometrajeField;
            }
            set {
                this.kilometrajeField = value;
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
        public System.DateTime fechaIniVenta {
            get {
                return this.fechaIniVentaField;
            }
            set {
                this.fechaIniVentaField = value;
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
        public int idProgramacion {
            get {
                return this.idProgramacionField;
            }
            set {
                this.idProgramacionField = value;
            }
        }
        
        /// <remarks/>
        public string numeroAutorizacionOnLine {
            get {
                return this.numeroAutorizacionOnLineField;
            }
            set {
                this.numeroAutorizacionOnLineField = value;
            }
        }

        /// <remarks/>
        public int idVentaLocal {
            get {
                return this.idVentaLocalField;
            }
            set {
                this.idVentaLocalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MensajeVeederRootDescargueTanque : Mensaje {
        
        private string comandoVeederField;
        
        private int idTanqueSolicitadoField;
        
        private int yyIniField;
        
        private int mesIniField;
        
        private int diaIniField;
        
        private int horaIniField;
        
        private int minutoIniField;
        
        private System.DateTime fechaIniField;
        
        private decimal volumenIniField;
        
        private decimal volumenAguaIniField;
        
        private decimal temperaturaIniField;
        
        private decimal alturaIniField;
        
        private int numeroEntregasField;
        
        private int yyFinField;
        
        private int mesFinField;
        
        private int diaFinField;
        
        private int horaFinField;
        
        private int minutoFinField;
        
        private System.DateTime fechaFinField;
        
        private decimal volumenFinField;
        
        private decimal volumenAguaFinField;
        
        private decimal temperaturaFinField;

        private decimal alturaFinField;
        
        /// <remarks/>
        public string comandoVeeder {
            get {
                return this.comandoVeederField;
            }
            set {
                this.comandoVeederField = value;
            }
        }
        
        /// <remarks/>
        public int idTanqueSolicitado {
            get {
                return this.idTanqueSolicitadoField;
            }
            set {
                this.idTanqueSolicitadoField = value;
            }
        }
        
        /// <remarks/>
        public int yyIni {
            get {
                return this.yyIniField;
            }
            set {
                this.yyIniField = value;
            }
        }
        
        /// <remarks/>
        public int mesIni {
            get {
                return this.mesIniField;
            }
            set {
                this.mesIniField = value;
            }
        }
        
        /// <remarks/>
        public int diaIni {
            get {
                return this.diaIniField;
            }
            set {
                this.diaIniField = value;
            }
        }
        
        /// <remarks/>
        public int horaIni {
            get {
                return this.horaIniField;
            }
            set {
                this.horaIniField = value;
            }
        }
        
        /// <remarks/>
        public int minutoIni {
            get {
                return this.minutoIniField;
            }
            set {
                this.minutoIniField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime fechaIni {
            get {
                return this.fechaIniField;
            }
            set {
                this.fechaIniField = value;
            }
        }
        
        /// <remarks/>
        public decimal VolumenIni {
            get {
                return this.volumenIniField;
            }
            set {
                this.volumenIniField = value;
            }
        }

        /// <remarks/>
        public decimal VolumenAguaIni
        {
            get
            {
                return this.volumenAguaIniField;
            }
            set
            {
                this.volumenAguaIniField = value;
            }
        }

        /// <remarks/>
        public decimal TemperaturaIni {
            get {
                return this.temperaturaIniField;
            }
            set {
                this.temperaturaIniField = value;
            }
        }

        /// <remarks/>
        public decimal AlturaIni
        {
            get
            {
                return this.alturaIniField;
            }
            set
            {
                this.alturaIniField = value;
            }
        }

        /// <remarks/>
        public int numeroEntregas {
            get {
                return this.numeroEntregasField;
            }
            set {
                this.numeroEntregasField = value;
            }
        }
        
        /// <remarks/>
        public int yyFin {
            get {
                return this.yyFinField;
            }
            set {
                this.yyFinField = value;
            }
        }
        
        /// <remarks/>
        public int mesFin {
            get {
                return this.mesFinField;
            }
            set {
                this.mesFinField = value;
            }
        }
        
        /// <remarks/>
        public int diaFin {
            get {
                return this.diaFinField;
            }
            set {
                this.diaFinField = value;
            }
        }
        
        /// <remarks/>
        public int horaFin {
            get {
                return this.horaFinField;
            }
            set {
                this.horaFinField = value;
            }
        }
        
        /// <remarks/>
        public int minutoFin {
            get {
                return this.minutoFinField;
            }
            set {
                this.minutoFinField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime fechaFin {
            get {
                return this.fechaFinField;
            }
            set {
                this.fechaFinField = value;
            }
        }
        
        /// <remarks/>
        public decimal VolumenFin {
            get {
                return this.volumenFinField;
            }
            set {
                this.volumenFinField = value;
            }
        }

        /// <remarks/>
        public decimal VolumenAguaFin
        {
            get
            {
                return this.volumenAguaFinField;
            }
            set
            {
                this.volumenAguaFinField = value;
            }
        }

        /// <remarks/>
        public decimal TemperaturaFin {
            get {
                return this.temperaturaFinField;
            }
            set {
                this.temperaturaFinField = value;
            }
        }

        /// <remarks/>
        public decimal AlturaFin
        {
            get
            {
                return this.alturaFinField;
            }
            set
            {
                this.alturaFinField = value;
            }
        }
    }
    
}

namespace Entidades {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AlturaTanque {
        
        private bool activoField;
        
        private bool sincronizadoStorageField;

        private System.DateTime fechaMedicionField;
        
        private decimal alturaField;
        
        private decimal alturaAguaField;
        
        private decimal capacidadTotalField;
        
        private decimal temperaturaField;
        
        private decimal volumenAguaField;
        
        private decimal volumenCalculadoField;
        
        private int idTanqueField;
        
        private int idUsuarioField;
        
        private string nombreUsuarioField;
        
        private string tipoUsuarioField;
        
        /// <remarks/>
        public bool Activo
        {
            get
            {
                return this.activoField;
            }
            set
            {
                this.activoField = value;
            }
        }

        /// <remarks/>
        public bool SincronizadoStorage
        {
            get
            {
                return this.sincronizadoStorageField;
            }
            set
            {
                this.sincronizadoStorageField = value;
            }
        }

        /// <remarks/>
        public System.DateTime FechaMedicion {
            get {
                return this.fechaMedicionField;
            }
            set {
                this.fechaMedicionField = value;
            }
        }
        
        /// <remarks/>
        public decimal Altura {
            get {
                return this.alturaField;
            }
            set {
                this.alturaField = value;
            }
        }
        
        /// <remarks/>
        public decimal AlturaAgua {
            get {
                return this.alturaAguaField;
            }
            set {
                this.alturaAguaField = value;
            }
        }
        
        /// <remarks/>
        public decimal CapacidadTotal {
            get {
                return this.capacidadTotalField;
            }
            set {
                this.capacidadTotalField = value;
            }
        }
        
        /// <remarks/>
        public decimal Temperatura {
            get {
                return this.temperaturaField;
            }
            set {
                this.temperaturaField = value;
            }
        }
        
        /// <remarks/>
        public decimal VolumenAgua {
            get {
                return this.volumenAguaField;
            }
            set {
                this.volumenAguaField = value;
            }
        }
        
        /// <remarks/>
        public decimal VolumenCalculado {
            get {
                return this.volumenCalculadoField;
            }
            set {
                this.volumenCalculadoField = value;
            }
        }
        
        /// <remarks/>
        public int IdTanque {
            get {
                return this.idTanqueField;
            }
            set {
                this.idTanqueField = value;
            }
        }
        
        /// <remarks/>
        public int IdUsuario {
            get {
                return this.idUsuarioField;
            }
            set {
                this.idUsuarioField = value;
            }
        }
        
        /// <remarks/>
        public string NombreUsuario {
            get {
                return this.nombreUsuarioField;
            }
            set {
                this.nombreUsuarioField = value;
            }
        }
        
        /// <remarks/>
        public string TipoUsuario {
            get {
                return this.tipoUsuarioField;
            }
            set {
                this.tipoUsuarioField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Isla {
        
        private bool activoField;
        
        private System.DateTime fechaActualizacionField;
        
        private int idEstacionField;
        
        private int idIslaField;

        private int numeroLocalField;
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime FechaActualizacion {
            get {
                return this.fechaActualizacionField;
            }
            set {
                this.fechaActualizacionField = value;
            }
        }
        
        /// <remarks/>
        public int IdEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        /// <remarks/>
        public int idIsla {
            get {
                return this.idIslaField;
            }
            set {
                this.idIslaField = value;
            }
        }
        
        /// <remarks/>
        public int numeroLocal {
            get {
                return this.numeroLocalField;
            }
            set {
                this.numeroLocalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Tanque {
        
        private bool activoField;
        
        private System.DateTime fechaActualizacionField;
        
        private double alturaTanqueField;
        
        private double volumenTanqueField;
        
        private int idEstacionField;
        
        private int idProductoField;
        
        private int idTanqueField;
        
        private int numeroTanqueLocalField;
        
        private string familiaProductoField;
        
        private string nombreProductoField;
        
        private string numeroYNombreProductoField;

        private int numeroTanqueVeederRootField;
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime FechaActualizacion {
            get {
                return this.fechaActualizacionField;
            }
            set {
                this.fechaActualizacionField = value;
            }
        }
        
        /// <remarks/>
        public double alturaTanque {
            get {
                return this.alturaTanqueField;
            }
            set {
                this.alturaTanqueField = value;
            }
        }
        
        /// <remarks/>
        public double volumenTanque {
            get {
                return this.volumenTanqueField;
            }
            set {
                this.volumenTanqueField = value;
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
        public int idProducto {
            get {
                return this.idProductoField;
            }
            set {
                this.idProductoField = value;
            }
        }
        
        /// <remarks/>
        public int idTanque {
            get {
                return this.idTanqueField;
            }
            set {
                this.idTanqueField = value;
            }
        }
        
        /// <remarks/>
        public int numeroTanqueLocal {
            get {
                return this.numeroTanqueLocalField;
            }
            set {
                this.numeroTanqueLocalField = value;
            }
        }
        
        /// <remarks/>
        public string familiaProducto {
            get {
                return this.familiaProductoField;
            }
            set {
                this.familiaProductoField = value;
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
        public string numeroYNombreProducto {
            get {
                return this.numeroYNombreProductoField;
            }
            set {
                this.numeroYNombreProductoField = value;
            }
        }
        
        /// <remarks/>
        public int numeroTanqueVeederRoot {
            get {
                return this.numeroTanqueVeederRootField;
            }
            set {
                this.numeroTanqueVeederRootField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Islero {
        
        private int idIsleroField;
        
        private int idEstacionField;
        
        private string cedulaField;
        
        private string nombresField;
        
        private string apellidosField;
        
        private string claveField;
        
        private string direccionField;
        
        private string telefonoField;

        private bool activoField;

        private bool esAdminField;
        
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
        public int idEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        /// <remarks/>
        public string cedula {
            get {
                return this.cedulaField;
            }
            set {
                this.cedulaField = value;
            }
        }
        
        /// <remarks/>
        public string nombres {
            get {
                return this.nombresField;
            }
            set {
                this.nombresField = value;
            }
        }
        
        /// <remarks/>
        public string apellidos {
            get {
                return this.apellidosField;
            }
            set {
                this.apellidosField = value;
            }
        }
        
        /// <remarks/>
        public string clave {
            get {
                return this.claveField;
            }
            set {
                this.claveField = value;
            }
        }
        
        /// <remarks/>
        public string Direccion {
            get {
                return this.direccionField;
            }
            set {
                this.direccionField = value;
            }
        }
        
        /// <remarks/>
        public string Telefono {
            get {
                return this.telefonoField;
            }
            set {
                this.telefonoField = value;
            }
        }
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        /// <remarks/>
        public bool esAdmin {
            get {
                return this.esAdminField;
            }
            set {
                this.esAdminField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Grado {
        
        private int idEstacionField;
        
        private string idDispensadorField;
        
        private int numeroDispensadorLocalField;
        
        private int idGradoField;
        
        private int numeroGradoLocalField;
        
        private int idPosicionField;
        
        private int numeroPosicionLocalField;
        
        private string familiaProductoField;
        
        private int idTanqueField;
        
        private int numeroTanqueLocalField;
        
        private int idNivelPrecioField;
        
        private int nivelPrecioField;
        
        private decimal precioField;
        
        private bool activoField;

        private string colorFondoField;

        private string colorEtiquetaField;

        private string horaFelizJsonField;
        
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
        public string idDispensador {
            get {
                return this.idDispensadorField;
            }
            set {
                this.idDispensadorField = value;
            }
        }
        
        /// <remarks/>
        public int numeroDispensadorLocal {
            get {
                return this.numeroDispensadorLocalField;
            }
            set {
                this.numeroDispensadorLocalField = value;
            }
        }
        
        /// <remarks/>
        public int idGrado {
            get {
                return this.idGradoField;
            }
            set {
                this.idGradoField = value;
            }
        }
        
        /// <remarks/>
        public int numeroGradoLocal {
            get {
                return this.numeroGradoLocalField;
            }
            set {
                this.numeroGradoLocalField = value;
            }
        }
        
        /// <remarks/>
        public int idPosicion {
            get {
                return this.idPosicionField;
            }
            set {
                this.idPosicionField = value;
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
        public string familiaProducto {
            get {
                return this.familiaProductoField;
            }
            set {
                this.familiaProductoField = value;
            }
        }
        
        /// <remarks/>
        public int idTanque {
            get {
                return this.idTanqueField;
            }
            set {
                this.idTanqueField = value;
            }
        }
        
        /// <remarks/>
        public int numeroTanqueLocal {
            get {
                return this.numeroTanqueLocalField;
            }
            set {
                this.numeroTanqueLocalField = value;
            }
        }
        
        /// <remarks/>
        public int idNivelPrecio {
            get {
                return this.idNivelPrecioField;
            }
            set {
                this.idNivelPrecioField = value;
            }
        }
        
        /// <remarks/>
        public int nivelPrecio {
            get {
                return this.nivelPrecioField;
            }
            set {
                this.nivelPrecioField = value;
            }
        }
        
        /// <remarks/>
        public decimal precio {
            get {
                return this.precioField;
            }
            set {
                this.precioField = value;
            }
        }
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }

        /// <remarks/>
        public string ColorFondo {
            get {
                return this.colorFondoField;
            }
            set {
                this.colorFondoField = value;
            }
        }

        /// <remarks/>
        public string ColorEtiqueta {
            get {
                return this.colorEtiquetaField;
            }
            set {
                this.colorEtiquetaField = value;
            }
        }

        /// <remarks/>
        public string horaFelizJson {
            get {
                return this.horaFelizJsonField;
            }
            set {
                this.horaFelizJsonField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Posicion {
        
        private int idPosicionField;
        
        private int numeroPosicionLocalField;
        
        private int numeroGradosField;
        
        private int idLadoField;
        
        private bool activoField;
        
        private string idDispensadorField;
        
        private int numeroDispensadorLocalField;
        
        private int idIslaField;
        
        private int numeroIslaLocalField;
        
        private System.Collections.Generic.List<Grado> gradoListField;
        
        private int noImpresoraField;
        
        private int noIbuttonField;
        
        private int multipo15PosicionField;
        
        private int noTagField;
        
        private int noBandaField;
        
        private int idCaraField;
        
        private string idEstadoPosicionField;
        
        private string estadoPosicionField;

        private System.DateTime fechaCambioEstadoField;
        
        /// <remarks/>
        public int idPosicion {
            get {
                return this.idPosicionField;
            }
            set {
                this.idPosicionField = value;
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
        public int numeroGrados {
            get {
                return this.numeroGradosField;
            }
            set {
                this.numeroGradosField = value;
            }
        }
        
        /// <remarks/>
        public int idLado {
            get {
                return this.idLadoField;
            }
            set {
                this.idLadoField = value;
            }
        }
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        /// <remarks/>
        public string idDispensador {
            get {
                return this.idDispensadorField;
            }
            set {
                this.idDispensadorField = value;
            }
        }
        
        /// <remarks/>
        public int numeroDispensadorLocal {
            get {
                return this.numeroDispensadorLocalField;
            }
            set {
                this.numeroDispensadorLocalField = value;
            }
        }
        
        /// <remarks/>
        public int idIsla {
            get {
                return this.idIslaField;
            }
            set {
                this.idIslaField = value;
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
        public System.Collections.Generic.List<Grado> gradoList {
            get {
                return this.gradoListField;
            }
            set {
                this.gradoListField = value;
            }
        }
        
        /// <remarks/>
        public int noImpresora {
            get {
                return this.noImpresoraField;
            }
            set {
                this.noImpresoraField = value;
            }
        }
        
        /// <remarks/>
        public int noIbutton {
            get {
                return this.noIbuttonField;
            }
            set {
                this.noIbuttonField = value;
            }
        }
        
        /// <remarks/>
        public int multipo15Posicion {
            get {
                return this.multipo15PosicionField;
            }
            set {
                this.multipo15PosicionField = value;
            }
        }
        
        /// <remarks/>
        public int noTag {
            get {
                return this.noTagField;
            }
            set {
                this.noTagField = value;
            }
        }
        
        /// <remarks/>
        public int noBanda {
            get {
                return this.noBandaField;
            }
            set {
                this.noBandaField = value;
            }
        }
        
        /// <remarks/>
        public int IdCara {
            get {
                return this.idCaraField;
            }
            set {
                this.idCaraField = value;
            }
        }
        
        /// <remarks/>
        public string IdEstadoPosicion {
            get {
                return this.idEstadoPosicionField;
            }
            set {
                this.idEstadoPosicionField = value;
            }
        }
        
        /// <remarks/>
        public string EstadoPosicion {
            get {
                return this.estadoPosicionField;
            }
            set {
                this.estadoPosicionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime FechaCambioEstado {
            get {
                return this.fechaCambioEstadoField;
            }
            set {
                this.fechaCambioEstadoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Dispensador {
        
        private bool activoField;
        
        private bool pPUx10Field;
        
        private decimal proximoServicioField;
        
        private int digitosDineroField;
        
        private int idEstacionField;
        
        private int idIslaField;
        
        private int numeroDispensadorLocalField;
        
        private int numeroIslaLocalField;
        
        private System.Collections.Generic.List<Posicion> posicionesListField;
        
        private string idDispensadorField;
        
        private string ipLocalField;
        
        private string marcaField;

        private string modeloField;
        
        /// <remarks/>
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        /// <remarks/>
        public bool PPUx10 {
            get {
                return this.pPUx10Field;
            }
            set {
                this.pPUx10Field = value;
            }
        }
        
        /// <remarks/>
        public decimal ProximoServicio {
            get {
                return this.proximoServicioField;
            }
            set {
                this.proximoServicioField = value;
            }
        }
        
        /// <remarks/>
        public int digitosDinero {
            get {
                return this.digitosDineroField;
            }
            set {
                this.digitosDineroField = value;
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
        public int idIsla {
            get {
                return this.idIslaField;
            }
            set {
                this.idIslaField = value;
            }
        }
        
        /// <remarks/>
        public int numeroDispensadorLocal {
            get {
                return this.numeroDispensadorLocalField;
            }
            set {
                this.numeroDispensadorLocalField = value;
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
        public System.Collections.Generic.List<Posicion> posicionesList {
            get {
                return this.posicionesListField;
            }
            set {
                this.posicionesListField = value;
            }
        }
        
        /// <remarks/>
        public string idDispensador {
            get {
                return this.idDispensadorField;
            }
            set {
                this.idDispensadorField = value;
            }
        }
        
        /// <remarks/>
        public string ipLocal {
            get {
                return this.ipLocalField;
            }
            set {
                this.ipLocalField = value;
            }
        }
        
        /// <remarks/>
        public string marca {
            get {
                return this.marcaField;
            }
            set {
                this.marcaField = value;
            }
        }
        
        /// <remarks/>
        public string modelo {
            get {
                return this.modeloField;
            }
            set {
                this.modeloField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class RespuestaAutenticaIslero {
        
        private bool autenticadoField;
        
        private string msgField;
        
        private int idEstacionField;
        
        private int idIsleroField;

        private bool esAdminField;
        
        /// <remarks/>
        public bool autenticado {
            get {
                return this.autenticadoField;
            }
            set {
                this.autenticadoField = value;
            }
        }
        
        /// <remarks/>
        public string msg {
            get {
                return this.msgField;
            }
            set {
                this.msgField = value;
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
        public int idIslero {
            get {
                return this.idIsleroField;
            }
            set {
                this.idIsleroField = value;
            }
        }

        /// <remarks/>
        public bool esAdmin {
            get {
                return this.esAdminField;
            }
            set {
                this.esAdminField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MensajeAutenticaIslero {
        
        private string cedulaIsleroField;
        
        private string claveIseroField;

        private int idEstacionField;
        
        /// <remarks/>
        public string cedulaIslero {
            get {
                return this.cedulaIsleroField;
            }
            set {
                this.cedulaIsleroField = value;
            }
        }
        
        /// <remarks/>
        public string claveIsero {
            get {
                return this.claveIseroField;
            }
            set {
                this.claveIseroField = value;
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
    }
    
}

namespace IOTControl.WSEllaLix {
    using Entidades;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class autenticarIsleroCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal autenticarIsleroCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RespuestaAutenticaIslero Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RespuestaAutenticaIslero)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class traerDispensadoresEstacionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal traerDispensadoresEstacionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Dispensador[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Dispensador[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class traerIslerosEstacionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal traerIslerosEstacionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Islero[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Islero[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class traerTanquesEstacionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal traerTanquesEstacionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Tanque[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Tanque[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class traerIslasTurnoAbiertoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal traerIslasTurnoAbiertoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Isla[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Isla[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RegistrarVentaAutorizacionCanastillaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RegistrarVentaAutorizacionCanastillaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class insertarAlturaTanqueCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal insertarAlturaTanqueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result
        {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
