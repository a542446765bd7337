/*
 * Sends loyalty requests for a station sale to a remote REST endpoint and turns each reply into a
 * boolean plus message outputs. Every public method follows the same path: it builds a Basic-auth
 * header through Base64Encode, forces TLS 1.2, builds a JSON body by string concatenation,
 * executes it synchronously with RestSharp and maps the reply through Helpers.JsonService into a
 * response model. Customer and voucher checks use small single-object bodies, while accrual,
 * redemption and voucher claims share one acumulaRedimeCliente body that differs in
 * tipoTransaccion and mediosPago. No state is kept between calls, so the methods can be called in
 * any order, and failures come back as false with a Spanish message rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using Entidades;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace IOTWebClient.Satelite
{
    /// <summary>
    /// Has no fields; each call receives the endpoint URL and sale data as arguments and builds its
    /// own client, request and credentials.
    /// </summary>
    public class FidelidadService
    {
        /// <summary>
        /// Returns true when the endpoint confirms the customer. The out value error carries the
        /// customer name on success and the server's message on rejection. errorComunicacion is
        /// false only when a reply was read and mapped, and true whenever any exception was caught.
        /// </summary>
        public bool validarCliente(int CodigoEstacionQuadator, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, out string error, out bool errorComunicacion)
        {
            try
            {
                // 24-hour pattern reused for both fechaTransaccion and fecEvento, each taken from
                // DateTime.Now when the body is built.
                string fecha = "yyyy-MM-dd HH:mm:ss";

                Rijndael rijndael = new Rijndael();
                // Only the value returned by EncriptarIdCliente goes into valNumeroIdentificacion;
                // the raw pDocumento is not placed in the body.
                string documento = rijndael.EncriptarIdCliente(pDocumento);

                string cuentaApis = "API_USER";
                string passApis = "API_PASSWORD";
                string UrlReverse = pUrlSateliteMiles;
                // Basic credentials are the fixed account and password joined by a colon, then
                // Base64-encoded.
                string authorizationApis = Base64Encode(cuentaApis + ":" + passApis);


                // ServicePointManager is process-wide, so this also affects other HTTP connections
                // made later in the same process; it is set before the client is created so the
                // connection negotiates TLS 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                RestClient client = new RestClient(UrlReverse);
                // With -1 the underlying request has no timeout, so an endpoint that never answers
                // blocks the calling thread.
                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.PUT);
                request.AddHeader("Authorization", "Basic " + authorizationApis);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "COOKIE_NAME=COOKIE_VALUE");
                // Values are inserted verbatim between quotes, so they must not contain characters
                // that need JSON escaping or the body stops being valid JSON.
                string body = "{  \n" +
                   "   \"validaCliente\":{  \n" +
                    "      \"origenVenta\":\"EDS\",\n" +
                    "      \"idPuntoVenta\":\"" + CodigoEstacionQuadator.ToString() + "\",\n" +
                    "      \"fechaTransaccion\":\"" + DateTime.Now.ToString(fecha) + "\",\n" +
                    "      \"tipoDocumento\":{  \n" +
                    "         \"codTipoidentificacion\":\"" + pTipoDocumento + "\",\n" +
                    "         \"valNumeroIdentificacion\":\"" + documento + "\"\n" +
                    "      }\n" +
                    "   },\n" +
                    "   \"contextoTransaccionalTipo\":{  \n" +
                    "      \"codTipoEvento\":\"001\",\n" +
                    "      \"fecEvento\":\"" + DateTime.Now.ToString(fecha) + "\",\n" +
                    "      \"valUsuario\":\"" + cuentaApis + "\"\n" +
                    "   }\n" +
                    "}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // If the content cannot be mapped, or result or validaClienteRes comes back null,
                // the member access below throws and ends in the general catch, which reports it
                // as a communication error.
                RespuestaValidarClienteModel data = Helpers.JsonService.DeserializeJSon<RespuestaValidarClienteModel>(response.Content);
                if (data.result.validaClienteRes.confirm==true)
                {
                    error = data.result.validaClienteRes.nombreCliente;
                    errorComunicacion = false;
                    return true;
                }
                else
                {
                    error = data.result.validaClienteRes.mensajePer;
                    errorComunicacion = false;
                    return false;
                }
            }
            catch (WebException webEx)
            {
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + webEx.Message;
                errorComunicacion = true;
                return false;
            }
            catch (HttpListenerException listenerEx)
            {
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + listenerEx.Message;
                errorComunicacion = true;
                return false;
            }
            catch (Exception ex)
            {
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                errorComunicacion = true;
                return false;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and then as Base64, for example "ab:cd" becomes "YWI6Y2Q=".
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }


        /// <summary>
        /// Posts a sale as an accrual and returns true as soon as the reply can be read down to
        /// nombreCliente and fechaTx; unlike the other methods it compares no response text. On
        /// failure it returns false with a message and the current local time as fechaRespuesta.
        /// </summary>
        public bool AcumularFidelizarVenta(int CodigoEstacionQuadator, string codigoProducto, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, Venta datosFidelizarVenta, string pIdFormaPagoAutoriza, string pIdTipoSistemaAutoriza, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            DateTime fechaTx;
            string vendedor;

            int codigoEds = CodigoEstacionQuadator;
            Rijndael rijndael = new Rijndael();
            // Runs outside the try, so an exception from Rijndael or EncriptarIdCliente reaches
            // the caller instead of being turned into a false result.
            string documento = rijndael.EncriptarIdCliente(pDocumento);
            string tipoDocumento= pTipoDocumento;

        
            // Assigned before the try so the catch blocks can read jsonRespuesta even when the
            // failure happens before any reply arrives.
            jsonEnvio = "";
            jsonRespuesta = "";

            try
            {
                fechaTx = datosFidelizarVenta.fechaFinal;
                vendedor = "0";
                // The payment code stays 4 unless the authorising system is exactly "SATE"
                // (case-sensitive). In that case a non-numeric pIdFormaPagoAutoriza makes
                // int.Parse throw, which ends in the general catch while jsonRespuesta is still
                // empty.
                int codigoMedioPago = 4;
                if (pIdTipoSistemaAutoriza == "SATE")
                {
                    codigoMedioPago = int.Parse(pIdFormaPagoAutoriza);
                }
                string volumen = datosFidelizarVenta.volumen.ToString();
                // Under a culture with a comma decimal separator, a volume of 12.5 prints as
                // "12,5" and is turned back into "12.5" so it stays a JSON number.
                volumen = volumen.Replace(",", ".");



                string fecha = "yyyy-MM-dd HH:mm:ss";
                string cuentaApis = "API_USER";
                string passApis = "API_PASSWORD";
                string UrlReverse = pUrlSateliteMiles;
                string authorizationApis = Base64Encode(cuentaApis + ":" + passApis);


                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                RestClient client = new RestClient(UrlReverse);
                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Basic " + authorizationApis);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "COOKIE_NAME=COOKIE_VALUE");
                // dinero fills montoTotal, valorPagar and the single mediosPago monto, so all
                // three are always equal. The pin is empty, and both dates come from the sale's
                // fechaFinal rather than from the current time.
                string body = "{\n"
                    + "    \"acumulaRedimeCliente\": {\n"
               + "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal.ToString() + "\",\n"
               + "        \"fechaTransaccion\": \"" + fechaTx.ToString(fecha) + "\",\n"
               + "        \"tipoTransaccion\": \"Acumulacion\",\n"
               + "        \"montoTotal\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"descuento\": 0,\n"
               + "        \"valorPagar\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"impuesto\": 0,\n"
               + "        \"idPromotor\": \"" + vendedor + "\",\n"
               + "        \"idPuntoVenta\": \"" + codigoEds.ToString() + "\",\n"
               + "        \"origenVenta\": \"EDS\",\n"
               + "        \"tipoDocumento\": {\n"
               + "            \"codTipoidentificacion\": \"" + tipoDocumento + "\",\n"
               + "            \"valNumeroIdentificacion\": \"" + documento + "\",\n"
               + "            \"pin\": \"\"\n"
               + "        },\n"
               + "        \"tipoVenta\": \"L\",\n"
               + "        \"productos\": [{\n"
               + "            \"idProducto\": \"" + codigoProducto + "\",\n"
               + "            \"cantidad\": " + volumen + ",\n"
               + "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n"
               + "            \"marca\": \"Quadator\",\n"
               + "            \"categoria\": \"categoria\",\n"
               + "            \"subcategoria\": \"subcategoria\",\n"
               + "            \"codigoVoucher\": \"0\"\n"
               + "        }],\n"
               + "        \"mediosPago\": [\n"
               + "            {\n"
               + "                \"codigoMedioPago\": " + codigoMedioPago.ToString() + ",\n"
               + "                \"monto\": " + datosFidelizarVenta.dinero.ToString() + "\n"
               + "            }\n"
               + "        ]\n"
               + "    },\n"
               + "    \"contextoTransaccionalTipo\": {\n"
               + "        \"codTipoEvento\": \"002\",\n"
               + "        \"fecEvento\": \"" + fechaTx.ToString(fecha) + "\",\n"
               + "        \"valUsuario\": \"" + cuentaApis + "\"\n"
               + "    }\n"
               + "}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // The raw content is kept before mapping so that the general catch can pull a
                // message out of it if mapping or member access fails.
                jsonRespuesta = response.Content;
                RespuestaAcumularModel data = Helpers.JsonService.DeserializeJSon<RespuestaAcumularModel>(response.Content);

                
                mensajeRespuesta = data.result.acumulaRedimeClienteRes.nombreCliente;
                fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;

                return true;
            }
            catch (WebException webEx)
            {
                // For a WebException, jsonRespuesta is overwritten with the exception message, so
                // the caller gets that text in place of a reply body.
                jsonRespuesta = webEx.Message;
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + webEx.Message;
                fechaRespuesta = DateTime.Now.ToString();

                return false;
            }
            catch (Exception ex)
            {
                //manera de sacar el valDecError sin costo computacional.

                try
                {
                    string jsonString = jsonRespuesta;


                    // Splitting on double quotes places every quoted token at an odd index. For
                    // {"a":"b","c":"d"} the pieces are {, a, :, b, ",", c, :, d, }, so xx[7] is d,
                    // the fourth quoted token. The result therefore depends on the field order of
                    // the reply. With fewer than eight pieces, as with an empty jsonRespuesta,
                    // indexing throws and the inner catch supplies the message.
                    string[] xx = jsonString.Split('"');
                    mensajeRespuesta = xx[7];
                    if (mensajeRespuesta == null) {  

                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion Error: " + ex.Message;
                    }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch
                {
                    // Reached when the reply text cannot be indexed; the message carries the
                    // original exception's text, not the indexing error.
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                    fechaRespuesta = DateTime.Now.ToString();

                    return false;
                }



            }
        }
        
        /// <summary>
        /// Posts a sale as a redemption paid with miles and returns true only when the reply's
        /// descResponse is exactly "Transacción Exitosa". Any other description is returned as
        /// mensajeRespuesta together with the server's fechaTx.
        /// </summary>
        public bool RedimirVenta(int CodigoEstacionQuadator, string codigoProducto, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, Venta datosFidelizarVenta,string pin, decimal pEquivalenciaMillaEnDienero, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = "";
            jsonRespuesta = "";

            DateTime fechaTx;
            string vendedor;
         

            int codigoEds = CodigoEstacionQuadator;
            Rijndael rijndael = new Rijndael();
            string documento = rijndael.EncriptarIdCliente(pDocumento);
            // The pin goes through the same EncriptarIdCliente transformation as the document,
            // outside the try, so failures here reach the caller.
            pin = rijndael.EncriptarIdCliente(pin);

            
            try
            {
                fechaTx = datosFidelizarVenta.fechaFinal;
                vendedor = "0";
                // Miles are rounded up, for example dinero 10000 with an equivalence of 30 gives
                // 333.33… and is sent as 334. An equivalence of zero throws DivideByZeroException;
                // jsonRespuesta is still empty then, so the scan below finds nothing and the
                // generic message is used.
                string montoTotal = ((int)Math.Ceiling((decimal)(datosFidelizarVenta.dinero / pEquivalenciaMillaEnDienero))).ToString();
    
                string tipoDocumento = pTipoDocumento;
                string pinFinal = pin;
                string volumen = datosFidelizarVenta.volumen.ToString();
                volumen = volumen.Replace(",", ".");

                string fecha = "yyyy-MM-dd HH:mm:ss";
                string cuentaApis = "API_USER";
                string passApis = "API_PASSWORD";
                string UrlReverse = pUrlSateliteMiles;
                string authorizationApis = Base64Encode(cuentaApis + ":" + passApis);


                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                RestClient client = new RestClient(UrlReverse);
                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Basic " + authorizationApis);
                request.AddHeader("Content-Type", "application/json");
                // Differs from the accrual body in tipoTransaccion, a filled pin, a fixed payment
                // code 31 carrying millasRedimidas, and a fecEvento taken from the current time.
                // This request also sends no Cookie header.
                string body = "{\n"
                    + "    \"acumulaRedimeCliente\": {\n"
               + "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal.ToString() + "\",\n"
               + "        \"fechaTransaccion\": \"" + fechaTx.ToString(fecha) + "\",\n"
               + "        \"tipoTransaccion\": \"Redencion\",\n"
               + "        \"montoTotal\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"descuento\": 0,\n"
               + "        \"valorPagar\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"impuesto\": 0,\n"
               + "        \"idPromotor\": \"" + vendedor + "\",\n"
               + "        \"idPuntoVenta\": \"" + codigoEds.ToString() + "\",\n"
               + "        \"origenVenta\": \"EDS\",\n"
               + "        \"tipoDocumento\": {\n"
               + "            \"codTipoidentificacion\": \"" + tipoDocumento + "\",\n"
               + "            \"valNumeroIdentificacion\": \"" + documento + "\",\n"
               + "            \"pin\": \"" + pinFinal + "\"\n"
               + "        },\n"
               + "        \"tipoVenta\": \"L\",\n"
               + "        \"productos\": [{\n"
               + "            \"idProducto\": \"" + codigoProducto + "\",\n"
               + "            \"cantidad\": " + volumen + ",\n"
               + "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n"
               + "            \"marca\": \"Quadator\",\n"
               + "            \"categoria\": \"categoria\",\n"
               + "            \"subcategoria\": \"subcategoria\",\n"
               + "            \"codigoVoucher\": \"0\"\n"
               + "        }],\n"
               + "        \"mediosPago\": [\n"
               + "            {\n"
               + "                \"codigoMedioPago\": 31,\n"
               + "                \"monto\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "                \"millasRedimidas\": " + montoTotal + ",\n"
               + "                \"codigoVoucher\": \"0\"\n"
               + "            }\n"
               + "        ]\n"
               + "    },\n"
               + "    \"contextoTransaccionalTipo\": {\n"
               + "        \"codTipoEvento\": \"002\",\n"
               + "        \"fecEvento\": \"" + DateTime.Now.ToString(fecha) + "\",\n"
               + "        \"valUsuario\": \"" + cuentaApis + "\"\n"
               + "    }\n"
               + "}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                jsonRespuesta = response.Content;
                RespuestaRedencionLifeMilesModel data = Helpers.JsonService.DeserializeJSon<RespuestaRedencionLifeMilesModel>(response.Content);
                // The match is exact and includes the accented letter, so a reply whose wording or
                // encoding differs counts as a rejection.
                if (data.result.acumulaRedimeClienteRes.descResponse== "Transacción Exitosa") {
                    mensajeRespuesta = data.result.acumulaRedimeClienteRes.nombreCliente;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;

                    return true;
                }
                else
                {
                    mensajeRespuesta = data.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }
            }
            catch (WebException webEx)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + webEx.Message;
                fechaRespuesta = DateTime.Now.ToString();
              
                return false;
            }
            catch (Exception ex)
            {
                

                try {  

                string jsonString = jsonRespuesta;

                // Finds the token valDescError and takes the piece two places after it, skipping
                // the colon piece between key and value. For ..."valDescError":"Saldo
                // insuficiente"... the pieces are valDescError, :, Saldo insuficiente, and the
                // third is returned.
                string[] xx = jsonString.Split('"');
                mensajeRespuesta = "";
                for (int i = 0; i < xx.Length - 1; i++)
                {
                    if (xx[i] == "valDescError")
                    {
                        mensajeRespuesta = xx[i+2];
                        break;
                    }
                }
                // If no valDescError key was found, mensajeRespuesta is still empty and the
                // generic message with the exception text is used.
                if(mensajeRespuesta=="") {  

                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion Error: " + ex.Message;
                }
                fechaRespuesta = DateTime.Now.ToString();
                return false;
                }
                catch
                {
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                    fechaRespuesta = DateTime.Now.ToString();
                   
                    return false;
                }
            }
        }
        

        /// <summary>
        /// Checks a voucher code for an amount and returns true only when mensajePer is exactly
        /// "Voucher Valido.", including the final period. Otherwise the server's text is returned
        /// as the message.
        /// </summary>
        public bool ValidarVoucher(int CodigoEstacionQuadator, string pDocumento, decimal pValor, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            // UTC shifted back five hours, so fecEvento does not depend on the machine's local
            // time zone, unlike the DateTime.Now values used in the other methods.
            DateTime fechaTx = DateTime.UtcNow.AddHours(-5);
            string idPuntoVenta = CodigoEstacionQuadator.ToString();
          
            jsonEnvio = "";
            jsonRespuesta = "";

            try
            {
                string fecha = "yyyy-MM-dd HH:mm:ss";
                string cuentaApis = "API_USER";
                string passApis = "API_PASSWORD";
                string UrlValidacionVoucher = pUrlSateliteMiles;
                string authorizationApis = Base64Encode(cuentaApis + ":" + passApis);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                RestClient client = new RestClient(UrlValidacionVoucher);
                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Basic " + authorizationApis);
                request.AddHeader("Cookie", "COOKIE_NAME=COOKIE_VALUE");

                // pDocumento is sent unchanged as codVoucher, and monto goes out as a quoted
                // string formatted with the current culture.
                string body = "{\n"
                    + "  \"origenVenta\":\"EDS\",\n"
                    + "  \"idPuntoVenta\": \"" + idPuntoVenta + "\",\n"
                    + "  \"codVoucher\": \"" + pDocumento + "\",\n"
                    + "  \"monto\": \"" + pValor.ToString() + "\",\n"
                    + "  \"contextoTransaccionalTipo\": {\n"
                    + "    \"codTipoEvento\":\"001\",\n"
                    + "    \"fecEvento\":\"" + fechaTx.ToString(fecha) + "\",\n"
                    + "    \"valUsuario\":\"" + cuentaApis + "\"\n"
                    + "  }\n"
                    + "}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);


                RespuestaValidacionVoucher data = Helpers.JsonService.DeserializeJSon<RespuestaValidacionVoucher>(response.Content);
                if (data.result.mensajePer == "Voucher Valido.")
                {

                    mensajeRespuesta = data.result.mensajePer;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;
                    return true;

                }
                else {
                    mensajeRespuesta = data.result.mensajePer;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }


                
            }
            catch (WebException webEx)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + webEx.Message;
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {
                try
                {
                    
                    // Maps jsonRespuesta to the error shape. If that mapping or the path to
                    // valDescError fails, the inner catch gives the connection message; if the
                    // path resolves but the value is null, the generic message is used.
                    RespuestaValidacionVoucherError error = Helpers.JsonService.DeserializeJSon<RespuestaValidacionVoucherError>(jsonRespuesta);
                    mensajeRespuesta = error.result.falloTipo.errores.valDescError;
                    if (mensajeRespuesta == null) { mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion Error: " + ex.Message; }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch
                {
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }
            

        /// <summary>
        /// Posts a sale paid with vouchers, optionally topped up with code 4 for the remainder. It
        /// returns true when descResponse is "Reclamar Valido." or "Transacción Exitosa", and false
        /// with that description otherwise.
        /// </summary>
        public bool ReclamarVoucher(Venta datosFidelizarVenta,  int CodigoEstacionQuadator, string pCodigoProducto, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {


            int codigoEds = CodigoEstacionQuadator;
            Rijndael rijndael = new Rijndael();
            jsonEnvio = "";
            jsonRespuesta = "";


            string mediosPagovoucher = "";
            DateTime fechaTx = DateTime.UtcNow.AddHours(-5);
            try
            {

                string tipoDocumento = pTipoDocumento;
                string documento = rijndael.EncriptarIdCliente(pDocumento);

                // Running total of the voucher payments found, used to decide whether a remainder
                // entry is needed.
                decimal kubConVoucherYaRecasciados =0;
                foreach (var oPago in datosFidelizarVenta.pagosVenta)
                {
                    // Only payments whose idFormaPago is exactly "VOULM" become voucher entries;
                    // all other payments are ignored.
                    if (oPago.idFormaPago == "VOULM")
                    {
                        // Each voucher is sent as code 32 with its referenciaPago as
                        // codigoVoucher, followed by a comma that a later entry or the Remove
                        // below must resolve.
                        mediosPagovoucher += "{\"codigoMedioPago\":32,\"monto\":" + oPago.valor.ToString() + ",\"codigoVoucher\":\"" + oPago.referenciaPago + "\"},";
                        kubConVoucherYaRecasciados += oPago.valor;
                    }
                }

                    // With vouchers of 20000 and 10000 on a sale of 50000, the two voucher entries
                    // get a code-4 entry of 20000 appended, so no trailing comma is left. With
                    // vouchers of 50000 or more, the else branch runs instead.
                    if(kubConVoucherYaRecasciados< datosFidelizarVenta.dinero)
                    {

                        mediosPagovoucher += "{\"codigoMedioPago\":4,\"monto\":" + (datosFidelizarVenta.dinero - kubConVoucherYaRecasciados).ToString() + "}";



                    }else
                     {
                        // Drops the trailing comma of the last voucher entry; this assumes at
                        // least one entry was appended.
                        mediosPagovoucher = mediosPagovoucher.Remove(mediosPagovoucher.Length - 1);
                    }

                







                string fecha = "yyyy-MM-dd HH:mm:ss"; 
                string cuentaApis = "API_USER";
                string passApis = "API_PASSWORD";
                string UrlReverse = pUrlSateliteMiles;
                string authorizationApis = Base64Encode(cuentaApis + ":" + passApis);


                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                RestClient client = new RestClient(UrlReverse);
                client.Timeout = -1;
                RestRequest request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Basic " + authorizationApis);
                request.AddHeader("Content-Type", "application/json");
             
                // Same shape as the accrual body, with tipoTransaccion Reclamacion, an empty pin
                // and a mediosPago array taken from the list built above. fechaTransaccion comes
                // from the sale and fecEvento from the current time.
                string body = "{\n"
                    + "    \"acumulaRedimeCliente\": {\n"
               + "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal.ToString() + "\",\n"
               + "        \"fechaTransaccion\": \"" + datosFidelizarVenta.fechaFinal.ToString(fecha) + "\",\n"
               + "        \"tipoTransaccion\": \"Reclamacion\",\n"
               + "        \"montoTotal\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"descuento\": 0,\n"
               + "        \"valorPagar\": " + datosFidelizarVenta.dinero.ToString() + ",\n"
               + "        \"impuesto\": 0,\n"
               + "        \"idPromotor\": \"" + 0.ToString() + "\",\n"
               + "        \"idPuntoVenta\": \"" + codigoEds.ToString() + "\",\n"
               + "        \"origenVenta\": \"EDS\",\n"
               + "        \"tipoDocumento\": {\n"
               + "            \"codTipoidentificacion\": \"" + tipoDocumento + "\",\n"
               + "            \"valNumeroIdentificacion\": \"" + documento + "\",\n"
               + "            \"pin\": \"\"\n"
               + "        },\n"
               + "        \"tipoVenta\": \"L\",\n"
               + "        \"productos\": [{\n"
               + "            \"idProducto\": \"" + pCodigoProducto + "\",\n"
               + "            \"cantidad\": " + datosFidelizarVenta.volumen.ToString().Replace(",", ".") + ",\n"
               + "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n"
               + "            \"marca\": \"Quadator\",\n"
               + "            \"categoria\": \"categoria\",\n"
               + "            \"subcategoria\": \"subcategoria\",\n"
               + "            \"codigoVoucher\": \"0\"\n"
               + "        }],\n"
               + "        \"mediosPago\": [\n"
               + mediosPagovoucher +"\n"
               + "        ]\n"
               + "    },\n"
               + "    \"contextoTransaccionalTipo\": {\n"
               + "        \"codTipoEvento\": \"002\",\n"
               + "        \"fecEvento\": \"" + DateTime.Now.ToString(fecha) + "\",\n"
               + "        \"valUsuario\": \"" + cuentaApis + "\"\n"
               + "    }\n"
               + "}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                RespuestaReclamarVoucher data = Helpers.JsonService.DeserializeJSon<RespuestaReclamarVoucher>(response.Content);

                if (data.result.acumulaRedimeClienteRes.descResponse== "Reclamar Valido." || data.result.acumulaRedimeClienteRes.descResponse == "Transacción Exitosa")
                {
                    mensajeRespuesta = data.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;

                    return true;
                }
                else
                {
                    mensajeRespuesta = data.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = data.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }
                
            }
            catch (WebException webEx)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + webEx.Message;
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {
                try
                {
                    // Same error-body handling as in voucher validation, except that when parsing
                    // fails the inner catch gives the generic processing message instead of the
                    // connection message.
                    RespuestaValidacionVoucherError error = Helpers.JsonService.DeserializeJSon<RespuestaValidacionVoucherError>(jsonRespuesta);
                    mensajeRespuesta = error.result.falloTipo.errores.valDescError;
                    if (mensajeRespuesta == null) { mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion Error: " + ex.Message; }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch (Exception)
                {
                    mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion Error: " + ex.Message;
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }
        

    }
}
