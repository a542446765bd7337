namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RespuestaAutorizacionOnLine {
        
        private bool autorizadoField;
        
        private string codRespuestaField;
        
        private string numeroAutorizacionOnLineField;
        
        private string mensajeRespuestaField;
        
        private bool esDineroField;
        
        private string idFormaPagoField;
        
        private string nombreClienteField;
        
        private string placaField;
        
        private decimal dineroAutorizadoField;
        
        private decimal volumenAutorizadoField;
        
        private decimal ppuField;
        
        private decimal saldoField;
        
        private int visitaDiaField;
        
        private int visitaSemField;
        
        private int visitaMesField;
        
        private decimal volVisitaField;
        
        private decimal volDiaField;
        
        private decimal volSemField;
        
        private decimal volMesField;
        
        private decimal dinVisitaField;
        
        private decimal dinDiaField;
        
        private decimal dinSemField;
        
        private decimal dinMesField;
        
        private decimal valorDescunetoField;

        private bool esPorcentajeDescuentoField;

        private int modoControlField;

        private bool informacionAdicionalField;

        public bool autorizado {
            get {
                return this.autorizadoField;
            }
            set {
                this.autorizadoField = value;
            }
        }
        
        public string codRespuesta {
            get {
                return this.codRespuestaField;
            }
            set {
                this.codRespuestaField = value;
            }
        }
        
        public string NumeroAutorizacionOnLine {
            get {
                return this.numeroAutorizacionOnLineField;
            }
            set {
                this.numeroAutorizacionOnLineField = value;
            }
        }
        
        public string mensajeRespuesta {
            get {
                return this.mensajeRespuestaField;
            }
            set {
                this.mensajeRespuestaField = value;
            }
        }
        
        public bool esDinero {
            get {
                return this.esDineroField;
            }
            set {
                this.esDineroField = value;
            }
        }
        
        public string idFormaPago {
            get {
                return this.idFormaPagoField;
            }
            set {
                this.idFormaPagoField = value;
            }
        }
        
        public string nombreCliente {
            get {
                return this.nombreClienteField;
            }
            set {
                this.nombreClienteField = value;
            }
        }
        
        public string placa {
            get {
                return this.placaField;
            }
            set {
                this.placaField = value;
            }
        }
        
        public decimal dineroAutorizado {
            get {
                return this.dineroAutorizadoField;
            }
            set {
                this.dineroAutorizadoField = value;
            }
        }
        
        public decimal volumenAutorizado {
            get {
                return this.volumenAutorizadoField;
            }
            set {
                this.volumenAutorizadoField = value;
            }
        }
        
        public decimal ppu {
            get {
                return this.ppuField;
            }
            set {
                this.ppuField = value;
            }
        }
        
        public decimal saldo {
            get {
                return this.saldoField;
            }
            set {
                this.saldoField = value;
            }
        }
        
        public int visitaDia {
            get {
                return this.visitaDiaField;
            }
            set {
                this.visitaDiaField = value;
            }
        }
        
        public int visitaSem {
            get {
                return this.visitaSemField;
            }
            set {
                this.visitaSemField = value;
            }
        }
        
        public int visitaMes {
            get {
                return this.visitaMesField;
            }
            set {
                this.visitaMesField = value;
            }
        }
        
        public decimal volVisita {
            get {
                return this.volVisitaField;
            }
            set {
                this.volVisitaField = value;
            }
        }
        
        public decimal volDia {
            get {
                return this.volDiaField;
            }
            set {
                this.volDiaField = value;
            }
        }
        
        public decimal volSem {
            get {
                return this.volSemField;
            }
            set {
                this.volSemField = value;
            }
        }
        
        public decimal volMes {
            get {
                return this.volMesField;
            }
            set {
                this.volMesField = value;
            }
        }
        
        public decimal dinVisita {
            get {
                return this.dinVisitaField;
            }
            set {
                this.dinVisitaField = value;
            }
        }
        
        public decimal dinDia {
            get {
                return this.dinDiaField;
            }
            set {
                this.dinDiaField = value;
            }
        }
        
        public decimal dinSem {
            get {
                return this.dinSemField;
            }
            set {
                this.dinSemField = value;
            }
        }
        
        public decimal dinMes {
            get {
                return this.dinMesField;
            }
            set {
                this.dinMesField = value;
            }
        }
        
        public decimal valorDescuneto {
            get {
                return this.valorDescunetoField;
            }
            set {
                this.valorDescunetoField = value;
            }
        }
    
        public bool EsPorcentajeDescuento {
            get {
                return esPorcentajeDescuentoField;
            }
            set {
                esPorcentajeDescuentoField = value;
            }
        }
      
        public int ModoControl {
            get {
                return modoControlField;
            }
            set {
                modoControlField = value;
            }
        }

        public bool InformacionAdicional {
            get {
                return informacionAdicionalField;
            }
            set {
                informacionAdicionalField = value;
            }
        }

    }
}
