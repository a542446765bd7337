/*
 * Data access for identificadores through stored procedures on the inherited conexion, covering an
 * update, an insert, a placa-linked insert that reports a text result, and two reads. Each method
 * closes the connection in finally. All but InsertarIdentificadorPlaca catch every exception and
 * return a sentinel (false, -1 or an empty DataSet), while that one lets exceptions reach the
 * caller.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class IdentificadorDA : DAO
    {
        public bool ActualizarIdentificador(int idIdentificador, string idTipoIdentificador, string identificador, bool activo, int idPropietarioEDS, string placa)
        {
            try
            {
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_ActualizarIdentificador", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdIdentificador", idIdentificador);
                    cmd.Parameters.AddWithValue("@IdTipoIdentificador", idTipoIdentificador);
                    cmd.Parameters.AddWithValue("@Identificador", identificador);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                    cmd.Parameters.AddWithValue("@Placa", placa);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                }
                // Success is reported as true once ExecuteNonQuery returns, whatever number of
                // rows the procedure changed.
                return true;
            }
            catch (Exception)
            {
                // Any error, from opening the connection or from running the procedure, gives
                // false.
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }

        public int InsertarIdentificador(string idTipoIdentificador, string identificador, bool activo, int idPropietarioEDS, string placa)
        {
            try
            {
                int resultado = -1;
                // Opened explicitly because ExecuteScalar, unlike an adapter's Fill, does not open
                // the connection itself.
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarIdentificador", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdTipoIdentificador", idTipoIdentificador);
                    cmd.Parameters.AddWithValue("@Identificador", identificador);
                    cmd.Parameters.AddWithValue("@Activo", activo);
                    cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                    cmd.Parameters.AddWithValue("@Placa", placa);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The new id comes from the first column of the first row; no row gives null,
                    // which Convert.ToInt32 turns into 0, and an exception gives -1.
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

        public string InsertarIdentificadorPlaca(string pIdTipoIdentificador, string pIdentificador, bool pActivo, int pIdEstacion, string pPlaca, int pIdUsuario)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarIdentificadorPlaca", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdTipoIdentificador", pIdTipoIdentificador);
                    cmd.Parameters.AddWithValue("@Identificador", pIdentificador);
                    cmd.Parameters.AddWithValue("@Activo", pActivo);
                    cmd.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                    cmd.Parameters.AddWithValue("@Placa", pPlaca);
                    cmd.Parameters.AddWithValue("@IdUsuario", pIdUsuario);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Filled through an adapter rather than ExecuteScalar; Fill opens and closes
                    // the connection itself, so no Open call is needed.
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds);
                    }
                }
                // The answer is the first cell of the first table, as text; an empty result set
                // makes this indexing throw, and with no catch block that exception, like any
                // database error, reaches the caller.
                return ds.Tables[0].Rows[0][0].ToString();
            }
            finally
            {
                // The finally still closes the connection when the method throws.
                conexion.Close();
            }
        }

        public DataSet TraerIdentificadoresVehiculo(int idPropietarioEDS, string placa)
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlCommand cmd = new SqlCommand("IOT_TraerIdentificadoresVehiculo", conexion))
                {
                    cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                    cmd.Parameters.AddWithValue("@Placa", placa);
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds);
                    }
                }
                // Returns every table the procedure produces for the owner and placa; callers read
                // the rows themselves.
                return ds;
            }
            catch (Exception)
            {
                // Errors yield an empty DataSet with no tables, so callers check Tables.Count
                // before reading.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerTiposIdentificador()
        {
            try
            {
                DataSet ds = new DataSet();
                // Takes no parameters and returns the full list of identifier types as the
                // procedure gives it.
                using (SqlCommand cmd = new SqlCommand("IOT_TraerTiposIdentificador", conexion))
                {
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
