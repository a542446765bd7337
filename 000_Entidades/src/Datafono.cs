namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Datafono {
        
        private string idDatafonoField;
        
        private string idCortoField;
        
        private int idEstacionField;
        
        private bool activoField;
        
        public string idDatafono {
            get {
                return this.idDatafonoField;
            }
            set {
                this.idDatafonoField = value;
            }
        }
        
        public string idCorto {
            get {
                return this.idCortoField;
            }
            set {
                this.idCortoField = value;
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
        
        public bool activo {
            get {
                return this.activoField;
            }
            set {
                this.activoField = value;
            }
        }
    }
}
