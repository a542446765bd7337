/*
 * Stores, removes and lists happy-hour entries tied to a product price record. Insert and delete
 * each run a stored procedure over the conexion member from DAO and return its integer @Resultado
 * output, or 0 when anything throws. The list method fills a DataSet for one product price id and
 * returns an empty DataSet on error. An entry sent by InsertarHoraFeliz carries a flag for each
 * weekday, a start and an end time as text, and the happy-hour price.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace TelleVo
{
    public class HoraFelizDA : DAO
    {
        /// <summary>
        /// Método que permite insertar un registro de hora feliz asociado a un precio del producto
        /// </summary>
        public int InsertarHoraFeliz(int idPrecioProducto, bool domingo, bool lunes, bool martes, bool miercoles, bool jueves, bool viernes, bool sabado, string horaInicial, string horaFinal, decimal precio)
        {
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_InsertarHoraFeliz", conexion))
                    {
                        command.Parameters.AddWithValue("@IdPrecioProducto", idPrecioProducto);
                        // The seven weekday flags are sent as separate bit values. An entry for
                        // Saturday and Sunday only, for example, passes true for sabado and
                        // domingo and false for the other five.
                        command.Parameters.AddWithValue("@Domingo", domingo);
                        command.Parameters.AddWithValue("@Lunes", lunes);
                        command.Parameters.AddWithValue("@Martes", martes);
                        command.Parameters.AddWithValue("@Miercoles", miercoles);
                        command.Parameters.AddWithValue("@Jueves", jueves);
                        command.Parameters.AddWithValue("@Viernes", viernes);
                        command.Parameters.AddWithValue("@Sabado", sabado);
                        // Start and end times are passed as given, with no format check here, so
                        // their text must match whatever format the procedure expects.
                        command.Parameters.AddWithValue("@HoraInicial", horaInicial);
                        command.Parameters.AddWithValue("@HoraFinal", horaFinal);
                        command.Parameters.AddWithValue("@Precio", precio);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // Convert.ToInt32 throws on a DBNull output, and the catch returns 0, so 0
                        // means either a procedure result of 0 or a failure.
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
        /// Método que permite eliminar un registro de hora feliz
        /// </summary>
        public int EliminarHoraFeliz(int idHoraFeliz)
        {
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_EliminarHoraFeliz", conexion))
                    {
                        // The entry is identified by its own happy-hour id, not by the product
                        // price id the other two methods use.
                        command.Parameters.AddWithValue("@IdHoraFeliz", idHoraFeliz);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // The integer the procedure sets is returned as is, and an exception gives
                        // 0 instead.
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
        /// Método que permite traer los registros de hora feliz asociado a un precio producto de hora feliz en la estación
        /// </summary>
        public DataSet TraerHoraFelizPorIdPrecioProducto(int idPrecioProducto)
        {
            try
            {
                DataSet tabla = new DataSet();
                using (conexion)
                {
                    // The connection is not opened here, so Fill opens and closes it. Both an
                    // error and an empty result can give a DataSet with no rows, which callers
                    // should check before reading.
                    using (SqlCommand command = new SqlCommand("IOT_TraerHoraFelizPorIdPrecioProducto", conexion))
                    {
                        command.Parameters.AddWithValue("@IdPrecioProducto", idPrecioProducto);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter adp = new SqlDataAdapter(command))
                        {
                            adp.Fill(tabla);
                        }
                    }
                }
                return tabla;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
    }
}
