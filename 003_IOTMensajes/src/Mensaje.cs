/*
 * Splits the topic on '/': the third segment becomes the MAC and the second, with every "br"
 * removed, the station id; the payload is kept whole. For example, "x/br7/AB" gives id "7" and MAC
 * "AB".
 */
using System;

namespace IOTMensajes
{
    public class Mensaje
    {
        public string direccionMAC;
        public string comando;
        public string mensaje;
        public string idEstacion;

        public Mensaje(string pTopic, string pMensaje)
        {
            string[] strTopic = pTopic.Split('/');
            direccionMAC = strTopic[2];
            idEstacion = strTopic[1];
            idEstacion = idEstacion.Replace("br", "");
            mensaje = pMensaje;
            
            // Payloads shorter than five characters make Substring throw, which leaves comando
            // empty.
            try
            {
                comando = pMensaje.Substring(0, 5);
            }
            catch(Exception)
            {
                comando = "";
            }
            
        }

        public Mensaje()
        {

        }
    }
}
