/*
 * Reads and writes user records through SQL Server stored procedures, using the connection
 * inherited from DAO. Read methods build a stored-procedure command and let a SqlDataAdapter fill
 * a DataSet. Write methods open the connection themselves, run the procedure with ExecuteNonQuery
 * and return the integer the procedure places in the @Resultado output parameter. Every method
 * wraps the inherited connection in a using block, so that connection is disposed when the block
 * ends. Every exception is caught: reads then return an empty DataSet and writes return 0, so
 * callers cannot tell a failure from an empty or zero result.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class UsuarioDA : DAO
    {

        #region Usuario

        /// <summary>
        /// Passes the login name and key unchanged to IOT_AutenticarUsuario and returns every
        /// result set it produces; reading the outcome from those tables is left to the caller.
        /// </summary>
        public System.Data.DataSet AutenticarUsuario(string usuario, string clave)
        {
            try
            {
                DataSet table = new DataSet();
                // The using statement disposes the inherited connection field when this block
                // ends, not just the command.
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_AutenticarUsuario", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@usuario", usuario);
                        comando.Parameters.AddWithValue("@clave", clave);
                        // Setting CommandType after adding parameters is fine, because it only has
                        // to be set before execution; stored-procedure parameters are matched by
                        // name, so the order of the AddWithValue calls does not matter.
                        comando.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                        {
                            // Fill opens the closed connection and closes it again afterwards,
                            // which is why no explicit Open is needed here; each result set
                            // becomes one table in the DataSet.
                            adapter.Fill(table);
                        }
                    }
                }
                return table;
            }
            catch (Exception ex)
            {
                // The returned DataSet has no tables, so a caller that reads Tables[0] must check
                // Tables.Count first.
                return new DataSet();
            }
        }


        /// <summary>
        /// Calls the same procedure with the same two parameters as
        /// UsuarioPropietarioFlotaDA.AutenticarUsuarioPropietarioFlota.
        /// </summary>
        public System.Data.DataSet AutenticarUsuarioPropietarioFlota(string usuario, string clave)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_AutenticarUsuarioPropietarioFlota", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@usuario", usuario);
                        comando.Parameters.AddWithValue("@clave", clave);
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

        public int ActualizarUsuario(int idUsuario, string nombre, string apellido, string usuario, string clave, string direccion, string email, string telefono, string idRolUsuario, int idPropietarioEDS, bool activo)
        {
            try
            {
                int resultado = 0;
                using (this.conexion)
                {
                    // ExecuteNonQuery, unlike Fill, needs an already open connection, so the
                    // connection is opened here.
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarUsuario", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        comando.Parameters.AddWithValue("@Nombre", nombre);
                        comando.Parameters.AddWithValue("@Apellido", apellido);
                        comando.Parameters.AddWithValue("@Usuario", usuario);
                        comando.Parameters.AddWithValue("@Clave", clave);
                        comando.Parameters.AddWithValue("@Direccion", direccion);
                        comando.Parameters.AddWithValue("@Email", email);
                        comando.Parameters.AddWithValue("@Telefono", telefono);
                        comando.Parameters.AddWithValue("@IdRolUsuario", idRolUsuario);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Activo", activo);

                        // Added with a type but no value and marked Output, so the procedure
                        // writes it and it is read back after execution.
                        comando.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;

                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        // If the procedure leaves @Resultado unset, its value is DBNull,
                        // Convert.ToInt32 throws, and the catch below returns 0.
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    // If ExecuteNonQuery throws, this line is skipped, but the surrounding using
                    // still disposes the connection.
                    this.conexion.Close();
                }

                return resultado;
            }
            catch (Exception ex)
            {
                // A failure returns 0, the same value the procedure itself may report, so 0 does
                // not prove an error.
                return 0;
            }
        }

        public int InsertarUsuario(string nombre, string apellido, string usuario, string clave, string direccion, string email, string telefono, string idRolUsuario, int idPropietarioEDS, bool activo, int idEstacion, int idRolEstacion)
        {
            try
            {
                int resultado = 0;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarUsuario", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@Nombre", nombre);
                        comando.Parameters.AddWithValue("@Apellido", apellido);
                        comando.Parameters.AddWithValue("@Usuario", usuario);
                        comando.Parameters.AddWithValue("@Clave", clave);
                        comando.Parameters.AddWithValue("@Direccion", direccion);
                        comando.Parameters.AddWithValue("@Email", email);
                        comando.Parameters.AddWithValue("@Telefono", telefono);
                        comando.Parameters.AddWithValue("@IdRolUsuario", idRolUsuario);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Activo", activo);
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.Parameters.AddWithValue("@IdRolEstacion", idRolEstacion);

                        comando.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;

                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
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
        /// Fetches one user by id through IOT_TraerUsuario; an unknown id yields whatever empty
        /// tables the procedure returns, and an error yields a DataSet with no tables.
        /// </summary>
        public System.Data.DataSet TraerUsuario(int idUsuario)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerUsuario", this.conexion))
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
        /// Lists the users linked to idPropietarioEDS through IOT_TraerUsuarios, using the same
        /// fill-and-swallow pattern as TraerUsuario.
        /// </summary>
        public System.Data.DataSet TraerUsuarios(int idPropietarioEDS)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerUsuarios", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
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
