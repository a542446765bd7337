/*
 * Data access for grados through stored procedures on the inherited conexion: every method closes
 * the connection in finally and turns any failure into a sentinel instead of an exception, 0 for
 * an update, -1 for an insert and an empty DataSet for a read.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class GradoDA : DAO
    {
        public int ActualizarGrado(int idGrado, int numeroGradoLocal, int idTanque, int idNivelPrecio, int idPosicion, bool activo)
        {
            try
            {
                int resultado = 0;
                // The connection is opened explicitly because ExecuteNonQuery needs an open
                // connection, unlike the adapter-based reads below.
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_ActualizarGrado", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdGrado", idGrado);
                    cmd.Parameters.AddWithValue("@NumeroGradoLocal", numeroGradoLocal);
                    cmd.Parameters.AddWithValue("@IdTanque", idTanque);
                    cmd.Parameters.AddWithValue("@IdNivelPrecio", idNivelPrecio);
                    cmd.Parameters.AddWithValue("@IdPosicion", idPosicion);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    // The procedure reports its outcome through the @Resultado output parameter,
                    // which is read only after ExecuteNonQuery has run.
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
                // A thrown error and a procedure that sets @Resultado to 0 both return 0, so the
                // caller sees the same value for both.
                return 0;
            }
            finally
            {
                conexion.Close();
            }
        }

        public int InsertarGrado(int numeroGradoLocal, int idTanque, int idNivelPrecio, int idPosicion, bool activo)
        {
            try
            {
                int resultado = -1;
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarGrado", conexion))
                {
                    cmd.Parameters.AddWithValue("@NumeroGradoLocal", numeroGradoLocal);
                    cmd.Parameters.AddWithValue("@IdTanque", idTanque);
                    cmd.Parameters.AddWithValue("@IdNivelPrecio", idNivelPrecio);
                    cmd.Parameters.AddWithValue("@IdPosicion", idPosicion);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // ExecuteScalar returns the first column of the first row; if the procedure
                    // returns no row it yields null, which Convert.ToInt32 turns into 0, while an
                    // exception gives -1.
                    resultado = Convert.ToInt32(cmd.ExecuteScalar());
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerGrados(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                // There is no Open call here because SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again; the Close in finally then has no effect.
                using (SqlCommand cmd = new SqlCommand("IOT_TraerGrados", conexion))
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
                // On any error the caller gets an empty DataSet with no tables, so Tables.Count
                // must be checked before indexing.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerGrado(int idGrado)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlCommand cmd = new SqlCommand("IOT_TraerGrado", conexion))
                {
                    // Same pattern as TraerGrados, filtered to one grado by its id.
                    cmd.Parameters.AddWithValue("@IdGrado", idGrado);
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
    }
}
