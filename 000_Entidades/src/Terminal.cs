namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Terminal {
        
        private int idEstacionField;
        
        private int numeroTerminalLocalField;
        
        private string imeiField;
        
        private System.DateTime fechaUltimaActualizacionCreditosField;
        
        private string tipoField;
        
        private bool imprimirField;
        
        private bool lectorBandaField;

        private bool activoField;

        public int idEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        public int numeroTerminalLocal {
            get {
                return this.numeroTerminalLocalField;
            }
            set {
                this.numeroTerminalLocalField = value;
            }
        }
        
        public string imei {
            get {
                return this.imeiField;
            }
            set {
                this.imeiField = value;
            }
        }
        
        public System.DateTime FechaUltimaActualizacionCreditos {
            get {
                return this.fechaUltimaActualizacionCreditosField;
            }
            set {
                this.fechaUltimaActualizacionCreditosField = value;
            }
        }
        
        public string tipo {
            get {
                return this.tipoField;
            }
            set {
                this.tipoField = value;
            }
        }
        
        public bool imprimir {
            get {
                return this.imprimirField;
            }
            set {
                this.imprimirField = value;
            }
        }
        
        public bool lectorBanda {
            get {
                return this.lectorBandaField;
            }
            set {
                this.lectorBandaField = value;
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


    }    
}
