/*
 * Two calls to one loyalty REST endpoint, whose URL is read once when the object is built. Each
 * call fills a request model, serializes it to JSON, posts it as the body of a POST request, reads
 * the whole reply and deserializes it with JsonService. validarCliente looks up a card holder by
 * document and returns the parsed reply model. AcumularFidelizarVenta reports a fuel sale for
 * point accrual and returns the reply's success flag. Both catch any exception and turn it into a
 * failed result, so callers get a value instead of an exception.
 */
using Entidades;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace IOTWebClient.Campeon
{
    public class FidelidadService
    {
        #region Propiedades

        private string urlRest;
        private string clientId;
        private string clientSecret;
        #endregion

        public FidelidadService()
        {
            // The app setting is read only here, so changing it later takes effect only for
            // instances created afterwards; without the key the fixed URL is used.
            urlRest = System.Configuration.ConfigurationManager.AppSettings["urlCampeon"] ?? "https://loyalty.example/fide/ws/rest/api.php";

        }


        /// <summary>
        /// On any exception, including a non-success HTTP status or a deserialization error, this
        /// returns a built model: success false, message set to the exception text, numeric fields
        /// "0" and text fields empty. It also sets errorComunicacion to true and puts the exception
        /// text in pRespuestaJson.
        /// </summary>
        public ClienteCampeonResModel validarCliente(int CodigoEstacion, string pTipoDocumento, string pDocumento, string pClientId, string pClientSecret, out string pRespuestaJson, out bool errorComunicacion)
        {
            try
            {
                ClienteCampeonModel request = new ClienteCampeonModel();
                // The other call sends "Venta" in the same kind of field, so this value is what
                // tells the two requests apart in the JSON.
                request.controller = "ClientePuntajeTarjeta";
                request.clienteTarjeta = pDocumento;
                request.usuario = pClientId;
                request.contrasena = pClientSecret;
                string CamppeonJson = JsonConvert.SerializeObject(request);

                //es necesario IIs para que serialize post
                WebRequest wR = WebRequest.Create(urlRest);
                wR.Method = "POST";
                byte[] bA = Encoding.UTF8.GetBytes(CamppeonJson);
                // The body is JSON even though the declared type is form-urlencoded. ContentLength
                // counts UTF-8 bytes, not characters, so "ñ" adds 2.
                wR.ContentType = "application/x-www-form-urlencoded";
                wR.ContentLength = bA.Length;
                // The body has to be fully written and the stream closed before GetResponse.
                Stream sR = wR.GetRequestStream();
                sR.Write(bA, 0, bA.Length);
                sR.Close();

                // With WebRequest, error HTTP statuses throw WebException here, which sends
                // control to the catch.
                WebResponse wRps = wR.GetResponse();
                sR = wRps.GetResponseStream();
                StreamReader sRd = new StreamReader(sR);
                string rR = sRd.ReadToEnd();
                pRespuestaJson = rR;
                ClienteCampeonResModel respuesta = JsonService.DeserializeJSon<ClienteCampeonResModel>(rR);

                sRd.Close();
                sR.Close();
                wRps.Close();
                errorComunicacion = false;

                return respuesta;
            }
            catch (Exception e)
            {

                ClienteCampeonResModel respuesta = new ClienteCampeonResModel();
                respuesta.success = false;
                respuesta.message = e.Message;
                respuesta.msgnum = "0";
                respuesta.puntosdisponibles = "0";
                respuesta.codigobarras = "";
                respuesta.ClienteNombre = "";
                respuesta.ClienteApellido = "";
                errorComunicacion = true;
                pRespuestaJson = e.Message;
                return respuesta;

            }

        }


        /// <summary>
        /// Returns the reply's success flag. mensajeRespuesta carries the server message, or the
        /// exception text on failure.
        /// </summary>
        public bool AcumularFidelizarVenta(string pNumeroComercio, string codigoProducto, string pTipoDocumento, string pDocumento
            , string pClientId, string pClientSecret, Venta datosFidelizarVenta, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {

            // The catch assigns jsonRespuesta but not jsonEnvio. C# requires every out parameter
            // to be assigned before returning, so both are set up front.
            jsonEnvio = "";
            jsonRespuesta = "";
            try
            {
                AcumulaCampeonModel pAcumEstructura = new AcumulaCampeonModel();

                pAcumEstructura.Controller = "Venta";
                pAcumEstructura.VGNumeroTransaccion = datosFidelizarVenta.idVenta.ToString();
                // The custom pattern uses a 24-hour clock, so 2:05:09 PM becomes 14:05:09.
                pAcumEstructura.VGFechaHoraIniTanqueo = datosFidelizarVenta.fechaInicial.ToString("yyyy-MM-dd HH:mm:ss"); ;
                pAcumEstructura.VGFechahoraFinTanqueo = datosFidelizarVenta.fechaFinal.ToString("yyyy-MM-dd HH:mm:ss");
                // The turn is always sent as 0, and the card sequence, time, energy and points
                // fields are sent empty.
                pAcumEstructura.VGNumeroTurno = 0;
                pAcumEstructura.VGPosicion = datosFidelizarVenta.numeroPosicionLocal;
                pAcumEstructura.VGManguera = datosFidelizarVenta.numeroGradoLocal;
                pAcumEstructura.VGTipoCombustible = codigoProducto;
                pAcumEstructura.VGDineroTanqueado = Convert.ToDouble(datosFidelizarVenta.dinero);
                pAcumEstructura.VGMetrosCubicosTanqueados = Convert.ToDouble(datosFidelizarVenta.volumen);
                pAcumEstructura.VGPrecioMetroCubico = Convert.ToDouble(datosFidelizarVenta.precio);
                pAcumEstructura.VGNumeroTarjeta = pDocumento;
                pAcumEstructura.VGConsecutivoTarjeta = "";
                pAcumEstructura.VGTiempoTanqueo = "";
                pAcumEstructura.VGIdEnergia = "";
                pAcumEstructura.VGPuntosObtenidos = "";
                pAcumEstructura.VGEstacion = pNumeroComercio;
                pAcumEstructura.Usuario = pClientId;
                pAcumEstructura.Contrasena = pClientSecret;

                string CamppeonJson = JsonConvert.SerializeObject(pAcumEstructura);

                //es necesario IIs para que serialize post
                WebRequest wR = WebRequest.Create(urlRest);
                wR.Method = "POST";
                byte[] bA = Encoding.UTF8.GetBytes(CamppeonJson);
                wR.ContentType = "application/x-www-form-urlencoded";
                wR.ContentLength = bA.Length;
                Stream sR = wR.GetRequestStream();
                sR.Write(bA, 0, bA.Length);
                sR.Close();

                WebResponse wRps = wR.GetResponse();
                sR = wRps.GetResponseStream();
                StreamReader sRd = new StreamReader(sR);

                string rR = sRd.ReadToEnd();
                jsonRespuesta = rR;
                AcumulaCampeonResModel respuesta = JsonService.DeserializeJSon<AcumulaCampeonResModel>(rR);
                sRd.Close();
                sR.Close();
                wRps.Close();


                mensajeRespuesta = respuesta.message;
                // This is the local clock in the current culture's default format, not a time
                // taken from the reply.
                fechaRespuesta = DateTime.Now.ToString();

                return respuesta.success;
            }
            catch (Exception e)
            {
                // Unlike validarCliente, this call has no separate flag for communication errors.
                // A failed call and a rejected sale both return false and differ only in the
                // message.
                jsonRespuesta = e.Message;
                mensajeRespuesta = e.Message;
                fechaRespuesta = DateTime.Now.ToString();
                return false;

            }
        }


    }


}
