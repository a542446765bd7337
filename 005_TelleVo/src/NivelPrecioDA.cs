/*
 * Adds a new price level whose id is one more than the highest existing one. It reads that maximum
 * and inserts the new row on one opened connection inside a single using block.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class NivelPrecioDA:DAO
    {
        /// <summary>
        /// agrega un nivel de precio mas
        /// </summary>
        public void AgregarNivelPrecio()
        {
            try
            {
                DataSet dataSet = new DataSet();

                int resultado = 0;

                int idnivelPrecio = 0;

                // The using block disposes the object's connection when it ends, whether normally
                // or through an exception.
                using (conexion)
                {

                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerNivelPrecioMax", this.conexion))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {

                            sqlDataAdapter.Fill(dataSet);

                            DataTableReader dataTableReader = dataSet.Tables[0].CreateDataReader();

                            // Only the last row's IdNivel survives the loop. With no rows,
                            // idnivelPrecio stays 0 and the new level becomes 1.
                            while (dataTableReader.Read())
                            {
                                idnivelPrecio = Convert.ToInt32(dataTableReader["IdNivel"]);

                            }


                        }
                    }

                    //se suma el numero alto mas uno
                    idnivelPrecio++;

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_InsertarNivelPrecio", this.conexion))
                    {
                        // Id, name and description all carry the new number. For example, a
                        // maximum of 3 inserts level 4 with name "4" and description "4".
                        sqlCommand.Parameters.AddWithValue("@IdNivelPrecio", idnivelPrecio);
                        sqlCommand.Parameters.AddWithValue("@Nombre", idnivelPrecio.ToString());
                        sqlCommand.Parameters.AddWithValue("@Descripcion", idnivelPrecio.ToString());

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        resultado = Convert.ToInt32(sqlCommand.ExecuteScalar());

                    }

                    conexion.Close();

                }

            }
            catch (Exception exp)
            {
                // Rethrows the original exception unchanged, after the using block has disposed
                // the connection.
                throw;
            }
        }
    }
}
