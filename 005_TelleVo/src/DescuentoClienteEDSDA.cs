/*
 * Runs the IOT_ discount stored procedures on the inherited conexion connection and turns any
 * failure into a fallback value instead of an exception: false, -1 or an empty DataSet. Each
 * method wraps conexion in a using block, which disposes the shared connection when the method
 * ends. A disposed SqlConnection loses its connection string, so a second call on the same
 * instance fails to open and returns the fallback. The write methods open the connection
 * themselves, while the read methods leave opening and closing to SqlDataAdapter.Fill.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class DescuentoClienteEDSDA : DAO
    {
        /// <summary>
        /// Returns true only when the procedure runs without raising an error; the affected row
        /// count from ExecuteNonQuery is discarded, so an id that matches no row still yields true.
        /// </summary>
        public bool ActualizarDescuentoClienteEDS(int idDescuentoClienteEDS, decimal valor, bool esPorcentaje, DateTime fechaFinalizacion, bool activo)
        {
            try
            {
                bool resultado = false;
                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_ActualizarDescuentoClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdDescuentoClienteEDS", idDescuentoClienteEDS);
                        oCommand.Parameters.AddWithValue("@Valor", valor);
                        oCommand.Parameters.AddWithValue("@EsPorcentaje", esPorcentaje);
                        oCommand.Parameters.AddWithValue("@FechaFinalizacion", fechaFinalizacion);
                        oCommand.Parameters.AddWithValue("@Activo", activo);

                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        resultado = true;
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the scalar the procedure selects, converted to int, or -1 on any exception. If
        /// the procedure selects no row, ExecuteScalar gives null and Convert.ToInt32 turns it into
        /// 0; a database NULL instead throws InvalidCastException and ends as -1.
        /// </summary>
        public int InsertarDescuentoClienteEDS(int idDescuentoClienteEDS, int idClienteEDS, decimal valor, bool esPorcentaje, DateTime fechaFinalizacion, bool activo)
        {
            try
            {
                int resultado = -1;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_InsertarDescuentoClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        oCommand.Parameters.AddWithValue("@Valor", valor);
                        oCommand.Parameters.AddWithValue("@EsPorcentaje", esPorcentaje);
                        oCommand.Parameters.AddWithValue("@FechaFinalizacion", fechaFinalizacion);
                        oCommand.Parameters.AddWithValue("@Activo", activo);

                        oCommand.CommandType = CommandType.StoredProcedure;

                        resultado = Convert.ToInt32(oCommand.ExecuteScalar());
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// TraerDescuentoClienteEDS
        /// Trae el descuento del cliente
        /// </summary>
        /// <param name="idDescuentoClienteEDS">Identificador del descuento</param>
        /// <returns></returns>
        public DataSet TraerDescuentoClienteEDS(int idDescuentoClienteEDS)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // No Open call is needed here: Fill opens the closed connection for the query and
                // closes it again, and the using block then disposes it.
                using (conexion)
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerDescuentoClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdDescuentoClienteEDS", idDescuentoClienteEDS);
                        oCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlData = new SqlDataAdapter(oCommand))
                        {
                            sqlData.Fill(dataSet);
                        }
                    }
                }
                return dataSet;
            }
            catch (Exception)
            {
                // On failure the DataSet has no tables, so a caller indexing Tables[0] gets an
                // exception rather than an empty table.
                return new DataSet();
            }
        }

        /// <summary>
        /// TraerDescuentosClienteEDS
        /// Trae la lista de descuentos del cliente
        /// </summary>
        public DataSet TraerDescuentosClienteEDS(int idClienteEDS)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // Same pattern as TraerDescuentoClienteEDS, keyed by the client id; each result
                // set the procedure returns becomes one table in the DataSet, named Table, Table1
                // and so on.
                using (conexion)
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerDescuentosClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        oCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlData = new SqlDataAdapter(oCommand))
                        {
                            sqlData.Fill(dataSet);
                        }
                    }
                }
                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
