/*
 * Reply read with Newtonsoft.Json: a success flag, a message with its msgnum code as text, and two
 * point counts as integers, so a non-numeric points value in the reply makes deserialization
 * throw.
 */
namespace IOTWebClient.Campeon
{
    public class AcumulaCampeonResModel
    {
        [Newtonsoft.Json.JsonProperty("success")]
        public bool success { get; set; }

        [Newtonsoft.Json.JsonProperty("message")]
        public string message { get; set; }

        [Newtonsoft.Json.JsonProperty("msgnum")]
        public string msgnum { get; set; }

        [Newtonsoft.Json.JsonProperty("puntosventa")]
        public int puntosventa { get; set; }

        [Newtonsoft.Json.JsonProperty("puntosdisponibles")]
        public int puntosdisponibles { get; set; }

    }
}
