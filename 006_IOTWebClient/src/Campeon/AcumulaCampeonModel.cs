/*
 * Holds one fueling transaction plus login data as a flat object for Newtonsoft.Json. Each
 * JsonProperty attribute sets the JSON key exactly as written, so renaming a property changes
 * nothing in the output but editing an attribute does. Start and end times, card fields, duration
 * and points are strings, so their format is chosen wherever this object is filled. Money, volume
 * and unit price are doubles, and turn, position and hose are integers.
 */
namespace IOTWebClient.Campeon
{
    public class AcumulaCampeonModel
    {

        [Newtonsoft.Json.JsonProperty("Controller")]
        public string Controller { get; set; }

        [Newtonsoft.Json.JsonProperty("VGNumeroTransaccion")]
        public string VGNumeroTransaccion { get; set; }

        [Newtonsoft.Json.JsonProperty("VGFechaHoraIniTanqueo")]
        public string VGFechaHoraIniTanqueo { get; set; }

        /// <summary>
        /// This key spells "Fechahora" with a lowercase h, unlike "VGFechaHoraIniTanqueo"; the
        /// attribute, not the property name, decides which spelling is written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("VGFechahoraFinTanqueo")]
        public string VGFechahoraFinTanqueo { get; set; }

        [Newtonsoft.Json.JsonProperty("VGNumeroTurno")]
        public int VGNumeroTurno { get; set; }

        [Newtonsoft.Json.JsonProperty("VGPosicion")]
        public int VGPosicion { get; set; }

        [Newtonsoft.Json.JsonProperty("VGManguera")]
        public int VGManguera { get; set; }

        [Newtonsoft.Json.JsonProperty("VGTipoCombustible")]
        public string VGTipoCombustible { get; set; }

        [Newtonsoft.Json.JsonProperty("VGDineroTanqueado")]
        public double VGDineroTanqueado { get; set; }

        [Newtonsoft.Json.JsonProperty("VGMetrosCubicosTanqueados")]
        public double VGMetrosCubicosTanqueados { get; set; }

        [Newtonsoft.Json.JsonProperty("VGPrecioMetroCubico")]
        public double VGPrecioMetroCubico { get; set; }

        [Newtonsoft.Json.JsonProperty("VGNumeroTarjeta")]
        public string VGNumeroTarjeta { get; set; }

        [Newtonsoft.Json.JsonProperty("VGConsecutivoTarjeta")]
        public string VGConsecutivoTarjeta { get; set; }

        [Newtonsoft.Json.JsonProperty("VGTiempoTanqueo")]
        public string VGTiempoTanqueo { get; set; }

        [Newtonsoft.Json.JsonProperty("VGIdEnergia")]
        public string VGIdEnergia { get; set; }

        [Newtonsoft.Json.JsonProperty("VGPuntosObtenidos")]
        public string VGPuntosObtenidos { get; set; }

        [Newtonsoft.Json.JsonProperty("VGEstacion")]
        public string VGEstacion { get; set; }

        [Newtonsoft.Json.JsonProperty("Usuario")]
        public string Usuario { get; set; }

        [Newtonsoft.Json.JsonProperty("Contrasena")]
        public string Contrasena { get; set; }

    }
}
