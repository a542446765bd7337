/*
 * Converts price-change messages to and from the text form "AT+C1;P<position in
 * hex>;G<grade>;D<price>;#". One constructor parses an incoming Mensaje; the other builds that
 * text from typed values.
 */
using System;
using System.Globalization;


namespace IOTMensajes
{
    public class MensajeCambioPrecio:Mensaje
    {
        public int idPosicion;
        public int numeroPosicionLocal;
        public string numeroPosicionLocalHex;
        public int idGrado;
        public int numeroGradoLocal;
        public decimal precio;

        public MensajeCambioPrecio(Mensaje pMensaje)
        {
            var varCultura = new CultureInfo("en-US");
            direccionMAC = pMensaje.direccionMAC;
            comando = pMensaje.comando;
            mensaje = pMensaje.mensaje;

            string[] mensajeDividido = pMensaje.mensaje.Split(';');
            // Field 1 holds the position in hexadecimal after "P", so "PA" gives 10, matching how
            // the building constructor writes it.
            numeroPosicionLocal = Convert.ToInt32(mensajeDividido[1].Replace("P", ""),16);
            numeroGradoLocal = int.Parse(mensajeDividido[2].Replace("G", ""));
            // en-US reads a dot as the decimal separator, matching the invariant-culture price
            // written below, so "D3.5" gives 3.5 on any machine.
            precio = decimal.Parse(mensajeDividido[3].Replace("D", ""),varCultura);

        }

        public MensajeCambioPrecio(string pDireccionMAC,int pIdPosicion, int pNumeroPosicionLocal, int pIdGrado, int pNumeroGradoLocal, decimal pPrecio)
        {
            direccionMAC = pDireccionMAC;
            comando = "AT+C1";
            idPosicion = pIdPosicion;
            numeroPosicionLocal = pNumeroPosicionLocal;
            numeroPosicionLocalHex = numeroPosicionLocal.ToString("X");
            idGrado = pIdGrado;
            numeroGradoLocal = pNumeroGradoLocal;
            precio = decimal.Parse(float.Parse(pPrecio.ToString()).ToString());
            // Example: position 10, grade 2, price 3.5 gives "AT+C1;PA;G2;D3.5;#".
            mensaje = comando + ";P" + numeroPosicionLocalHex + ";G" + numeroGradoLocal.ToString() + ";D" + precio.ToString(CultureInfo.InvariantCulture) + ";#";
        }
    }
}
