namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Venta {
        
        private int idVentaField;
        
        private int idVentaLocalField;
        
        private int idEstacionField;
        
        private System.DateTime fechaInicialField;
        
        private System.DateTime fechaFinalField;
        
        private decimal volumenField;
        
        private decimal dineroField;
        
        private decimal precioField;
        
        private int idPosicionField;
        
        private int numeroPosicionLocalField;
        
        private int idGradoField;
        
        private int numeroGradoLocalField;
        
        private int idTurnoLocalField;

        private System.DateTime fechaInicioTurnoField;

        private System.DateTime fechaInicioTurnoCerradaField;

        private string idTipoTransaccionField;
        
        private string identificadorWebField;
        
        private string placaField;
        
        private decimal volumenInicialField;
        
        private decimal volumenFinalField;
        
        private decimal dineroInicialField;
        
        private decimal dineroFinalField;
        
        private string idDispensadorField;
        
        private int idIsleroField;

        private bool sincronizadaField;
        
        private string idEstadoTransaccionPagoField;

        private string numeroAutorizacionOnLineField;

        private int kilometrajeField;
        
        private decimal valorDescuentoCalculadoField;

        private string idTipoIdentificadorField;

        private System.Collections.Generic.List<PagoVenta> pagosVentaField;

        private string informacionAdicionalField;

        public int idVenta {
            get {
                return this.idVentaField;
            }
            set {
                this.idVentaField = value;
            }
        }
        
        public int idVentaLocal {
            get {
                return this.idVentaLocalField;
            }
            set {
                this.idVentaLocalField = value;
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
        
        public System.DateTime fechaInicial {
            get {
                return this.fechaInicialField;
            }
            set {
                this.fechaInicialField = value;
            }
        }
        
        public System.DateTime fechaFinal {
            get {
                return this.fechaFinalField;
            }
            set {
                this.fechaFinalField = value;
            }
        }
        
        public decimal volumen {
            get {
                return this.volumenField;
            }
            set {
                this.volumenField = value;
            }
        }
        
        public decimal dinero {
            get {
                return this.dineroField;
            }
            set {
                this.dineroField = value;
            }
        }
        
        public decimal precio {
            get {
                return this.precioField;
            }
            set {
                this.precioField = value;
            }
        }
        
        public int idPosicion {
            get {
                return this.idPosicionField;
            }
            set {
                this.idPosicionField = value;
            }
        }
        
        public int numeroPosicionLocal {
            get {
                return this.numeroPosicionLocalField;
            }
            set {
                this.numeroPosicionLocalField = value;
            }
        }
        
        public int idGrado {
            get {
                return this.idGradoField;
            }
            set {
                this.idGradoField = value;
            }
        }
        
        public int numeroGradoLocal {
            get {
                return this.numeroGradoLocalField;
            }
            set {
                this.numeroGradoLocalField = value;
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

        public System.DateTime fechaInicioTurno {
            get {
                return this.fechaInicioTurnoField;
            }
            set {
                this.fechaInicioTurnoField = value;
            }
        }

        public System.DateTime fechaInicioTurnoCerrada {
            get {
                return this.fechaInicioTurnoCerradaField;
            }
            set {
                this.fechaInicioTurnoCerradaField = value;
            }
        }

        public string idTipoTransaccion {
            get {
                return this.idTipoTransaccionField;
            }
            set {
                this.idTipoTransaccionField = value;
            }
        }
        
        public string identificadorWeb {
            get {
                return this.identificadorWebField;
            }
            set {
                this.identificadorWebField = value;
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
        
        public decimal volumenInicial {
            get {
                return this.volumenInicialField;
            }
            set {
                this.volumenInicialField = value;
            }
        }
        
        public decimal volumenFinal {
            get {
                return this.volumenFinalField;
            }
            set {
                this.volumenFinalField = value;
            }
        }
        
        public decimal dineroInicial {
            get {
                return this.dineroInicialField;
            }
            set {
                this.dineroInicialField = value;
            }
        }
        
        public decimal dineroFinal {
            get {
                return this.dineroFinalField;
            }
            set {
                this.dineroFinalField = value;
            }
        }
        
        public string idDispensador {
            get {
                return this.idDispensadorField;
            }
            set {
                this.idDispensadorField = value;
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

        public bool sincronizada {
            get {
                return this.sincronizadaField;
            }
            set {
                this.sincronizadaField = value;
            }
        }
        
        public string idEstadoTransaccionPago {
            get {
                return this.idEstadoTransaccionPagoField;
            }
            set {
                this.idEstadoTransaccionPagoField = value;
            }
        }

        public string numeroAutorizacionOnLine {
            get {
                return this.numeroAutorizacionOnLineField;
            }
            set {
                this.numeroAutorizacionOnLineField = value;
            }
        }

        public int kilometraje {
            get {
                return this.kilometrajeField;
            }
            set {
                this.kilometrajeField = value;
            }
        }

        public decimal valorDescuentoCalculado {
            get {
                return this.valorDescuentoCalculadoField;
            }
            set {
                this.valorDescuentoCalculadoField = value;
            }
        }

        public string idTipoIdentificador {
            get {
                return this.idTipoIdentificadorField;
            }
            set {
                this.idTipoIdentificadorField = value;
            }
        }

        public System.Collections.Generic.List<PagoVenta> pagosVenta {
            get {
                return this.pagosVentaField;
            }
            set {
                this.pagosVentaField = value;
            }
        }

        public string informacionAdicional {
            get {
                return this.informacionAdicionalField;
            }
            set {
                this.informacionAdicionalField = value;
            }
        }

    }
}
