/*
 * Plain record of one request/response exchange: request and response timestamps, request JSON
 * text, response text, a success flag and an operation type identifier. Exitosa is a public field,
 * unlike the other members, which are properties.
 */
using System;

namespace IOTWebClient.Satelite
{
    public class OperacionSateliteModel
    {
        public int IdOperacionSatelite { get; set; }
        public DateTime FechaPeticion { get; set; }
        public DateTime FechaRespuesta { get; set; }
        public string PeticionJson { get; set; }
        public string Respuesta { get; set; }
        public Boolean Exitosa;
        public String IdTipoOperacion { get; set; }
    }
}
