/*
 * Parses a dispenser descriptor and answers a card-payment request for a sale with a
 * comma-separated line. The constructor sets the operation id that RespuestaSolicitud puts first
 * in a payment reply, while every refusal starts with 99 instead.
 */
using System;
using Entidades;

namespace IOTMensajes
{
    public class MensajeSolicitudCredibanco
    {
        public int idOperacionRedeban;
        public string codigoEstacionRedeban;
        public int numeroPosicionLocal;

        public MensajeSolicitudCredibanco(int pOperacion,string pDatosDispensador)
        {
            idOperacionRedeban = pOperacion;
            // Needs at least two fields: "ABC,3" gives station "ABC" and position 3. A single
            // field throws IndexOutOfRangeException, and a non-numeric second field throws
            // FormatException.
            string[] datosDispensador = pDatosDispensador.Split(new char[] { ',' });

            codigoEstacionRedeban = datosDispensador[0];
            numeroPosicionLocal = Int32.Parse(datosDispensador[1]);
        }

        public string RespuestaSolicitud(Venta pVenta)
        {
            if (pVenta.idTipoTransaccion != "EFEC")
            {
                return "99,Error: La venta " + pVenta.idVenta.ToString() + " no aplica para pago con datafono";
            }

            if (pVenta.idEstadoTransaccionPago == "APRO")
            {
                return "99,Error: La venta " + pVenta.idVenta.ToString() + " ya fue aprobada previamente";
            }            

            // Unset or rejected payments may be retried, so the reply repeats the amount and the
            // sale id, with zeros in the other fields.
            if (pVenta.idEstadoTransaccionPago == null || pVenta.idEstadoTransaccionPago == "" || pVenta.idEstadoTransaccionPago == "RECH")
            {
                return this.idOperacionRedeban.ToString() + "," + pVenta.dinero.ToString() + ",0,0," + pVenta.idVenta.ToString() +
                  ",0,0,0," + pVenta.dinero.ToString() + ",0," + pVenta.idVenta.ToString();
            }
            if (pVenta.idEstadoTransaccionPago == "PROC")
            {
                return "99,Error: El pago de la venta " + pVenta.idVenta.ToString() + " esta en proceso";
            }

            // Any other payment state ends here.
            return "99,Error: error en sistema";
        }
    }
}
