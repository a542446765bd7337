/*
 * Log records: one raw device packet with its command and message, one web request and response
 * pair with both timestamps, and one card transaction row tied to a sale. They are plain property
 * bags.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class LogPaquete
    {
        public string Comando { get; set; }
        public DateTime FechaIngreso { get; set; }
        public string IdDispositivo { get; set; }
        public int IdPaquete { get; set; }
        public string Mensaje { get; set; }
    }

    public class OperacionWebModel
    {
        public DateTime FechaPeticion { get; set; }
        public DateTime FechaRespuesta { get; set; }
        public int IdOperacionWeb { get; set; }
        public string Peticion { get; set; }
        public string Respuesta { get; set; }
    }

    public class LogTransaccionCredibancoModelGV
    {
        public bool Anulada { get; set; }
        public string Datafono { get; set; }
        public string Estado { get; set; }
        public DateTime Fecha { get; set; }
        public string IdCajero { get; set; }
        public int IdLogTransaccion { get; set; }
        public string IdTransaccion { get; set; }
        public int IdVenta { get; set; }
        public string Recibo { get; set; }
        /// <summary>
        /// The net value is an int here, so this row has no room for fractional amounts.
        /// </summary>
        public int ValorNeto { get; set; }
    }
}
