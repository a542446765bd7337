/*
 * Reads and writes the user records handled by the IOT_*UsuarioPropietarioFlota stored procedures,
 * on the connection inherited from DAO. Reads fill a DataSet through a SqlDataAdapter, which opens
 * and closes the connection itself. Writes open it explicitly, run ExecuteNonQuery and return the
 * @Resultado output parameter. Each method disposes the inherited connection through its using
 * block and turns any exception into an empty DataSet or 0. Unlike UsuarioDA, the update and
 * insert methods take email before direccion and link users to idClienteEDS.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class UsuarioPropietarioFlotaDA : DAO
    {

        #region Usuario

        /// <summary>
        /// Passes the login name and key unchanged to IOT_AutenticarUsuarioPropietarioFlota; an
        /// empty DataSet without tables means an exception, not necessarily a rejected login.
        /// </summary>
        public System.Data.DataSet AutenticarUsuarioPropietarioFlota(string usuario, string clave)
        {
            try
            {
                DataSet table = new DataSet();
                // Disposing the inherited connection at the end of this block means each call ends
                // with that connection disposed.
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_AutenticarUsuarioPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@usuario", usuario);
                        comando.Parameters.AddWithValue("@clave", clave);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                        {
                            // Fill opens the connection if it is closed and restores it
                            // afterwards, so this read needs no Open call.
                            adapter.Fill(table);
                        }
                    }
                }
                return table;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// The argument order differs from UsuarioDA.ActualizarUsuario: email comes before
        /// direccion, so swapped arguments would silently store each value in the other column.
        /// </summary>
        public int ActualizarUsuarioPropietarioFlota(int idUsuario, string nombre, string apellido, string usuario, string clave, string email, string direccion, string telefono, string idRolUsuario, int idClienteEDS, bool activo)
        {
            try
            {
                int resultado = 0;
                using (this.conexion)
                {
                    // Must precede ExecuteNonQuery, which needs an open connection.
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarUsuarioPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        comando.Parameters.AddWithValue("@Nombre", nombre);
                        comando.Parameters.AddWithValue("@Apellido", apellido);
                        comando.Parameters.AddWithValue("@Usuario", usuario);
                        comando.Parameters.AddWithValue("@Clave", clave);
                        comando.Parameters.AddWithValue("@Email", email);
                        comando.Parameters.AddWithValue("@Direccion", direccion);
                        comando.Parameters.AddWithValue("@Telefono", telefono);
                        comando.Parameters.AddWithValue("@IdRolUsuario", idRolUsuario);
                        comando.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        comando.Parameters.AddWithValue("@Activo", activo);

                        // Declared as Int with Output direction so the procedure's result code can
                        // be read after execution.
                        comando.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;

                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        // An unset output arrives as DBNull; Convert.ToInt32 then throws, and the
                        // catch returns 0.
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    this.conexion.Close();
                }

                return resultado;
            }
            catch (Exception ex)
            {
                // Returns 0 for any failure, which callers cannot tell apart from a 0 returned by
                // the procedure.
                return 0;
            }
        }

        /// <summary>
        /// Sends both idPropietarioEDS and idClienteEDS, while the update method sends only
        /// idClienteEDS; email again precedes direccion.
        /// </summary>
        public int InsertarUsuarioPropietarioFlota(string nombre, string apellido, string usuario, string clave, string email, string direccion, string telefono, string idRolUsuario, int idPropietarioEDS, int idClienteEDS, bool activo)
        {
            try
            {
                int resultado = 0;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarUsuarioPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@Nombre", nombre);
                        comando.Parameters.AddWithValue("@Apellido", apellido);
                        comando.Parameters.AddWithValue("@Usuario", usuario);
                        comando.Parameters.AddWithValue("@Clave", clave);
                        comando.Parameters.AddWithValue("@Email", email);
                        comando.Parameters.AddWithValue("@Direccion", direccion);
                        comando.Parameters.AddWithValue("@Telefono", telefono);
                        comando.Parameters.AddWithValue("@IdRolUsuario", idRolUsuario);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        comando.Parameters.AddWithValue("@Activo", activo);

                        comando.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;

                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    // Skipped when execution throws; the using block still disposes the connection
                    // in that case.
                    this.conexion.Close();
                }

                return resultado;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Fetches one user by id through IOT_TraerUsuarioPropietarioFlota, returning a DataSet
        /// with no tables on error.
        /// </summary>
        public System.Data.DataSet TraerUsuarioPropietarioFlota(int idUsuario)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerUsuarioPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                        {
                            adapter.Fill(table);
                        }
                    }
                }
                return table;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Lists users by idClienteEDS rather than by idPropietarioEDS as UsuarioDA.TraerUsuarios
        /// does.
        /// </summary>
        public System.Data.DataSet TraerUsuariosPropietarioFlota(int idClienteEDS)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerUsuariosPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                        {
                            adapter.Fill(table);
                        }
                    }
                }
                return table;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        #endregion
    }
}
