/*
 * Reads and writes a station's receipt header and footer text through three stored procedures on
 * the connection inherited from DAO. The two write methods open the connection, pass the station
 * id and both texts, and read back the integer the procedure puts in the @Resultado output
 * parameter. The read method lets SqlDataAdapter open and close the connection while it fills a
 * DataSet. Each method wraps the shared connection in its own using block, which disposes it when
 * the call ends, and none lets an exception escape: the writes return 0 and the read returns an
 * empty DataSet.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class ParametrosReciboDA : DAO
    {

        /// <summary>
        /// Actualiza los parametros del Recibo
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="encabezado"></param>
        /// <param name="pieDePagina"></param>
        /// <returns></returns>
        public int ActualizarParametrosRecibo(int idEstacion, string encabezado, string pieDePagina)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarParametrosRecibo", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@Encabezado", encabezado);
                        cmd.Parameters.AddWithValue("@PieDePagina", pieDePagina);
                        // @Resultado is added without a value and marked Output; the procedure
                        // fills it, and its value can only be read after ExecuteNonQuery returns.
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // If the procedure leaves @Resultado unset, its value is DBNull and
                        // Convert.ToInt32 throws. The catch below turns that into 0, the same
                        // value a failed connection gives.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                // 0 stands for every failure here, so a caller cannot tell a procedure that
                // returned 0 from an error.
                return 0;
            }
        }


        /// <summary>
        /// Inserta los parametros del Recibo
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="encabezado"></param>
        /// <param name="pieDePagina"></param>
        /// <returns></returns>
        public int InsertarParametrosRecibo(int idEstacion, string encabezado, string pieDePagina)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    // Same output-parameter pattern as ActualizarParametrosRecibo, but calling the
                    // insert procedure; any exception again collapses to 0.
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarParametrosRecibo", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@Encabezado", encabezado);
                        cmd.Parameters.AddWithValue("@PieDePagina", pieDePagina);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }


        /// <summary>
        /// Trae los parametros del recibo
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public DataSet TraerParametrosRecibo(int idEstacion)
        {
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerParametrosRecibo", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        // Fill opens the closed connection itself and closes it afterwards, which
                        // is why this method has no Open call.
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                // A new DataSet has no tables, so callers must check Tables.Count before reading
                // Tables[0].
                DataSet resultado = new DataSet();
                return resultado;
            }
        }

    }
}
