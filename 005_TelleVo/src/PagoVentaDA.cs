/*
 * Records a Mercado Pago payment against a sale. It calls IOT_ActualizarPagoVentaMercadoPago on
 * the conexion inherited from DAO and maps the integer @Resultado to a bool.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class PagoVentaDA : DAO
    {
        public bool ActualizarPagoVenta(PagoVentaModel pagoVentaModel)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ActualizarPagoVentaMercadoPago", conexion);

                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdVenta";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pagoVentaModel.IdVenta;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                // The value sent as @Referencia is the model's FormaPago.
                parametro.ParameterName = "@Referencia";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pagoVentaModel.FormaPago;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdFormaPago";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pagoVentaModel.IdFormaPago;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Valor";
                parametro.SqlDbType = SqlDbType.Decimal;
                parametro.Value = pagoVentaModel.Valor;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Resultado";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                // Opens the inherited connection directly. It is closed on both branches below and
                // in the catch.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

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
    }
}
