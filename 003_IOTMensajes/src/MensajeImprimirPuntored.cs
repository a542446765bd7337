/*
 * Builds the text of a minutes-recharge or package-purchase receipt from sixteen values given to
 * the constructor, in one of two forms. The constructor only stores those values. Each build
 * method assigns a new list to lineasMensaje and fills it, so the list is null until a build
 * method runs and holds only the latest result. The block form puts the whole receipt in one
 * string with \n line ends, a receipt number and an optional copy banner. The framed form ends
 * lines with \r\n, centers the station header in 25 columns and splits the rest into six entries
 * that each start with an AT+CP prefix and end with ;#.
 */
using System.Collections.Generic;

namespace IOTMensajes
{
    public class MensajeImprimirPuntored : Mensaje
    {
        /// <summary>
        /// Null before any build call; each call replaces it with a fresh list instead of appending
        /// to the old one.
        /// </summary>
        public List<string> lineasMensaje;

        private string nombreVendedor;
        private string encabezadoRecibo;
        private string pieDePagina;
        private string fechaCompra;
        private string numeroCelular;
        private string valorCompra;
        private string operador;
        private string categoria;
        private string paquete;
        private string numeroAutPuntored;
        private string nombreEDS;
        private string direccion;
        private string telefono;
        private string nit;
        private bool esCopia;
        private string numeroRecibo;

        /// <summary>
        /// Values are stored without checks. categoria and paquete must not be null because both
        /// build methods call Equals on them, and the framed form also needs the four header
        /// strings non-null for Length and PadLeft.
        /// </summary>
        public MensajeImprimirPuntored(string nombreVendedor,
            string encabezadoRecibo,
            string pieDePagina,
            string fechaCompra,
            string numeroCelular,
            string valorCompra,
            string operador,
            string categoria,
            string paquete,
            string numeroAutPuntored,
            string nombreEDS,
            string direccion,
            string telefono,
            string nit,
            bool esCopia,
            string numeroRecibo)
        {

            this.nombreVendedor = nombreVendedor;
            this.encabezadoRecibo = encabezadoRecibo;
            this.pieDePagina = pieDePagina;
            this.fechaCompra = fechaCompra;
            this.numeroCelular = numeroCelular;
            this.valorCompra = valorCompra;
            this.operador = operador;
            this.categoria = categoria;
            this.paquete = paquete;
            this.numeroAutPuntored = numeroAutPuntored;
            this.nombreEDS = nombreEDS;
            this.direccion = direccion;
            this.telefono = telefono;
            this.nit = nit;
            this.esCopia = esCopia;
            this.numeroRecibo = numeroRecibo;
        }

        public void ImprimirTicketPuntored()
        {
            lineasMensaje = new List<string>();

            // Everything is gathered into this one string and added once at the end, so this
            // method always leaves exactly one entry in the list.
            string mensaje = "";
            mensaje += "____________________________________________\n";
            mensaje += encabezadoRecibo;
            // The recharge title needs both categoria and paquete empty. If only one is filled,
            // the package title is used, but the category and package lines further down still
            // need both to be filled.
            if(categoria.Equals("") && paquete.Equals(""))
            mensaje += "R E C A R G A  D E  M I N U T O S \n";
            else
            mensaje += "C O M P R A  P A Q U E T E S  M O V I L E S \n";
            // A copy gets a banner between two rules, and an original gets only the single rule,
            // so this header is one or three lines long.
            if (!esCopia)
            {
                mensaje += "____________________________________________\n";
            }
            else
            {
                mensaje += "____________________________________________\n";
                mensaje += "C O P I A   R E C I B O \n";
                mensaje += "____________________________________________\n";
            }
            mensaje += "Recibo    : " + numeroRecibo + "\n";
            mensaje += "Fecha     : " + fechaCompra + "\n";
            mensaje += "Vendedor  : " + nombreVendedor + "\n";
            mensaje += "____________________________________________\n";

            mensaje += "Numero celular: " + numeroCelular + "\n";
            mensaje += "Operador      : " + operador + "\n";

            if(!categoria.Equals("") && !paquete.Equals(""))
            {
            mensaje += "Categoria: " + categoria + "\n";
            mensaje += "Paquete  : " + paquete + "\n";
            }

            mensaje += "VALOR DE LA COMPRA    : " + valorCompra + "\n";
            mensaje += "NUMERO DE AUTORIZACION: " + numeroAutPuntored + "\n";

            mensaje += "____________________________________________\n";
            // The print time comes from the clock when this method runs and is separate from
            // fechaCompra.
            mensaje += "Fecha Impr.: " + System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
            mensaje += "\n\n";
            mensaje += pieDePagina;

            lineasMensaje.Add(mensaje);
        }

