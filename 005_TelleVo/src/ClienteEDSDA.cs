/*
 * Creates, updates and reads EDS clients through stored procedures on the connection inherited
 * from DAO. Writes open the connection, bind named arguments and return the integer the procedure
 * places in @Resultado, or 0 when anything throws. Reads hand the command to SqlDataAdapter.Fill
 * and return the DataSet, or an empty one on error. Each method disposes the shared connection
 * through its using block when it ends.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class ClienteEDSDA : DAO
    {
        #region Insert

        /// <summary>
        /// Método que se utiliza para insertar un nuevo cliente
        /// </summary>
        /// <param name="nombre"></param>
        /// <param name="NIT"></param>
        /// <param name="direccion"></param>
        /// <param name="telefono"></param>
        /// <param name="contacto"></param>
        /// <param name="email"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="activo"></param>
        /// <param name="idEstacion"></param>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public int InsertarClienteEDS(string nombre,string NIT, string direccion, string telefono, string contacto, string email,int idPropietarioEDS,bool activo,int idEstacion,int idUsuario)
        {
            // Inserts a client for a propietario and station. It returns @Resultado, and 0 both
            // when the procedure reports 0 and on any exception, including a DBNull output.
            try{
                int result = 0;
                using(conexion){
                 conexion.Open();
                 using(SqlCommand command = new SqlCommand("IOT_InsertarClienteEDS",conexion))
                 {
                     command.Parameters.AddWithValue("@Nombre", nombre);
                     // A null NIT, email or other string is sent as the parameter's default rather
                     // than SQL NULL, so the procedure needs defaults for any field callers may
                     // leave null, or the call fails and 0 comes back.
                     command.Parameters.AddWithValue("@NIT",NIT);
                     command.Parameters.AddWithValue("@Direccion",direccion);
                     command.Parameters.AddWithValue("@Telefono", telefono);
                     command.Parameters.AddWithValue("@Contacto", contacto);
                     command.Parameters.AddWithValue("@Email", email);
                     command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                     command.Parameters.AddWithValue("@Activo",activo);
                     command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                     command.Parameters.AddWithValue("@IdUsuario", idUsuario);
                     command.Parameters.Add("@Resultado", SqlDbType.Int);
                     command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                     command.CommandType = CommandType.StoredProcedure;
                     command.ExecuteNonQuery();
                     // Read only after ExecuteNonQuery; a DBNull value throws here and the catch
                     // turns it into 0.
                     result = Convert.ToInt32(command.Parameters["@Resultado"].Value); 
                 }
                 conexion.Close();

                }
                return result;
            }
            catch (Exception e)
            {
                return 0;
            }
            
        }
        #endregion 
        #region Update

        /// <summary>
        /// Método que permite actualizar la información de un cliente
        /// </summary>
        /// <param name="idClienteEDS"></param>
        /// <param name="nombre"></param>
        /// <param name="NIT"></param>
        /// <param name="direccion"></param>
        /// <param name="telefono"></param>
        /// <param name="contacto"></param>
        /// <param name="email"></param>
        /// <param name="idDescuentoClienteEDS"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="activo"></param>
        /// <returns></returns>
        public int ActualizarClienteEDS(int idClienteEDS,string nombre, string NIT, string direccion, string telefono, 
            string contacto, string email,int idDescuentoClienteEDS ,int idPropietarioEDS,bool activo)
        {
            // Updates a client by idClienteEDS. Besides the insert's fields it sends
            // idDescuentoClienteEDS, and it leaves out idEstacion and idUsuario. The result
            // follows the same @Resultado-or-0 rule.
            try
            {
                int result = 0;
                using(conexion){
                 conexion.Open();
                 using(SqlCommand command = new SqlCommand("IOT_ActualizarClienteEDS",conexion))
                 {
                     command.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                     command.Parameters.AddWithValue("@Nombre", nombre);
                     command.Parameters.AddWithValue("@NIT",NIT);
                     command.Parameters.AddWithValue("@Direccion",direccion);
                     command.Parameters.AddWithValue("@Telefono", telefono);
                     command.Parameters.AddWithValue("@Contacto", contacto);
                     command.Parameters.AddWithValue("@Email", email);
                     // Sent as an int, so a caller has no way to pass SQL NULL here; a "no
                     // discount" value has to be some integer the procedure understands.
                     command.Parameters.AddWithValue("@IdDescuentoClienteEDS",idDescuentoClienteEDS);
                     command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                     command.Parameters.AddWithValue("@Activo",activo);
                     command.Parameters.Add("@Resultado", SqlDbType.Int);
                     command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                     command.CommandType = CommandType.StoredProcedure;
                     command.ExecuteNonQuery();
                     result = Convert.ToInt32(command.Parameters["@Resultado"].Value); 
                 }
                 conexion.Close();

                }
                return result;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        #endregion
        #region Select

         /// <summary>
        /// Método que permite traer un cliente
        /// </summary>
        /// <param name="idClienteEDS"></param>
        /// <returns></returns>
        public DataSet TraerClienteEDS(int idClienteEDS)
        {
            // Reads one client by id. Fill opens and closes the connection, and an error gives an
            // empty DataSet with no tables rather than a table with zero rows.
            try
            {
               
                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerClienteEDS", conexion))
                    {
                        command.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                        {
                            adaptador.Fill(dataSet);
                        }
                        return dataSet;
                    }
                }

            }
            catch (Exception e)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Método que permite traer los clientes de una estación
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerClientesEDS(int idEstacion)
        {            
            // Reads the clients tied to one station rather than to a propietario, with the same
            // fill and empty-DataSet rules as TraerClienteEDS.
            try{
                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerClientesEDS",conexion))
                    {
                     command.Parameters.AddWithValue("@idEstacion", idEstacion);
                     command.CommandType = CommandType.StoredProcedure;
                     using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                     {
                         adaptador.Fill(dataSet);
                     }
                     return dataSet;
                    }
                }
            }
            catch (Exception e)
            {
                return new DataSet();
            }
            
        }

        /// <summary>
        /// Método que permite traer clientes compartidos
        /// </summary>
        /// <param name="idPropietarioEDS"></param>
        /// <returns></returns>
        public DataSet TraerClientesCompartidos(int idPropietarioEDS)
        {
            // Reads the clientes compartidos of a propietario through
            // IOT_TraerClientesCompartidos, keyed by propietario rather than by station.
            try
            {

                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerClientesCompartidos", conexion))
                    {
                        command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                        {
                            adaptador.Fill(dataSet);
                        }
                        return dataSet;
                    }
                }

            }
            catch (Exception e)
            {
                // As in the other reads, callers must check Tables.Count before indexing, because
                // an error leaves the DataSet with no tables.
                return new DataSet();
            }
        }

        #endregion 
    }
}
