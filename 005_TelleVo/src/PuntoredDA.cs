/*
 * Data access for Puntored accounts. Each public method opens the connection inherited from DAO,
 * runs one stored procedure and turns its outcome into a return value. The query methods fill a
 * DataSet through a SqlDataAdapter. The account-creation and balance methods return the text the
 * procedure writes to the @Resultado output parameter, and ActualizarCuentaPuntored returns the
 * affected-row count. Optional arguments are sent only when they carry a value, so the procedure
 * decides what an absent one means. Every method catches all exceptions and returns an empty
 * DataSet, the exception message or 0 instead of rethrowing.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    /// <summary>
    /// Uses the conexion field it inherits from DAO, so all methods on one instance work through
    /// the same connection object.
    /// </summary>
    public class PuntoredDA : DAO
    {
        /// <summary>
        /// Trae el reporte de transacciones realizadas entre fechas, exclusivo para administrador
        /// </summary>
        /// <param name="pFechaInicial"></param> fecha en la que comienza el reporte
        /// <param name="pFechaFinal"></param> fecha en la que termina el reporte
        /// <returns></returns> DataSet con resultado de la consulta
        public DataSet TraerReportePuntoredAdministrador(DateTime pFechaInicial, DateTime pFechaFinal)
        {
            try
            {
                // Created before the connection opens so that a successful call returns a DataSet
                // even when the procedure produces nothing.
                DataSet dsReportePuntored = new DataSet();

                // The using block disposes the connection when it ends. Disposing also closes it
                // when Open or Fill throws before the explicit Close is reached.
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_TraerReporteTransaccionesPuntored" , conexion))
                    {
                        // Both dates are passed as DateTime values. Whether the end date is
                        // inclusive is decided inside the stored procedure.
                        oComando.Parameters.AddWithValue("@FechaInicial" , pFechaInicial);
                        oComando.Parameters.AddWithValue("@FechaFinal" , pFechaFinal);
                        // Without StoredProcedure the text would run as a plain SQL batch, and the
                        // parameters added above would not bind to the procedure's arguments.
                        oComando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                        {
                            // Fill adds one DataTable for each result set the procedure returns. A
                            // result set with no rows still yields a table with its columns.
                            oAdaptador.Fill(dsReportePuntored);
                        }
                    }
                    conexion.Close();
                }

                return dsReportePuntored;
            }
            catch(Exception)
            {
                // On any failure this returns a DataSet with no tables at all, so callers can
                // recognise failure by Tables.Count being zero rather than by a zero row count.
                return new DataSet(); ;
            }
        }


        /// <summary>
        /// Trae el detalle de la cuenta puntored de la eds indicada
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <returns></returns>
        public DataSet TraerDetalleCuentaPuntoredEDS(int pIdEstacion)
        {
            try
            {
                DataSet dsCuentaPuntoredEDS = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_TraerDetalleCuentaPuntoredEDS" , conexion))
                    {
                        // @IdEstacion selects the station whose account detail is returned.
                        oComando.Parameters.AddWithValue("@IdEstacion" , pIdEstacion);
                        oComando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                        {
                            oAdaptador.Fill(dsCuentaPuntoredEDS);
                        }
                    }
                    conexion.Close();
                }

                return dsCuentaPuntoredEDS;
            }
            catch (Exception)
            {
                // The same empty-DataSet result as the other queries, so a missing station and a
                // failed query look different only if the procedure returns a table for the
                // missing station.
                return new DataSet(); ;
            }
        }

        /// <summary>
        /// Trae las cuentas del banco puntored correspondientes a eds del pritalio
        /// </summary>
        /// <returns></returns>
        public DataSet TraerCuentasPuntoredEDS()
        {
            try
            {
                DataSet dsCuentaPuntoredEDS = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_TraerCuentasPuntoredEDS", conexion))
                    {
                        // No parameters are sent: which accounts are listed is decided entirely by
                        // the procedure.
                        oComando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                        {
                            oAdaptador.Fill(dsCuentaPuntoredEDS);
                        }
                    }
                    conexion.Close();
                }

                return dsCuentaPuntoredEDS;
            }
            catch (Exception)
            {
                return new DataSet(); ;
            }
        }


        /// <summary>
        /// Trae las estaciones a las que no se les ha asignado cuenta puntored
        /// </summary>
        /// <returns></returns>
        public DataSet TraerEstacionesSinCuentaPuntored()
        {
            try
            {
                DataSet dsEstacion = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_TraerEstacionesSinCuentaPuntored", conexion))
                    {
                        // No parameters are sent: the procedure alone decides which stations count
                        // as lacking an account.
                        oComando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                        {
                            oAdaptador.Fill(dsEstacion);
                        }
                    }
                    conexion.Close();
                }

                return dsEstacion;
            }
            catch (Exception)
            {
                return new DataSet(); ;
            }
        }


        /// <summary>
        /// Trae entre otras cosas el saldo actual de la cuenta pritalio 
        /// </summary>
        /// <returns></returns>
        public DataSet TraerSaldoActualPritalio()
        {
            try
            {
                DataSet dsPritalio = new DataSet();

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_TraerSaldoPritalioPuntored", conexion))
                    {
                        // No parameters are sent. The returned tables hold the current balance
                        // among other columns, whose layout is set by the procedure.
                        oComando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                        {
                            oAdaptador.Fill(dsPritalio);
                        }
                    }
                    conexion.Close();
                }

                return dsPritalio;
            }
            catch (Exception)
            {
                return new DataSet(); ;
            }
        }


        /// <summary>
        /// Crea una nueva cuenta de puntored para la edes que corresponda. Inicializa el ciclo de vida en el saldo inicial seleccionado.
        /// </summary>
        /// <param name="cuentaEDS">entity con atributos necesarios para crear el registro</param>
        /// <param name="pObservaciones">observaciones pertinentes</param>
        /// <returns></returns>
        public string CrearCuentaPuntoredEDS(PuntoredCuentaEDS cuentaEDS, string pObservaciones, DateTime pFechaVencimientoSaldo)
        {
            try
            {
                string result = "";

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_InsertarPuntoredCuentaEDS", conexion))
                    {
                        oComando.Parameters.AddWithValue("@IdEstacion", cuentaEDS.IdEstacion);
                        // The entity's SaldoActual is sent as the account's starting balance.
                        oComando.Parameters.AddWithValue("@SaldoInicialCuentaEDS", cuentaEDS.SaldoActual);
                        oComando.Parameters.AddWithValue("@Clave", cuentaEDS.Clave);
                        oComando.Parameters.AddWithValue("@PorcentajeGananciaPritalio", cuentaEDS.PorcentajeGananciaPritalio);
                        oComando.Parameters.AddWithValue("@IdUsuarioSkyCreador", cuentaEDS.IdUsuarioSkyCreador);
                        // A null pObservaciones leaves the parameter out entirely instead of
                        // sending DBNull, so the procedure applies whatever default it declares.
                        if (pObservaciones != null) {oComando.Parameters.AddWithValue("@Observaciones", pObservaciones);}
                        // DateTime.MinValue, which equals default(DateTime), means "no expiry
                        // date". A caller passes default(DateTime) to leave the parameter out.
                        if (pFechaVencimientoSaldo != DateTime.MinValue) { oComando.Parameters.AddWithValue("@FechaVencimientoSaldo", pFechaVencimientoSaldo); }
                        
                        // Output parameter sized to 400 characters. The procedure's status message
                        // comes back here, cut to that length.
                        oComando.Parameters.Add("@Resultado", SqlDbType.VarChar , 400);
                        oComando.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        oComando.CommandType = CommandType.StoredProcedure;
                        oComando.ExecuteNonQuery();
                        // Read only after ExecuteNonQuery, because output values arrive when the
                        // procedure finishes. A NULL output becomes an empty string through
                        // Convert.ToString.
                        result = Convert.ToString(oComando.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                // The exception text goes back through the same string as the procedure's message.
                // Nothing tells the caller which of the two it received.
                return ex.Message;
            }
        }


        //utilizada por administrador sky
        //entrega saldo a puntored
        /// <summary>
        /// Actualiza saldo distribuido a las cuentas puntored asociadas a las edes
        /// </summary>
        /// <param name="pSaldoRecargado"></param>
        /// <param name="pObservaciones"></param>
        /// <param name="pFechaVencimientoSaldo"></param>
        /// <param name="pIdUsuarioSky"></param>
        /// <returns></returns>
        public string ActualizarSaldoPuntoredPritalio( decimal pSaldoRecargado , string pObservaciones , DateTime pFechaVencimientoSaldo , int pIdUsuarioSky)
        {
            try
            {
                string result = "";

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_ActualizarSaldoPuntoredPritalio" , conexion))
                    {
                        // The recharged amount is sent unchanged. Any rules on its sign or size
                        // live in the procedure.
                        oComando.Parameters.AddWithValue("@SaldoRecargado" , pSaldoRecargado);
                        oComando.Parameters.AddWithValue("@IdUsuarioSky" , pIdUsuarioSky);
                        // Observations and expiry date follow the same omission rules as in
                        // CrearCuentaPuntoredEDS: null and DateTime.MinValue mean "not sent".
                        if (pObservaciones != null) { oComando.Parameters.AddWithValue("@Observaciones" , pObservaciones); }
                        if (pFechaVencimientoSaldo != DateTime.MinValue) { oComando.Parameters.AddWithValue("@FechaVencimientoSaldo" , pFechaVencimientoSaldo); }

                        oComando.Parameters.Add("@Resultado" , SqlDbType.VarChar , 400);
                        oComando.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        oComando.CommandType = CommandType.StoredProcedure;
                        oComando.ExecuteNonQuery();
                        // Returns the procedure's message, or an empty string if it left
                        // @Resultado NULL.
                        result = Convert.ToString(oComando.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                // A failed connection or procedure error returns the exception message as if it
                // were a normal result.
                return ex.Message;
            }
        }

        //REASIGNA A CADA EDS LO QUE LE CORRESPONDE
        //TENIENDO EN CUENTA LO RETORNADO, Y LO ENTREGADO PARA LA FECHA
        //LA VARIABLE @SALDORECARGADO PUEDE SER NEGATIVO, ES LA QUE INDICA DONDE ESTA CENTRALIZADO...

        public string ActualizarSaldoEDS(int pIdEstacion , decimal pSaldoRecargado , string pObservaciones , DateTime pFechaVencimientoSaldo , int pIdUsuarioSky)
        {
            try
            {
                string result = "";

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_ActualizarSaldoPuntoredCuentaEDS" , conexion))
                    {
                        oComando.Parameters.AddWithValue("@IdEstacion" , pIdEstacion);
                        // The amount is passed with its sign intact. For example, -50000 is sent
                        // as -50000 and the procedure decides what a negative amount means.
                        oComando.Parameters.AddWithValue("@SaldoRecargado" , pSaldoRecargado);
                        oComando.Parameters.AddWithValue("@IdUsuarioSky" , pIdUsuarioSky);
                        if (pObservaciones != null) { oComando.Parameters.AddWithValue("@Observaciones" , pObservaciones); }
                        // DateTime.MinValue means the expiry date is not sent.
                        if (pFechaVencimientoSaldo != DateTime.MinValue) { oComando.Parameters.AddWithValue("@FechaVencimientoSaldo" , pFechaVencimientoSaldo); }

                        oComando.Parameters.Add("@Resultado" , SqlDbType.VarChar , 400);
                        oComando.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        oComando.CommandType = CommandType.StoredProcedure;
                        oComando.ExecuteNonQuery();
                        // Output text limited to 400 characters, as declared just above.
                        result = Convert.ToString(oComando.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                // Failure text is returned in place of the procedure's message.
                return ex.Message;
            }
        }



        /// <summary>
        /// Actualiza los datos de la cuenta puntored de la EDS
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pClave"></param>
        /// <param name="pPorcentajeGananciaPritalio"></param>
        /// <param name="pActivo"></param>
        /// <returns></returns>
        public int ActualizarCuentaPuntored( int pIdEstacion , string pClave , decimal? pPorcentajeGananciaPritalio , bool? pActivo)
        {
            try
            {
                // Holds ExecuteNonQuery's row count, not a status from the procedure.
                int result;

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oComando = new SqlCommand("IOT_ActualizarCuentaPuntoredEDS" , conexion))
                    {

                        oComando.Parameters.AddWithValue("@IdEstacion" , pIdEstacion);
                        // Each of these three fields is sent only when non-null. For example,
                        // passing null for pClave and false for pActivo sends @IdEstacion and
                        // @Activo only, so just those values reach the procedure.
                        if(pClave!=null){oComando.Parameters.AddWithValue("@Clave" , pClave);}
                        if (pPorcentajeGananciaPritalio != null) { oComando.Parameters.AddWithValue("@PorcentajeGananciaPritalio" , pPorcentajeGananciaPritalio); }
                        if (pActivo != null) { oComando.Parameters.AddWithValue("@Activo" , pActivo); }

                        oComando.CommandType = CommandType.StoredProcedure;
                        // ExecuteNonQuery returns the rows affected by the procedure's statements,
                        // or -1 if the procedure reports no row counts.
                        result = oComando.ExecuteNonQuery();
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception)
            {
                // An exception returns 0, the same value as a successful call that changed no
                // rows.
                return 0;
            }
        }


    }
}
