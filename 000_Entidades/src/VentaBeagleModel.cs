namespace Entidades {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class VentaBeagleModel {
        
        private int idVentaLocalField;

        private string macDispensadorField;

        private int posicionField;
        
        private string fechaFinVentaField;
        
        private int mangueraField;
        
        private decimal precioField;
        
        private string tipoPresetField;
        
        private decimal valorpresetField;
        
        private decimal cantidadField;
        
        private decimal valorField;
        
        private string placaField;
        
        private string fechaIniVentaField;
        
        private decimal valorInicialField;
        
        private decimal cantidadInicialField;
        
        private decimal valorFinalField;
        
        private decimal cantidadFinalField;
        
        private int idProgramacionField;

        private int numeroTerminalLocalField;

        private int numeroAutorizacionOnLineField;

        public int idVentaLocal {
            get {
                return this.idVentaLocalField;
            }
            set {
                this.idVentaLocalField = value;
            }
        }
        
        public string MacDispensador {
            get {
                return this.macDispensadorField;
            }
            set {
                this.macDispensadorField = value;
            }
        }
        
        public int posicion {
            get {
                return this.posicionField;
            }
            set {
                this.posicionField = value;
            }
        }
        
        public string fechaFinVenta {
            get {
                return this.fechaFinVentaField;
            }
            set {
                this.fechaFinVentaField = value;
            }
        }
        
        public int manguera {
            get {
                return this.mangueraField;
            }
            set {
                this.mangueraField = value;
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
        
        public string tipoPreset {
            get {
                return this.tipoPresetField;
            }
            set {
                this.tipoPresetField = value;
            }
        }
        
        public decimal valorpreset {
            get {
                return this.valorpresetField;
            }
            set {
                this.valorpresetField = value;
            }
        }
        
        public decimal cantidad {
            get {
                return this.cantidadField;
            }
            set {
                this.cantidadField = value;
            }
        }
        
        public decimal valor {
            get {
                return this.valorField;
            }
            set {
                this.valorField = value;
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
        
        public string fechaIniVenta {
            get {
                return this.fechaIniVentaField;
            }
            set {
                this.fechaIniVentaField = value;
            }
        }
        
        public decimal valorInicial {
            get {
                return this.valorInicialField;
            }
            set {
                this.valorInicialField = value;
            }
        }
        
        public decimal cantidadInicial {
            get {
                return this.cantidadInicialField;
            }
            set {
                this.cantidadInicialField = value;
            }
        }
        
        public decimal valorFinal {
            get {
                return this.valorFinalField;
            }
            set {
                this.valorFinalField = value;
            }
        }
        
        public decimal cantidadFinal {
            get {
                return this.cantidadFinalField;
            }
            set {
                this.cantidadFinalField = value;
            }
        }
        
        public int idProgramacion {
            get {
                return this.idProgramacionField;
            }
            set {
                this.idProgramacionField = value;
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

        public int numeroAutorizacionOnLine {
            get {
                return this.numeroAutorizacionOnLineField;
            }
            set {
                this.numeroAutorizacionOnLineField = value;
            }
        }
    }
}
