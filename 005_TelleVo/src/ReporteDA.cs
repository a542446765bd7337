/*
 * Runs reporting stored procedures on SQL Server and returns their result sets as DataSets for
 * dashboards, invoices, sales, shifts, tanks, fleets and payments. Every public method follows one
 * path: build a SqlCommand of type StoredProcedure on the inherited conexion, bind its arguments
 * as named parameters with AddWithValue, let a SqlDataAdapter fill a new DataSet, and return it.
 * The connection comes from the DAO base class and sits in a using block, so whatever conexion
 * yields is disposed when each call ends. Any exception is caught and becomes an empty DataSet, so
 * callers see failure only as a DataSet with no tables.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Inherits conexion from DAO and declares no fields of its own, so nothing is carried between
    /// calls except what DAO keeps behind conexion.
    /// </summary>
    public class ReporteDA : DAO
    {

        /// <summary>
        /// Trae kpis del dashboard, consolidado de motobombas, consolidado de productos, consolidado de inventario, consolidado de boquillas, conteo de alarmas, conteo de SKYs
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerKPIsDashboardEDS(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, string bandera)
        {
            // Everything from creating the DataSet to returning it sits inside the try. A
            // connection that will not open, a procedure the server cannot find and a parameter
            // the server rejects all end in the catch below instead of reaching the caller.
            try
            {
                // Filled in place by the adapter below. Each result set the procedure returns
                // becomes one DataTable, named Table, Table1 and so on in the order the procedure
                // produces them, so callers index tables by position.
                DataSet _dsResultado = new DataSet();

                // The using statement disposes conexion when the block exits, whether Fill
                // succeeds or throws. A later call on this same instance therefore works only if
                // conexion yields a usable connection again, a rule that holds for every method in
                // this class.
                using (conexion)
                {
                    // The string is a procedure name, not a SQL statement; it runs as a call only
                    // because CommandType is set to StoredProcedure before Fill executes the
                    // command.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerKPIsDashboardEDS", conexion))
                    {
                        // Parameters bind to the procedure by name, so the order of these Add
                        // calls does not matter. AddWithValue infers the SQL type from the CLR
                        // type: int becomes int, DateTime becomes datetime and string becomes
                        // nvarchar sized to the value.
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // datetime cannot hold values before the year 1753, so passing
                        // DateTime.MinValue here makes the command throw when Fill runs, and the
                        // catch then returns an empty DataSet.
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        // A null bandera gives a parameter whose Value is null, which SqlClient
                        // does not send. The server then reports a missing parameter unless the
                        // procedure declares a default, and that error also lands in the catch.
                        _command.Parameters.AddWithValue("@Bandera", bandera);
                        // Only has to be set before Fill runs. Left at the default Text, the
                        // procedure name would be executed as a bare statement and the parameters
                        // would not reach the procedure's own parameters.
                        _command.CommandType = CommandType.StoredProcedure;

                        // The adapter wraps the command for this single Fill and is disposed right
                        // after, so no adapter outlives the call.
                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            // Fill opens the connection itself when it is closed and closes it
                            // again afterwards, which is why no Open call appears anywhere in this
                            // class.
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                // The DataSet is disconnected from the server, so callers can read it after the
                // using blocks have closed the command and the connection.
                return _dsResultado;

            }
            catch (Exception)
            {
                // Catches every exception type, including timeouts and SQL errors, and hands back
                // a DataSet with Tables.Count equal to 0 and no message. Checking the table count
                // is the only way a caller can tell that the query failed.
                return new DataSet();
            }
        }

        
        /// <summary>
        /// Trae kpis del dashboard, diario suma de los productos
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerKPIsDashboardDiario(int idEstacion, DateTime fecha)
        {
            try
            {
                // A new DataSet on each call, so rows from one call never mix with those of an
                // earlier call on the same instance.
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Sends only the station and one date, unlike the range-based dashboard query
                    // above, which also sends a bandera string and two dates.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerKPIsDasboardDiario", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // fecha is sent with its full time part; nothing here trims it to
                        // midnight. A caller passing 14:30 sends 14:30, and any grouping by day is
                        // left to the procedure.
                        _command.Parameters.AddWithValue("@Fecha", fecha);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // As in the first method, a failed query yields an empty DataSet instead of an
                // exception.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae kpis del dashboard, dela canastilla 
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerKPIsDashboardCanastillaDiario(int idEstacion, DateTime fecha)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Takes the same two inputs as the daily product KPIs above and differs only
                    // in the procedure it names, so one station id and one date can feed both
                    // calls.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerKPIsDasboardCanastillaDiario", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // Bound as datetime with its time part intact, exactly as in the daily
                        // product KPI call.
                        _command.Parameters.AddWithValue("@Fecha", fecha);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet here cannot be told apart from a failure in the sibling daily
                // call; each method reports only its own outcome.
                return new DataSet();
            }
        }




        /// <summary>
        /// Trae kpis del dashboard del propietario de la flota
        /// </summary>
        /// <param name="idClienteEDS"></param>
        public DataSet TraerKPIsDasboardPropietarioFlota(int idClienteEDS)
        {
            try
            {
                // The DataSet exists before the connection is touched, so even a connection
                // failure has a result object to fall back on in the catch.
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    using (SqlCommand _command = new SqlCommand("IOT_TraerKPIsDasboardPropietarioFlota", conexion))
                    {
                        // The client id is the only value sent; no station and no dates are bound,
                        // so any time limit on the dashboard, if one exists, is decided inside the
                        // procedure.
                        _command.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet, the same as for the station-level dashboard
                // methods.
                return new DataSet();
            }
        }



        /// <summary>
        /// Trae el reporte de facturas anuladas para la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteFacturasAnuladas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Range version of the voided-invoice report. A second overload below with the
                    // same name takes an invoice number instead of dates.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturasAnuladas", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The C# names fechaInicio and fechaFin are bound to the SQL keys
                        // @FechaInicial and @FechaFinal. The match is made by these string keys,
                        // so renaming the C# arguments is harmless but changing the strings is
                        // not.
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // A date range the procedure finds empty and a failed query can both leave the
                // caller with no rows, but only failure returns a DataSet with zero tables.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte de la factura anulada para la estación y el número de factura enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="numFactura"></param>
        public DataSet TraerReporteFacturasAnuladas(int idEstacion, int numFactura)
        {
            // Overload chosen by argument types: TraerReporteFacturasAnuladas(5, 1234) picks this
            // one and calls the single-invoice procedure, while a call with two DateTime values
            // after the station id picks the range version above.
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturaAnulada", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The invoice number travels as a plain int; no check is made here for
                        // zero or negative values, which go to the procedure as they are.
                        _command.Parameters.AddWithValue("@NumFactura", numFactura);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // A missing invoice and a failed query look alike to callers that check only for
                // rows.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de facturas electronicas anuladas para la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Electronic-invoice counterpart of the voided-invoice range report, with the
                    // same three inputs bound under the same keys.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturasElectronicasAnuladas", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // fechaInicio and fechaFin go out unchanged; unlike the basket-and-islero
                        // report further down, no time is added to the end bound.
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Errors are absorbed into an empty DataSet, as everywhere in this class.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de la factura electronica anulada para la estación y el número de factura enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="numFactura"></param>
        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, int numFactura)
        {
            // Overload picked when the second argument is an int, mirroring the pair of plain
            // voided-invoice methods above.
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturaElectronicaAnulada", conexion))
                    {
                        // Only the station id and the invoice number are sent; the procedure named
                        // above takes no dates.
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@numFactura", numFactura);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet on any exception.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte de facturas de combustible para la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerFacturasCombustible(int idEstacion,DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Range overload of the fuel-invoice report; the int overload below names a
                    // different procedure for a single invoice.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturasCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The range bounds are sent as the caller built them, with their time
                        // parts; a midnight end date stays at 00:00.
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet rather than an exception.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte de la factura de combustible para la estación y el número de factura enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="numFactura"></param>
        public DataSet TraerFacturasCombustible(int idEstacion, int numFactura)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Single-invoice overload: the same method name as the range version, with a
                    // different procedure chosen by the int second argument.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteFacturaCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // Bound under @NumFactura, the same key used by the plain voided-invoice
                        // lookup above.
                        _command.Parameters.AddWithValue("@NumFactura", numFactura);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An unknown invoice number and a failed query both leave the caller without rows.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte de calibraciones para la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteCalibraciones(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Calibration report for one station over a date range; its three parameter
                    // keys match those of the voided-invoice range reports.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteCalibraciones", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // No order between the two dates is enforced here; a start after the end
                        // is passed through and left to the procedure.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any failure collapses into an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de conciliación de inventario de combustibles para el tanque y las fechas enviadas
        /// </summary>
        /// <param name="idTanque"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteConciliacionInventarioCombustible(int idTanque, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Keyed by tank instead of station, so the caller must already hold a tank id;
                    // no station id is sent.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteConciliacionInventarioCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdTanque", idTanque);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicio);
                        // Both bounds go out unchanged and are bound under the same @FechaInicial
                        // and @FechaFinal keys used by the station-level reports.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet comes back on any exception, including one for a tank id the
                // procedure rejects.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte del corte para la estación.
        /// IdEstacion, Islero, Venta, Altura del líquido, Estado del tanque, Volumen, Aforo, Inventarios, EDS
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteCorte(string horaCorte, DateTime fechaDia, int idEstacion)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // The cut-off hour arrives as a string rather than a time value, so its format
                    // is whatever the procedure accepts; nothing here parses or checks it.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteCorte", conexion))
                    {
                        // Sent as nvarchar; a null horaCorte is not sent at all, and the resulting
                        // missing-parameter error ends in the catch.
                        _command.Parameters.AddWithValue("@HoraCorte", horaCorte);
                        // fechaDia and horaCorte travel separately; they are never combined into
                        // one DateTime here.
                        _command.Parameters.AddWithValue("@FechaDia", fechaDia);
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any failure, including a cut-off hour the procedure cannot convert, returns an
                // empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte detalle de ventas combustible con canasta para la estación y un islero dado entre un rango de fechas enviado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        /// <param name="idIslero"></param>
        public DataSet TraerReporteDetalleVentasCombustibleCanastaIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                // Adds 23 hours and then 59 minutes to the end bound. A fechaFinal at 00:00
                // becomes 23:59 of the same day, so that day's earlier sales fall inside the
                // range. The time is added, not set: a fechaFinal already at 10:00 becomes 09:59
                // of the next day. Seconds stay at 00, so the bound is 23:59:00.
                fechaFinal = fechaFinal.AddHours(23);
                fechaFinal = fechaFinal.AddMinutes(59);


                using (conexion)
                {
                    // The procedure name lacks the word Islero even though an islero id is passed,
                    // and its date keys are @FechaInicio and @FechaFin, not the @FechaInicial and
                    // @FechaFinal used by the non-basket islero report below.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteDetalleVentasCombustibleCanasta", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicial);
                        // Receives the adjusted end bound from above, not the caller's original
                        // value.
                        _command.Parameters.AddWithValue("@FechaFin", fechaFinal);
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // The date adjustment happens inside the try, but adding 23 hours 59 minutes can
                // only fail near DateTime.MaxValue; such a failure also returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de la factura electrónica para la estación y el número de factura enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="numFactura"></param>
        public DataSet TraerReporteFacturasTurnoNumFactura(int idEstacion, int numFactura)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Looks up one electronic invoice by number; the range method
                    // TraerReporteFacturasTurno below names the same procedure without the
                    // NumFactura suffix.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerVentasFacturasElectronicasEstacionNumFactura", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The invoice number is bound as int with no range check here.
                        _command.Parameters.AddWithValue("@NumFactura", numFactura);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet signals failure, as in every method here.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte del consolidado para la estación enviada, en el turno enviado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idIslero"></param>
        /// <param name="fechaInicioTurno"></param>
        /// <param name="idTurno"></param>
        public DataSet TraerReporteConsolidadoTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Takes a station, an islero, the shift start and the shift id;
                    // TraerReporteVentasPorTurno further down sends the first three of these but
                    // no shift id.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteConsolidadoTurno", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        // The shift start is sent as a full datetime, so the caller must pass the
                        // exact value the procedure compares against, including its time part.
                        _command.Parameters.AddWithValue("@FechaInicioTurno", fechaInicioTurno);
                        _command.Parameters.AddWithValue("@IdTurno", idTurno);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception results in an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de las facturas electronicas de la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerReporteFacturasTurno(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Station-wide counterpart of TraerReporteFacturasTurnoNumFactura above, which
                    // names the same procedure with a NumFactura suffix to fetch a single invoice.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerVentasFacturasElectronicasEstacion", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // On failure the caller receives an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas de combustible de flota de todos los clientes del propietario EDS, por placa y rango de fechas
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="placa"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteVentasCombustibleFlotaTodosLosClientes(int idEstacion, int idPropietarioEDS, string placa, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Fleet sales across all clients of an owner; the per-client version
                    // TraerReporteVentasCombustibleFlota below takes a client id instead of the
                    // owner and station ids.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasCombustibleFlotaTodosClientesEDS", conexion))
                    {
                        // Bound before the station id, but parameters match by name, so this order
                        // has no effect on how the procedure receives them.
                        _command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // placa is sent as nvarchar; a null placa is not sent at all, and the
                        // missing-parameter error falls into the catch unless the procedure
                        // declares a default.
                        _command.Parameters.AddWithValue("@Placa", placa);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet comes back for every kind of failure.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de consignaciones para el turno enviado
        /// </summary>
        /// <param name="idTurno"></param>
        public DataSet TraerReporteConsignacionesPorTurno(int idTurno)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // The shift id is the only value sent; no station id or dates go with it.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteConsignacionesPorTurno", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdTurno", idTurno);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet if the procedure call fails.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de la copia del recibo para la estación y venta enviadas
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idVenta"></param>
        public DataSet TraerReporteCopiaRecibo(int idEstacion, int idVenta)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Receipt copy for a single sale, keyed by station and sale id; the basket
                    // variant below takes the same two ints.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteCopiaRecibo", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The sale id is sent as int with no check for zero or negative values.
                        _command.Parameters.AddWithValue("@IdVenta", idVenta);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure and an unknown sale id both leave the caller without rows.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de la copia del recibo de venta de canastilla para la estación y venta enviadas
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idVenta"></param>
        public DataSet TraerReporteCopiaReciboCanastilla(int idEstacion, int idVenta)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Same inputs as the fuel receipt copy above; only the procedure name differs,
                    // so the caller chooses between fuel and basket by calling one method or the
                    // other.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteCopiaReciboCanastilla", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // Bound under @IdVenta, the same key the fuel receipt copy uses.
                        _command.Parameters.AddWithValue("@IdVenta", idVenta);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte del detalle del movimiento del saldo para un cliente por un rango de fechas, donde se presenta el saldo inicial y final
        /// </summary>
        /// <param name="idCuentaCliente"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerReporteDetalleMovimientoSaldoCuentaCliente(int idCuentaCliente, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Keyed by a client account id instead of a station, together with a date
                    // range.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteDetalleMovimientoSaldoCuentaCliente", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdCuentaCliente", idCuentaCliente);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // Opening and closing balances depend on these bounds, which are sent
                        // exactly as given, with no time added to the end date.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet is returned when the procedure call fails.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte detalle de ventas combustible para la estación y el rango de fechas enviado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerReporteDetalleVentasCombustible(int idEstacion,DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Station-wide fuel sales detail for a date range, with no islero filter.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteDetalleVentasCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // Unlike the basket-and-islero variant above, fechaFinal is sent
                        // untouched, so a midnight end date stays at 00:00 here.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet.
                return new DataSet();
            }
        }




        /// <summary>
        /// Trae el reporte detalle de ventas combustible para la estación y un islero dado entre un rango de fechas enviado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        /// <param name="idIslero"></param>
        public DataSet TraerReporteDetalleVentasCombustibleIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Adds the islero filter to the station-wide detail report above and keeps its
                    // @FechaInicial and @FechaFinal keys.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteDetalleVentasCombustibleIslero", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        // Sent as a plain int; this method has no value that skips the islero
                        // filter, unlike the Puntored report further down, where -2 leaves
                        // @IdIslero unsent.
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception yields an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de eficiencia de flujo de combustible para la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteEficienciaPorFlujoCombustible(int idEstacion)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Only the station id is sent; the procedure receives no dates or islero.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteEficienciaPorFlujoCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet on failure.
                return new DataSet();
            }
        }




        /// <summary>
        /// Trae el reporte de ventas combustible de un islero dado, en el rango de fechas enviadas
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        /// <param name="idIslero"></param>
        public DataSet TraerReporteVentasCombustibleIslero(int idEstacion,DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Uses the same four inputs and keys as
                    // TraerReporteDetalleVentasCombustibleIslero above and names a different
                    // procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasCombustibleIslero", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // The end bound goes out as given, with no 23:59 adjustment.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure produces an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte historico de facturacion de modulos SKY para el mes y año dados de la estación enviada
        /// </summary>
        /// <param name="ano"></param>
        /// <param name="mes"></param>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteHistoricoFacturacionModulosSKY(int ano, int mes, int idEstacion)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // The period is given as separate year and month ints, not as a date range.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteHistoricoFacturacionModulosSKY", conexion))
                    {
                        _command.Parameters.AddWithValue("@Ano", ano);
                        // No range check is made here: a mes of 13 or 0 is sent as it is, and the
                        // procedure decides what happens.
                        _command.Parameters.AddWithValue("@Mes", mes);
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any error, including one the procedure raises for an invalid month, returns an
                // empty DataSet.
                return new DataSet();
            }
        }



        /// <summary>
        /// Trae el reporte lecturas electrónicas de la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteLecturasElectronicas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Electronic readings for one station over a range; this procedure uses the
                    // @FechaInicio and @FechaFin keys.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteLecturasElectronicas", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        // The end bound is sent untouched, including any time part the caller set.
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet comes back if the call fails.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de próximos servicios a realizar en dispensadores de la estación enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteProximosServiciosDispensadores(int idEstacion)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Looks ahead by station only; no date is passed, so the reference point for
                    // upcoming services is taken inside the procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteProximosServiciosDispensadores", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte del resumen de ventas de la EDS para la estación enviada, con sus depósitos
        /// </summary>
        /// <param name="idEstacion"></param>
        public DataSet TraerReporteResumenVentasEDS(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Same three inputs and keys as TraerReporteResumenVentasEDSPorDia below; the
                    // two differ only in the procedure they call.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteResumenVentasEDS", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        // fechaFin is passed as given; a midnight value stays at 00:00.
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet on any exception.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de la tabla de aforo para un tanque
        /// </summary>
        /// <param name="idTanque"></param>
        public DataSet TraerReporteTablaAforo(int idTanque)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Keyed by tank only, like the inventory reconciliation report; no station id
                    // is sent.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteTablaAforo", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdTanque", idTanque);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet signals failure.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas combustible de flota de un cliente determinado por placa y fecha
        /// </summary>
        /// <param name="idClienteEDS"></param>
        /// <param name="placa"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteVentasCombustibleFlota(int idClienteEDS, string placa, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Per-client fleet sales; the all-clients version above sends an owner id and
                    // a station id instead of the client id.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasCombustibleFlota", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        // A null placa is not sent, and the missing-parameter error then returns
                        // an empty DataSet through the catch.
                        _command.Parameters.AddWithValue("@Placa", placa);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure yields an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas del cliente EDS dado en el rango de fechas enviado
        /// </summary>
        /// <param name="idClienteEDS"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteVentasDetalladasPorClienteEDS(int idClienteEDS, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Detailed sales for one EDS client over a range; no station id or plate
                    // filter is sent.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasDetalladasPorClienteEDS", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        // Bound under @FechaFin, as in the fleet reports above.
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet when the call fails.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas del islero enviado en el turno dado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idIslero"></param>
        /// <param name="fechaInicioTurno"></param>
        public DataSet TraerReporteVentasPorTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Sales by islero and shift start, without the shift id that the consolidated
                    // shift report sends.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasPorTurno", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        // The shift start is sent with its time part, so it has to match the
                        // stored value the procedure looks for.
                        _command.Parameters.AddWithValue("@FechaInicioTurno", fechaInicioTurno);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception results in an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae los turnos de la estación enviada en la fecha dada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fecha"></param>
        public DataSet TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Lists the shifts of a station for one date; fecha keeps whatever time part
                    // the caller gives it.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerTurnosPorEstacionYFecha", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@Fecha", fecha);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae los cortes de la estación enviada en el rango de fechas dado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerCortesPorEstacionYFecha(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Range form of the cut listing; TraerCortesPorEstacionYFechaDia below takes a
                    // single date and names its own procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerCortesPorEstacionYFecha", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // Both bounds go out as given, with no adjustment to the end of the day.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet is returned on failure.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte del corte del día para el rango de fechas enviado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerReporteCorteDia(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Day cut report over a range, bound with the same keys as the cut listing
                    // above.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteCorteDia", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any error returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas en canastilla para la Estacion con la fecha de inicio de turno especificada y el id del turno enviada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idIslero"></param>
        /// <param name="fechaInicioTurno"></param>
        /// <param name="idTurno"></param>
        public DataSet TraerReporteDetalleVentasCanastaTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Basket sales for one shift, taking the same four inputs and keys as the
                    // consolidated shift report.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteDetalleVentasCanastaTurno", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        _command.Parameters.AddWithValue("@FechaInicioTurno", fechaInicioTurno);
                        // The shift id is sent alongside the shift start; both values are bound
                        // and neither replaces the other.
                        _command.Parameters.AddWithValue("@IdTurno", idTurno);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure yields an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte ventas de los canasta de la estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteComprobanteDiarioVentasCanasta(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Daily basket voucher for a station over a range; the fuel voucher below
                    // takes the same inputs and keys.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteComprobanteDiarioVentasCanasta", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        // The end bound is passed unchanged.
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Returns an empty DataSet if the procedure call fails.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas de combustible de la estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteComprobanteDiarioVentasCombustible(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Fuel counterpart of the basket voucher above: same three inputs, different
                    // procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteComprobanteDiarioVentasCombustible", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception produces an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte del resumen de ventas de la EDS para la estación enviada, con sus depósitos
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        public DataSet TraerReporteResumenVentasEDSPorDia(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Per-day form of TraerReporteResumenVentasEDS; the inputs and keys are
                    // identical and only the procedure differs.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteResumenVentasEDSPorDia", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFin", fechaFin);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el reporte de ventas en canastilla para todos los turnos en el rango de fechas dado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        /// <param name="islas"></param>
        public DataSet TraerReporteVentasCanastillaTurnos(int idEstacion, DateTime fechaInicio, DateTime fechaFin, string islas)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // The procedure takes @FechaInicial and @FechaFinal even though the C#
                    // arguments are named fechaInicio and fechaFin.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerVentasCanastaPorIslaYFecha", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicio);
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFin);
                        // Only a null islas leaves @Islas out, so the procedure runs with its own
                        // default for it, if it declares one. Any non-null string is sent as
                        // nvarchar.
                        if (islas != null)
                            _command.Parameters.AddWithValue("@Islas", islas);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // An empty DataSet comes back on failure.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae el consolidado de puntored para el intervalo enviado o para el turno dado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        /// <param name="idIslero"></param>
        /// <param name="fechaInicioTurno"></param>
        public DataSet TraerReporteConsolidadoPuntored(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero, DateTime fechaInicioTurno)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // The square brackets quote the procedure name for SQL Server; the name
                    // resolves just as it would without them.
                    using (SqlCommand _command = new SqlCommand("[IOT_TraerReporteConsolidadoPuntored]", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // DateTime.MinValue marks "no shift". When fechaInicioTurno holds any
                        // other value, the shift branch sends the islero and the shift start, and
                        // fechaInicial and fechaFinal are ignored. Skipping the shift start when
                        // it is MinValue also keeps that value out of a datetime parameter, which
                        // cannot hold it.
                        if (!fechaInicioTurno.Equals(DateTime.MinValue))
                        {
                            _command.Parameters.AddWithValue("@IdIslero", idIslero);
                            _command.Parameters.AddWithValue("@FechaInicioTurno", fechaInicioTurno);
                        }
                        else
                        {
                            // Range branch: both bounds are sent here, so neither may be
                            // DateTime.MinValue, or the command throws and the catch returns an
                            // empty DataSet.
                            _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                            _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);

                            // An idIslero of -2 leaves @IdIslero unsent. For example, MinValue
                            // with -2 sends only @IdEstacion, @FechaInicial and @FechaFinal, while
                            // MinValue with 7 also sends @IdIslero = 7.
                            if (idIslero != -2)
                                _command.Parameters.AddWithValue("@IdIslero", idIslero);
                        }

                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception in either branch returns an empty DataSet.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae los cortes de la estación enviada en la fecha dada
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fecha"></param>
        public DataSet TraerCortesPorEstacionYFechaDia(int idEstacion, DateTime fecha)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Single-date form of the cut listing; the range form
                    // TraerCortesPorEstacionYFecha above calls its own procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerCortesPorEstacionYFechaDia", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // fecha is sent with its time part; nothing here rounds it to the start of
                        // the day.
                        _command.Parameters.AddWithValue("@Fecha", fecha);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Failure returns an empty DataSet.
                return new DataSet();
            }
        }

        /// <summary>
        /// Trae el reporte de ventas de  MercadoPago para estaciones que lo tienen activado
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        public DataSet TraerReporteVentasMercadoPago(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                DataSet _dsResultado = new DataSet();

                using (conexion)
                {
                    // Nothing here checks whether the station has this payment method enabled; the
                    // station id and range go straight to the procedure.
                    using (SqlCommand _command = new SqlCommand("IOT_TraerReporteVentasMercadoPago", conexion))
                    {
                        _command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        _command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                        // The end bound is passed unchanged.
                        _command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                        _command.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter _da = new SqlDataAdapter(_command))
                        {
                            _da.Fill(_dsResultado);
                        }


                    }
                }

                return _dsResultado;

            }
            catch (Exception)
            {
                // Any exception yields an empty DataSet, as in every method of this class.
                return new DataSet();
            }
        }
    }
}
