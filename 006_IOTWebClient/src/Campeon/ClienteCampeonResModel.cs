/*
 * Reply read with Newtonsoft.Json carrying a success flag, message, msgnum code, barcode and
 * ClienteNombre and ClienteApellido fields.
 */
namespace IOTWebClient.Campeon
{
    public class ClienteCampeonResModel
    {

        [Newtonsoft.Json.JsonProperty("success")]
        public bool success { get; set; }

        [Newtonsoft.Json.JsonProperty("message")]
        public string message { get; set; }

        [Newtonsoft.Json.JsonProperty("msgnum")]
        public string msgnum { get; set; }

        /// <summary>
        /// Unlike the integer puntosdisponibles in AcumulaCampeonResModel, this one is a string, so
        /// callers must parse it themselves before doing arithmetic.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("puntosdisponibles")]
        public string puntosdisponibles { get; set; }

        [Newtonsoft.Json.JsonProperty("codigobarras")]
        public string codigobarras { get; set; }

        [Newtonsoft.Json.JsonProperty("ClienteNombre")]
        public string ClienteNombre { get; set; }

        [Newtonsoft.Json.JsonProperty("ClienteApellido")]
        public string ClienteApellido { get; set; }  
    }
}
