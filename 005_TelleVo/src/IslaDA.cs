/*
 * Data access for station islands, through stored procedures on the conexion inherited from DAO.
 * The class updates, inserts, fetches and activates or deactivates an island, and hands dispenser
 * inserts and the station island list to DispensadorDA and CanastillaDA. Methods that call Open
 * close conexion again in finally or catch, and Open throws on an already open connection, so they
 * expect it closed on entry. Most failures turn into sentinel values (0, -1 or an empty DataSet),
 * but cambiarEstadoIsla rethrows.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class IslaDA : DAO
    {
        public int ActualizarIsla(int idIsla, int idEstacion, int numeroIslaLocal, bool activo)
        {
            try
            {
                // Stays 0 unless the procedure sets @Resultado, which is the same value the catch
                // returns, so to callers 0 means failure or a zero result.
                int resultado = 0;
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_ActualizarIsla", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdIsla", idIsla);
                    cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    cmd.Parameters.AddWithValue("@NumeroIslaLocal", numeroIslaLocal);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    // The output parameter must be declared before ExecuteNonQuery, and its Value
                    // is filled only once execution finishes.
                    cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                    cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                    // If the procedure leaves @Resultado as DBNull, Convert.ToInt32 throws and the
                    // catch turns that into 0.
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
                // Runs on success and on failure, so conexion is closed again for the next method
                // that opens it.
                conexion.Close();
            }
        }

        //Cambiar estado de isla
        public bool cambiarEstadoIsla(int pIdIsla, bool pActivo)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ActualizarEstadoIsla", conexion);
                cmd.Parameters.AddWithValue("@IdIsla", pIdIsla);
                cmd.Parameters.AddWithValue("@Activo", pActivo);
                cmd.CommandType = CommandType.StoredProcedure;
                // cmd.Connection is conexion itself, so this opens the same connection the other
                // methods use.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();
                return true;
            }
            catch (Exception)
            {
                conexion.Close();
                // Unlike the other methods, the exception reaches the caller, so true only means
                // the procedure ran without error.
                throw;
            }
        }

        public bool insertarDispensador(Entidades.Dispensador pDispensador)
        {
            // Success is any result other than 0 from DispensadorDA.InsertarDispensador.
            return new DispensadorDA().InsertarDispensador(pDispensador.idDispensador, pDispensador.idIsla, pDispensador.numeroDispensadorLocal,
                pDispensador.marca, pDispensador.modelo, pDispensador.PPUx10, pDispensador.activo, pDispensador.ProximoServicio) != 0;
        }

        public int InsertarIsla(int idEstacion, int numeroIslaLocal, bool activo)
        {
            try
            {
                int resultado = -1;
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarIsla", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    cmd.Parameters.AddWithValue("@NumeroIslaLocal", numeroIslaLocal);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The result is the first column of the first row the procedure selects. With
                    // no rows, ExecuteScalar gives null and Convert.ToInt32 turns it into 0, not
                    // -1.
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

        public DataSet TraerIsla(int idIsla)
        {
            try
            {
                DataSet ds = new DataSet();
                // There is no explicit Open: SqlDataAdapter.Fill opens a closed connection for the
                // fill and closes it again, so the finally Close has nothing left to do.
                using (SqlCommand cmd = new SqlCommand("IOT_TraerIsla", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdIsla", idIsla);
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
                // A failure yields a DataSet with no tables, so callers must check Tables.Count
                // before reading Tables[0].
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerIslas(int idEstacion)
        {
            // Errors here follow CanastillaDA's own handling, not the catch blocks of this class.
            return new CanastillaDA().TraerIslasEstacion(idEstacion);
        }
    }
}
