/*
 * Offers two stored-procedure calls for Quadator on the connection inherited from DAO. One updates
 * online authorisation state for a given authorisation number and returns the @Resultado output,
 * or 0 on any exception. The other reads the Quadator EDS codes into a DataSet, or an empty one on
 * any exception. Both wrap the shared connection in a using block that disposes it when the call
 * ends.
 */
using IOTMensajes;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class CentralizadorQuadatorDA : DAO
    {
        #region Update


         /// <summary>
         /// Metodo que permite actualizar el estado de autorización OnLine 
         /// a las transacciones que no estaba completuo
         /// </summary>
         /// <param name="numeroAutorizacionOnLine"></param>
         public int ActualizarAutorizacionesFaltantesQuadator(string numeroAutorizacionOnLine)
         {
             // Returns the integer the procedure writes to @Resultado. A DBNull output or any
             // database error becomes 0, so 0 cannot separate a procedure result of 0 from a
             // failure.
             try
             {
                 int result = 0;
                 using (conexion)
                 {
                     conexion.Open();
                     using (SqlCommand command = new SqlCommand("IOT_ActualizarAutorizacionesFaltantesQuadator", conexion))
                     {
                         command.Parameters.AddWithValue("@NumeroAutorizacionOnLine", numeroAutorizacionOnLine);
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
         /// Metodo que permite traer los codigos EDS de Quadator creados por IOT
         /// </summary>
        /// <returns></returns>
         public DataSet TraerCodigosEDSQuadator()
         {
             // Takes no arguments. Fill opens and closes the connection itself, and each result
             // set the procedure returns becomes one table in the DataSet.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerCodigosEDSQuadator", conexion))    
                     {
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
                 // An error yields a DataSet with no tables, unlike a successful empty query,
                 // which yields a zero-row table.
                 return new DataSet();
             }
         }

         #endregion 
    }
}
