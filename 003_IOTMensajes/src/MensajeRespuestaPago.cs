/*
 * Two plain payment-response shapes with the same approval, account type and amount fields. One is
 * keyed by sale id, the other by receipt number.
 */
using System;

namespace IOTMensajes
{
    public class MensajeRespuestaRedeban
    {
        public int idVenta;
        public int idAprobacion;
        public string tipoCuenta;
        public decimal dinero;
    }

    public class MensajeRespuestaCredibanco
    {
        public int recibo;
        public int idAprobacion;
        public string tipoCuenta;
        public decimal dinero;
    }
}
