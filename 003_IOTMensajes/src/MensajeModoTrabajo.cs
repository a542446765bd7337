/*
 * Builds the device command that sets the work and emulation modes, filling the inherited address,
 * command and message fields in the constructor. For example, modes 1 and 0 give AT+C4;M1;E0;#.
 */
using System;

namespace IOTMensajes
{
    public class MensajeModoTrabajo:Mensaje
    {
        public int modoTrabajo;
        public int modoEmulacion;

        public MensajeModoTrabajo(string pDireccionMAC, int pModoTrabajo, int pModoEmulacion)
        {
            direccionMAC = pDireccionMAC;
            comando = "AT+C4";
            modoTrabajo = pModoTrabajo;
            modoEmulacion = pModoEmulacion;
            mensaje = comando + ";M" + modoTrabajo.ToString() + ";E" + modoEmulacion.ToString() + ";#";
        }
    }
}
