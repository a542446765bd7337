/*
 * Wraps five SQL Server stored procedures for client accounts and their balances, all run over the
 * inherited connection field conexion. Each write method closes that connection, opens it, runs
 * its procedure and closes it again. Each read method only closes it and leaves opening to the
 * data adapter. No method throws: any exception becomes 0, false or an empty DataSet, so callers
 * see failure only through those return values.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class CuentaClienteEDSDA : DAO
    {
        public int ActualizarCuentaClienteEDS(int idCuentaCliente, int idClienteEDS, decimal cupoApertura, string idTipoCuentaCliente, decimal saldoActual, DateTime fechaCreacion, DateTime fechaFinalizacion, bool activo, string nombre, string centroCosto, int idNivelPrecio)
        {
            try
            {
                int resultado = 0;
                // Closing first (a no-op on a closed connection) resets a connection that an
                // earlier failed call left open, since Open throws on an already open
                // SqlConnection.
                conexion.Close();
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_ActualizarCuentaClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdCuentaCliente", idCuentaCliente);
                        oCommand.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        oCommand.Parameters.AddWithValue("@CupoApertura", cupoApertura);
                        oCommand.Parameters.AddWithValue("@IdTipoCuentaCliente", idTipoCuentaCliente);
                        oCommand.Parameters.AddWithValue("@SaldoActual", saldoActual);
                        oCommand.Parameters.AddWithValue("@FechaCreacion", fechaCreacion);
                        oCommand.Parameters.AddWithValue("@FechaFinalizacion", fechaFinalizacion);
                        oCommand.Parameters.AddWithValue("@Activo", activo);
                        oCommand.Parameters.AddWithValue("@Nombre", nombre);
                        oCommand.Parameters.AddWithValue("@CentroCosto", centroCosto);
                        oCommand.Parameters.AddWithValue("@IdNivelPrecio", idNivelPrecio);
                        // The output parameter has no input value, so the procedure alone decides
                        // what comes back.
                        oCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        oCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        // If the procedure leaves @Resultado null, the value is DBNull and
                        // Convert.ToInt32 throws, which the catch turns into 0.
                        resultado = Convert.ToInt32(oCommand.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // A failure here and a procedure that reports 0 give the caller the same result.
                return 0;
            }
        }

        public int InsertarCuentaClienteEDS(int idClienteEDS, decimal cupoApertura, string idTipoCuentaCliente, decimal saldoActual, DateTime fechaCreacion, DateTime fechaFinalizacion, bool activo, string nombre, string centroCosto, int idNivelPrecio)
        {
            try
            {
                int resultado = 0;
                conexion.Close();
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_InsertarCuentaClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        oCommand.Parameters.AddWithValue("@CupoApertura", cupoApertura);
                        oCommand.Parameters.AddWithValue("@IdTipoCuentaCliente", idTipoCuentaCliente);
                        oCommand.Parameters.AddWithValue("@SaldoActual", saldoActual);
                        oCommand.Parameters.AddWithValue("@FechaCreacion", fechaCreacion);
                        oCommand.Parameters.AddWithValue("@FechaFinalizacion", fechaFinalizacion);
                        oCommand.Parameters.AddWithValue("@Activo", activo);
                        oCommand.Parameters.AddWithValue("@Nombre", nombre);
                        oCommand.Parameters.AddWithValue("@CentroCosto", centroCosto);
                        oCommand.Parameters.AddWithValue("@IdNivelPrecio", idNivelPrecio);

                        oCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        oCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(oCommand.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Records a balance addition for one account with a note and the acting user, and reports
        /// only whether the call threw.
        /// </summary>
        public bool InsertarSaldoCuentaClienteEDS(int idCuentaClienteEDS, decimal adicionSaldo, string observacion, int idUsuario)
        {
            try
            {
                conexion.Close();
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_InsertarSaldoCuentaClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdCuentaClienteEDS", idCuentaClienteEDS);
                        oCommand.Parameters.AddWithValue("@AdicionSaldo", adicionSaldo);
                        oCommand.Parameters.AddWithValue("@Observacion", observacion);
                        oCommand.Parameters.AddWithValue("@IdUsuario", idUsuario);

                        oCommand.CommandType = CommandType.StoredProcedure;
                        // The scalar result is discarded, so true means only that no exception
                        // occurred, not that a row changed.
                        oCommand.ExecuteScalar();
                    }
                    conexion.Close();
                }
                // Reached only when the procedure and the Close call both succeed; a failure
                // before the closing Close leaves the connection open until the next call closes
                // it.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// TraerCuentaClienteEDS
        /// Trae la cuenta del cliente
        /// </summary>
        public DataSet TraerCuentaClienteEDS(int idCuentaCliente)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // No Open follows, because SqlDataAdapter.Fill opens a closed connection itself
                // and closes it again when done.
                conexion.Close();
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerCuentaClienteEDS", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdCuentaCliente", idCuentaCliente);
                        oCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlData = new SqlDataAdapter(oCommand))
                        {
                            // Each result set the procedure returns becomes one DataTable in the
                            // DataSet, in order, so a single SELECT fills Tables[0].
                            sqlData.Fill(dataSet);
                        }
                    }
                }
                return dataSet;
            }
            catch (Exception)
            {
                // Callers cannot tell a failed query from an account with no rows, because both
                // give a DataSet with no tables or no rows.
                return new DataSet();
            }
        }

        /// <summary>
        /// Same read pattern as the single-account lookup, but keyed by the client id, so it can
        /// return several accounts in one table.
        /// </summary>
        public DataSet TraerCuentasClienteEDS(int idClienteEDS)
        {
            try
            {
                DataSet dataSet = new DataSet();
                conexion.Close();
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerCuentasClienteEDS", conexion))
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
