/*
 * Stored-procedure data access for Puntored transactions. It reads a station's key, inserts a
 * transaction and its payment records, updates a transaction with its response data, and writes an
 * operation log entry. It can also swap one payment record for a set of new ones inside a single
 * SQL transaction. The synchronous single-call methods open and close the connection held in the
 * inherited conexion member, so two calls on one instance must not overlap. The async methods and
 * the payment swap each open their own connection from the cadena string. Every method passes its
 * values through addSQLParam rather than building SQL text from them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using System.Threading.Tasks;
using Entidades;

namespace TelleVo
{
    public class DAOPuntored : DAO
    {
        /// <summary>
        /// Connection string read once in the constructor; used only by the methods that create
        /// their own SqlConnection instead of the inherited conexion.
        /// </summary>
        protected string cadena;

        public DAOPuntored()
        {
            // The "conn" app setting is read with no check, so a missing key only shows up when a
            // method that uses cadena tries to open a connection.
            cadena = System.Configuration.ConfigurationSettings.AppSettings["conn"];
        }

        #region CONSULTAS

        /// <summary>
        /// Runs IOT_TraerClavePuntored for one station and returns the whole result table. An empty
        /// result is turned into an exception, so callers receive either at least one row or an
        /// error.
        /// </summary>
        public DataTable traerClavePuntored(int pIdEstacion)
        {
            DataSet resultado = new DataSet();
            try
            {
                // Opens the shared inherited connection; every exit path below closes it again,
                // either after the fill or in the catch.
                conexion.Open();
                SqlCommand comando = new SqlCommand("[IOT_TraerClavePuntored]",
                    conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(comando);
                da.Fill(resultado, "tabla");
                conexion.Close();
                // Tables[0] is the "tabla" table created by Fill. A station id with no matching
                // rows, for example 0, reaches the throw and is rethrown from the catch below.
                if (resultado.Tables[0].Rows.Count > 0)
                {
                    return resultado.Tables[0];
                }
                else
                {
                    throw new Exception("No se obtuvieron resultados de la estacion con id: " + pIdEstacion);
                }
                
            }
            catch (Exception q)
            {
                conexion.Close();
                throw q;
            }
        }
        #endregion

        #region TRANSACCIONES
        /// <summary>
        /// Este método permite la inserccion en la tabla transaccion puntored de une transaccion que se acaba de ejecutar
        /// </summary>
        /// <returns>Error o Correcto en caso de exito de la operacion</returns>
        public string insertarTransaccionPuntored(int pIdEstacion, DateTime FechaInicioTurno,
            int pIdIslero, int pIdCorte, DateTime pFecha, string pEstado, float pValor, string pNumCelular,
            string pCodigoOperador, string pOperador, string pCodigoCategoria, string pCategoria, string pCodigoPaquete, string pPaquete, string pSku) 
        {
            DataSet resultado = new DataSet();
            // Stays empty until the output parameter is read, and is returned only when
            // ExecuteNonQuery completes.
            string restorno = "";
            try
            {
                conexion.Open();
                using (SqlCommand comando = new SqlCommand("[IOT_InsertarPuntoredTransaccion]",
                    conexion))
                {
                    addSQLParam(comando, "@IdEstacion", SqlDbType.Int, pIdEstacion);
                    addSQLParam(comando, "@FechaInicioTurno", SqlDbType.DateTime, FechaInicioTurno);
                    addSQLParam(comando, "@IdIslero", SqlDbType.Int, pIdIslero);
                    addSQLParam(comando, "@IdCorte", SqlDbType.Int, pIdCorte);
                    addSQLParam(comando, "@Fecha", SqlDbType.DateTime, pFecha);
                    addSQLParam(comando, "@Estado", SqlDbType.VarChar, pEstado);
                    addSQLParam(comando, "@Valor", SqlDbType.Float, pValor);
                    addSQLParam(comando, "@NumCelular", SqlDbType.Char, pNumCelular);
                    addSQLParam(comando, "@CodigoOperador", SqlDbType.VarChar, pCodigoOperador);
                    addSQLParam(comando, "@Operador", SqlDbType.VarChar, pOperador);
                    addSQLParam(comando, "@CodigoCategoria", SqlDbType.VarChar, pCodigoCategoria);
                    addSQLParam(comando, "@Categoria", SqlDbType.VarChar, pCategoria);
                    addSQLParam(comando, "@CodigoPaquete", SqlDbType.VarChar, pCodigoPaquete);
                    addSQLParam(comando, "@Paquete", SqlDbType.VarChar, pPaquete);
                    addSQLParam(comando, "@Sku", SqlDbType.VarChar, pSku);
                    // Output parameter sized to 400 characters; the procedure reports its outcome
                    // here instead of through a result set. The summary describes this outcome as
                    // an error or success text.
                    comando.Parameters.Add("@Resultado", SqlDbType.VarChar, 400);
                    comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                    comando.CommandType = CommandType.StoredProcedure;
                    comando.ExecuteNonQuery();
                    // The output value is read only after ExecuteNonQuery completes, because
                    // output parameters are filled once the procedure has run.
                    restorno = Convert.ToString(comando.Parameters["@Resultado"].Value);
                }
                conexion.Close();
                return restorno;

            }
            catch (Exception q)
            {
                conexion.Close();
                throw q;
            }
        }

        /// <summary>
        /// Este método permite la actualizacion en la tabla transaccion puntored de una transaccion que se acaba de ejecutar
        /// </summary>
        public async Task<int> actualizarTransaccionPuntored(int pIdTransaccion, string pEstado, string  pMensajeRespuesta, string pCodigoRespuestaPuntored, string pIdPuntoredTransaccion)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(cadena))
                {
                    using (SqlCommand command = new SqlCommand("[IOT_ActualizarPuntoredTransaccion]",conn))
                    {
                        addSQLParam(command, "@IdTransaccion", SqlDbType.Int, pIdTransaccion);
                        addSQLParam(command, "@Estado", SqlDbType.VarChar, pEstado);
                        addSQLParam(command, "@MensajeRespuesta", SqlDbType.VarChar, pMensajeRespuesta);
                        addSQLParam(command, "@CodigoRespuestaPuntored", SqlDbType.VarChar, pCodigoRespuestaPuntored);
                        addSQLParam(command, "@IdPuntoredTransaccion", SqlDbType.VarChar, pIdPuntoredTransaccion);
                        command.CommandType = CommandType.StoredProcedure;

                        conn.Open();
                        int resultado = await command.ExecuteNonQueryAsync();
                        // A row count of 0 means no transaction matched pIdTransaccion. If the
                        // procedure suppresses row counts, ExecuteNonQueryAsync returns -1, and
                        // that case is treated as a failure as well.
                        if(resultado <= 0)
                        {
                            throw new Exception("Error al actualizar la transaccion en la base de datos. No se efectuó la operación.");
                        }
                        return resultado;
                    }
                }
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }               
        }

        /// <summary>
        /// Este método permite el registro de un log de una operacion realizada del modulo Puntored
        /// </summary>
        public async Task<int> insertarRegistroLogOperaciones(int pIdEstacion, string pCategoria, string pDescripcion)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(cadena))
                {
                    using (SqlCommand command = new SqlCommand("[IOT_InsertarLogOperacion]", conn))
                    {
                        addSQLParam(command, "@IdEstacion",     SqlDbType.Int,      pIdEstacion);
                        // The user id is always sent as 0 for these log entries.
                        addSQLParam(command, "@IdUsuario",      SqlDbType.Int, 0);
                        addSQLParam(command, "@Categoria",      SqlDbType.VarChar,  pCategoria);
                        addSQLParam(command, "@Descripcion",    SqlDbType.VarChar,  pDescripcion);

                        command.CommandType = CommandType.StoredProcedure;
                        conn.Open();
                        int resultado = await command.ExecuteNonQueryAsync();
                        if (resultado != 1)
                        {             
                            throw new Exception("Error al insertar el Log de Operacion: Puntored");
                        }
                        return resultado;
                    }
                }
            }
            catch(Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Inserts one payment for a Puntored transaction through IOT_InsertarPuntoredPagoVenta. It
        /// returns the first column of the first row the procedure selects, as a string. No
        /// returned row is reported as an exception.
        /// </summary>
        public string insertarPagoVentaPuntored(int pIdTransaccionPuntored, string pIdFormaPago, float pValor, string pReferencia)
        {
            DataSet resultado = new DataSet();
            try
            {
                conexion.Open();
                using (SqlCommand comando = new SqlCommand("[IOT_InsertarPuntoredPagoVenta]",
                    conexion))
                {
                    addSQLParam(comando, "@IdTransaccionPuntored", SqlDbType.Int, pIdTransaccionPuntored);
                    addSQLParam(comando, "@IdFormaPago", SqlDbType.VarChar, pIdFormaPago);
                    addSQLParam(comando, "@Valor", SqlDbType.Float, pValor);
                    addSQLParam(comando, "@Referencia", SqlDbType.VarChar, pReferencia);

                    comando.CommandType = CommandType.StoredProcedure;
                    SqlDataAdapter da = new SqlDataAdapter(comando);
                    da.Fill(resultado, "tabla");
                    // The connection is closed before the result is inspected, because the DataSet
                    // already holds the rows.
                    conexion.Close();
                    if (resultado.Tables[0].Rows.Count > 0)
                    {
                        return resultado.Tables[0].Rows[0][0].ToString();
                    }
                    else
                    {
                        throw new Exception("Error al insertar los datos. No fue posible efectuar exitosamente la transaccion.");
                    }
                }

            }
            catch (Exception q)
            {
                conexion.Close();
                throw q;
            }
        }

        /// <summary>
        /// Replaces the payment pIdPagoVentaOriginal with the payments in pPagosVenta as one unit
        /// of work. Each new payment is inserted inside a transaction. The original row is deleted
        /// and the transaction committed only when every insert reports one row and the amounts add
        /// up to pValorVenta. Returns true only after a commit, and false on a mismatch or on any
        /// exception.
        /// </summary>
        public bool cambiarFormaPagoPuntored(List<PagoVentaPuntored> pPagosVenta, int pValorVenta, int pIdPagoVentaOriginal)
        {
            bool resultado = false;
            try
            {
                // This local conexion shadows the inherited member within the using block; the
                // catch below refers to the inherited one.
                using (SqlConnection conexion = new SqlConnection(cadena))
                {
                    conexion.Open();
                    using (SqlCommand cmd = conexion.CreateCommand())
                    {
                        using (SqlTransaction tran = conexion.BeginTransaction())
                        {
                            cmd.Connection = conexion;
                            // The one command is bound to the transaction and reused for every
                            // insert and the delete, so all of them commit or roll back together.
                            cmd.Transaction = tran;
                            float valorTotalNuevosPagos = 0;
                            int resultadoInsercion = 0;
                            foreach (PagoVentaPuntored p in pPagosVenta)
                            {
                                // Parameters are cleared on each pass; otherwise the second
                                // payment would add duplicate parameter names to the same command.
                                cmd.Parameters.Clear();
                                addSQLParam(cmd, "@IdTransaccionPuntored", SqlDbType.Int, p.idPuntoredTransaccion);
                                addSQLParam(cmd, "@IdFormaPago", SqlDbType.VarChar, p.idFormaPago);
                                addSQLParam(cmd, "@Valor", SqlDbType.Float, p.valor);
                                addSQLParam(cmd, "@Referencia", SqlDbType.VarChar, p.referencia);
                                cmd.CommandText = "[IOT_InsertarPuntoredPagoVenta]";
                                cmd.CommandType = CommandType.StoredProcedure;
                                
                                resultadoInsercion = resultadoInsercion + cmd.ExecuteNonQuery();        
                                valorTotalNuevosPagos += p.valor;
                            }

                            // Example: payments of 30000 and 20000 against pValorVenta 50000 give
                            // two affected rows for two items and a total of 50000, so the swap
                            // commits. The sum is compared with exact equality, so any difference,
                            // even a fraction, rolls back. An empty list gives 0 rows and 0 total
                            // and commits only if pValorVenta is 0.
                            if (resultadoInsercion == pPagosVenta.Count && valorTotalNuevosPagos == pValorVenta)
                            {                            
                                cmd.Parameters.Clear();
                                addSQLParam(cmd, "@IdPagoVentaPuntored", SqlDbType.Int, pIdPagoVentaOriginal);
                                // The delete runs only after the replacements are in place and
                                // balanced, so the sale is never left without a payment record.
                                cmd.CommandText = "DELETE FROM [dbo].[PuntoredPagoVenta] WHERE IdPagoPuntored = @IdPagoVentaPuntored";
                                cmd.CommandType = CommandType.Text;
                                cmd.ExecuteNonQuery();

                                tran.Commit();
                                resultado = true;
                            }
                            else
                            {
                                // Rollback discards every insert done in the loop, leaving the
                                // original payment untouched, and the method returns false.
                                tran.Rollback();
                            }
                        }
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch(Exception e)
            {
                conexion.Close();
                return resultado;
            }
        }

        #endregion

        /// <summary>
        /// Builds a named parameter with an explicit SqlDbType and no size, then appends it to the
        /// command; the value is passed through as an object unchanged.
        /// </summary>
        private void addSQLParam(SqlCommand command, string paramName, SqlDbType type, object value)
        {
            SqlParameter parametro = new SqlParameter();
            parametro.ParameterName = paramName;
            parametro.SqlDbType = type;
            parametro.Value = value;
            command.Parameters.Add(parametro);
        }
    }
}
