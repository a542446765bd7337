/*
 * Handles Puntos Colombia loyalty for a station. Validation and redemption first check that the
 * station is in the PNCOL-enabled list and only then call the web client. A successful redemption
 * is stored against the sale through VentaBL, and every redemption attempt is logged through
 * LogOperacionBL. The PIN request goes straight to the web client.
 */
using System;
using System.Data;
using Entidades;
using TelleVo;
using IOTWebClient.PuntosColombia;

namespace IOTControl
{
    /// <summary>
    /// Puntos Colombia (modulo PNCOL de la estación): validación del socio, PIN y redención de una venta con puntos por
    /// IOTWebClient.PuntosColombia.FidelidadService.
    /// </summary>
    public class FidelidadPuntosColombiaBL
    {
        /// <summary>
        /// This refusal text is shared by both checked methods when the station isn't enabled.
        /// </summary>
        private const string sinFidelizacion = "La estación no tiene fidelización Puntos Colombia";

        private bool estacionHabilitada(int pIdEstacion)
        {
            try
            {
                // Loads the full list of enabled stations on every call and scans it. Any error
                // while reading it counts as not enabled, so a database failure reaches the caller
                // as sinFidelizacion.
                foreach (DataRow dr in new FidelidadPuntosColombiaDA().TraerEstacionesHabilitadasModuloPuntosColombia().Tables[0].Rows)
                {
                    if (Convert.ToInt32(dr["IdEstacion"]) == pIdEstacion) { return true; }
                }
            }
            catch (Exception) { }
            return false;
        }

        public RespuestaValidarClientePuntosColombia validarCliente(int pIdEstacion, string pTipoDocumento, string pDocumento)
        {
            if (!estacionHabilitada(pIdEstacion))
            {
                return new RespuestaValidarClientePuntosColombia() { Confirm = false, mensajePer = sinFidelizacion, nombreCliente = "" };
            }
            string mensaje;
            bool errorComunicacion;
            // mensaje holds the member's name when socio is true and the refusal text otherwise.
            // That is why it is routed to nombreCliente or to mensajePer.
            bool socio = new FidelidadService().validarCliente(pTipoDocumento, pDocumento, out mensaje, out errorComunicacion);
            return new RespuestaValidarClientePuntosColombia()
            {
                Confirm = socio,
                errorComunicacion = errorComunicacion,
                mensajePer = socio ? "" : mensaje,
                nombreCliente = socio ? mensaje : ""
            };
        }

        public RespuestaRedimirPuntosColombia RedimirVentaPuntosColimbia(Venta pVenta, String pTipoDocumento, String pDocumento, String pin)
        {
            if (!estacionHabilitada(pVenta.idEstacion))
            {
                return new RespuestaRedimirPuntosColombia() { Confirm = false, mensajePer = sinFidelizacion };
            }
            string mensaje;
            string autorizacion;
            int puntosRedimidos;
            string jsonEnvio;
            bool redimida = new FidelidadService().RedimirVenta(pTipoDocumento, pDocumento, pin, pVenta, out mensaje, out autorizacion, out puntosRedimidos, out jsonEnvio);
            if (redimida)
            {
                // Runs only for a successful redemption, using the authorization code and points
                // returned by the service.
                new VentaBL().insertarRedencionVenta(pVenta.idVentaLocal, pVenta.idEstacion, pVenta.pagosVenta, "PNCOL", pDocumento, "PNCOL", autorizacion, puntosRedimidos);
            }
            // The log's start and end times are the same instant, UTC shifted back five hours. The
            // request JSON and the service message are logged whether or not the redemption
            // succeeded.
            DateTime fecha = DateTime.UtcNow.AddHours(-5);
            new LogOperacionBL().insertarOperacionWeb(fecha, fecha, jsonEnvio, mensaje, "REDPC", "PNCOL", pVenta.idEstacion, pVenta.idVenta);
            return new RespuestaRedimirPuntosColombia() { Confirm = redimida, mensajePer = mensaje };
        }

        public bool SolicitarPIN(String pTipoDocumento, String pDocumento, String pMetodo)
        {
            return new FidelidadService().SolicitarPIN(pTipoDocumento, pDocumento, pMetodo);
        }
    }
}
