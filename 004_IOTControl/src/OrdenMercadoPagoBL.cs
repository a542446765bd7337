/*
 * Passes a Mercado Pago order update to OrdenMercadoPagoDA and returns its boolean result
 * unchanged.
 */
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class OrdenMercadoPagoBL
    {
        public bool ActualizarOrdenMercadoPago(OrdenMercadoPagoModel pOrdenMercadoPago)
        {
            return new OrdenMercadoPagoDA().ActualizarOrdenMercadoPago(pOrdenMercadoPago);
        }
    }
}