        public void ImprimirPuntoredPanel()
        {
            lineasMensaje = new List<string>();


            // These lengths center text in a 25-character line: padding to ((25 - n) / 2) + n puts
            // (25 - n) / 2 spaces in front, so a 9-character name gets 8.
            int longitudTituloEDS = nombreEDS.Length;
            int longitudTituloDir = direccion.Length;
            int longitudTituloTel = telefono.Length;
            int longitudTituloNit = nit.Length;

            // The header is the only entry that uses D1. Every other entry uses D3.
            string mensaje = "AT+CP;D1;";
            mensaje += "_________________________\r\n";

            // For text longer than 25, integer division gives a width below the text length (n =
            // 30 gives -5 / 2 = -2, width 28), so PadLeft returns the text unpadded instead of
            // throwing.
            mensaje += nombreEDS.ToUpper().PadLeft(((25 - longitudTituloEDS) / 2) + longitudTituloEDS) + "\r\n";
            mensaje += nit.PadLeft(((25 - longitudTituloNit) / 2) + longitudTituloNit) + "\r\n";
            mensaje += direccion.PadLeft(((25 - longitudTituloDir) / 2) + longitudTituloDir) + "\r\n";
            mensaje += telefono.PadLeft(((25 - longitudTituloTel) / 2) + longitudTituloTel) + "\r\n";
            mensaje += ";#";

            lineasMensaje.Add(mensaje);

            mensaje = "AT+CP;D3;";
            // The title is chosen by the same rule as the block form. Here it becomes the first
            // line of the second entry.
            if (categoria.Equals("") && paquete.Equals(""))
                mensaje += "R E C A R G A   D E   M I N U T O S \n";
            else
                mensaje += "C O M P R A   D E   P A Q U E T E S  M O V I L E S \n";
            mensaje += "_________________________\r\n";

            mensaje += "Fecha     : " + fechaCompra + "\r\n";
            mensaje += "Vendedor  : " + nombreVendedor + "\r\n";
            mensaje += "_________________________\r\n";


            mensaje += ";#";

            lineasMensaje.Add(mensaje);

            mensaje = "AT+CP;D3;";
            mensaje += "Numero celular: " + numeroCelular + "\r\n";
            mensaje += "Operador      : " + operador + "\r\n";

            // Category and package lines appear only when both values are filled, matching the
            // block form.
            if (!categoria.Equals("") && !paquete.Equals(""))
            {
                mensaje += "Categoria: " + categoria + "\r\n";
                mensaje += "Paquete  : " + paquete + "\r\n";
            }

            mensaje += "_________________________\r\n";
            mensaje += ";#";

            lineasMensaje.Add(mensaje);

            mensaje = "AT+CP;D3;";
            mensaje += "VALOR DE LA COMPRA    : " + valorCompra + "\r\n";
            mensaje += "NÚMERO DE AUTORIZACIÓN: " + numeroAutPuntored + "\r\n";
            mensaje += "_________________________\r\n";
            mensaje += ";#";

            lineasMensaje.Add(mensaje);
            mensaje = "AT+CP;D3;";
            // This is the fifth entry. It holds only the print time, taken from the clock when the
            // method runs.
            mensaje += "Fecha Impr.: " + System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
            mensaje += ";#";

            lineasMensaje.Add(mensaje);

            /*AVANZAR LA LINEA */
            mensaje = "AT+CP;D3;";
            // This fixed control sequence makes up the sixth and last entry and carries no receipt
            // data.
            mensaje += "\u001DF\u0001\u001Bm";
            mensaje += ";#";

            lineasMensaje.Add(mensaje);
        }

    }
}
