/*
 * Runs SQL Server stored procedures to list terminals by station, look one up by IMEI string, and
 * insert or update terminal rows through the connection inherited from DAO. The readers fill a
 * DataSet and return an empty one on error. The two writers open the connection, send the same
 * eight values, and read an Int output @Resultado, returning 0 when anything fails.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class TerminalDA : DAO
    {
        public DataSet TraerTerminales(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTerminales", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Fill opens and closes the connection on its own, and the using block
                            // then disposes it.
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // An empty DataSet with zero tables signals any failure, so callers must check
                // Tables.Count first.
                return new DataSet();
            }
        }

        public DataSet TraerTerminal(string imei)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTerminal", conexion))
                    {
                        // The lookup key is the imei string rather than a numeric id.
                        cmd.Parameters.AddWithValue("@Imei", imei);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }

        }

        public int InsertarTerminal(int idEstacion, int numeroTerminalLocal, string imei, string tipo, bool imprimir, bool activo, bool lectorBanda, int idUsuario)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarTerminal", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@NumeroTerminalLocal", numeroTerminalLocal);
                        cmd.Parameters.AddWithValue("@Imei", imei);
                        cmd.Parameters.AddWithValue("@Tipo", tipo);
                        cmd.Parameters.AddWithValue("@Imprimir", imprimir);
                        cmd.Parameters.AddWithValue("@Activo", activo);
                        cmd.Parameters.AddWithValue("@LectorBanda", lectorBanda);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // A DBNull output makes Convert.ToInt32 throw, which the catch turns into
                        // 0.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }

        }

        /// <summary>
        /// Sends exactly the same parameters as InsertarTerminal with no terminal id, so the
        /// procedure must identify the row from these values, such as station and IMEI. It returns
        /// 0 on failure.
        /// </summary>
        public int ActualizarTerminal(int idEstacion, int numeroTerminalLocal, string imei, string tipo, bool imprimir, bool activo, bool lectorBanda, int idUsuario)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarTerminal", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@NumeroTerminalLocal", numeroTerminalLocal);
                        cmd.Parameters.AddWithValue("@Imei", imei);
                        cmd.Parameters.AddWithValue("@Tipo", tipo);
                        cmd.Parameters.AddWithValue("@Imprimir", imprimir);
                        cmd.Parameters.AddWithValue("@Activo", activo);
                        cmd.Parameters.AddWithValue("@LectorBanda", lectorBanda);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // A procedure result of 0 and a caught exception look the same to the caller.
                return 0;
            }

        }
   }
}
