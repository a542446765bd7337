/*
 * Reads, inserts and updates Mercado Pago order rows through stored procedures. Each call is built
 * from an OrdenMercadoPagoModel using explicitly typed SqlParameters. The lookup by station and
 * position returns the first result table and rethrows errors after closing the connection. The
 * two writes open the inherited conexion themselves, read an integer @Resultado and turn it into a
 * bool. They read that code differently: the update fails only on -1, while the insert succeeds
 * only on 1.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class OrdenMercadoPagoDA : DAO
    {
        /// <summary>
        /// Looks up orders using only the model's IdEstacion and IdPosicion; all other model fields
        /// are ignored.
        /// </summary>
        public DataTable BuscarOrdenMercadoPagoByEstacionPosicion(OrdenMercadoPagoModel ordenMercadoPagoModel)
        {
            DataSet DS = new DataSet();

            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerOrdenMercadoPagoByEstacionPosicion", this.conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdEstacion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Posicion";
                // Here the position is sent as VarChar under @Posicion, while both write methods
                // send IdPosicion as Int under @IdPosicion.
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.IdPosicion;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter adaptador = new SqlDataAdapter(cmd);
                // Fill opens the connection if it is closed and closes it afterwards. The first
                // result set is named "tabla" and any further ones tabla1, tabla2, and so on.
                adaptador.Fill(DS, "tabla");
                conexion.Close();

                // A procedure with no result set leaves DS without tables. An empty DataTable is
                // returned instead of null, so callers can read Rows without a null check.
                if (DS.Tables.Count > 0)
                {
                    return DS.Tables[0];
                }
                else
                {
                    return new DataTable();
                }
            }
            catch (Exception exp)
            {
                // Unlike the other methods in this file, the lookup passes errors on. The
                // connection is closed and the exception goes to the caller.
                conexion.Close();
                throw exp;
            }
        }

        /// <summary>
        /// Updates the order identified by IdOrden together with the station; every other model
        /// field is sent as a new value.
        /// </summary>
        public bool ActualizarOrdenMercadoPago(OrdenMercadoPagoModel ordenMercadoPagoModel)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ActualizarOrdenMercadoPagoByEstacionPosicion", conexion);

                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdOrden";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdOrden;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdEstacion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Fecha";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = ordenMercadoPagoModel.Fecha;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdVenta";
                parametro.SqlDbType = SqlDbType.Decimal;
                parametro.Value = ordenMercadoPagoModel.IdVenta;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@ExternalReference";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.ExternalReference;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Valor";
                // @Valor is sent as Float here, while @IdVenta is sent as Decimal.
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = ordenMercadoPagoModel.Valor;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Sincronizada";
                parametro.SqlDbType = SqlDbType.Bit;
                parametro.Value = ordenMercadoPagoModel.Sincronizada;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@OrdenGenerada";
                parametro.SqlDbType = SqlDbType.Bit;
                parametro.Value = ordenMercadoPagoModel.OrdenGenerada;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Id";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.Id;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@OrderStatus";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.OrderStatus;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdTurno";
                parametro.SqlDbType = SqlDbType.Int;
                // The model's Fk_IdTurno travels under the name @IdTurno.
                parametro.Value = ordenMercadoPagoModel.Fk_IdTurno;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Identificador";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.Identificador;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdPosicion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdPosicion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                // The output code gets no Value; it is read only after ExecuteNonQuery.
                parametro.ParameterName = "@Resultado";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                // cmd.Connection is the same conexion object, so this opens the inherited
                // connection. It is closed on every path below, including the catch.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

                // Only -1 counts as failure, so a @Resultado of 0 or 5 returns true. If the
                // procedure leaves it unset, DBNull makes Convert.ToInt32 throw and the catch
                // returns false.
                if (Convert.ToInt32(cmd.Parameters["@Resultado"].Value) == -1)
                {
                    conexion.Close();
                    return false;
                }
                else
                {
                    conexion.Close();
                    return true;
                }
            }
            catch (Exception exp)
            {
                conexion.Close();
                return false;
            }
        }

        public bool InsertarOrdenMercadoPago(OrdenMercadoPagoModel ordenMercadoPagoModel)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarOrdenMercadoPago", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdEstacion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Fecha";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = ordenMercadoPagoModel.Fecha;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdVenta";
                parametro.SqlDbType = SqlDbType.Decimal;
                parametro.Value = ordenMercadoPagoModel.IdVenta;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@ExternalReference";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.ExternalReference;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Valor";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = ordenMercadoPagoModel.Valor;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Sincronizada";
                parametro.SqlDbType = SqlDbType.Bit;
                parametro.Value = ordenMercadoPagoModel.Sincronizada;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@OrdenGenerada";
                parametro.SqlDbType = SqlDbType.Bit;
                parametro.Value = ordenMercadoPagoModel.OrdenGenerada;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Id";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.Id;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@OrderStatus";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.OrderStatus;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdTurno";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.Fk_IdTurno;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Identificador";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ordenMercadoPagoModel.Identificador;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdPosicion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = ordenMercadoPagoModel.IdPosicion;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Resultado";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

                // Stricter than the update: only exactly 1 is success, so 0, -1 and 2 all give
                // false.
                if (Convert.ToInt32(cmd.Parameters["@Resultado"].Value) == 1)
                {
                    conexion.Close();
                    return true;
                }
                else
                {
                    conexion.Close();
                    return false;
                }
            }
            catch (Exception exp)
            {
                // The message is written to the console before the connection is closed; the
                // caller only sees false.
                Console.WriteLine(exp.Message);
                conexion.Close();
                return false;
            }
        }
    }
}
