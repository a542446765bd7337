/*
 * Reads a position and a state from the ';'-separated payload of a parsed message.
 */
using System;


namespace IOTMensajes
{
    public class MensajeEstado:Mensaje
    {
        public int posicion;
        public string estado;

        public MensajeEstado(Mensaje pMensaje)
        {
            direccionMAC = pMensaje.direccionMAC;
            comando = pMensaje.comando;
            mensaje = pMensaje.mensaje;
            string[] mensajeDividido = mensaje.Split(';');
            // Field 1, with every P removed, is parsed as hex, so "P1A" gives 26. A payload with
            // fewer than three fields throws.
            posicion = Convert.ToInt32(mensajeDividido[1].Replace("P", ""),16);
            estado = mensajeDividido[2].Replace("D", "");
        }
        
    }
}
