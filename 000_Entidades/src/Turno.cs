namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Turno {
        
        private int idTurnoField;
        
        private int idIsleroField;
        
        private System.DateTime fechaAperturaField;
        
        private System.DateTime fechaCierreField;
        
        private bool abiertoField;
        
        private int idEstacionField;
        
        private string cedulaField;
        
        private string nombresField;
        
        private string apellidosField;
        
        private int idTurnoLocalField;
        
        public int idTurno {
            get {
                return this.idTurnoField;
            }
            set {
                this.idTurnoField = value;
            }
        }
        
        public int idIslero {
            get {
                return this.idIsleroField;
            }
            set {
                this.idIsleroField = value;
            }
        }
        
        public System.DateTime fechaApertura {
            get {
                return this.fechaAperturaField;
            }
            set {
                this.fechaAperturaField = value;
            }
        }
        
        public System.DateTime fechaCierre {
            get {
                return this.fechaCierreField;
            }
            set {
                this.fechaCierreField = value;
            }
        }
        
        public bool abierto {
            get {
                return this.abiertoField;
            }
            set {
                this.abiertoField = value;
            }
        }
        
        public int idEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        public string cedula {
            get {
                return this.cedulaField;
            }
            set {
                this.cedulaField = value;
            }
        }
        
        public string nombres {
            get {
                return this.nombresField;
            }
            set {
                this.nombresField = value;
            }
        }
        
        public string apellidos {
            get {
                return this.apellidosField;
            }
            set {
                this.apellidosField = value;
            }
        }
        
        public int idTurnoLocal {
            get {
                return this.idTurnoLocalField;
            }
            set {
                this.idTurnoLocalField = value;
            }
        }
    }
}
