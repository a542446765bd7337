/*
 * Wraps the datáfono stored procedures: registering a device for a station, listing the devices of
 * a station, and changing a device's access flag. Each method runs one stored procedure over the
 * conexion member from DAO inside a using block, and reads either the @Resultado output parameter
 * or a filled DataSet. No exception leaves these methods; each one is turned into a fixed fallback
 * value that the caller has to recognise.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace TelleVo
{
    public class DatafonoDA : DAO
    {
        /// <summary>
        /// Método que permite guardar la información del datáfono en el sistema
        /// </summary>
        public int insertarDatafono(string idDatafono, string idCorto, int idEstacion, bool activo)
        {
            try
            {
                int result;
                using (conexion)
                {
                    // ExecuteNonQuery needs an open connection, so it is opened here; the using
                    // block disposes conexion when the block ends.
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_InsertarDatafono", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.Parameters.AddWithValue("@IdDatafono", idDatafono);
                        command.Parameters.AddWithValue("@IdCorto", idCorto);
                        command.Parameters.AddWithValue("@Activo", activo);
                        command.Parameters.Add("@Resultado", SqlDbType.Bit);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // Convert.ToInt32 turns the bit's boolean into 1 or 0. A DBNull output
                        // makes it throw InvalidCastException, and the catch then returns 0, so 0
                        // means either a false result or a failure.
                        result = (Convert.ToInt32(command.Parameters["@Resultado"].Value));
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Método que permite consultar los datafonos almacenados en la base de datos
        /// </summary>
        public DataSet traerDatafonos(int idEstacion)
        {
            try
            {
                // The DataSet is created before the query, so whatever Fill adds is what the
                // caller gets back.
                DataSet tabla = new DataSet();
                using (conexion) 
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerDatafonos", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.CommandType = CommandType.StoredProcedure;
                        // conexion is never opened here, so Fill opens the closed connection
                        // itself and closes it again afterwards.
                        using(SqlDataAdapter adp = new SqlDataAdapter(command))
                        {
                            adp.Fill(tabla);
                        }
                    }
                }
                return tabla;
            }
            catch (Exception ex)
            {
                // On any error the caller gets a DataSet with no tables, so check Tables.Count
                // before reading Tables[0].
                return new DataSet();
            }
        }

        /// <summary>
        /// Método que permite desactivar el acceso a un datáfono
        /// </summary>
        public int desactivarDatafono(string idDatafono, bool estado)
        {
            try
            {
                bool result;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_DesactivarDatafono", conexion))
                    {
                        command.Parameters.AddWithValue("@IdDatafono", idDatafono);
                        // The flag is inverted: estado true sends @Activo as false, and estado
                        // false sends it as true.
                        command.Parameters.AddWithValue("@Activo", !estado);
                        command.Parameters.Add("@Resultado", SqlDbType.Bit);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        result = (Convert.ToBoolean(command.Parameters["@Resultado"].Value));
                    }
                    conexion.Close();
                }
                // The bit becomes 1 or 0, while the catch returns 400, so callers can tell an
                // exception apart from a false result.
                return result ? 1 : 0;
            }
            catch (Exception ex)
            {
                return 400;
            }
        }

    }
}
