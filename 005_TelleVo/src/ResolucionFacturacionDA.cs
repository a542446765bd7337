/*
 * Wraps SQL Server stored procedures that read and write billing resolutions, invoices, debit
 * notes, annulments and customer invoice data for a station or POS device. Each method builds a
 * SqlCommand of type StoredProcedure on the inherited conexion field. Readers fill a DataSet, and
 * writers return an @Resultado output value, a scalar, an affected-row count or a success flag.
 * Most methods wrap conexion in a using block, which disposes that shared connection when the call
 * ends. Only the Contingencia and Electronica readers first replace it with a new SqlConnection
 * built from the "conn" app setting. Every public method catches all exceptions and returns an
 * empty DataSet, 0 or false instead of throwing.
 */
using System.Data;
using System.Data.SqlClient;
using System;

namespace TelleVo
{
    /// <summary>
    /// Holds no fields of its own; every method reads and sometimes reassigns the conexion
    /// connection it inherits from DAO, so calls on one instance share that object and its open,
    /// closed or disposed state.
    /// </summary>
    public class ResolucionFacturacionDA : DAO
    {
        /// <summary>
        /// Returns every table produced by IOT_TraerResolucionesFacturacion for the given station,
        /// as a DataSet with one DataTable per result set the procedure emits.
        /// </summary>
        public DataSet TraerResolucionesFacturacion(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                // The using block disposes conexion when it ends, whether Fill succeeds or throws.
                // Because the exception is caught outside the block, the connection is released
                // before the empty DataSet is returned.
                using (conexion)
                {
                    // No Open call precedes Fill here: SqlDataAdapter.Fill opens a closed
                    // connection itself and closes it again when done, leaving an already open one
                    // open.
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionesFacturacion", conexion))
                    {
                        // The parameter name must match the procedure's declared name exactly,
                        // since parameters are bound by name and not by position.
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Fill adds tables named Table, Table1 and so on, one per result set.
                            // A procedure that returns no result set leaves ds with zero tables.
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // Any failure, such as a missing procedure, a bad connection string or a timeout,
                // ends here. Callers therefore see the same empty DataSet for an error as for a
                // station with no rows, and should check Tables.Count before indexing Tables[0].
                return new DataSet();
            }
        }

        /// <summary>
        /// Same shape as TraerResolucionesFacturacion, but calls the Contingencia procedure and
        /// opens its own connection instead of using whatever conexion currently holds.
        /// </summary>
        public DataSet TraerResolucionesFacturacionContingencia(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                // Reads the "conn" key from appSettings. A missing key yields null, so the later
                // Open inside Fill throws and the method returns an empty DataSet.
                String conn = System.Configuration.ConfigurationSettings.AppSettings["conn"];
                // Overwrites the inherited field, so after this call conexion refers to this new
                // connection, which the using block below then disposes.
                conexion = new SqlConnection(conn);
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionesFacturacionContingencia", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                String str = ex.Message;
                return new DataSet();
            }
        }

        /// <summary>
        /// Electronica counterpart of the resolution list. It differs from the Contingencia reader
        /// only in the procedure name and also rebuilds conexion from the "conn" setting first.
        /// </summary>
        public DataSet TraerResolucionesFacturacionElectronica(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                String conn = System.Configuration.ConfigurationSettings.AppSettings["conn"];
                conexion = new SqlConnection(conn);
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionesFacturacionElectronica", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                String str = ex.Message;
                return new DataSet();
            }
        }

