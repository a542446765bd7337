/*
 * Data access for islero records, through stored procedures on the conexion inherited from DAO.
 * Update and insert return the int that the procedure writes to its @Resultado output parameter,
 * traerIslero returns one DataTable, and TraerIsleros returns all of a station's records as a
 * DataSet. The writing methods open conexion themselves and close it in finally, while the reads
 * let SqlDataAdapter.Fill open it. Errors become 0 or an empty DataSet, except in traerIslero,
 * which closes and rethrows.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class IsleroDA : DAO
    {
        public int ActualizarIslero(int idIslero, int idEstacion, string cedula, string nombres, string apellidos, string clave, string direccion, string telefono, bool activo, bool esAdmin)
        {
            try
            {
                // Starts at 0, the same value the catch returns, so 0 stands for an error as well
                // as for a zero result from the procedure.
                int resultado = 0;
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_ActualizarIslero", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdIslero", idIslero);
                    cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    // AddWithValue infers each SQL type from the .NET value. A null string is not
                    // sent as NULL, so the procedure sees that parameter as missing, and the
                    // resulting exception ends in 0.
                    cmd.Parameters.AddWithValue("@Cedula", cedula);
                    cmd.Parameters.AddWithValue("@Nombres", nombres);
                    cmd.Parameters.AddWithValue("@Apellidos", apellidos);
                    cmd.Parameters.AddWithValue("@Clave", clave);
                    cmd.Parameters.AddWithValue("@Direccion", direccion);
                    cmd.Parameters.AddWithValue("@Telefono", telefono);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.Parameters.AddWithValue("@EsAdmin", esAdmin);
                    cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                    cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                    // Read only after ExecuteNonQuery has filled the output. A DBNull value makes
                    // Convert.ToInt32 throw, which also ends in 0.
                    resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                // Runs on every path, so conexion is closed before the next call opens it.
                conexion.Close();
            }
        }

        public int InsertarIslero(int idEstacion, string cedula, string nombres, string apellidos, string clave, string direccion, string telefono, bool activo, bool esAdmin)
        {
            try
            {
                int resultado = 0;
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarIslero", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    cmd.Parameters.AddWithValue("@Cedula", cedula);
                    cmd.Parameters.AddWithValue("@Nombres", nombres);
                    cmd.Parameters.AddWithValue("@Apellidos", apellidos);
                    cmd.Parameters.AddWithValue("@Clave", clave);
                    cmd.Parameters.AddWithValue("@Direccion", direccion);
                    cmd.Parameters.AddWithValue("@Telefono", telefono);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.Parameters.AddWithValue("@EsAdmin", esAdmin);
                    cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                    cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                    resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataTable traerIslero(int pIdIslero)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerIslero", conexion);
                // The parameter is typed explicitly as Int rather than inferred by AddWithValue.
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdIslero";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdIslero;
                comando.Parameters.Add(parametro);

                comando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                // Fill opens and closes conexion itself. The first result set becomes a table
                // named tabla, and any further ones become tabla1, tabla2 and so on.
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                // If the procedure returns no result set, Fill adds no table, so Tables[0] throws
                // and the catch passes the exception on.
                return dataSet.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                // Closes and rethrows, so the caller sees the original exception instead of a
                // sentinel value.
                throw;
            }
        }

        public DataSet TraerIsleros(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlCommand cmd = new SqlCommand("IOT_TraerIslerosEstacion", conexion))
                {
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
                // The same empty DataSet on any error, whether the station has no records or the
                // call failed.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
    }
}
