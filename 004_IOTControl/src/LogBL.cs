/*
 * Reads log rows from LogDA and maps the first table of each DataSet into LogPaquete or
 * OperacionWebModel lists. A new LogDA is assigned to the shared field at the start of each call.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;

namespace IOTControl
{
    public class LogBL
    {
        LogDA logDA;
        public List<Entidades.LogPaquete> TraerLogPaquetes(DateTime FechaInicio, DateTime FechaFin)
        {
            logDA = new LogDA();
            List<Entidades.LogPaquete> lstLogPaquete = new List<Entidades.LogPaquete>();
            var data = logDA.TraerLogPaquetes(FechaInicio, FechaFin);
            // A range with no rows yields an empty list; a null IdPaquete or FechaIngreso makes
            // the conversion throw.
            foreach (System.Data.DataRow row in data.Tables[0].Rows)
            {
                Entidades.LogPaquete oLogPaquete = new Entidades.LogPaquete();
                oLogPaquete.IdPaquete = Convert.ToInt32(row["IdPaquete"]);
                oLogPaquete.IdDispositivo = Convert.ToString(row["IdDispositivo"]);
                oLogPaquete.Comando = Convert.ToString(row["Comando"]);
                oLogPaquete.Mensaje = Convert.ToString(row["Mensaje"]);
                oLogPaquete.FechaIngreso = Convert.ToDateTime(row["FechaIngreso"]);
                lstLogPaquete.Add(oLogPaquete);


            }
            return lstLogPaquete;
        }
        /// <summary>
        /// Calls the TraerLogPaquetes overload that also takes a station id, and reads its rows as
        /// web-operation records with IdOperacionWeb, request and response columns.
        /// </summary>
        public List<Entidades.OperacionWebModel> TraerOperacionWeb(DateTime FechaInicio, DateTime FechaFin, int idEstacion)
        {
            logDA = new LogDA();
            List<OperacionWebModel> lstOperacionWeb = new List<OperacionWebModel>();
            var data = logDA.TraerLogPaquetes(FechaInicio, FechaFin, idEstacion);
            foreach (System.Data.DataRow row in data.Tables[0].Rows)
            {
                OperacionWebModel oLogPaquete = new OperacionWebModel();
                oLogPaquete.IdOperacionWeb = Convert.ToInt32(row["IdOperacionWeb"]);
                oLogPaquete.FechaPeticion = Convert.ToDateTime(row["FechaPeticion"]);
                oLogPaquete.FechaRespuesta = Convert.ToDateTime(row["FechaRespuesta"]);
                oLogPaquete.Peticion = Convert.ToString(row["Peticion"]);
                oLogPaquete.Respuesta = Convert.ToString(row["Respuesta"]);
                lstOperacionWeb.Add(oLogPaquete);


            }
            return lstOperacionWeb;
        }
    }
}
