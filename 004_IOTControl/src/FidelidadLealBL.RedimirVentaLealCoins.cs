/*
 * Redeems a sale paid with Leal coins for a station. The semicolon-separated payment data is
 * split, a login yields a token, and that token pays the invoice using the first four fields and
 * the OTP. On success the operation is logged and the redemption is written to the sale. On
 * failure msgError carries the service message or a fixed text, and the returned flag reflects the
 * last step reached.
 */
using System;
using System.Web;
using System.Web.Configuration;
using Newtonsoft.Json;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool redimirVentaLealCoins(int idEstacion, string otp, string data, Entidades.Venta pVenta, out String msgError) {
            msgError = "";
            bool completado = false;
            object lResult = null;
            
            // Needs at least four fields; index 1 must parse as a double under the current
            // culture, and index 3 is also passed to the sale record.
            string[] arrayPagosVenta = data.Split(new char[] { ';' });

            completado = loginLealCoins(idEstacion, out lResult);

            switch (completado)
            {
                case true:
                    string tokenRedencion = ((dynamic)lResult).token;

                    completado = this.pagarFacturaLealCoins(
                        arrayPagosVenta[0], 
                        Double.Parse(arrayPagosVenta[1]), 
                        arrayPagosVenta[2],
                        arrayPagosVenta[3], 
                        otp, 
                        tokenRedencion,out lResult);
                    switch (completado) {
                        case true:
                            LogOperacionBL lOperacionCtrl = new LogOperacionBL();
                            // Fixed five-hour shift from UTC, so 15:00 UTC is stored as 10:00.
                            DateTime lFecha = DateTime.UtcNow.AddHours(-5);
                            bool lOperacionRegistrada = lOperacionCtrl.insertarOperacionWeb(lFecha, lFecha, data, ((dynamic)lResult).data.message, "LEALC", "LEAL", idEstacion, pVenta.idVenta);

                            VentaBL lVentaCtrl = new VentaBL();
                            // Overwrites completado, so a paid invoice still returns false when
                            // this local update fails.
                            completado = lVentaCtrl.insertarRedencionVentaLeal(pVenta.idVentaLocal, idEstacion, pVenta.pagosVenta, "LEALC", arrayPagosVenta[3]);

                            if (!completado) {
                                msgError = "Error actualizando pagos venta, se descontaron las leal coins pero no se actualizó la venta";
                            }
                            break;
                        case false: 
                            // Reading message from a dynamic result throws if the member is
                            // missing, hence the fallback text.
                            try
                            {
                                msgError = ((dynamic)lResult).message;
                            }
                            catch
                            {
                                msgError = "Error pagando con leal coins, no fueron descontadas del usuario, intente de nuevo";
                            }
                            break; 
                    }
                    break;
                case false: 
                    msgError = ((dynamic)lResult).message;
                    break;
            }
            return completado;
        }
    }
}
