/*
 * Reads electronic-invoice records per station, per invoice number, or per resolution and invoice,
 * and voids one invoice, all through stored procedures on the inherited DAO connection. The three
 * readers return a filled DataSet, or a DataSet with no tables on any exception. The void
 * operation reports success as a bool taken from the procedure's scalar result. Each reader
 * disposes the shared connection through a using block. AnularFactura opens the connection through
 * its command and closes it after the scalar is read.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class ResolucionFacturacionElectronicaDA : DAO
    {
        
        /// <summary>
        /// Opens the connection explicitly, so Fill leaves it open until the using disposes it.
        /// </summary>
        public DataSet traerFacturas(int pIdEstacion)
        {
            try
            {
                DataSet dataset = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerFacturasElectronicasEstacion", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", pIdEstacion);

                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(dataset);
                        }

                    }
                }

                return dataset;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

         public DataSet TraerFacturasElectronicasNumFactura(int pIdEstacion,int numFactura)
        {
            try
            {
                DataSet dataset = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerFacturasElectronicasNumFactura", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                        comando.Parameters.AddWithValue("@NumFactura", numFactura);

                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(dataset);
                        }

                    }
                }

                return dataset;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Never calls Open: Fill opens the closed connection for the read and closes it again.
        /// </summary>
        public DataSet traerFactura(int idResolucion, int factura)
        {
            try
            {
                DataSet dataset = new DataSet();

                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerFacturaElectronica", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdResolucion", idResolucion);
                        comando.Parameters.AddWithValue("@Factura", factura);
                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(dataset);
                        }
                    }
                }

                return dataset;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }


        /// <summary>
        /// Builds five typed parameters and reads the single value the procedure returns. Returns
        /// true only when that value parses to a number above zero; for example, "1" gives true and
        /// "0" gives false. A null scalar causes a NullReferenceException, and a DBNull scalar
        /// turns into an empty string that int.Parse rejects; both end in the catch and give false.
        /// </summary>
        public bool AnularFactura(int idResolucion, int recibo, string motivo, int idUsuario)
        {
            try
            {
                SqlCommand comando = new SqlCommand("IOT_AnularFacturaElectronica", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdResolucion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idResolucion;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Factura";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = recibo;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Motivo";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = motivo;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaAnulacion";
                parametro.SqlDbType = SqlDbType.DateTime;
                // The void date is this process's local time when the call is made.
                parametro.Value = DateTime.Now;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdUsuario";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idUsuario;
                comando.Parameters.Add(parametro);

                comando.CommandType = CommandType.StoredProcedure;
                // comando.Connection is the same inherited connection passed to the constructor,
                // so this opens that connection.
                comando.Connection.Open();

                // The scalar goes through ToString and int.Parse, so a numeric value of any SQL
                // integer type is accepted as long as its text fits in an int.
                int anuladas = int.Parse(comando.ExecuteScalar().ToString());

                conexion.Close();

                return anuladas > 0;

            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
