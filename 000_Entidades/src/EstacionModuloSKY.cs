namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class EstacionModuloSKY {
        
        private int idEstacionField;
        
        private string idModuloSKYField;
        
        private string parametrosConfigField;
        
        private bool activoField;
        
        private decimal precioField;
        
        private System.DateTime fechaModificacionField;
        
        public int IdEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        public string IdModuloSKY {
            get {
                return this.idModuloSKYField;
            }
            set {
                this.idModuloSKYField = value;
            }
        }
        
        public string ParametrosConfig {
            get {
                return this.parametrosConfigField;
            }
            set {
                this.parametrosConfigField = value;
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
        
        public decimal Precio {
            get {
                return this.precioField;
            }
            set {
                this.precioField = value;
            }
        }
        
        public System.DateTime FechaModificacion {
            get {
                return this.fechaModificacionField;
            }
            set {
                this.fechaModificacionField = value;
            }
        }
    }
}
