/*
 * Supports the Puntos Colombia loyalty reports: listing the stations that have the module enabled,
 * fetching the data for one report type at one station and date, and saving report text as
 * history. The two reads fill a DataSet through SqlDataAdapter and return an empty DataSet on any
 * error. The insert runs a stored procedure and returns its integer output, or 0 on any error.
 * Every method uses the conexion member from DAO inside a using block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace TelleVo
{
    public class FidelidadPuntosColombiaDA : DAO
    {
        /// <summary>
        /// Método que permite traer la información de las estaciones que tienen habilidadtado el módulo punto fidelidad colombia
        /// </summary>
        public DataSet TraerEstacionesHabilitadasModuloPuntosColombia()
        {
            try
            {
                DataSet tabla = new DataSet();
                using (conexion)
                {
                    // The procedure takes no parameters, so which stations qualify is decided
                    // entirely inside it.
                    using (SqlCommand command = new SqlCommand("IOT_TraerEstacionesHabilitadasModuloPuntosColombia", conexion))
                    {                   
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adp = new SqlDataAdapter(command))
                        {
                            // Fill opens the closed connection and closes it again. Result sets
                            // arrive as Tables[0], Tables[1] and so on, in the order the procedure
                            // returns them.
                            adp.Fill(tabla);
                        }
                    }
                }
                return tabla;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Método que permite traer los datos necesarios para generar el reporte del tipo de formato específico
        /// </summary>
        public DataSet TraerDatosReportePuntosColombia(int idEstacion, string tipoReporte, DateTime fechaReporte)
        {
            try
            {
                DataSet tabla = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerDatosReportePuntosColombia", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.Parameters.AddWithValue("@TipoReporte", tipoReporte);
                        // AddWithValue infers a DateTime parameter from fechaReporte, so its time
                        // of day is sent along with the date.
                        command.Parameters.AddWithValue("@FechaReporte", fechaReporte);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adp = new SqlDataAdapter(command))
                        {
                            adp.Fill(tabla);
                        }
                    }
                }
                return tabla;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Este metodo inserta el registro de un reporte para guardar el historico del mismo
        /// </summary>
        public int InsertarHistoricoReportesPuntosColombia(int ano, int mes, int dia, int idEstacion, string tipoReporte, int secuencia, string reporte)
        {
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_InsertarHistoricoReportesPuntosColombia", conexion))
                    {
                        // The report date goes as three separate integers rather than a DateTime,
                        // so the caller must split it, for instance from the Year, Month and Day
                        // of a DateTime.
                        command.Parameters.AddWithValue("@Ano", ano);
                        command.Parameters.AddWithValue("@Mes", mes);
                        command.Parameters.AddWithValue("@Dia", dia);
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.Parameters.AddWithValue("@TipoReporte", tipoReporte);
                        command.Parameters.AddWithValue("@Secuencia", secuencia);
                        // The whole report text goes as a single parameter whose type AddWithValue
                        // infers from the string.
                        command.Parameters.AddWithValue("@Reporte", reporte);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // A DBNull output makes Convert.ToInt32 throw, and the catch turns that
                        // into 0, so 0 covers both a zero output and any failure.
                        result = (Convert.ToInt32(command.Parameters["@Resultado"].Value));
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
