/*
 * Leal Coins calls of FidelidadLealBL: each method builds a new FidelizacionLealService and
 * returns that service's bool and out object unchanged. Code generation always adds the fixed text
 * "factura", and payment always adds true. idComercio is an int for the balance and code calls but
 * a string for payment.
 */
using IOTWebClient.Leal;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool validarSaldoLealCoins(string uid, int idComercio, double valor, string bearer, out object obj)
        {
            return new FidelizacionLealService().ValidarSaldoLealCoins(uid, idComercio, valor, bearer, out obj);
        }

        public bool generarCodigoLealCoins(string uid, double valor, int idComercio, string idSucursal, string bearer, out object obj)
        {
            return new FidelizacionLealService().GenerarCodigoLealCoins(uid, valor, idComercio, idSucursal, "factura", bearer, out obj);
        }

        public bool pagarFacturaLealCoins(string uid, double valor, string idComercio, string idSucursal, string otp, string bearer, out object obj)
        {
            return new FidelizacionLealService().PagarFacturaLealCoins(uid, valor, idComercio, idSucursal, otp, true, bearer, out obj);
        }
    }

    public class picoExep<T1, T2>
    {
        public picoExep(T1 pCodigo, T2 pMensaje)
        {
        }
    }
}
