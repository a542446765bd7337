using System;
using System.Configuration;
using Entidades;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace IOTWebClient.PuntosColombia
{
    /// <summary>
    /// Cliente REST (JSON) de Puntos Colombia en la dirección del setting urlPuntosColombia: socio por documento,
    /// envío de un PIN al socio y redención del valor de una venta con puntos.
    /// </summary>
    public class FidelidadService
    {
        private string urlRest;

        public FidelidadService()
        {
            urlRest = ConfigurationManager.AppSettings["urlPuntosColombia"];
        }

        private RespuestaPuntosColombiaModel enviar(string pRecurso, object pPeticion)
        {
            RestClient client = new RestClient(urlRest);
            RestRequest request = new RestRequest(pRecurso, Method.POST);
            request.AddParameter("application/json", JsonConvert.SerializeObject(pPeticion), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            RespuestaPuntosColombiaModel respuesta = response.ResponseStatus == ResponseStatus.Completed ? JsonConvert.DeserializeObject<RespuestaPuntosColombiaModel>(response.Content) : null;
            if (respuesta == null)
            {
                throw new Exception(response.ErrorMessage ?? response.StatusDescription);
            }
            return respuesta;
        }

        /// <summary>
        /// Socio: true y su nombre en mensaje; si no, el rechazo del servicio o el error de comunicación en mensaje.
        /// </summary>
        public bool validarCliente(string pTipoDocumento, string pDocumento, out string mensaje, out bool errorComunicacion)
        {
            try
            {
                RespuestaPuntosColombiaModel data = enviar("clientes", new { tipoDocumento = pTipoDocumento, numeroDocumento = pDocumento });
                mensaje = data.exitoso ? data.nombreCliente : data.mensaje;
                errorComunicacion = false;
                return data.exitoso;
            }
            catch (Exception ex)
            {
                mensaje = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                errorComunicacion = true;
                return false;
            }
        }

        public bool SolicitarPIN(string pTipoDocumento, string pDocumento, string pMetodo)
        {
            try
            {
                return enviar("pin", new { tipoDocumento = pTipoDocumento, numeroDocumento = pDocumento, metodo = pMetodo }).exitoso;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Paga el valor de la venta con puntos del socio (PIN enviado por SolicitarPIN): número de autorización y puntos redimidos.
        /// jsonEnvio: la petición sin el PIN.
        /// </summary>
        public bool RedimirVenta(string pTipoDocumento, string pDocumento, string pin, Venta datosVenta, out string mensaje, out string autorizacion, out int puntosRedimidos, out string jsonEnvio)
        {
            autorizacion = "";
            puntosRedimidos = 0;
            jsonEnvio = "";
            try
            {
                JObject peticion = JObject.FromObject(new
                {
                    tipoDocumento = pTipoDocumento, numeroDocumento = pDocumento,
                    idEstacion = datosVenta.idEstacion, idVenta = datosVenta.idVentaLocal, valor = datosVenta.dinero
                });
                jsonEnvio = peticion.ToString(Formatting.None);
                peticion["pin"] = pin;
                RespuestaPuntosColombiaModel data = enviar("redenciones", peticion);
                mensaje = data.mensaje;
                if (data.exitoso)
                {
                    autorizacion = data.autorizacion;
                    puntosRedimidos = data.puntosRedimidos;
                }
                return data.exitoso;
            }
            catch (Exception ex)
            {
                mensaje = "Error en la peticion web, no es posible conectarse con el servidor en el momento Error: " + ex.Message;
                return false;
            }
        }
    }

    public class RespuestaPuntosColombiaModel
    {
        public bool exitoso { get; set; }
        public string mensaje { get; set; }
        public string nombreCliente { get; set; }
        public string autorizacion { get; set; }
        public int puntosRedimidos { get; set; }
    }
}
