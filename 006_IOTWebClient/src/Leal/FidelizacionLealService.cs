/*
 * Wraps two remote JSON HTTP APIs, a points API and a coins API, as blocking calls. Each call
 * builds a URL or a JSON body, sends it with HttpWebRequest, and decodes the reply with
 * Json.Decode into the dynamic out parameter. Each method returns true only when the decoded
 * reply's code equals 100. When an exception is thrown, obj becomes an anonymous object with code
 * 500 and the exception text in mensaje. The two login methods send no Authorization header, and
 * every other call sends the caller's bearer string; calls only read the endpoint strings built
 * when the instance is created.
 */
using System;
using System.Net;
using System.Xml.XPath;
using System.IO;

using System.Web.Helpers;
using Newtonsoft.Json;

using Entidades.Leal;
using Entidades;

namespace IOTWebClient.Leal
{
    /// <summary>
    /// On a false result, obj holds one of two things: the service's own decoded reply with its
    /// non-100 code, or the local code 500 object. A caller can tell a remote rejection from a
    /// local or transport failure by that code, unless the service itself answers with 500.
    /// </summary>
    public class FidelizacionLealService
    {
        String accessToken = null;
        DateTime accessTokenExpirationDate;

        /// <summary>
        /// If the appSettings key is missing, the built-in default base is used. The ?? operator
        /// replaces only null, so a key that is present but empty yields an empty base and relative
        /// endpoint strings.
        /// </summary>
        static readonly string urlLealPuntos = System.Configuration.ConfigurationManager.AppSettings["urlLealPuntos"] ?? "https://api.puntosleal.com";
        /// <summary>
        /// The two bases are separate settings, and each endpoint string below picks one of them,
        /// so the two APIs can point at different hosts independently.
        /// </summary>
        static readonly string urlLealCoins = System.Configuration.ConfigurationManager.AppSettings["urlLealCoins"] ?? "https://coins.leal.co";
        /// <summary>
        /// These instance fields are concatenated when the object is constructed. Static
        /// initializers have already run by then, so the bases are set. Strings containing {0} or
        /// {1} are templates that the methods fill with String.Format before creating the request.
        /// </summary>
        string login = urlLealPuntos + "/api/com_usuarios/login";
        string infoUsuarioMe = urlLealPuntos + "/api/com_usuarios/me";
        string infoSucursal = urlLealPuntos + "/api/com_sucursales/sucursales_comercio/{0}";
        /// <summary>
        /// The query string fixes soloCedula=s and codPais=CO. For example, formatting with 12 and
        /// "1020" gives a path ending buscar_usuario/12/1020?soloCedula=s&amp;codPais=CO.
        /// </summary>
        string infoCliente = urlLealPuntos + "/api/usu_usuarios/buscar_usuario/{0}/{1}?soloCedula=s&codPais=CO";
        string infoPremios = urlLealPuntos + "/api/com_premios/consultar_premios_comercio/{0}/{1}";
        string otpPoints = urlLealPuntos + "/api/usu_historial_puntos/generarOTPRedencion";
        string redimirPuntos = urlLealPuntos + "/api/usu_historial_puntos/redimir_puntos";
        /// <summary>
        /// Same search path as infoCliente, but without the soloCedula and codPais query
        /// parameters.
        /// </summary>
        string infoClienteSinPais = urlLealPuntos + "/api/usu_usuarios/buscar_usuario/{0}/{1}";
        string infoPremiosGeneral = urlLealPuntos + "/api/com_premios/listar_premios_comercios/{0}";
        string cargarPuntos = urlLealPuntos + "/api/usu_historial_puntos/cargar_puntos";
        string detalleFactura = urlLealPuntos + "/api/com_facturas/detalles_factura";
        /// <summary>
        /// Built on the coins base, unlike the points login above, so the two logins can reach
        /// different hosts.
        /// </summary>
        string loginLealCoins = urlLealCoins + "/apiweb/api/usuarios/login_cajero";
        /// <summary>
        /// Built on the points base, and its text is identical to infoCliente, so both produce the
        /// same URL for the same arguments.
        /// </summary>
        string buscarUsuarioLealCoins = urlLealPuntos + "/api/usu_usuarios/buscar_usuario/{0}/{1}?soloCedula=s&codPais=CO";
        string consultarUIDLealCoins = "";
        /// <summary>
        /// The coins balance, code and payment endpoints all take POST JSON bodies rather than URL
        /// templates.
        /// </summary>
        string validarSaldoLealCoins = urlLealCoins + "/apiweb/api/comercios/validar_saldo_leal_coins";
        string generarCodigoLealCoins = urlLealCoins + "/apiweb/api/comercios/generar_codigo_leal_coins";
        string pagarFacturaLealCoins = urlLealCoins + "/apiweb/api/comercios/pagar_factura_leal_coins";


