namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RespuestaInsertarVenta {
        
        private int reciboField;
        
        private int puntosAcumuladosField;
        
        private bool procesadoField;
        
        private string errorFidelidadField;
        
        public int recibo {
            get {
                return this.reciboField;
            }
            set {
                this.reciboField = value;
            }
        }
        
        public int puntosAcumulados {
            get {
                return this.puntosAcumuladosField;
            }
            set {
                this.puntosAcumuladosField = value;
            }
        }
        
        public bool procesado {
            get {
                return this.procesadoField;
            }
            set {
                this.procesadoField = value;
            }
        }
        
        public string errorFidelidad {
            get {
                return this.errorFidelidadField;
            }
            set {
                this.errorFidelidadField = value;
            }
        }
    }
}
