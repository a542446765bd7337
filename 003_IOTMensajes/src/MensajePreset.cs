/*
 * Builds the preset command for a dispenser. The constructor copies every argument into public
 * fields and then writes the whole semicolon-separated text into the inherited message field once.
 * Changing a field afterwards does not change mensaje.
 */
using System;
using System.Globalization;

namespace IOTMensajes
{
    public class MensajePreset:Mensaje
    {
        public int idProgramacion;
        public int idPosicion;
        public int numeroPosicionLocal;
        public int idGrado;
        public int numeroGradoLocal;
        public string idTipoProgramacion;
        public decimal precio;
        public decimal valorPreset;
        public string placa;
        public int kilometraje;
        public string identificadorWeb;
        public int numeroTerminalLocal;
        public string numeroAutorizacionOnLine;

        public MensajePreset(string pDireccionMAC, int pIdProgramacion, int pIdPosicion, int pNumeroPosicionLocal, int pIdGrado, int pNumeroGradoLocal, string pTipo, decimal pPrecio, decimal pValor, string pPlaca, int pKilometraje, string pIdentificadorWeb, int pNumeroTerminalLocal, string pNumeroAutorizacionOnLine)
        {
            // A fixed en-US culture prints decimals with a dot, for example 9450.5 rather than
            // 9450,5, whatever the machine's culture is.
            var varCultura = new CultureInfo("en-US");
            direccionMAC = pDireccionMAC;
            comando = "AT+C3";
            idProgramacion = pIdProgramacion;
            idPosicion = pIdPosicion;
            numeroPosicionLocal = pNumeroPosicionLocal;
            idGrado = pIdGrado;
            numeroGradoLocal = pNumeroGradoLocal;
            idTipoProgramacion = pTipo;
            precio = pPrecio;
            valorPreset = pValor;
            placa = pPlaca;
            kilometraje = pKilometraje;
            identificadorWeb = pIdentificadorWeb;
            numeroTerminalLocal = pNumeroTerminalLocal;
            numeroAutorizacionOnLine = pNumeroAutorizacionOnLine;
            // Mismo orden que devuelve el surtidor en AT+RA (MensajeVenta): T1/T2/T3 = D/V/F y "<terminal>-<idProgramacion hex>"
            string tipo = pTipo == "D" ? "1" : pTipo == "V" ? "2" : pTipo == "F" ? "3" : "0";
            // Position and programming id are written in upper-case hex; grade, kilometres and
            // terminal are written in decimal. For example, position 12, grade 2, price 9450, type
            // V, value 50000, plate ABC123, 0 km, terminal 3, programming 255 and authorization 77
            // give AT+C3;PC;G2;D9450;T2;D50000;ABC123;0;3-FF;77;#. A null plate or authorization
            // is written as an empty field.
            mensaje = comando + ";P" + numeroPosicionLocal.ToString("X") + ";G" + numeroGradoLocal.ToString() + ";D" + precio.ToString(varCultura) +
                ";T" + tipo + ";D" + valorPreset.ToString(varCultura) + ";" + placa + ";" + kilometraje.ToString() + ";" +
                numeroTerminalLocal.ToString() + "-" + idProgramacion.ToString("X") + ";" + numeroAutorizacionOnLine + ";#";
        }
    }
}
