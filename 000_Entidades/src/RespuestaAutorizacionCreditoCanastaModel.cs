namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RespuestaAutorizacionCreditoCanastaModel {
        
        private int idAutorizacionCanastillaCreditoField;
        
        private string placaField;
        
        private decimal saldoField;
        
        private int idClienteField;
        
        private string nombreClienteField;
        
        private string nITField;
        
        private string direccionField;
        
        private string telefonoField;
        
        private decimal valorDescuentoField;
        
        private int idPropietarioField;
        
        private string idEstadoAutorizacionField;
        
        private string mensajeField;
        
        private bool autorizadoField;
        
        public int IdAutorizacionCanastillaCredito {
            get {
                return this.idAutorizacionCanastillaCreditoField;
            }
            set {
                this.idAutorizacionCanastillaCreditoField = value;
            }
        }
        
        public string Placa {
            get {
                return this.placaField;
            }
            set {
                this.placaField = value;
            }
        }
        
        public decimal Saldo {
            get {
                return this.saldoField;
            }
            set {
                this.saldoField = value;
            }
        }
        
        public int IdCliente {
            get {
                return this.idClienteField;
            }
            set {
                this.idClienteField = value;
            }
        }
        
        public string NombreCliente {
            get {
                return this.nombreClienteField;
            }
            set {
                this.nombreClienteField = value;
            }
        }
        
        public string NIT {
            get {
                return this.nITField;
            }
            set {
                this.nITField = value;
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
        
        public decimal ValorDescuento {
            get {
                return this.valorDescuentoField;
            }
            set {
                this.valorDescuentoField = value;
            }
        }
        
        public int IdPropietario {
            get {
                return this.idPropietarioField;
            }
            set {
                this.idPropietarioField = value;
            }
        }
        
        public string IdEstadoAutorizacion {
            get {
                return this.idEstadoAutorizacionField;
            }
            set {
                this.idEstadoAutorizacionField = value;
            }
        }
        
        public string Mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
            }
        }
        
        public bool autorizado {
            get {
                return this.autorizadoField;
            }
            set {
                this.autorizadoField = value;
            }
        }
    }
}
