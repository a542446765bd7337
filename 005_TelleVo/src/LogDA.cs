/*
 * Reads log data as DataSets through two overloads of TraerLogPaquetes. With only a date range it
 * calls IOT_TraerLogPaquetes, and with a station id added it calls IOT_TraerOperacionesWeb. Both
 * let SqlDataAdapter.Fill open and close conexion, and any error returns an empty DataSet with no
 * tables.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class LogDA : DAO
    {
        public DataSet TraerLogPaquetes(DateTime FechaInicio, DateTime FechaFin)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlCommand cmd = new SqlCommand("IOT_TraerLogPaquetes", conexion))
                {
                    // Dates are passed as given, so whether the range is inclusive, and how a
                    // reversed range behaves, is decided by the procedure.
                    cmd.Parameters.AddWithValue("@FechaInicio", FechaInicio);
                    cmd.Parameters.AddWithValue("@FechaFin", FechaFin);
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds);
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        // Operaciones web de la estacion (LogBL.TraerOperacionWeb)
        public DataSet TraerLogPaquetes(DateTime FechaInicio, DateTime FechaFin, int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                // The overloads share a name but not a procedure, and the extra idEstacion
                // argument is what selects IOT_TraerOperacionesWeb.
                using (SqlCommand cmd = new SqlCommand("IOT_TraerOperacionesWeb", conexion))
                {
                    cmd.Parameters.AddWithValue("@FechaInicio", FechaInicio);
                    cmd.Parameters.AddWithValue("@FechaFin", FechaFin);
                    cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds);
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // Callers must check Tables.Count, since a failure returns a DataSet with no
                // tables.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
    }
}
