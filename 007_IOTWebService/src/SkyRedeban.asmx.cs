/*
 * Two SOAP web methods each create a fresh VentaBL, pass their string arguments to it and return
 * its string result directly, so no state is kept between calls.
 */
using IOTWebService.Json;
using System.Web;
using System.Web.Services;

namespace IOTWebService
{
    /// <summary>
    /// Descripción breve de SkyRedeban
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SkyRedeban : System.Web.Services.WebService
    {
        [WebMethod]
        public string SolicitaDatos(string operacion, string datosDispensador)
        {
            IOTControl.VentaBL ventaBL = new IOTControl.VentaBL();
            // int.Parse turns "12" into 12, while a non-numeric or out-of-range operacion throws
            // before VentaBL is queried.
            string ventaJson = ventaBL.traerVentaPendienteOperacionRedeban(int.Parse(operacion), datosDispensador);

            return ventaJson;

        }

        [WebMethod]
        public string EntregaRespuesta(string datosDispensador, string data)
        {
            IOTControl.VentaBL ventaBL = new IOTControl.VentaBL();
            // Both arguments are forwarded unparsed.
            string respuesta = ventaBL.insertarPagoRedeban(datosDispensador, data);

            return respuesta;
        }



    }
}
