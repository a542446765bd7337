// Agregar esto
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ServiceModel;
using Newtonsoft.Json;
using IOTWebClient.ServiceTEFCloud;

namespace IOTWebClient.Credibanco
{
    /// <summary>
    /// Pass-through to the TEFCloud proxy. Each method creates a new proxy, forwards its arguments
    /// in the same order and returns the proxy's string unchanged. No method catches exceptions, so
    /// service or network faults reach the caller. No state is kept between calls, so the caller
    /// must hold any token or transaction id between requests.
    /// </summary>
    public class CredibancoService
    {

        public string solicitarToken(string codigoUnico, string usuario, string pass)
        {
            string output = "";
            TEFCloud proxy = new TEFCloud();
            output = proxy.Token(codigoUnico, usuario, pass);
            return output;
        }

        /// <summary>
        /// sobreescribir is passed on as text without any check here.
        /// </summary>
        public string datosCompra(string codigoUnico, string idTransaccion, string data, string token, string sobreescribir)
        {
            string output = "";
            TEFCloud proxy = new TEFCloud();
            output = proxy.DatosCompra(codigoUnico, idTransaccion, data, token, sobreescribir);
            return output;
        }

        /// <summary>
        /// pNumFactura goes in the fifth position, where datosCompra passes sobreescribir.
        /// </summary>
        public string datosAnulacion(string codigoUnico, string idTransaccion, string data, string token, string pNumFactura)
        {
            string output = "";
            TEFCloud proxy = new TEFCloud();
            output = proxy.DatosAnulacion(codigoUnico, idTransaccion, data, token, pNumFactura);
            return output;
        }

        public string respuesta(string codigoUnico, string idTransaccion, string token)
        {
            string output = "";
            TEFCloud proxy = new TEFCloud();
            output = proxy.Respuesta(codigoUnico, idTransaccion, token);
            return output;
        }

        public string borrarTransaccion(string codigoUnico, string idTransaccion, string token)
        {
            string output = "";
            TEFCloud proxy = new TEFCloud();
            output = proxy.BorrarTransaccion(codigoUnico, idTransaccion, token);
            return output;
        }

    }
}