        public int InsertarResolucionFacturacion(Entidades.ResolucionFacturacion resolucionFacturacion, int idUsuario)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    // ExecuteNonQuery, unlike Fill, does not open the connection itself, so the
                    // explicit Open is required. If conexion is already open or has no connection
                    // string, Open throws and the method returns 0.
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarResolucionFacturacion", conexion))
                    {
                        // AddWithValue infers each SQL type from the .NET type of the property
                        // value; for example, a DateTime becomes SqlDbType.DateTime and a string
                        // becomes NVarChar sized to its length.
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        // A null string property is sent as a parameter whose Value is null, which
                        // SQL Server treats as not supplied. The procedure then uses its default,
                        // or raises an error that this method turns into 0.
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        // The output parameter is declared with a type but no value, so the
                        // procedure must assign it. It is read only after ExecuteNonQuery returns,
                        // when ADO.NET has copied the server value back into it.
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // If the procedure leaves @Resultado null, Value is DBNull.Value and
                        // Convert.ToInt32 throws InvalidCastException, which the catch turns into
                        // 0. A value of 5, for example, is returned as 5.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    // This Close runs only on success. On an exception, control still leaves the
                    // using block, and disposing the connection closes it.
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // 0 doubles as the failure marker for every exception, from Open through the
                // output conversion.
                return 0;
            }
        }

        public int InsertarResolucionFacturacionElectronica(Entidades.ResolucionFacturacion resolucionFacturacion, int idUsuario)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarResolucionFacturacionElectronica", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        // ClaveTecnica is the one extra input that separates the Electronica and
                        // Contingencia inserts from the plain one; a null value here is treated as
                        // not supplied.
                        cmd.Parameters.AddWithValue("@ClaveTecnica", resolucionFacturacion.ClaveTecnica);
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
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

        public int InsertarResolucionFacturacionContingencia(Entidades.ResolucionFacturacion resolucionFacturacion, int idUsuario)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarResolucionFacturacionContingencia", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        cmd.Parameters.AddWithValue("@ClaveTecnica", resolucionFacturacion.ClaveTecnica);
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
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
        /// Records a debit note against an invoice of a resolution through IOT_CrearNotaDebito. It
        /// returns true only when every step completes without an exception and never checks a
        /// result code or row count from the procedure.
        /// </summary>
        public Boolean CrearNotaDebito(int idResolucion, int factura, String monto, String motivo, int idUsuario)
        {
            try
            {
                // Parameters are built one by one with explicit SqlDbType values instead of
                // AddWithValue, so the server receives fixed types: Int for ids and invoice, Float
                // for the amount, VarChar for the reason and DateTime for the date.
                SqlCommand cmd = new SqlCommand("IOT_CrearNotaDebito", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdResolucion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idResolucion;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Factura";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = factura;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Monto";
                parametro.SqlDbType = SqlDbType.Float;
                // float.Parse uses the current thread culture, so the accepted decimal separator
                // depends on that culture. A null, empty or non-numeric monto throws before
                // anything is sent, and the method returns false.
                parametro.Value = float.Parse(monto);
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Motivo";
                parametro.SqlDbType = SqlDbType.VarChar;
                // A null motivo leaves the parameter value null, which the server treats as not
                // supplied.
                parametro.Value = motivo;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Fecha";
                parametro.SqlDbType = SqlDbType.DateTime;
                // The timestamp is the local clock of the process running this code, taken when
                // the parameter is built, not the database server's time.
                parametro.Value = DateTime.Now;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@IdUsuario";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idUsuario;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                // cmd.Connection is the same conexion object, so this opens the shared connection.
                // It throws if conexion is already open or has been disposed, and the catch then
                // returns false.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();
                // Reaching here only means no exception occurred; the procedure's own outcome is
                // not inspected.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up invoices of a station by invoice number through IOT_TraerFacturasNumFactura;
        /// the result is an empty DataSet on any failure.
        /// </summary>
        public DataSet TraerFacturasNumFactura(int idEstacion, int numFactura)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    // Because the connection is opened before Fill, Fill leaves it open, and it
                    // stays open until the using block disposes it.
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerFacturasNumFactura", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@NumFactura", numFactura);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Reads a station's invoices between two dates through IOT_TraerFacturasEstacionxFecha.
        /// Whether the range ends are inclusive is decided by the procedure.
        /// </summary>
        public DataSet traerFacturasxFecha(int idEstacion, DateTime fechaIni, DateTime fechaFin)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerFacturasEstacionxFecha", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // Each DateTime must lie within the SQL datetime range, which starts in
                        // 1753. Passing default(DateTime), year 1, makes execution throw, and the
                        // method returns an empty DataSet.
                        cmd.Parameters.AddWithValue("@FechaIni", fechaIni);
                        cmd.Parameters.AddWithValue("@FechaFin", fechaFin);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Fetches one invoice identified by its resolution id and invoice number through
        /// IOT_TraerFactura. It relies on Fill to open and close the connection.
        /// </summary>
        public DataSet traerFactura(int idResolucion, int factura)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerFactura", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucion", idResolucion);
                        cmd.Parameters.AddWithValue("@Factura", factura);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Fetches a single resolution by its id from IOT_TraerResolucionFacturacion on the current
        /// conexion, without rebuilding it from configuration.
        /// </summary>
        public DataSet TraerResolucionFacturacion(int idResolucionFacturacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionFacturacion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", idResolucionFacturacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Electronica single-resolution lookup; unlike TraerResolucionFacturacion, it builds a
        /// fresh connection from the "conn" setting before running.
        /// </summary>
        public DataSet TraerResolucionFacturacionElectronica(int idResolucionFacturacion)
        {
            try
            {
                    // Replacing conexion here lets this method run even when an earlier using
                    // block on this instance has already disposed the previous connection object.
                    String conn = System.Configuration.ConfigurationSettings.AppSettings["conn"];
                    conexion = new SqlConnection(conn);
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionFacturacionElectronica", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", idResolucionFacturacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Contingencia single-resolution lookup, with the same fresh-connection step and
        /// empty-DataSet-on-failure contract as the Electronica lookup.
        /// </summary>
        public DataSet TraerResolucionFacturacionContingencia(int idResolucionFacturacion)
        {
            try
            {
                String conn = System.Configuration.ConfigurationSettings.AppSettings["conn"];
                conexion = new SqlConnection(conn);
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionFacturacionContingencia", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", idResolucionFacturacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Finds the resolution tied to a POS device by its IMEI string through
        /// IOT_TraerResolucionPOS. A null imei is sent as a missing parameter, and the resulting
        /// error yields an empty DataSet.
        /// </summary>
        public DataSet TraerResolucionPOS(String imei)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionPOS", conexion))
                    {
                        cmd.Parameters.AddWithValue("@Imei", imei);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        public int ActualizarResolucionFacturacion(Entidades.ResolucionFacturacion resolucionFacturacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarResolucionFacturacion", conexion))
                    {
                        // The id selects which row the procedure updates. A value matching no row
                        // is still executed, and the outcome is only visible through the
                        // @Resultado the procedure sets.
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", resolucionFacturacion.IdResolucionFacturacion);
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        // TipoFactura is sent only by the three update methods; the inserts carry
                        // TipoResolucion alone.
                        cmd.Parameters.AddWithValue("@TipoFactura", resolucionFacturacion.TipoFactura);
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // The same conversion rule as the inserts applies: a null output throws
                        // inside the try and becomes 0.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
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

        public int ActualizarResolucionFacturacionElectronica(Entidades.ResolucionFacturacion resolucionFacturacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarResolucionFacturacionElectronica", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", resolucionFacturacion.IdResolucionFacturacion);
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        cmd.Parameters.AddWithValue("@TipoFactura", resolucionFacturacion.TipoFactura);
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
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
        /// Contingencia update; apart from the procedure name, its parameters and return handling
        /// match the other two update methods exactly.
        /// </summary>
        public int ActualizarResolucionFacturacionContingencia(Entidades.ResolucionFacturacion resolucionFacturacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarResolucionFacturacionContingencia", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdResolucionFacturacion", resolucionFacturacion.IdResolucionFacturacion);
                        cmd.Parameters.AddWithValue("@IdEstacion", resolucionFacturacion.IdEstacion);
                        cmd.Parameters.AddWithValue("@NumeroDocumento", resolucionFacturacion.NumeroDocumento);
                        cmd.Parameters.AddWithValue("@FechaInicio", resolucionFacturacion.FechaInicio);
                        cmd.Parameters.AddWithValue("@FechaFin", resolucionFacturacion.FechaFin);
                        cmd.Parameters.AddWithValue("@RangoInicial", resolucionFacturacion.RangoInicial);
                        cmd.Parameters.AddWithValue("@RangoFinal", resolucionFacturacion.RangoFinal);
                        cmd.Parameters.AddWithValue("@Prefijo", resolucionFacturacion.Prefijo);
                        cmd.Parameters.AddWithValue("@Activa", resolucionFacturacion.Activa);
                        cmd.Parameters.AddWithValue("@DiasAlerta", resolucionFacturacion.DiasAlerta);
                        cmd.Parameters.AddWithValue("@FacturasAlerta", resolucionFacturacion.FacturasAlerta);
                        cmd.Parameters.AddWithValue("@TipoResolucion", resolucionFacturacion.TipoResolucion);
                        cmd.Parameters.AddWithValue("@TipoFactura", resolucionFacturacion.TipoFactura);
                        cmd.Parameters.Add("@Resultado", System.Data.SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = System.Data.ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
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
        /// Lists all invoices of a station through IOT_TraerFacturasEstacion, with no date or
        /// number filter, opening the connection before Fill.
        /// </summary>
        public DataSet traerFacturas(int pIdEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerFacturasEstacion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Annuls an invoice through IOT_AnularFactura and returns true only when the procedure's
        /// first returned value parses to an integer above 0.
        /// </summary>
        public Boolean AnularFactura(int idResolucion, int recibo, String motivo, int idUsuario)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_AnularFactura", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdResolucion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idResolucion;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Factura";
                parametro.SqlDbType = SqlDbType.Int;
                // The recibo argument is sent under the @Factura name; the procedure sees no
                // separate receipt parameter.
                parametro.Value = recibo;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Motivo";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = motivo;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaAnulacion";
                parametro.SqlDbType = SqlDbType.DateTime;
                // The annulment time is the local clock of this process at the moment the
                // parameter is built.
                parametro.Value = DateTime.Now;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@IdUsuario";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idUsuario;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // ExecuteScalar returns the first column of the first row. If the procedure
                // returns no rows, it yields null, and ToString throws, which ends in false. A
                // non-integer value such as "OK" makes int.Parse throw, which also ends in false.
                int retorno = int.Parse(cmd.ExecuteScalar().ToString());
                conexion.Close();
                // For example, a scalar of 1 gives true, while 0 or -1 gives false.
                return retorno > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts an invoice and sale link from a FacturaBeagleModel through
        /// IOT_InsertarFacturaBeagle and returns the scalar the procedure selects, parsed as an
        /// int.
        /// </summary>
        public int InsertarFacturaBeagle(Entidades.FacturaBeagleModel facturaModel)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarFacturaBeagle", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdResolucion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = facturaModel.IdResolucion;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Factura";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = facturaModel.Factura;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@Venta";
                parametro.SqlDbType = SqlDbType.Int;
                // Venta is typed as Int here, so the model value must convert to a 32-bit integer
                // when the command executes, or execution fails and the method returns 0.
                parametro.Value = facturaModel.Venta;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // Same scalar rules as AnularFactura: no row, a null value or a non-integer text
                // throws, and the catch returns 0.
                int retorno = int.Parse(cmd.ExecuteScalar().ToString());
                conexion.Close();
                // Unlike AnularFactura, the raw number is returned as-is, so negative values from
                // the procedure reach the caller unchanged.
                return retorno;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores customer tax id, name and address for a local sale of a station through
        /// IOT_InsertarDatosFacturaVentaLocal, reporting success from the affected-row count.
        /// </summary>
        public Boolean InsertarDatosFactura(int idVentaLocal, String nit, String nombre, String direccion, int idEstacion)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarDatosFacturaVentaLocal", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdVentaLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idVentaLocal;
                cmd.Parameters.Add(parametro);
                // The parameters are added in a different order from the method's arguments, which
                // is harmless because stored procedure parameters bind by name.
                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@nit";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = nit;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@nombre";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = nombre;
                cmd.Parameters.Add(parametro);
                parametro = new SqlParameter();
                parametro.ParameterName = "@direccion";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = direccion;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // ExecuteNonQuery returns the rows affected, or -1 when the procedure reports no
                // count, for example under SET NOCOUNT ON.
                int resultado = cmd.ExecuteNonQuery();
                conexion.Close();
                // Only a reported count of 1 or more gives true, so -1 or 0 returns false even
                // when no exception occurred.
                return resultado >= 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the resolution that applies to a given station and local sale through
        /// IOT_TraerResolucionEstacion, opening conexion before Fill and disposing it in the using
        /// block, with an empty DataSet on any failure.
        /// </summary>
        public DataSet TraerResolucionEstacion(int idEstacion, int idVentaLocal) {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerResolucionEstacion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@IdVentaLocal", idVentaLocal);
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
