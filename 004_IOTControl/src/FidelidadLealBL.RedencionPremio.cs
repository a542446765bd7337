/*
 * Redeems a loyalty-points prize in two calls that share a semicolon-separated data string. The
 * first logs in for the station, requests a one-time code for the chosen prize and returns the
 * data with the prize id appended. The second needs that extended string: it logs in again,
 * redeems with the one-time code, records the redemption against the sale and logs the operation.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using TelleVo;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool continuarRedencionPremioSeleccionado(string idPremio, int idEstacion, string data, out string msgError, out string dataDespues)
        {
            try
            {
                msgError = "";
                bool res = false;
                dynamic msgResult = null;
                dataDespues = "";
                // Fields 0 and 1 must parse as integers; with fewer than four fields, indexing
                // throws and the catch returns false.
                string[] strData = data.Split(';');
                int codigoLogin;

                res = loginPuntosLeal(idEstacion ,out msgResult, out codigoLogin);
                if(!res )
                {
                    msgError = msgResult.message;
                    return res;
                }
                // A new token is fetched on every call and is passed only to the next service
                // call.
                string  token = msgResult.token;
                res = generarOTPPuntosLeal(int.Parse(strData[0]), int.Parse(strData[1]),strData[2],strData[3],int.Parse(idPremio),token, out msgResult);
                if (!res)
                {
                    msgError = msgResult.message;
                    return res;
                }
                // Appending the prize id makes it field 4 for terminarRedencionConOTP; for
                // example, "1;2;a;b" with prize "7" becomes "1;2;a;b;7".
                dataDespues = data + ";" + idPremio;

             
                return res;
            }
            catch (Exception ex)
            {
                msgError = ex.Message;
                dataDespues = "";
                return false;
            }
        }

        public bool terminarRedencionConOTP(string otp, int idEstacion, string data, Entidades.Venta pVenta ,out string msgError)
        {
            try
            {
                msgError = "";
                VentaBL obVentaBL = new VentaBL();
                bool res = false;
                dynamic msgResult = null;
                // This string must come from dataDespues of the first step; without the fifth
                // field, strData[4] throws.
                string[] strData = data.Split(';');
                int codigoLogin;

                res = loginPuntosLeal(idEstacion, out msgResult, out codigoLogin);
                if (!res)
                {
                    msgError = msgResult.message;
                    return res;
                }
                string token = msgResult.token;

                res = redimirPuntosPuntosLeal( 
                    int.Parse(strData[0]),
                    int.Parse(strData[1]), 
                    strData[2], 
                    strData[3],
                    int.Parse(strData[4]),
                    otp, token, 
                    out msgResult);
                if (!res)
                {
                    msgError = msgResult.message;
                    return res;
                }
                res = obVentaBL.insertarRedencionVentaLeal(pVenta.idVentaLocal, idEstacion, pVenta.pagosVenta, "LEALP",strData[3]);
                if (!res )
                {
                    msgError = msgResult.message;
                    return res;
                }
                LogOperacionBL logOperacionBL = new LogOperacionBL();
                // Local time is taken as UTC minus five hours, a fixed offset.
                DateTime fechaTrans = DateTime.UtcNow.AddHours(-5);
                // resLog is ignored, so the return value depends only on the redemption insert.
                bool resLog = logOperacionBL.insertarOperacionWeb(fechaTrans, fechaTrans, data, msgResult.data.message, "LEALP", "LEAL", idEstacion, pVenta.idVenta);

                return res;

                
            }
            catch (Exception ex)
            {
                msgError = ex.Message;
                return false;
            }
        }
    }
}
