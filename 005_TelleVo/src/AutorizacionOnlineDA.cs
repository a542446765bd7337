/*
 * Runs the stored procedure IOT_TraerAutorizacionesOnLineRechazadas for one station and a date
 * range, and returns its result sets as a DataSet. On any exception the caller gets a new DataSet
 * with no tables instead of an error.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class AutorizacionOnlineDA : DAO
    {
        public DataSet TraerAutorizacionesOnlineRechazadas(int pIdEstacion,DateTime pFechaInicial, DateTime pFechaFinal)
        {
            try
            {
                DataSet tabla = new DataSet();
                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand comando = new SqlCommand("IOT_TraerAutorizacionesOnLineRechazadas", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                        comando.Parameters.AddWithValue("@FechaInicial", pFechaInicial);
                        comando.Parameters.AddWithValue("@FechaFinal", pFechaFinal);
                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {                            
                            da.Fill(tabla);
                        }
                    }
                    conexion.Close();
                }

                return tabla;
            }
            catch (Exception)
            {
                // A DataSet with no tables is the only sign of failure here; a procedure that runs
                // but finds no rows normally still yields a table with zero rows.
                return new DataSet();
            }
        }
    }
}
