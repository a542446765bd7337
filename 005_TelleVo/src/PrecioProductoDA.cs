/*
 * Reads the base prices of a station's products by filling a DataSet from IOT_TraerPrecioProductos
 * and returning only its first table.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class PrecioProductoDA : DAO
    {
        /// <summary>
        /// Trae los precios base de los productos de una EDS
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public DataTable TraerPrecioProductos(int idEstacion)
        {
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPrecioProductos", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        // If the procedure produces no result set, this index throws. The catch
                        // then returns an empty DataTable, as it does for any other failure, so
                        // callers get a table with no columns instead of an error.
                        return resultado.Tables[0];
                    }
                }
            }
            catch (Exception ex)
            {
                DataTable resultado = new DataTable();
                return resultado;
            }
        }
                
    }
}
