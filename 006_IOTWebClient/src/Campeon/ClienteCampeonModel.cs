/*
 * Request object for Newtonsoft.Json whose lowercase properties are written under the capitalized
 * keys "Controller", "ClienteTarjeta", "Usuario" and "Contrasena".
 */
namespace IOTWebClient.Campeon
{
    public class ClienteCampeonModel
    {
        [Newtonsoft.Json.JsonProperty("Controller")]
        public string controller { get; set; }

        [Newtonsoft.Json.JsonProperty("ClienteTarjeta")]
        public string clienteTarjeta { get; set; }

        [Newtonsoft.Json.JsonProperty("Usuario")]
        public string usuario { get; set; }

        [Newtonsoft.Json.JsonProperty("Contrasena")]
        public string contrasena { get; set; }
    }
}
