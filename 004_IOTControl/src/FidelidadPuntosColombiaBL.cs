using System;
using System.Data;
using Entidades;
using TelleVo;

namespace IOTControl
{
    /// <summary>
    /// Puntos Colombia: no hay cliente del servicio en el proyecto. Solo se sabe si la estación tiene el modulo habilitado;
    /// la validación, el PIN y la redención no se pueden hacer y se responde que el servicio no está disponible.
    /// </summary>
    public class FidelidadPuntosColombiaBL
    {
        private bool estacionHabilitada(int pIdEstacion)
        {
            try
            {
                foreach (DataRow dr in new FidelidadPuntosColombiaDA().TraerEstacionesHabilitadasModuloPuntosColombia().Tables[0].Rows)
                {
                    if (Convert.ToInt32(dr["IdEstacion"]) == pIdEstacion) { return true; }
                }
            }
            catch (Exception) { }
            return false;
        }

        private string mensaje(bool pHabilitada)
        {
            return pHabilitada ? "Servicio Puntos Colombia no disponible" : "La estación no tiene fidelización Puntos Colombia";
        }

        public RespuestaValidarClientePuntosColombia validarCliente(int pIdEstacion, string pTipoDocumento, string pDocumento)
        {
            bool habilitada = estacionHabilitada(pIdEstacion);
            return new RespuestaValidarClientePuntosColombia()
            {
                Confirm = false,
                errorComunicacion = habilitada,
                mensajePer = mensaje(habilitada),
                nombreCliente = ""
            };
        }

        public RespuestaRedimirPuntosColombia RedimirVentaPuntosColimbia(Venta pVenta, String pTipoDocumento, String pDocumento, String pin)
        {
            return new RespuestaRedimirPuntosColombia()
            {
                Confirm = false,
                mensajePer = mensaje(estacionHabilitada(pVenta.idEstacion))
            };
        }

        public bool SolicitarPIN(String pTipoDocumento, String pDocumento, String pMetodo)
        {
            return false;
        }
    }
}
