/*
 * Builds an AT+CA message carrying a date and time for a MAC.
 */
using System;

namespace IOTMensajes
{
    public class MensajeFechaHora:Mensaje
    {
        DateTime fecha;

        public MensajeFechaHora(string pDireccionMAC, DateTime pFecha)
        {
            direccionMAC = pDireccionMAC;
            comando = "AT+CA"; 
            fecha = pFecha;
            // The / and : in these formats follow the current culture's separators.
            mensaje = comando + ";" + fecha.ToString("dd/MM/yy") + ";" + fecha.ToString("HH:mm:ss") + ";#";
        }
    }
}
