namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class FormaPago {
        
        private string idFormaPagoField;
        
        private string formaPagoField;
        
        private bool visiblePOSField;
        
        public string idFormaPago {
            get {
                return this.idFormaPagoField;
            }
            set {
                this.idFormaPagoField = value;
            }
        }

        public string formaPago {
            get {
                return this.formaPagoField;
            }
            set {
                this.formaPagoField = value;
            }
        }
        
        public bool visiblePOS {
            get {
                return this.visiblePOSField;
            }
            set {
                this.visiblePOSField = value;
            }
        }

    }
}
