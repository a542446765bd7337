namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class UsuarioCredibanco {
        
        private int idEstacionField;
        
        private string usuarioField;
        
        private string claveField;
        
        private string codigoUnicoField;

        private string comercioField;

        private string correoField;

        public int idEstacion {
            get {
                return this.idEstacionField;
            }
            set {
                this.idEstacionField = value;
            }
        }
        
        public string Usuario {
            get {
                return this.usuarioField;
            }
            set {
                this.usuarioField = value;
            }
        }
        
        public string Clave {
            get {
                return this.claveField;
            }
            set {
                this.claveField = value;
            }
        }
        
        public string CodigoUnico {
            get {
                return this.codigoUnicoField;
            }
            set {
                this.codigoUnicoField = value;
            }
        }

        public string Comercio {
            get {
                return this.comercioField;
            }
            set {
                this.comercioField = value;
            }
        }

        public string Correo {
            get {
                return this.correoField;
            }
            set {
                this.correoField = value;
            }
        }
    }
}
