/*
 * Reads and maintains station roles through stored procedures on the inherited connection, with a
 * RolEstacion object supplying the values for insert and update. The insert and update read their
 * outcome from an integer output parameter, while the reads fill a DataSet. Failures are never
 * passed on: writes return 0 and reads return a DataSet with no tables. Connection handling
 * varies. Some methods wrap the connection in a using block that disposes it, while
 * TraerRolEstacion and TraerSubRecursosRolEstacion open and close it without disposing it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entidades;

namespace TelleVo
{
    public class RolEstacionDA : DAO
    {
        #region Consulta
    
        /// <summary>
        /// Lists the roles of one station. Fill opens and closes the connection itself, and the
        /// using block disposes it afterwards.
        /// </summary>
        public DataSet TraerRolesEstacion(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRolesEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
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
        #endregion
    
        #region Administración
    
        public int InsertarRolEstacion(RolEstacion rolEstacion)
        {
            try
            {
                int resultado = 0;
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarRolEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", rolEstacion.IdEstacion);
                        comando.Parameters.AddWithValue("@NombreRol", rolEstacion.NombreRol);
                        comando.Parameters.AddWithValue("@Activo", rolEstacion.Activo);
                        // The output parameter needs an explicit SqlDbType because it carries no
                        // value for AddWithValue to infer a type from. Its value can be read only
                        // after ExecuteNonQuery completes.
                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
    
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
                        // If the procedure never assigns @Resultado, its value is DBNull.
                        // Convert.ToInt32 then throws and the catch returns 0, exactly as for any
                        // other failure.
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    this.conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public DataSet TraerRolEstacion(int idEstacion, int idRolEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                // Because the connection is already open, Fill leaves it open when it finishes, so
                // the Close below is what shuts it.
                this.conexion.Open();
                using (SqlCommand comando = new SqlCommand("IOT_TraerRolEstacion", this.conexion))
                {
                    comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    comando.Parameters.AddWithValue("@IdRol", idRolEstacion);
    
                    comando.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter da = new SqlDataAdapter(comando))
                    {
                        da.Fill(ds);
                    }
                }
                this.conexion.Close();
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
        
        /// <summary>
        /// Sends the same two parameters as TraerRolEstacion to a different procedure. Here the
        /// explicit Open and Close sit inside a using block, so the connection is also disposed
        /// when the block ends.
        /// </summary>
        public DataSet TraerRol(int idEstacion, int idRol)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRol", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.Parameters.AddWithValue("@IdRol", idRol);
    
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(ds);
                            
                        }
                    }
                    this.conexion.Close();
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        public int ActualizarRolEstacion(RolEstacion rolEstacion)
        {
            try
            {
                int resultado = 0;
                
                using (this.conexion)
                {
                    this.conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarRolEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdRol", rolEstacion.IdRol);
                        comando.Parameters.AddWithValue("@IdEstacion", rolEstacion.IdEstacion);
                        comando.Parameters.AddWithValue("@NombreRol", rolEstacion.NombreRol);
                        comando.Parameters.AddWithValue("@Activo", rolEstacion.Activo);
                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
    
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    
                    this.conexion.Close();
                    
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public DataSet TraerSubRecursosRolEstacion(int idEstacion, int idRolEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                this.conexion.Open();
                using (SqlCommand comando = new SqlCommand("IOT_TraerSubRecursosRolEstacion", this.conexion))
                {
                    comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    comando.Parameters.AddWithValue("@IdRol", idRolEstacion);
    
                    comando.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter da = new SqlDataAdapter(comando))
                    {
                        da.Fill(ds);
                    }
                }
                this.conexion.Close();
                return ds;
            }
            catch (Exception)
            {
                // Close also runs on failure, so a connection left open by a failed Fill is shut
                // before the table-less DataSet is returned. Calling Close on a connection that is
                // already closed has no effect.
                this.conexion.Close();
                return new DataSet();
            }
        }


        #endregion
    }
}