        /// <summary>
        /// Posts email and password as JSON to the points login endpoint without an Authorization
        /// header. The result is true only for reply code 100, and obj keeps the decoded reply on a
        /// non-100 answer.
        /// </summary>
        public bool Login(string usuario, string contraseña, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                var _req = new
                {
                    email = usuario,
                    password = contraseña,
                };

                // Json.Encode uses the anonymous object's property names as JSON keys, giving
                // {"email":...,"password":...}, so renaming a property here changes the field name
                // sent to the service.
                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(login);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                // Closing the writer flushes the JSON, written as UTF-8, into the request stream
                // and closes it. This must happen before GetResponse so the whole body is sent
                // first.
                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                // GetResponse throws WebException on network failures and on non-success HTTP
                // statuses. Those cases reach the outer catch and report code 500 with the
                // exception message instead of any body the service sent.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                // The inner try covers only decoding and the code check. A body Json.Decode cannot
                // parse, or a failing dynamic access, becomes code 500 while execution still
                // reaches the Close calls below.
                try
                {
                    obj = Json.Decode(results);

                    // The dynamic comparison succeeds only for exactly 100. A reply with code 101
                    // or 200 returns false, and obj still holds that decoded reply for the caller
                    // to inspect.
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    // Overwrites whatever decoding produced with code 500 and the exception text
                    // in mensaje. obj is an out parameter, so every path must assign it before
                    // returning.
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                // The reader is closed before the response, releasing the connection. These lines
                // run only when GetResponse and ReadToEnd succeeded.
                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                // Catches failures while creating the request, writing the body, getting the
                // response or reading it, and reports them all as code 500.
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Sends a GET with only the bearer header to the current-user endpoint. There is no body
        /// to write, so the request goes straight to GetResponse.
        /// </summary>
        public bool InfoUsuarioMe(String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(infoUsuarioMe);
                httpWebRequest.Method = "GET";
                // The header value is "Bearer " followed by the token as given. A null bearer
                // concatenates to just "Bearer " with nothing after it.
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // ReadToEnd buffers the whole reply into memory before Json.Decode sees any of it.
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;

        }

        /// <summary>
        /// Fetches the branches of one merchant: idComercio fills {0}, so 45 gives a path ending
        /// sucursales_comercio/45.
        /// </summary>
        public bool InfoSucursal(int idComercio, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // int formatting uses the current culture, but plain integers carry no group
                // separators, so the path segment is just the digits.
                String _url = String.Format(infoSucursal, idComercio);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Searches a customer by document number within a merchant, using the infoCliente template
        /// with its fixed query options.
        /// </summary>
        public bool InfoUsuarioCliente(int idComercio, String cedula, String pais, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // idComercio fills {0} and cedula fills {1}. The cedula text is inserted as-is
                // without URL encoding, so characters such as / or ? in it would change the path
                // or query.
                String _url = String.Format(infoCliente, idComercio, cedula);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// The same search as InfoUsuarioCliente, but against the template without soloCedula and
        /// codPais, so the request carries no query string.
        /// </summary>
        public bool InfoUsuarioClienteSinPais(int idComercio, String cedula, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // For example, idComercio 12 and cedula "1020" give a path ending
                // buscar_usuario/12/1020.
                String _url = String.Format(infoClienteSinPais, idComercio, cedula);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Lists the rewards of a merchant for one user: idComercio fills {0} and idUsuario fills
        /// {1} of the infoPremios template.
        /// </summary>
        public bool ConsultaPremios(int idComercio, String idUsuario, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                String _url = String.Format(infoPremios, idComercio, idUsuario);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;

        }

        /// <summary>
        /// Lists a merchant's rewards without naming a user, so only {0} of its template is filled.
        /// </summary>
        public bool ConsultaPremiosGeneral(int idComercio, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                String _url = String.Format(infoPremiosGeneral, idComercio);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;

        }

        /// <summary>
        /// Posts a points load for one user at a merchant, branch and cashier. The amount is sent
        /// as a whole number.
        /// </summary>
        public bool CargarPuntos(int idComercio, int idSucursal, String idCajero, String idUsuario, decimal valor, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                var _req = new
                {
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    id_cajero = idCajero,
                    id_usuario = idUsuario,
                    valor = (Int32)valor,
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(cargarPuntos);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                // The Authorization header is added before GetRequestStream, because
                // HttpWebRequest refuses header changes once writing to the request stream has
                // started.
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    // This method tests == 100 rather than != 100, with the same outcome: true
                    // only for exactly 100.
                    if (obj.code == 100)
                        retorno = true;
                    else
                        retorno = false;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Asks the points API to generate a one-time code for redeeming a reward. The body carries
        /// the merchant, branch, reward, user and cashier identifiers.
        /// </summary>
        public bool GenerarOTPPoints(int idComercio, int idSucursal, String idCajero, String idUsuario, int idPremio, String bearer, out dynamic obj)
        {
            // retorno starts false and obj starts null, but every path below reassigns both, so
            // the caller never sees these initial values.
            bool retorno = false;
            obj = null;
            try
            {

                var _req = new
                {
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    id_premio = idPremio,
                    id_usuario = idUsuario,
                    id_cajero = idCajero,
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(otpPoints);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code == 100)
                        retorno = true;
                    else
                        retorno = false;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;

        }

        /// <summary>
        /// Redeems a reward. The body holds the same identifiers as GenerarOTPPoints plus the otp
        /// string passed in by the caller.
        /// </summary>
        public bool RedimirPuntos(int idComercio, int idSucursal, String idCajero, String idUsuario, int idPremio, String bearer, String otp, out dynamic obj)
        {
            bool retorno = false;
            try
            {
                var _req = new
                {
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    id_cajero = idCajero,
                    id_usuario = idUsuario,
                    id_premio = idPremio,
                    otp = otp,
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(redimirPuntos);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code == 100)
                        retorno = true;
                    else
                        retorno = false;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

                // Returns from inside the try once the reader and response are closed. The final
                // return runs only after the catch has handled an exception.
                return retorno;

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Posts invoice details as nested JSON: a comercio object with merchant, branch and
        /// cashier, the fixed tipo "saas", and a facturas array holding exactly one invoice.
        /// </summary>
        public bool DetalleFactura(int idcomercio, String idTransaccion, String idCajero, int idSucrusal, DetalleFacturaLealModel factura, String bearer, out dynamic obj)
        {
            bool retorno = false;
            try
            {
                // The anonymous objects nest in the same shape as the JSON. If factura is null,
                // reading its members throws NullReferenceException, which reaches the outer catch
                // and becomes code 500 before anything is sent.
                var _req = new
                {
                    comercio = new
                    {
                        id_comercio = idcomercio,
                        id_sucursal = idSucrusal,
                        id_cajero = idCajero,
                    },
                    tipo = "saas",
                    facturas = new[]{new{
                            // noFactura is sent twice, as nofactura and as referencia.
                            // puntosFidelizacion is always 0, and fechaCierre and subtotal pass
                            // through Json.Encode using whatever types the model declares.
                            nofactura = factura.noFactura,
                            fechaCierre = factura.fechaCierre,
                            puntosFidelizacion = 0,
                            subtotal = factura.subTotal,
                            referencia = factura.noFactura,
                            }}
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(detalleFactura);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code == 100)
                        retorno = true;
                    else
                        retorno = false;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

                // As in RedimirPuntos, the success path returns here, inside the try.
                return retorno;

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Logs a cashier into the coins API with email and password, without a bearer header,
        /// using the same code-100 rule as Login.
        /// </summary>
        public bool LoginLealCoins(String usuario, String contrasena, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                var _req = new
                {
                    email = usuario,
                    password = contrasena
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(loginLealCoins);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// The template receives idComercio as {0} and cedula as {1}, the reverse of the parameter
        /// order. Swapping the arguments at the call site would search for the wrong values. The
        /// URL is built on the points base.
        /// </summary>
        public bool BuscarUsuarioLealCoins(String cedula, String idComercio, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // For example, cedula "1020" and idComercio "12" give a path ending
                // buscar_usuario/12/1020?soloCedula=s&codPais=CO.
                String _url = String.Format(buscarUsuarioLealCoins, idComercio, cedula);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Looks up a coins user by uid. The uid is placed in {0} and idComercio in {1} of the
        /// consultarUIDLealCoins template, then sent as a GET with the bearer header.
        /// </summary>
        public bool ConsultarUIDLealCoins(String uid, String idComercio, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                String _url = String.Format(consultarUIDLealCoins, uid, idComercio);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(_url);
                httpWebRequest.Method = "GET";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream resputaStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(resputaStream);
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();
            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Asks the coins API whether the user identified by uid has enough balance for valor at
        /// the given merchant.
        /// </summary>
        public bool ValidarSaldoLealCoins(String uid, int idComercio, double valor, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // valor is a double and is serialized as a JSON number, so 25000.5 is sent as
                // 25000.5. id_comercio goes as a number because it is an int here.
                var _req = new
                {
                    uid = uid,
                    valor = valor,
                    id_comercio = idComercio
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(validarSaldoLealCoins);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Requests a payment code from the coins API for an amount, merchant and branch.
        /// </summary>
        public bool GenerarCodigoLealCoins(String uid, double valor, int idComercio, String idSucursal, string tipo, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // The body's tipo is the constant "factura". id_sucursal is serialized as a JSON
                // string and id_comercio as a JSON number, following the C# types.
                var _req = new
                {
                    uid = uid,
                    valor = valor,
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    tipo = "factura"
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(generarCodigoLealCoins);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Pays an invoice with coins, sending the uid, amount, merchant, branch and the token
        /// string supplied by the caller.
        /// </summary>
        public bool PagarFacturaLealCoins(String uid, double valor, String idComercio, String idSucursal, String token, Boolean necesitaOTP, String bearer, out dynamic obj)
        {
            bool retorno = true;
            try
            {
                // Here id_comercio is a string, so it serializes as a JSON string, unlike the int
                // used in ValidarSaldoLealCoins and GenerarCodigoLealCoins. necesitaOTP is always
                // sent as true.
                var _req = new
                {
                    uid = uid,
                    valor = valor,
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    token = token,
                    necesitaOTP = true
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(pagarFacturaLealCoins);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Builds a coins accumulation body carrying the invoice number and uid_cms. It then
        /// follows the same send, decode and code-100 result rule as the other POST methods.
        /// </summary>
        [Obsolete("Obtevik no es emisor de leal coins por lo que no deberia de poder acumular leal coins")]
        public bool AcumularLealCoins(String uid, double valor, int idComercio, String idSucursal, String uid_cms, String bearer, String numero_factura, out dynamic obj)
        {
            bool retorno = true;

            try
            {
                // Alongside uid, amount, merchant and branch, the body carries uid_cms,
                // numero_factura and a constant necesitaOTP of true.
                var _req = new
                {
                    uid = uid,
                    valor = valor,
                    id_comercio = idComercio,
                    id_sucursal = idSucursal,
                    uid_cms = uid_cms,
                    numero_factura = numero_factura,
                    necesitaOTP = true
                };

                var text = Json.Encode(_req);

                var httpWebRequest = (HttpWebRequest)WebRequest.Create("null");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer);

                var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                streamWriter.Write(text);
                streamWriter.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                string results = sr.ReadToEnd();

                try
                {
                    // The reply is handled like every other method: code 100 means true, and a
                    // decode failure becomes code 500.
                    obj = Json.Decode(results);
                    if (obj.code != 100)
                        retorno = false;
                    else
                        retorno = true;
                }
                catch (System.Exception ex)
                {
                    obj = new { code = 500, mensaje = ex.Message };
                    retorno = false;
                }

                sr.Close();
                httpResponse.Close();

            }
            catch (System.Exception ex)
            {
                // Any failure from request creation onward ends here as code 500 with the
                // exception message.
                obj = new { code = 500, mensaje = ex.Message };
                retorno = false;
            }

            return retorno;
        }
    }
}
