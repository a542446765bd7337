/*
 * Stored-procedure access for push notifications through the conexion inherited from DAO. One
 * method reads the notifications still waiting for delivery; the other records delivery data for a
 * single notification by id. Errors never reach the caller: they come back as 0 or as an empty
 * DataSet.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class NotificacionPushDA : DAO
    {       
        public int ActualizarDatosEntregaNotificacionPush(int idNotificacion)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_ActualizarDatosEntregaNotificacionPush", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdNotificacion", idNotificacion);
                        
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                return 0;
            }
        }

        /// <summary>
        /// trae notificaciones pendientes de envio
        /// </summary>
        /// <returns>Dataset</returns>
        public DataSet TraerNotificacionesPushPendientesEntrega()
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerNotificacionesPushPendientesEntrega", this.conexion))
                    {                                                
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        // No Open call is needed because Fill opens and closes the connection. A
                        // procedure that returns nothing yields a DataSet with no tables, the same
                        // shape as the error path.
                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                return new DataSet();
            }
        }
    }
}
