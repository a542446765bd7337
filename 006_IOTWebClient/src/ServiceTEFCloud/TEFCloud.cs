/*
 * Synchronous SOAP client on SoapHttpClientProtocol for five document-style operations: Token,
 * DatosCompra, DatosAnulacion, Respuesta and BorrarTransaccion. Every method passes its arguments
 * in order to Invoke and casts the first returned value to string. The endpoint is read from the
 * urlTEFCloud appSetting when an instance is built. The empty EventArgs classes at the end carry
 * no data.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

// Proxy SOAP de TEF Cloud (Credibanco) que el primer commit no trae: solo los metodos que llama CredibancoService.
// Su direccion es el appSetting urlTEFCloud.
namespace IOTWebClient.ServiceTEFCloud
{
    [WebServiceBinding(Name = "TEFCloudSoap", Namespace = "http://tempuri.org/")]
    public class TEFCloud : SoapHttpClientProtocol
    {
        public TEFCloud()
        {
            // Read once per instance, so a changed setting takes effect only in new instances.
            this.Url = System.Configuration.ConfigurationManager.AppSettings["urlTEFCloud"];
        }

        /// <summary>
        /// SoapDocumentMethod fixes the SOAPAction header. The name passed to Invoke must be this
        /// method's name, because Invoke looks up the method's SOAP metadata by that name.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Token")]
        public string Token(string codigoUnico, string usuario, string pass)
        {
            // Invoke returns the results as an object array, and index 0 is the operation's return
            // value.
            return (string)this.Invoke("Token", new object[] { codigoUnico, usuario, pass })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DatosCompra")]
        public string DatosCompra(string codigoUnico, string idTransaccion, string data, string token, string sobreescribir)
        {
            // The array must follow the method's parameter order. Every argument, sobreescribir
            // included, travels as a string.
            return (string)this.Invoke("DatosCompra", new object[] { codigoUnico, idTransaccion, data, token, sobreescribir })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DatosAnulacion")]
        public string DatosAnulacion(string codigoUnico, string idTransaccion, string data, string token, string numFactura)
        {
            // numFactura takes the place of sobreescribir from DatosCompra, and the other
            // arguments keep the same order.
            return (string)this.Invoke("DatosAnulacion", new object[] { codigoUnico, idTransaccion, data, token, numFactura })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Respuesta")]
        public string Respuesta(string codigoUnico, string idTransaccion, string token)
        {
            return (string)this.Invoke("Respuesta", new object[] { codigoUnico, idTransaccion, token })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/BorrarTransaccion")]
        public string BorrarTransaccion(string codigoUnico, string idTransaccion, string token)
        {
            return (string)this.Invoke("BorrarTransaccion", new object[] { codigoUnico, idTransaccion, token })[0];
        }
    }

    // Tipos de los delegados generados (TEFCloudService.cs); no se usan las llamadas asincronas.
    public class BorrarTransaccionCompletedEventArgs { }
    public class DatosAnulacionCompletedEventArgs { }
    public class DatosCompraCompletedEventArgs { }
    public class RespuestaCompletedEventArgs { }
    public class TokenCompletedEventArgs { }
    public class VersionCompletedEventArgs { }
}
