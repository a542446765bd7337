namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Estacion {
        
        private int idEstacionField;
        
        private string nombreEstacionField;
        
        private bool activoField;
        
        private string idBanderaField;
        
        private string nombreBanderaField;
        
        private string codigoRedebanField;
        
        private string direccionField;
        
        private string telefonoField;
        
        private string nitField;
        
        private string idTipoSistema1Field;
        
        private string idTipoSistema2Field;
        
        private string idTipoSistema3Field;
        
        private int codigoEDSSistema1Field;
        
        private int codigoEDSSistema2Field;
        
        private int codigoEDSSistema3Field;
        
        private string mqttURLField;
        
        private string mqttUserField;
        
        private string mqttPassField;
        
        private int idPropietarioEDSField;
        
        private string nombrePropietarioField;
        
        private string calificacionDianField;
        
        private string idControladorEDSField;
        
        private string pCCField;

        private bool mqttSSLField;

        private string horasCorteField;

        private bool cerrarTurnoEnCorteField;

        private string encabezadoReciboField;

        private string pieDePaginaReciboField;

        private bool cortesProgramadosField;

        private System.DateTime fechaServidorField;

        private int numCorteField;

        private string macBeagleField;

        private bool cerrarTurnoCorteField;

        private string ambienteField;

        public int IdEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        public string NombreEstacion {
            get {
                return this.nombreEstacionField;
            }
            set {
                this.nombreEstacionField = value;
            }
        }
        
        public bool Activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
        
        public string IdBandera {
            get {
                return this.idBanderaField;
            }
            set {
                this.idBanderaField = value;
            }
        }
        
        public string NombreBandera {
            get {
                return this.nombreBanderaField;
            }
            set {
                this.nombreBanderaField = value;
            }
        }
        
        public string CodigoRedeban {
            get {
                return this.codigoRedebanField;
            }
            set {
                this.codigoRedebanField = value;
            }
        }
        
        public string Direccion {
            get {
                return this.direccionField;
            }
            set {
                this.direccionField = value;
            }
        }
        
        public string Telefono {
            get {
                return this.telefonoField;
            }
            set {
                this.telefonoField = value;
            }
        }
        
        public string Nit {
            get {
                return this.nitField;
            }
            set {
                this.nitField = value;
            }
        }
        
        public string IdTipoSistema1 {
            get {
                return this.idTipoSistema1Field;
            }
            set {
                this.idTipoSistema1Field = value;
            }
        }
        
        public string IdTipoSistema2 {
            get {
                return this.idTipoSistema2Field;
            }
            set {
                this.idTipoSistema2Field = value;
            }
        }
        
        public string IdTipoSistema3 {
            get {
                return this.idTipoSistema3Field;
            }
            set {
                this.idTipoSistema3Field = value;
            }
        }
        
        public int CodigoEDSSistema1 {
            get {
                return this.codigoEDSSistema1Field;
            }
            set {
                this.codigoEDSSistema1Field = value;
            }
        }
        
        public int CodigoEDSSistema2 {
            get {
                return this.codigoEDSSistema2Field;
            }
            set {
                this.codigoEDSSistema2Field = value;
            }
        }
        
        public int CodigoEDSSistema3 {
            get {
                return this.codigoEDSSistema3Field;
            }
            set {
                this.codigoEDSSistema3Field = value;
            }
        }
        
        public string mqttURL {
            get {
                return this.mqttURLField;
            }
            set {
                this.mqttURLField = value;
            }
        }
        
        public string mqttUser {
            get {
                return this.mqttUserField;
            }
            set {
                this.mqttUserField = value;
            }
        }
        
        public string mqttPass {
            get {
                return this.mqttPassField;
            }
            set {
                this.mqttPassField = value;
            }
        }
        
        public int IdPropietarioEDS {
            get {
                return this.idPropietarioEDSField;
            }
            set {
                this.idPropietarioEDSField = value;
            }
        }
        
        public string NombrePropietario {
            get {
                return this.nombrePropietarioField;
            }
            set {
                this.nombrePropietarioField = value;
            }
        }
        
        public string CalificacionDian {
            get {
                return this.calificacionDianField;
            }
            set {
                this.calificacionDianField = value;
            }
        }
        
        public string IdControladorEDS {
            get {
                return this.idControladorEDSField;
            }
            set {
                this.idControladorEDSField = value;
            }
        }
        
        public string PCC {
            get {
                return this.pCCField;
            }
            set {
                this.pCCField = value;
            }
        }

        public bool mqttSSL {
            get {
                return this.mqttSSLField;
            }
            set {
                this.mqttSSLField = value;
            }
        }

        public string HorasCorte {
            get {
                return this.horasCorteField;
            }
            set {
                this.horasCorteField = value;
            }
        }

        public bool cerrarTurnoEnCorte {
            get {
                return this.cerrarTurnoEnCorteField;
            }
            set {
                this.cerrarTurnoEnCorteField = value;
            }
        }

        public string EncabezadoRecibo {
            get {
                return this.encabezadoReciboField;
            }
            set {
                this.encabezadoReciboField = value;
            }
        }

        public string PieDePaginaRecibo {
            get {
                return this.pieDePaginaReciboField;
            }
            set {
                this.pieDePaginaReciboField = value;
            }
        }

        public bool CortesProgramados {
            get {
                return this.cortesProgramadosField;
            }
            set {
                this.cortesProgramadosField = value;
            }
        }

        public System.DateTime FechaServidor {
            get {
                return this.fechaServidorField;
            }
            set {
                this.fechaServidorField = value;
            }
        }

        public int NumCorte {
            get {
                return this.numCorteField;
            }
            set {
                this.numCorteField = value;
            }
        }

        public string MacBeagle {
            get {
                return this.macBeagleField;
            }
            set {
                this.macBeagleField = value;
            }
        }

        public bool CerrarTurnoCorte {
            get {
                return this.cerrarTurnoCorteField;
            }
            set {
                this.cerrarTurnoCorteField = value;
            }
        }

        public string Ambiente {
            get {
                return ambienteField;
            }
            set {
                ambienteField = value;
            }
        }
    }
}
