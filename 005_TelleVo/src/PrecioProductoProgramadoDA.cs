/*
 * Reads and inserts scheduled product prices for a station through stored procedures on the
 * connection inherited from DAO. The read returns the whole DataSet, or an empty one on failure.
 * The insert returns the scalar the procedure selects, with -1 reserved for failure.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class PrecioProductoProgramadoDA : DAO
    {
        #region Prototipos

        public DataSet TraerPreciosProductoProgramados(int idEstacion)
        {
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPreciosProductoProgramados", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        // Fill opens and closes the connection itself; on any failure the catch
                        // returns a DataSet with no tables.
                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                DataSet resultado = new DataSet();
                return resultado;
            }
        }


        #endregion

        /// <summary>
        /// Inserta un precio de producto programado
        /// </summary>
        /// <returns></returns>
        public int InsertarPrecioProductoProgramado(DateTime fechaProgramacion, decimal precio, String idFamiliaProducto, int idNivelPrecio, int idEstacion, int idUsuario)
        {
            try
            {
                // -1 is the failure value here, unlike the 0 used by the insert methods of the
                // other data classes.
                int resultado = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarPrecioProductoProgramado", conexion))
                    {
                        cmd.Parameters.AddWithValue("@FechaProgramacion", fechaProgramacion);
                        cmd.Parameters.AddWithValue("@Precio", precio);
                        cmd.Parameters.AddWithValue("@IdFamiliaProducto", idFamiliaProducto);
                        cmd.Parameters.AddWithValue("@IdNivelPrecio", idNivelPrecio);
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        // ExecuteScalar reads the first column of the first row. If the procedure
                        // selects no row, it returns null and Convert.ToInt32 gives 0; a DBNull
                        // value throws instead and ends in the catch's -1.
                        resultado = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return -1;
            }

        }
    }
}
