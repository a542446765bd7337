/*
 * Reads and writes sale records, their payments, presets, Canastilla sales and Fidelizacion sync
 * flags on SQL Server, mostly through stored procedures plus two inline queries, all on the single
 * conexion inherited from DAO. Each method maps its arguments onto typed SqlParameters, runs one
 * command or a short fixed sequence, and turns the outcome into a bool, an id, a DataSet or a
 * DataTable. Reads rely on SqlDataAdapter.Fill, while writes open the connection themselves before
 * executing. Payment changes run delete-then-insert, and the Canastilla sale runs header, detail
 * and stock steps inside one SqlTransaction. Most failures are swallowed, many after recording
 * e.Message through IOT_InsertarError.
 */
using Entidades;
using IOTMensajes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    /// <summary>
    /// The only state is the inherited conexion: every method builds its commands on that one
    /// SqlConnection and leaves it closed on the paths that finish normally. Methods written with
    /// using (conexion) go further and dispose it when the block ends, not just close it. Nothing
    /// here opens a second connection, so a method that calls another data method would share this
    /// same connection.
    /// </summary>
    public class VentaDA : DAO
    {
        /// <summary>
        /// Anula una venta de pago con tarjeta credito o debito que se haya realizado en Redeban o Credibanco. Sirve para cuando se hacen ventas de Wompi, Bold
        /// Anula las ventas en la tabla PagoVenta o PagoVentaCanastilla.
        /// Solo lo usan las interfaces que manejan los bancos Redeban y Credibanco.
        /// </summary>
        public bool AnularPagoRedBancaria(int idVenta)
        {
            try
            {
                bool anular = false;

                // using (conexion) disposes the shared connection at the end of the block, after
                // the explicit Close inside it has already run.
                using (conexion)
                {
                    // The connection is opened by hand because ExecuteNonQuery, unlike
                    // SqlDataAdapter.Fill, does not open a closed connection; it throws
                    // InvalidOperationException instead.
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_AnularPagoRedBancaria", conexion))
                    {
                        cmd.Parameters.AddWithValue("@Idventa", idVenta);

                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        // @Resultado is an Int output parameter with no input value; its Value is
                        // only filled in after ExecuteNonQuery returns, so it must be read
                        // afterwards, never before.
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // Convert.ToBoolean turns any nonzero @Resultado into true and 0 into
                        // false. If the procedure leaves the output as DBNull, the conversion
                        // throws InvalidCastException, which the catch below turns into false.
                        anular = Convert.ToBoolean(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return anular;
            }
            catch (Exception)
            {
                // Any exception, whether from Open, the procedure or the conversion, gives false
                // with nothing logged, so a caller sees the same value for a database error and
                // for a procedure that reported 0.
                return false;
            }
        }

        /// <summary>
        /// Actualiza el campo Kilometraje de la tabla Venta con el valor ingresado.
        /// </summary>
        public bool ActualizarKilometrajeVenta(int idVenta, int Kilometraje)
        {
            try
            {
                bool actualizar = false;

                // Same open, execute and read-output sequence as AnularPagoRedBancaria; the using
                // block again disposes conexion when it ends.
                using (conexion)
                {
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarKilometrajeVenta", conexion))
                    {
                        cmd.Parameters.AddWithValue("@Idventa", idVenta);

                        // AddWithValue infers the SQL type from the .NET value, so the int
                        // Kilometraje travels as an Int parameter without an explicit SqlDbType.
                        cmd.Parameters.AddWithValue("@Kilometraje", Kilometraje);

                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // The bool returned is the procedure's own @Resultado reduced to
                        // nonzero-or-zero; this method adds no check of its own on the kilometre
                        // value.
                        actualizar = Convert.ToBoolean(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return actualizar;
            }
            catch (Exception)
            {
                // Failures are not written to IOT_InsertarError; false is the only trace the
                // caller receives.
                return false;
            }
        }


        /// <summary>
        /// Actualiza el campo Placa de la tabla Venta con el valor ingresado.
        /// </summary>
        public bool ActualizarPlacaVenta(int idVenta, string placa)
        {
            try
            {
                bool actualizar = false;

                using (conexion)
                {
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarPlacaVenta", conexion))
                    {
                        // The plate is sent through AddWithValue, so a .NET string becomes an
                        // NVarChar parameter sized from the value given.
                        cmd.Parameters.AddWithValue("@IdVenta", idVenta);

                        cmd.Parameters.AddWithValue("@Placa", placa);

                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // As in the kilometre update, success is whatever nonzero value the
                        // procedure placed in @Resultado.
                        actualizar = Convert.ToBoolean(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return actualizar;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Trae el reporte de autoverificación para una determinada estación y un rango de fechas
        /// </summary>
        public DataSet TraerReporteAutoverficacion(int idEstacion, string fechaInicio, string fechaFin)
        {
            DataSet ds = new DataSet();
            try
            {
                // No explicit Open here: SqlDataAdapter.Fill opens conexion when it finds it
                // closed and closes it again afterwards, so the Close below only has an effect
                // when the connection was already open.
                SqlCommand cmd = new SqlCommand("IOT_TraerReporteAutoverficacion", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = idEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaInicio";
                // fechaInicio and fechaFin arrive as strings while the parameters are typed
                // DateTime, so the provider converts the text when the command runs; text it
                // cannot convert raises an exception that reaches the catch and is rethrown.
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = fechaInicio;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaFin";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = fechaFin;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Results land in a table named "tabla"; when the procedure returns more result
                // sets, Fill names them "tabla1", "tabla2" and so on, and the whole DataSet is
                // returned.
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception e)
            {
                // Unlike the bool methods above, errors here are not swallowed: the connection is
                // closed and the exception goes back to the caller.
                conexion.Close();
                throw e;
            }
        }


        /// <summary>
        /// Inserta la venta y los datos relacionados a esta.
        /// </summary>
        /// <param name="mensajeVenta"></param>
        /// <returns></returns>
        public bool insertarVenta(MensajeVenta mensajeVenta)
        {
            try
            {                
                // Builds the IOT_InsertarVenta call from a MensajeVenta: twelve values are always
                // sent, then three optional ids are added only when they are nonzero, and the
                // procedure's result is not read.
                SqlCommand command = new SqlCommand("IOT_InsertarVenta", conexion);                
                
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@MAC";
                p.SqlDbType = SqlDbType.VarChar;
                // direccionMAC fills @MAC; the Venta overload of insertarVenta fills the same
                // parameter from idDispensador, and insertarVentaBeagle from MacDispensador.
                p.Value = mensajeVenta.direccionMAC;                
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaFinVenta";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = mensajeVenta.fechaFinVenta;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Cantidad";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.cantidad;
                // Quantities, amounts and price are all sent as Float, so fractional values travel
                // as doubles.
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.valor;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.cantidadFinal;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.valorFinal;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.cantidadInicial;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.valorInicial;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Precio";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajeVenta.precio;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Posicion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = mensajeVenta.posicion;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Manguera";
                p.SqlDbType = SqlDbType.Int;
                p.Value = mensajeVenta.manguera;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaIniVenta";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = mensajeVenta.fechaIniVenta;
                command.Parameters.Add(p);

                //en estos casos los rdatos vienen del terminal para su uso local.
                p = new SqlParameter();
                // The online authorization number is sent every time, whatever value the message
                // holds.
                p.ParameterName = "@NumeroAutorizacionOnLine";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = mensajeVenta.numeroAutorizacionOnLine;
                command.Parameters.Add(p);

                // Zero is treated as absent: @IdVentaLocal is not added at all rather than sent as
                // 0, so the procedure sees the parameter as not supplied.
                if (mensajeVenta.idVentaLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@IdVentaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = mensajeVenta.idVentaLocal;
                    command.Parameters.Add(p);
                }
                // The same zero-means-absent rule applies to idProgramacion, which the procedure
                // receives as @IdProgramacionTerminal.
                if (mensajeVenta.idProgramacion != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@IdProgramacionTerminal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = mensajeVenta.idProgramacion;
                    command.Parameters.Add(p);
                }
                // And to the terminal number. For example, idVentaLocal 15, idProgramacion 0 and
                // numeroTerminalLocal 0 send only @IdVentaLocal out of the three optional
                // parameters.
                if (mensajeVenta.numeroTerminalLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@NumeroTerminalLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = mensajeVenta.numeroTerminalLocal;
                    command.Parameters.Add(p);
                }
                


                command.CommandType = CommandType.StoredProcedure;
                // The connection is opened only after every parameter is built, so an exception
                // while building them happens with the connection closed.
                command.Connection.Open();
                command.ExecuteNonQuery();
                conexion.Close();
                // true means only that ExecuteNonQuery did not throw; no output or row count from
                // the procedure is checked.
                return true;
            }
            catch (Exception e)
            {
                // The error record reuses conexion with a new command carrying just e.Message as
                // @error.
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                // The error record is written only when the connection is still open, which is the
                // case for failures after Open; errors raised before Open are not recorded. This
                // call sits outside the try, so if it throws, that exception leaves the method.
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();                
                // Callers get false; the failure message survives only in the IOT_InsertarError
                // record, when one was written.
                return false;
            }
        }


        public bool ActualizarDatosVenta(int idVenta, string fechaIni, string fechaFin, string ppu, string volumen, string dinero, string descuento, string dineroNeto)
        {
            try
            {
                bool actualizar = false;

                using (conexion)
                {
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarDatosVenta", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdVenta", idVenta);
                        
                        // double.Parse uses the current culture, so the decimal separator expected
                        // in ppu and the other values follows the machine's settings. For example,
                        // "9850.5" parses to 9850.5 under a culture that uses a dot; text that
                        // does not parse throws FormatException and the method returns false.
                        cmd.Parameters.AddWithValue("@PPU", double.Parse(ppu));

                        cmd.Parameters.AddWithValue("@Volumen", double.Parse(volumen));

                        cmd.Parameters.AddWithValue("@Dinero", double.Parse(dinero));

                        cmd.Parameters.AddWithValue("@Descuento", double.Parse(descuento));

                        // All five values are parsed while the parameters are added, before
                        // ExecuteNonQuery, so one unparsable value stops the whole update and
                        // nothing is changed.
                        cmd.Parameters.AddWithValue("@DineroNeto", double.Parse(dineroNeto));

                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        actualizar = Convert.ToBoolean(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return actualizar;
            }
            catch (Exception)
            {
                // false covers parse errors, database errors and a procedure result of 0 alike,
                // with nothing logged.
                return false;
            }
        }

        public DataSet traerVenta(int pRecibo, int pIdEstacion)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerVenta", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();

                //se le paso la venta a traer
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pRecibo;
                cmd.Parameters.Add(p);

                //se le paso la estacion a la que pertenece
                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill opens and closes conexion on its own when it starts closed; the table name
                // "tabla" is the name callers read from the set.
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception e)
            {
                conexion.Close();
                // Errors close the connection and are rethrown to the caller.
                throw e;
            }
        }

        public DataSet traerVentaporPosicion(int pIdPosicion, int pIdEstacion)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerVentaporPosicion", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();

                //se le paso la venta a traer
                p.ParameterName = "@IdPosicionLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdPosicion;
                cmd.Parameters.Add(p);

                //se le paso la estacion a la que pertenece
                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // When the procedure returns a result set with no rows, the DataSet still holds a
                // "tabla" table with its columns and zero rows.
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
        }
        /// <summary>
        /// Inserts a sale described by VentaBeagleModel through the same IOT_InsertarVenta
        /// procedure, first rewriting both date strings into month-first text, and returns the id
        /// the procedure selects.
        /// </summary>
        public int insertarVentaBeagle(VentaBeagleModel ventaModel)
        {
            try
            {

                SqlCommand command = new SqlCommand("IOT_InsertarVenta", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@MAC";
                p.SqlDbType = SqlDbType.VarChar;
                // MacDispensador fills @MAC here, the same parameter the other insert paths fill
                // from their own MAC fields.
                p.Value = ventaModel.MacDispensador;
                command.Parameters.Add(p);

                // ConvertirFecha's result is written back into the model field itself, so the
                // caller's object keeps the rewritten month-first text after this call, even if
                // the insert later fails.
                ventaModel.fechaFinVenta = ConvertirFecha(ventaModel.fechaFinVenta);


                p = new SqlParameter();
                p.ParameterName = "@FechaFinVenta";
                p.SqlDbType = SqlDbType.DateTime;
                // DateTime.Parse reads the rebuilt text using the current thread culture before it
                // is bound as a DateTime parameter.
                p.Value = DateTime.Parse(ventaModel.fechaFinVenta);
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Cantidad";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.cantidad;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.valor;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.cantidadFinal;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.valorFinal;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.cantidadInicial;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.valorInicial;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Precio";
                p.SqlDbType = SqlDbType.Float;
                p.Value = ventaModel.precio;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Posicion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = ventaModel.posicion;
                command.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Manguera";
                p.SqlDbType = SqlDbType.Int;
                p.Value = ventaModel.manguera;
                command.Parameters.Add(p);


                // The start date goes through the same conversion; like the end date it is handled
                // before Open, so a malformed date fails with the connection still closed and is
                // not recorded by the error procedure.
                ventaModel.fechaIniVenta = ConvertirFecha(ventaModel.fechaIniVenta);

                p = new SqlParameter();
                p.ParameterName = "@FechaIniVenta";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = DateTime.Parse(ventaModel.fechaIniVenta);
                command.Parameters.Add(p);

                //en estos casos los rdatos vienen del terminal para su uso local.
                p = new SqlParameter();
                p.ParameterName = "@NumeroAutorizacionOnLine";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = ventaModel.numeroAutorizacionOnLine;
                command.Parameters.Add(p);

                if (ventaModel.idVentaLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@IdVentaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = ventaModel.idVentaLocal;
                    command.Parameters.Add(p);
                }
                if (ventaModel.idProgramacion != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@IdProgramacionTerminal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = ventaModel.idProgramacion;
                    command.Parameters.Add(p);
                }
                if (ventaModel.numeroTerminalLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@NumeroTerminalLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = ventaModel.numeroTerminalLocal;
                    command.Parameters.Add(p);
                }


                command.CommandType = CommandType.StoredProcedure;
                command.Connection.Open();
                // ExecuteScalar returns the first column of the first row the procedure selects,
                // and its text is parsed as the new sale id. No row gives null, so ToString throws
                // NullReferenceException; non-numeric text throws FormatException; both end in the
                // catch.
                int ventaId = int.Parse(command.ExecuteScalar().ToString());
                conexion.Close();
                return ventaId;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // A failure whose message contains this duplicate-key text for dbo.Venta is
                // treated as an already stored sale: instead of 0, the model's idVentaLocal is
                // returned. The match is literal, so a server that words the error differently
                // falls through to 0.
                if (e.Message.Contains("No se puede insertar una fila de clave duplicada en el objeto 'dbo.Venta'"))
                {
                    return ventaModel.idVentaLocal;
                }
                // Every other failure returns 0, which callers read as the insert not having
                // happened.
                return 0;
            }
        }

        /// <summary>
        /// Rewrites a day-first date with two-digit year plus a time part into month-first text
        /// with a four-digit year, keeping the time part exactly as received.
        /// </summary>
        private string ConvertirFecha(string fecha)
        {
            // Splitting on a single space expects a date part and a time part. Text without a
            // space leaves one item, so datos[1] throws IndexOutOfRangeException, which
            // insertarVentaBeagle's catch turns into a return of 0.
            string[] datos = fecha.Split(' ');

            // The format "d/M/yy" with the invariant culture accepts one- or two-digit day and
            // month; the two-digit year is expanded to four digits by that calendar's
            // two-digit-year rule, and any other layout throws FormatException.
            var fechaFormatoViejo = DateTime.ParseExact(datos[0], "d/M/yy", System.Globalization.CultureInfo.InvariantCulture);
            // Example: a date part with day 5 and month 3 is written back as "03/05/" followed by
            // the four-digit year, then a space and the untouched time part. Pieces after a second
            // space are dropped.
            fecha = fechaFormatoViejo.ToString("MM/dd/yyyy")+" "+datos[1];

            return fecha;
        }




        /// <summary>
        /// Trae los datos para facturar por posicion
        /// </summary>
        public DataTable traerUltimasVentasPorPosicion(int pIdEstacion, DateTime pFechaInicioTurno, int pIdIslero)
        {
            DataSet ds = new DataSet();
            try
            {
                // Returns the first table of IOT_TraerUltimasVentasPorPosicion for a station, a
                // turn start time and an islero id.
                SqlCommand cmd = new SqlCommand("IOT_TraerUltimasVentasPorPosicion", conexion);
                cmd.CommandType = CommandType.StoredProcedure;


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurno";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pFechaInicioTurno;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdIslero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                // ds.Tables[0] expects at least one result set; if the procedure returns none, the
                // indexer throws and the catch hands back an empty DataTable.
                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                // Any failure yields a new DataTable with no columns and no rows, so callers
                // cannot tell an error from an empty result by row count alone.
                return new DataTable();
            }
        }

        /// <summary>
        /// Convierte una venta de efectivo a crédito
        /// </summary>
        public void ConvertirVentaEfectivoACredito(int pRecibo, int pIdEstacion, string pIdentificador, string pIdTipoIdentificador)
        {
            try
            {
                // Calls IOT_ConvertarVetaEfectivoACredito with receipt, station, a web identifier
                // and its type; the method returns nothing, so success is only visible in the
                // database.
                SqlCommand cmd = new SqlCommand("IOT_ConvertarVetaEfectivoACredito", conexion);

                SqlParameter p = new SqlParameter();

                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                // pRecibo is the local sale number of the station and is sent as @IdVentaLocal.
                p.Value = pRecibo;
                cmd.Parameters.Add(p);



                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdentificadorWeb";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pIdentificador;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdTipoIdentificador";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pIdTipoIdentificador;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                // cmd.Connection is conexion, so this opens the shared connection; as in the other
                // writes, it is opened only after all four parameters are in place.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

            }
            catch (Exception e)
            {

                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                // Failures are recorded when the connection is open and then swallowed; the caller
                // receives no signal either way.
                conexion.Close();
            }
        }

        /// <summary>
        /// Trae todas las ventas realizadas en el mes actual, hasta la fecha.
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <returns></returns>
        public DataTable TraerVentasMes(int pIdEstacion, DateTime fechaInicial)
        {
            DataSet ds = new DataSet();

            //si son iguales entonces pasa por aqui la idea es que pase solo la primera vez
            if (DateTime.Compare(new DateTime(0001, 1, 1, 0, 0, 0), fechaInicial) == 0)
            {
                // The check before this assignment compares fechaInicial with DateTime.MinValue,
                // the default of an unassigned DateTime, so passing default means the current
                // month.
                fechaInicial = DateTime.Now;
            }

            //convierto el dia a primero del mes
            DateTime dtInicial = new DateTime(fechaInicial.Year, fechaInicial.Month, 1, 0, 0, 0);
            //se le agrega un mes
            DateTime dtFinal = dtInicial.AddMonths(1);

            // Before this try, only the year and month of fechaInicial are kept: dtInicial is day
            // 1 of that month at midnight and dtFinal is day 1 of the next month, with AddMonths
            // rolling December into January of the following year, so the pair spans one calendar
            // month.
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerVentasMes", conexion);
                cmd.CommandType = CommandType.StoredProcedure;


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                // The name @FechaIncial is kept as spelled: stored procedure parameters bind by
                // name, so it has to match the name the procedure declares.
                p.ParameterName = "@FechaIncial";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = dtInicial;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaFinal";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = dtFinal;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                // Only the first table is returned; errors close the connection and are rethrown.
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// la venta es un insert no un merge
        /// </summary>
        /// <param name="pVenta"></param>
        public int insertarVenta(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            // IdVenta stays 0 until ExecuteScalar succeeds, so every failure path returns 0.
            int IdVenta = 0;
            try
            {
                // Unlike the MensajeVenta overload, every value here is sent unconditionally,
                // zeros included, and the new sale id comes back from ExecuteScalar so the
                // payments below can use it.
                SqlCommand cmd = new SqlCommand("IOT_InsertarVenta", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.idVentaLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@MAC";
                p.SqlDbType = SqlDbType.VarChar;
                // The Venta field idDispensador is what fills @MAC.
                p.Value = pVenta.idDispensador;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaFinVenta";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pVenta.fechaFinal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Cantidad";
                p.SqlDbType = SqlDbType.Float;
                // The Venta names differ from the parameter names: volumen and dinero feed
                // @Cantidad and @Valor, and the Final and Inicial pairs feed the matching Cantidad
                // and Valor parameters, so keep this mapping when adding fields.
                p.Value = pVenta.volumen;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.dinero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.volumenFinal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorFinal";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.dineroFinal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CantidadInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.volumenInicial;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorInicial";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.dineroInicial;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Precio";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVenta.precio;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Posicion";
                p.SqlDbType = SqlDbType.Int;
                // numeroPosicionLocal and numeroGradoLocal are the values sent as @Posicion and
                // @Manguera.
                p.Value = pVenta.numeroPosicionLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Manguera";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.numeroGradoLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaIniVenta";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pVenta.fechaInicial;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.idIslero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdGrado";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.idGrado;
                cmd.Parameters.Add(p);

                // Both turn dates are added only when fechaInicioTurno is strictly later than the
                // cutoff built in this condition, so a DateTime.MinValue turn start sends neither;
                // fechaInicioTurnoCerrada has no check of its own and rides along with the first.
                if (pVenta.fechaInicioTurno > new DateTime(1900, 1, 1))
                {
                    p = new SqlParameter();
                    p.ParameterName = "@FechaInicioTurno";
                    p.SqlDbType = SqlDbType.DateTime;
                    p.Value = pVenta.fechaInicioTurno;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter();
                    p.ParameterName = "@FechaInicioTurnoCerrada";
                    p.SqlDbType = SqlDbType.DateTime;
                    p.Value = pVenta.fechaInicioTurnoCerrada;
                    cmd.Parameters.Add(p);
                }

                //en estos casos los rdatos viene del terminal para su uso local.
                p = new SqlParameter();
                // Authorization number, plate and kilometre are sent for every sale, whatever
                // their values.
                p.ParameterName = "@NumeroAutorizacionOnLine";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVenta.numeroAutorizacionOnLine;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Placa";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVenta.placa;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Kilometraje";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.kilometraje;
                cmd.Parameters.Add(p);

                // The preset id and terminal number come from the method's arguments, not from
                // pVenta, and are sent even when they are 0.
                p = new SqlParameter();
                p.ParameterName = "@IdProgramacionTerminal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdProgramacionTerminal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroTerminalLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pNumeroTerminalLocal;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // The scalar's text parsed as int becomes the id used for the payment rows; a null
                // or non-numeric result throws here and the method returns 0 without touching
                // payments.
                IdVenta = int.Parse(cmd.ExecuteScalar().ToString());

                //se eliminan todos los pagos de la venta por si por alguna razon existe uno solo se debe insertar
                if (pVenta.pagosVenta != null)
                {
                    // The delete-and-reinsert below runs only for a non-null list. An empty list
                    // still deletes every existing payment of the sale and inserts none, while
                    // null leaves existing payments untouched.
                    SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVenta", conexion);

                    p = new SqlParameter();
                    p.ParameterName = "@IdVentaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    // The delete is keyed by the id returned above, sent as @IdVentaLocal, plus
                    // the station taken from pVenta.
                    p.Value = IdVenta;
                    cmdDelete.Parameters.Add(p);

                    p = new SqlParameter();
                    p.ParameterName = "@IdEstacion";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pVenta.idEstacion;
                    cmdDelete.Parameters.Add(p);

                    cmdDelete.CommandType = CommandType.StoredProcedure;
                    // The delete runs before any insert so the list replaces the stored payments
                    // instead of adding to them. These commands share no transaction, so an error
                    // partway through the loop leaves the delete done and only the earlier
                    // payments inserted.
                    cmdDelete.ExecuteNonQuery();



                    //Recorre los pagos pero trabajando con un solo comando enviando los valores de como parametros
                    for (int i = 0; i < pVenta.pagosVenta.Count; i++)
                    {
                        // A new SqlCommand is built per payment, each carrying the sale id,
                        // station, amount and payment-form id.
                        SqlCommand cmdPago = new SqlCommand("IOT_InsertarPagoVenta", conexion);


                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaLocal";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = IdVenta;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdEstacion";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVenta.idEstacion;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Valor";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pVenta.pagosVenta[i].valor;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@idFormaPago";
                        p.SqlDbType = SqlDbType.VarChar;
                        // idFormaPago is sent as text (VarChar), not as a numeric id.
                        p.Value = pVenta.pagosVenta[i].idFormaPago;
                        cmdPago.Parameters.Add(p);

                        cmdPago.CommandType = CommandType.StoredProcedure;
                        cmdPago.ExecuteNonQuery();
                    }
                }
                // The connection stays open from the sale insert through every payment and is
                // closed only after the last one.
                conexion.Close();

                // The id returned is the one the procedure produced, already used as the key of
                // the payments just written.
                return IdVenta;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 means the call failed somewhere between building the sale parameters and the
                // last payment insert.
                return 0;
            }
        }

        /// <summary>
        /// inserta la redencion de venta de un producto canastilla
        /// </summary>
        /// <param name="pVenta"></param>
        public bool insertarRedencionVentaCanastilla(int idVentaLocal, int idEstacion, List<PagoVentaCanastilla> pagosVentaCanastilla, string pIdFormaPagoAutorizada, string pIdTransaccion, string tipoSistema, string pIdRespuestaTransaccion, int puntosQuemados)
        {
            try
            {
                // With a non-null list, the Canastilla sale's existing payments are deleted and
                // the list inserted in order; with null, no command runs and the method still
                // returns true.
                if (pagosVentaCanastilla != null)
                {
                    // The connection is opened here, inside the null check, because
                    // ExecuteNonQuery requires an open connection.
                    conexion.Open();
                    SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVentaCanastilla", conexion);

                    SqlParameter p = new SqlParameter();
                    p.ParameterName = "@IdVentaCanastilla";
                    p.SqlDbType = SqlDbType.Int;
                    // The delete is keyed only by idVentaLocal, sent as @IdVentaCanastilla; no
                    // station goes to this procedure.
                    p.Value = idVentaLocal;
                    cmdDelete.Parameters.Add(p);

                    cmdDelete.CommandType = CommandType.StoredProcedure;
                    cmdDelete.ExecuteNonQuery();

                    //Recorre los pagos pero trabajando con un solo comando enviando los valores de como parametros
                    for (int i = 0; i < pagosVentaCanastilla.Count; i++)
                    {
                        SqlCommand cmdPago = new SqlCommand("IOT_InsertarPagoVentaCanastilla", conexion);


                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaCanastilla";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = idVentaLocal;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Valor";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pagosVentaCanastilla[i].Valor;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@idFormaPago";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pagosVentaCanastilla[i].IdFormaPago;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@referencia";
                        p.SqlDbType = SqlDbType.VarChar;
                        // Each Canastilla payment also carries its Referencia text as @referencia.
                        p.Value = pagosVentaCanastilla[i].Referencia;
                        cmdPago.Parameters.Add(p);

                        cmdPago.CommandType = CommandType.StoredProcedure;
                        cmdPago.ExecuteNonQuery();
                    }
                    conexion.Close();

                }
                return true;
            }
            catch (Exception)
            {

                // Exceptions return false with nothing written to IOT_InsertarError.
                return false;
            }
        }

        /// <summary>
        /// inserta la redencion de venta de puntos leal
        /// </summary>
        /// <param name="pVenta"></param>
        public bool insertarRedencionVentaLeal(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada, string pReferenciaPago)
        {
            try
            {
                // Replaces the fuel sale's payments through IOT_EliminarPagosVenta and
                // IOT_InsertarPagoVenta, keyed by local sale id and station; a null list runs
                // nothing and returns true.
                if (pPagosVenta != null)
                {
                    conexion.Open();
                    SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVenta", conexion);

                    SqlParameter p = new SqlParameter();
                    p.ParameterName = "@IdVentaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pIdVentaLocal;
                    cmdDelete.Parameters.Add(p);

                    p = new SqlParameter();
                    p.ParameterName = "@IdEstacion";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pIdEstacion;
                    cmdDelete.Parameters.Add(p);

                    cmdDelete.CommandType = CommandType.StoredProcedure;
                    // Delete before insert means the list passed in becomes the complete payment
                    // set for that sale; the steps run without a transaction.
                    cmdDelete.ExecuteNonQuery();

                    //Recorre los pagos pero trabajando con un solo comando enviando los valores de como parametros
                    for (int i = 0; i < pPagosVenta.Count; i++)
                    {
                        SqlCommand cmdPago = new SqlCommand("IOT_InsertarPagoVenta", conexion);


                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaLocal";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pIdVentaLocal;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdEstacion";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pIdEstacion;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Valor";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pPagosVenta[i].valor;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@idFormaPago";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pPagosVenta[i].idFormaPago;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@referencia";
                        p.SqlDbType = SqlDbType.VarChar;
                        // referenciaPago fills @referencia, the same parameter the Canastilla
                        // payment loop uses.
                        p.Value = pPagosVenta[i].referenciaPago;
                        cmdPago.Parameters.Add(p);

                        cmdPago.CommandType = CommandType.StoredProcedure;
                        cmdPago.ExecuteNonQuery();
                    }
                }
                // Close sits outside the null check, so it runs whether or not the connection was
                // opened; closing an already closed SqlConnection does not throw.
                conexion.Close();
                return true;
            }
            catch (Exception)
            {
                // Failures close the connection and return false, with nothing logged.
                conexion.Close();
                return false;
            }
        }





        /// <summary>
        /// Replaces the sale's payments the same way as insertarRedencionVentaLeal, then records an
        /// online authorization for the redemption together with the points spent.
        /// </summary>
        public bool insertarRedencionVenta(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada, string pDocumento, string pIdTipoSistema, string pNumeroAutorizacionOnLine, int pMainPointsBurned)
        {
            try
            {
                if (pPagosVenta != null)
                {
                    conexion.Open();
                    SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVenta", conexion);

                    SqlParameter p = new SqlParameter();
                    p.ParameterName = "@IdVentaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pIdVentaLocal;
                    cmdDelete.Parameters.Add(p);

                    p = new SqlParameter();
                    p.ParameterName = "@IdEstacion";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pIdEstacion;
                    cmdDelete.Parameters.Add(p);

                    cmdDelete.CommandType = CommandType.StoredProcedure;
                    // Existing payments are removed first so the inserted list forms the complete
                    // payment set on its own.
                    cmdDelete.ExecuteNonQuery();

                    //Recorre los pagos pero trabajando con un solo comando enviando los valores de como parametros
                    for (int i = 0; i < pPagosVenta.Count; i++)
                    {
                        SqlCommand cmdPago = new SqlCommand("IOT_InsertarPagoVenta", conexion);


                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaLocal";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pIdVentaLocal;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdEstacion";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pIdEstacion;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Valor";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pPagosVenta[i].valor;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@idFormaPago";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pPagosVenta[i].idFormaPago;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@referencia";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pPagosVenta[i].referenciaPago;
                        cmdPago.Parameters.Add(p);

                        cmdPago.CommandType = CommandType.StoredProcedure;
                        cmdPago.ExecuteNonQuery();
                    }
                }

                // With a null payment list the connection was never opened above, so it is opened
                // here; when the list was processed it is already open, and calling Open on an
                // open SqlConnection would throw InvalidOperationException.
                if (conexion.State != ConnectionState.Open)
                {
                    conexion.Open();
                }
                // The authorization record is written after the payments and only when all of them
                // succeeded, because any exception jumps straight to the catch.
                SqlCommand cmdAutorizacionOnline = new SqlCommand("IOT_InsertarAutorizacionOnLineRedencion", conexion);

                SqlParameter pR = new SqlParameter();
                pR.ParameterName = "@IdVentaLocal";
                pR.SqlDbType = SqlDbType.Int;
                pR.Value = pIdVentaLocal;
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@IdEstacion";
                pR.SqlDbType = SqlDbType.Int;
                pR.Value = pIdEstacion;
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@IdFormaPagoAutorizada";
                pR.SqlDbType = SqlDbType.VarChar;
                pR.Value = pIdFormaPagoAutorizada;
                // pIdFormaPagoAutorizada goes as @IdFormaPagoAutorizada and pDocumento as
                // @IdentificadorWeb.
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@IdentificadorWeb";
                pR.SqlDbType = SqlDbType.VarChar;
                pR.Value = pDocumento;
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@IdTipoSistema";
                pR.SqlDbType = SqlDbType.VarChar;
                pR.Value = pIdTipoSistema;
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@NumeroAutorizacionOnLine";
                pR.SqlDbType = SqlDbType.VarChar;
                pR.Value = pNumeroAutorizacionOnLine;
                cmdAutorizacionOnline.Parameters.Add(pR);

                pR = new SqlParameter();
                pR.ParameterName = "@puntosRedimidos";
                pR.SqlDbType = SqlDbType.Int;
                // pMainPointsBurned is sent as @puntosRedimidos, typed Int.
                pR.Value = pMainPointsBurned;
                cmdAutorizacionOnline.Parameters.Add(pR);

                cmdAutorizacionOnline.CommandType = CommandType.StoredProcedure;
                cmdAutorizacionOnline.ExecuteNonQuery();

                conexion.Close();

                // true once the payment replacement, when there was a list, and the authorization
                // record have both run without throwing.
                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // false after recording the error when the connection is open; payments replaced
                // before the failure stay replaced, since no transaction wraps these steps.
                return false;
            }
        }



        /// <summary>
        /// Anula el pago de una venta por tipo de pago con base en el id de la venta
        /// </summary>
        /// <param name="pIdVenta"></param>
        /// <param name="pTipoPago"></param>
        public bool anularPagoVentaPorIdPago(int pIdVentaLocal, int pIdEstacion, string pTiposPago)
        {
            try
            {
                // A single delete through IOT_EliminarPagosVentaPorId, filtered by local sale id,
                // station and payment type; pTiposPago is passed unchanged as @TipoPago.
                conexion.Open();
                SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVentaPorId", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVentaLocal;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@TipoPago";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pTiposPago;
                cmdDelete.Parameters.Add(p);

                cmdDelete.CommandType = CommandType.StoredProcedure;
                cmdDelete.ExecuteNonQuery();
                conexion.Close();
                // true only means the delete ran; the row count from ExecuteNonQuery is not
                // checked, so a payment type with no matching row also gives true.
                return true;
            }
            catch (Exception)
            {
                // Exceptions give false with nothing logged.
                return false;
            }
        }

        /// <summary>
        /// Anula un pago de una venta de canastilla
        /// </summary>
        /// <param name="pIdVentaLocal"></param>
        /// <param name="pIdEstacion"></param>
        /// <param name="pTipoPago"></param>
        /// <returns></returns>
        public bool anularPagoVentaCanastillaPorIdPago(int pIdVentaLocal, int pIdEstacion, string pTipoPago)
        {
            try
            {
                conexion.Open();
                // Same delete as anularPagoVentaPorIdPago, but for Canastilla payments through
                // IOT_EliminarPagosVentaCanastillaPorId.
                SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVentaCanastillaPorId", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVentaLocal;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@TipoPago";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pTipoPago;
                cmdDelete.Parameters.Add(p);

                cmdDelete.CommandType = CommandType.StoredProcedure;
                cmdDelete.ExecuteNonQuery();
                conexion.Close();
                // As above, the number of deleted rows is not checked before returning true.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The work done is a delete: IOT_EliminarPagosVentaRedencion for one local sale at one
        /// station, returning true when the call completes and false after recording the error
        /// otherwise.
        /// </summary>
        public bool insertarCancelacionRedencionVenta(int pIdVentaLocal, int pIdEstacion)
        {
            try
            {
                conexion.Open();
                SqlCommand cmdDelete = new SqlCommand("IOT_EliminarPagosVentaRedencion", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVentaLocal;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmdDelete.Parameters.Add(p);

                cmdDelete.CommandType = CommandType.StoredProcedure;
                // The affected row count is ignored; a sale with nothing to remove still reports
                // true.
                cmdDelete.ExecuteNonQuery();

                conexion.Close();
                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                // The error is recorded only if the failure happened after Open left the
                // connection open.
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }


        /// <summary>
        /// Runs IOT_EliminarAcumulacionPuntos for one local sale at a station; true when the call
        /// completes, false after recording the error otherwise, and the deleted row count is not
        /// checked.
        /// </summary>
        public bool insertarCancelacionAcumulacion(int pIdVentaLocal, int pIdEstacion)
        {
            try
            {
                conexion.Open();
                SqlCommand cmdDelete = new SqlCommand("IOT_EliminarAcumulacionPuntos", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVentaLocal;
                cmdDelete.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmdDelete.Parameters.Add(p);

                cmdDelete.CommandType = CommandType.StoredProcedure;
                cmdDelete.ExecuteNonQuery();

                conexion.Close();
                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }


        /// <summary>
        /// Inserts a cash deposit for an islero's turn and returns the id the procedure selects, or
        /// 0 on any failure.
        /// </summary>
        public int insertarConsignacion(ConsignacionTurno pConsignacion)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarConsignacion", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@billetes";
                p.SqlDbType = SqlDbType.Float;
                // billetes and monedas are separate Float amounts; this method does not add them
                // together.
                p.Value = pConsignacion.billetes;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@monedas";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pConsignacion.monedas;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@fechaConsignacion";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pConsignacion.fechaConsignacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pConsignacion.idIslero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurno";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pConsignacion.fechaInicioTurno;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // The id is the scalar result parsed from text; a null scalar throws
                // NullReferenceException and the method records the error and returns 0.
                int id = int.Parse(cmd.ExecuteScalar().ToString());

                conexion.Close();
                return id;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 marks failure for callers.
                return 0;
            }
        }

        /// <summary>
        /// Inserta una programacion de venta o de recarga
        /// </summary>
        /// <param name="mensajePreset"></param>
        /// <param name="pTipoTransaccion"></param>
        /// <returns></returns>
        public int insertarProgramacion(MensajePreset mensajePreset, string pTipoTransaccion)
        {
            try
            {
                // Creates a preset record and returns its id from the @IdProgramacion output
                // parameter; the transaction type comes from the caller's pTipoTransaccion, not
                // from the message.
                SqlCommand cmd = new SqlCommand("IOT_InsertarProgramacion", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@ValorProgramado";
                p.SqlDbType = SqlDbType.Float;
                p.Value = mensajePreset.valorPreset;
                cmd.Parameters.Add(p);

                // The plate is added only when it differs from the empty string; a null placa also
                // passes this test and is added.
                if (mensajePreset.placa != "")
                {
                    p = new SqlParameter();
                    p.ParameterName = "@Placa";
                    p.SqlDbType = SqlDbType.VarChar;
                    p.Value = mensajePreset.placa;
                    cmd.Parameters.Add(p);
                }

                // A kilometre value of 0 counts as not given, so @Kilometraje is left out
                // entirely.
                if (mensajePreset.kilometraje != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@Kilometraje";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = mensajePreset.kilometraje;
                    cmd.Parameters.Add(p);
                }

                p = new SqlParameter();
                p.ParameterName = "@IdPosicion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = mensajePreset.idPosicion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdDispensador";
                p.SqlDbType = SqlDbType.VarChar;
                // direccionMAC is sent as @IdDispensador here, whereas the sale inserts send their
                // MAC value as @MAC.
                p.Value = mensajePreset.direccionMAC;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdTipoTransaccion";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pTipoTransaccion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdGrado";
                p.SqlDbType = SqlDbType.Int;
                p.Value = mensajePreset.idGrado;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdentificadorWeb";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = mensajePreset.identificadorWeb;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdTipoProgramacion";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = mensajePreset.idTipoProgramacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Precio";
                // The price is sent as Decimal here, unlike the Float used for price in the sale
                // inserts.
                p.SqlDbType = SqlDbType.Decimal;
                p.Value = mensajePreset.precio;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdProgramacion";
                p.SqlDbType = SqlDbType.Int;
                // The output parameter gets no input Value; the procedure fills it.
                p.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The output is read after ExecuteNonQuery. A DBNull output turns into an empty
                // string, int.Parse throws FormatException, and the method records the error and
                // returns 0.
                int IdProgramacion = int.Parse(cmd.Parameters["@IdProgramacion"].Value.ToString());

                conexion.Close();



                return IdProgramacion;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 is the failure value; callers use any other result as the new preset id.
                return 0;
            }
        }

        /// <summary>
        /// Trae las últimas ventas
        /// </summary>
        public DataTable traerUltimasVentas()
        {
            DataSet ds = new DataSet();
            try
            {
                // No parameters: returns the first table IOT_TraerUltimasVentas selects, or
                // rethrows on error.
                SqlCommand cmd = new SqlCommand("IOT_TraerUltimasVentas", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                // The connection is closed before the exception goes back to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Trae los productos de canastilla de la base de datos que cumplan con el estado.
        /// </summary>
        public DataTable traerProductoCanastilla(int idProducto)
        {
            DataSet ds = new DataSet();
            try
            {
                // The one inline query of this class: the id is bound through @IdProducto, so its
                // value is never concatenated into the SQL text.
                SqlCommand cmd = new SqlCommand("SELECT * FROM ProductoCanastilla WHERE IdProductoCanastilla = @IdProducto", conexion);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@IdProducto", idProducto);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                // Returns every column of the ProductoCanastilla rows with that id; an unknown id
                // gives a table with columns and no rows.
                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                // Errors give an empty DataTable with no columns.
                return new DataTable();
            }
        }

        /// <summary>
        /// trae un producto por codigo de barras
        /// </summary>
        public DataTable traerProductoCanastilla(int pIdEstacion, string pcodigoBarras)
        {
            DataSet ds = new DataSet();
            try
            {
                // Overload by barcode: looks the product up through IOT_TraerProductoCanastilla
                // with the station and the code as VarChar.
                SqlCommand cmd = new SqlCommand("IOT_TraerProductoCanastilla", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@CodigoBarras";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pcodigoBarras;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                // Errors give an empty DataTable rather than an exception.
                return new DataTable();
            }
        }

        //busqueda de ventas redeban

        /// <summary>
        /// Trae las ventas redeban que no han sido pagadas.
        /// </summary>
        public DataTable traerVentaPendientePagoRedeban(string pCodigoEstacionRedeban, int numeroPosicionLocal)
        {
            DataSet ds = new DataSet();
            try
            {
                // Uses the RDB_ procedure with the station's code sent as @CodigoRedeban and the
                // local position number; errors are rethrown after closing.
                SqlCommand cmd = new SqlCommand("RDB_TraerVentaPendientePagoRedeban", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@CodigoRedeban";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pCodigoEstacionRedeban;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroPosicionLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = numeroPosicionLocal;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                // Unlike the product lookups, this query's errors propagate to the caller.
                throw e;
            }
        }


        /// <summary>
        /// Trae las ventas redeban que no se han anulado.
        /// </summary>
        public DataTable traerVentaPendienteAnulacionRedeban(string pCodigoEstacionRedeban, int numeroPosicionLocal)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same two parameters as the pending-payment query, against
                // RDB_TraerVentaPendienteAnulacionRedeban.
                SqlCommand cmd = new SqlCommand("RDB_TraerVentaPendienteAnulacionRedeban", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@CodigoRedeban";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pCodigoEstacionRedeban;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroPosicionLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = numeroPosicionLocal;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
        }


        public void insertarLOGDatafono(string pIdRedBancaria, string pTrama)
        {
            try
            {
                // Stores a raw terminal frame and its network id through IOT_InsertarLogDatafono;
                // nothing is returned to the caller.
                SqlCommand cmd = new SqlCommand("IOT_InsertarLogDatafono", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@idRedBancaria";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pIdRedBancaria;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@trama";
                p.SqlDbType = SqlDbType.VarChar;
                // pTrama is sent unchanged as VarChar.
                p.Value = pTrama;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

            }
            catch (Exception e)
            {

                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                // A failure is recorded when possible and otherwise ignored, so callers never
                // learn whether the frame was stored.
                conexion.Close();
            }
        }

        /// <summary>
        /// inserta el pago de una venta
        /// </summary>
        public int insertarPagoRedeban(MensajeRespuestaRedeban pMensajeRespuestaRedeban)
        {
            try
            {
                // Records an approved payment for a sale and returns the new payment id from the
                // @idPago output parameter, or 0 on failure.
                SqlCommand cmd = new SqlCommand("RDB_InsertarPagoRedeban", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@idVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pMensajeRespuestaRedeban.idVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idAprobacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pMensajeRespuestaRedeban.idAprobacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idFormaPago";
                p.SqlDbType = SqlDbType.VarChar;
                // The message's tipoCuenta is what fills @idFormaPago, so the account type is
                // stored as the payment form.
                p.Value = pMensajeRespuestaRedeban.tipoCuenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pMensajeRespuestaRedeban.dinero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idPago";
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(p);




                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // @idPago is read after execution; a DBNull value leads through int.Parse to
                // FormatException, a recorded error and a return of 0.
                int pago = int.Parse(cmd.Parameters["@idPago"].Value.ToString());
                conexion.Close();
                return pago;

            }
            catch (Exception e)
            {

                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 signals that no payment id is available.
                return 0;
            }
        }


        public int insertarRechazoPagoRedeban(MensajeRespuestaRedeban pMensajeRespuestaRedeban)
        {
            try
            {
                // Records a rejected payment with only the sale id and the amount.
                SqlCommand cmd = new SqlCommand("RDB_InsertarRechazoPagoRedeban", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@idVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pMensajeRespuestaRedeban.idVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pMensajeRespuestaRedeban.dinero;
                cmd.Parameters.Add(p);


                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();
                // The value returned on success is the constant 1, not an id from the procedure,
                // so callers can only read it as success (1) against failure (0).
                int idVentaLocal = 1;

                return idVentaLocal;



            }
            catch (Exception e)
            {

                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 after recording the error when the connection is open.
                return 0;
            }
        }


        public DataTable traerVentaPendientePagoCredibanco(string pCodigoEstacionRedeban, int numeroPosicionLocal)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same shape as the Redeban pending-payment query but calling
                // RDB_TraerVentaPendientePagoCredibanco; the station code still travels as
                // @CodigoRedeban.
                SqlCommand cmd = new SqlCommand("RDB_TraerVentaPendientePagoCredibanco", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@CodigoRedeban";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pCodigoEstacionRedeban;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroPosicionLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = numeroPosicionLocal;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
        }



        /// <summary>
        /// Consulta el resumén de ventas agrupado por producto para un islero, estacion, fecha
        /// </summary>     
        public DataSet traerResumenTurno(int pIdIslero, DateTime FechaInicioTurno, int pIdEStacion)
        {

            DataSet ds = new DataSet();
            try
            {
                // Fetches IOT_TraerVentasTurno for an islero, the turn opening time and a station,
                // and returns the whole DataSet so every result set the procedure emits reaches
                // the caller.
                SqlCommand cmd = new SqlCommand("IOT_TraerVentasTurno", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                // pIdIslero is an int but the parameter is typed VarChar, so the number's text is
                // what gets sent.
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pIdIslero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaApertura";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = FechaInicioTurno;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEStacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception)
            {
                conexion.Close();
                // On failure the DataSet has no tables, so a caller reading Tables[0] should check
                // Tables.Count first.
                return new DataSet();
            }
        }


        /// <summary>
        /// Trae los créditos que estan elegibles para enviarse a contingencia
        /// </summary>     
        public DataSet traerCreditosContingencia(int pIdEStacion, DateTime pFechaUltimaActualizacion)
        {

            DataSet ds = new DataSet();
            try
            {
                // Passes the station and the last update time to IOT_TraerCreditosContingencia;
                // which credits qualify is decided by the procedure.
                SqlCommand cmd = new SqlCommand("IOT_TraerCreditosContingencia", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEStacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaUltimaActualizacion";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pFechaUltimaActualizacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception)
            {
                conexion.Close();
                // Errors give an empty DataSet with no tables.
                return new DataSet();
            }
        }




        public bool ActualizarPagoVentaCombustible(int pIdEstacion, PagoVentaCombustible pagoVentaCombustible)
        {
            try
            {
                bool actualizar = false;

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarPagoVentaCombustible", conexion))
                    {
                        // AddWithValue types each parameter from its .NET value, so changing a
                        // field type on PagoVentaCombustible changes the SQL type sent.
                        cmd.Parameters.AddWithValue("@idEstacion", pIdEstacion);
                        cmd.Parameters.AddWithValue("@idVentaLocal", pagoVentaCombustible.IdVentaLocal);
                        cmd.Parameters.AddWithValue("@idAprobacion", pagoVentaCombustible.IdAprobacion);
                        cmd.Parameters.AddWithValue("@valor", pagoVentaCombustible.Valor);
                        cmd.Parameters.AddWithValue("@idFormaPago", pagoVentaCombustible.IdFormaPago);
                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // Nonzero @Resultado gives true; a DBNull output throws during conversion
                        // and ends as false.
                        actualizar = Convert.ToBoolean(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return actualizar;
            }
            catch (Exception)
            {
                // Exceptions give false with nothing recorded.
                return false;
            }
        }

        /// <summary>
        /// inserta el pago de una venta de Credibanco
        /// </summary>
        public int insertarPagoCredibanco(MensajeRespuestaCredibanco pMensajeRespuestaCredibanco)
        {
            try
            {
                // Mirrors insertarPagoRedeban for Credibanco responses; the message's recibo is
                // what fills @idVenta.
                SqlCommand cmd = new SqlCommand("RDB_InsertarPagoCredibanco", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@idVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pMensajeRespuestaCredibanco.recibo;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idAprobacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pMensajeRespuestaCredibanco.idAprobacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idFormaPago";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pMensajeRespuestaCredibanco.tipoCuenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@valor";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pMensajeRespuestaCredibanco.dinero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@idPago";
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(p);




                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // A DBNull @idPago makes int.Parse throw, so the method records the error and
                // returns 0.
                int pago = int.Parse(cmd.Parameters["@idPago"].Value.ToString());
                conexion.Close();
                return pago;

            }
            catch (Exception e)
            {

                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return 0;
            }
        }








        public DataSet TraerUltimasVentasResumida(int idEstacion)
        {
            try
            {
                // Fill opens the connection itself, and the using block disposes conexion once the
                // data is read.
                DataSet data = new DataSet();
                using (conexion)
                {                                         
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerUltimasVentasResumida", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);

                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Fill is called without a table name, so result sets are named
                            // "Table", "Table1" and so on, unlike the "tabla" names elsewhere in
                            // this class.
                            da.Fill(data);
                        }
                    }
                }

                return data;
            }
            catch (Exception)
            {
                // Errors give an empty DataSet with no tables.
                return new DataSet();
            }
        }

        public DataSet TraerVentasRecuperadasResumida(int idEstacion, DateTime fecha)
        {
            try
            {
                DataSet data = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerVentasRecuperadasResumida", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // AddWithValue maps the DateTime fecha to a DateTime parameter; the
                        // station goes as Int.
                        cmd.Parameters.AddWithValue("@Fecha", fecha);

                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(data);
                        }
                    }
                }

                return data;
            }
            catch (Exception)
            {
                // Errors give an empty DataSet.
                return new DataSet();
            }
        }

        public DataSet TraerVentaResumidaPorIdVentaLocal(int idEstacion, int idVentaLocal)
        {
            try
            {
                DataSet data = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerVentaResumidaPorIdVentaLocal", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // Station and local sale id identify the sale; results use the default
                        // "Table" naming.
                        cmd.Parameters.AddWithValue("@IdVentaLocal", idVentaLocal);

                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(data);
                        }
                    }
                }

                return data;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Builds one SELECT over Venta joined to Producto, TipoTransaccion and Islero, narrowed by
        /// whichever filters are set. Unused filters are marked by sentinels: -1 for dinero,
        /// volumen and idIslero, null for placa, DateTime.MinValue for the dates, false for the
        /// three list flags.
        /// </summary>
        public DataSet TraerVentaResumidaFiltros(int idEstacion, int idVentaLocal, DateTime fechaInicial, DateTime fechaFinal, int dinero, decimal volumen, string placa, List<int> posiciones, bool filtrarPosiciones, List<int> productos, bool filtrarProductos, List<string> tiposTransaccion, bool filtrarTiposTransaccion, int idIslero)
        {
            try
            {
                DataSet data = new DataSet();
                using (conexion)
                {
                    // CreateCommand already binds the command to conexion; the text is assembled
                    // piece by piece while every value goes through a parameter, never into the
                    // SQL text.
                    using (SqlCommand cmd = conexion.CreateCommand())
                    {
                        cmd.Connection = conexion;

                        // The text starts at the column list without the SELECT keyword; the
                        // keyword, with or without TOP 500, is prefixed once it is known whether a
                        // date range applies. It ends with a space so filters can be appended
                        // directly.
                        cmd.CommandText = @"V.IdVenta
,V.IdVentaLocal
,V.IdEstacion
,V.FechaInicial
,V.FechaFinal
,V.IdPosicion
,V.NumeroPosicionLocal
,V.IdProducto
,P.Nombre AS NombreProducto
,V.Descuento
,V.Dinero
,V.DineroNeto
,V.Volumen
,V.Precio
,V.IdTipoTransaccion
,TT.Nombre AS NombreTipoTransaccion
,V.Placa
,V.Kilometraje
,V.IdIslero
,I.Cedula
,I.Nombres
,I.Apellidos
,ISNULL(V.EsRecuperada,0) AS EsRecuperada
FROM Venta AS V
INNER JOIN Producto AS P ON V.IdProducto = P.IdProducto
INNER JOIN TipoTransaccion AS TT ON V.IdTipoTransaccion = TT.IdTipoTransaccion
INNER JOIN Islero AS I ON V.IdIslero = I.IdIslero
WHERE V.IdEstacion = @IdEstacion ";

                        cmd.Parameters.Add("@IdEstacion", SqlDbType.Int);
                        cmd.Parameters["@IdEstacion"].Value = idEstacion;

                        string filtro = "";
                        // filtrar stays true unless a date range is applied; true means the result
                        // is capped at 500 rows.
                        bool filtrar = true;

                        // A positive local sale id takes priority: the else branch with dates and
                        // every other filter is skipped, so the query returns that receipt's rows
                        // for the station.
                        if (idEstacion > 0 && idVentaLocal > 0)
                        {
                            filtro = $"AND V.IdVentaLocal = @IdVentaLocal ";
                            cmd.Parameters.Add("@IdVentaLocal", SqlDbType.Int);
                            cmd.Parameters["@IdVentaLocal"].Value = idVentaLocal;
                        }
                        else
                        {
                            // Both dates must be set for the range filter; if either is
                            // DateTime.MinValue, no date condition is added.
                            if (!fechaInicial.Equals(DateTime.MinValue)
                            && !fechaFinal.Equals(DateTime.MinValue))
                            {
                                // The range keeps sales that start at or after fechaInicial and
                                // end at or before fechaFinal, so a sale starting inside the range
                                // but ending after fechaFinal is excluded.
                                string filtroFecha = $"AND V.FechaInicial >= @FechaInicial AND V.FechaFinal <= @FechaFinal ";
                                cmd.Parameters.Add("@FechaInicial", SqlDbType.DateTime);
                                cmd.Parameters.Add("@FechaFinal", SqlDbType.DateTime);
                                cmd.Parameters["@FechaInicial"].Value = fechaInicial;
                                cmd.Parameters["@FechaFinal"].Value = fechaFinal;
                                // With a date range the TOP 500 cap is dropped, so the number of
                                // rows depends only on the range and the other filters.
                                filtrar = false;
                                filtro += filtroFecha;
                            }
                            if (dinero != -1)
                            {
                                string filtroValor = $"AND V.Dinero = @Dinero ";
                                // dinero is an int, so this filter matches an exact whole amount
                                // sent as Int.
                                cmd.Parameters.Add("@Dinero", SqlDbType.Int);
                                cmd.Parameters["@Dinero"].Value = dinero;
                                filtro += filtroValor;
                            }
                            // volumen is decimal; anything other than -1 requires an exact match
                            // on V.Volumen.
                            if (volumen != -1)
                            {
                                string filtroVolumen = $"AND V.Volumen = @Volumen ";
                                cmd.Parameters.Add("@Volumen", SqlDbType.Decimal);
                                cmd.Parameters["@Volumen"].Value = volumen;
                                filtro += filtroVolumen;
                            }
                            // Only null skips this filter; an empty string is added as a plate and
                            // matches sales whose Placa is the empty string.
                            if (placa != null)
                            {
                                string filtroPlaca = $"AND V.Placa = @Placa ";
                                cmd.Parameters.Add("@Placa", SqlDbType.VarChar);
                                cmd.Parameters["@Placa"].Value = placa;
                                filtro += filtroPlaca;
                            }

                            if (idIslero != -1)
                            {
                                string filtroIslero = $"AND V.IdIslero = @IdIslero ";
                                cmd.Parameters.Add("@IdIslero", SqlDbType.Int);
                                cmd.Parameters["@IdIslero"].Value = idIslero;
                                filtro += filtroIslero;
                            }

                            // The list is read only when its flag is true, so with the flag false
                            // the list may be null.
                            if (filtrarPosiciones)
                            {
                                string filtroPosiciones = "AND V.IdPosicion IN(";

                                foreach (int posicion in posiciones)
                                {
                                    // Each position gets a parameter named after its value, for
                                    // example positions 3 and 7 build "AND V.IdPosicion
                                    // IN(@Posicion3,@Posicion7) ".
                                    string nomPosicion = $"@Posicion{posicion}";
                                    filtroPosiciones += $"{nomPosicion},";
                                    cmd.Parameters.Add(nomPosicion, SqlDbType.Int);
                                    cmd.Parameters[nomPosicion].Value = posicion;
                                }

                                // Remove drops the final character, which is the trailing comma
                                // when the list has items; the flag therefore needs a non-empty
                                // list for the clause to be valid SQL.
                                filtroPosiciones = filtroPosiciones.Remove(filtroPosiciones.Length - 1);
                                filtroPosiciones += ") ";

                                filtro += filtroPosiciones;
                            }

                            if (filtrarProductos)
                            {
                                string filtroProductos = "AND V.IdProducto IN(";
                                foreach (int producto in productos)
                                {
                                    // Products use the same value-named scheme, so product 2
                                    // becomes @Producto2.
                                    string nomProducto = $"@Producto{producto}";
                                    filtroProductos += $"{nomProducto},";
                                    cmd.Parameters.Add(nomProducto, SqlDbType.Int);
                                    cmd.Parameters[nomProducto].Value = producto;
                                }

                                filtroProductos = filtroProductos.Remove(filtroProductos.Length - 1);
                                filtroProductos += ") ";

                                filtro += filtroProductos;
                            }

                            if (filtrarTiposTransaccion)
                            {
                                string filtroTiposTransaccion = $"AND V.IdTipoTransaccion IN(";
                                int indiceTipoTransaccion = 0;

                                foreach (string tipoTransaccion in tiposTransaccion)
                                {
                                    // Transaction types are text, so their parameters are named by
                                    // a running index instead of by value: types "A" and "B" give
                                    // @TipoTransaccion0 and @TipoTransaccion1.
                                    string nomTipoTransaccion = $"@TipoTransaccion{indiceTipoTransaccion++}";
                                    filtroTiposTransaccion += $"{nomTipoTransaccion},";
                                    cmd.Parameters.Add(nomTipoTransaccion, SqlDbType.VarChar);
                                    cmd.Parameters[nomTipoTransaccion].Value = tipoTransaccion;
                                }

                                filtroTiposTransaccion = filtroTiposTransaccion.Remove(filtroTiposTransaccion.Length - 1);
                                filtroTiposTransaccion += ") ";

                                filtro += filtroTiposTransaccion;
                            }
                        }

                        // filtrar is final at this point, so the SELECT prefix can now be chosen.
                        if (filtrar)
                        {
                            cmd.CommandText = "SELECT TOP 500 " + cmd.CommandText;
                        }
                        else
                        {
                            cmd.CommandText = "SELECT " + cmd.CommandText;
                        }

                        // filtro is empty when no filter applied, leaving only the station
                        // condition under the TOP 500 cap.
                        if (filtro.Length > 0)
                        {
                            cmd.CommandText += filtro;
                        }

                        string orden = "ORDER BY V.IdVenta DESC";
                        // Newest IdVenta first, so under the cap the 500 highest sale ids are the
                        // ones kept.
                        cmd.CommandText += orden;

                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Fill opens and closes the connection around the query, and results
                            // come back in a table named "Table".
                            da.Fill(data);
                        }
                    }
                }

                return data;
            }
            catch (Exception)
            {
                // Any failure, including SQL text the server rejects, gives an empty DataSet with
                // no tables.
                return new DataSet();
            }
        }

        public DataSet TraerVentaResumida(int idVenta)
        {
            try
            {
                DataSet data = new DataSet();
                using (conexion)
                {
                    // Looks up one sale by its IdVenta; errors give an empty DataSet.
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerVentaResumida", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdVenta", idVenta);

                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(data);
                        }
                    }
                }

                return data;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }


        /// <summary>
        /// Inserta en la tabla venta Canastilla
        /// </summary>
        /// <param name="pVentaCanastilla"></param>
        /// <returns></returns>
        public int insertarVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            // The connection is opened before the try, so an Open failure propagates to the caller
            // instead of returning 0.
            conexion.Open();
            // Every command run on this connection while the transaction is pending must have it
            // assigned to its Transaction property; SqlClient throws InvalidOperationException for
            // commands that lack it.
            SqlTransaction transaccion = conexion.BeginTransaction();
            int idVenta = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarVentaCanastilla", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVentaCanastilla.idEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Fecha";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pVentaCanastilla.fechaVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Nit";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVentaCanastilla.nit;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Cliente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVentaCanastilla.cliente;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@DireccionCliente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVentaCanastilla.direccionCliente;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@TelefonoCliente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVentaCanastilla.telefonoCliente;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Placa";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVentaCanastilla.placa;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorBruto";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVentaCanastilla.valorBruto;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Impuesto";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVentaCanastilla.impuesto;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Descuento";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVentaCanastilla.descuento;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorNeto";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pVentaCanastilla.valorNeto;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVentaCanastilla.idIslero;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurno";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pVentaCanastilla.fechaInicioTurno;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurnoCerrada";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pVentaCanastilla.fechaInicioTurnoCerrada;
                cmd.Parameters.Add(p);

                // Island, terminal and position numbers are added only when nonzero, and imei only
                // when not null.
                if (pVentaCanastilla.numeroIslaLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@NumeroIslaLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pVentaCanastilla.numeroIslaLocal;
                    cmd.Parameters.Add(p);
                }

                if (pVentaCanastilla.numeroTerminalLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@NumeroTerminalLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pVentaCanastilla.numeroTerminalLocal;
                    cmd.Parameters.Add(p);
                }

                if (pVentaCanastilla.imei != null)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@imei";
                    p.SqlDbType = SqlDbType.VarChar;
                    p.Value = pVentaCanastilla.imei;
                    cmd.Parameters.Add(p);
                }

                if (pVentaCanastilla.numeroPosicionLocal != 0)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@NumeroPosicionLocal";
                    p.SqlDbType = SqlDbType.Int;
                    p.Value = pVentaCanastilla.numeroPosicionLocal;
                    cmd.Parameters.Add(p);
                }

                cmd.CommandType = CommandType.StoredProcedure;
                // Binding the header command to the transaction lets Rollback undo it if a detail
                // or stock step fails.
                cmd.Transaction = transaccion;

                // The scalar text is parsed as the new Canastilla sale id; a null or non-numeric
                // result throws and rolls everything back.
                idVenta = int.Parse(cmd.ExecuteScalar().ToString());

                // Detail and stock steps run only for an id above -1; a -1 commits just the header
                // step and is returned as is.
                if (idVenta > -1)
                {

                    // detalleVentaCanastilla is read without a null check; a null list throws,
                    // rolls back and returns 0.
                    for (int i = 0; i < pVentaCanastilla.detalleVentaCanastilla.Count; i++)
                    {
                        // For each item, the detail row is inserted first and then the stock
                        // change for the same product and quantity, both inside the transaction.
                        SqlCommand cmdDetalle = new SqlCommand("IOT_InsertarDetalleVentaCanastilla", conexion);

                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaCanastilla";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = idVenta;
                        cmdDetalle.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdProductoCanastilla";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].idProductoCanastilla;
                        cmdDetalle.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@PrecioUnitario";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].precioUnitario;
                        cmdDetalle.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Impuesto";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].impuesto;
                        cmdDetalle.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Cantidad";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].cantidad;
                        cmdDetalle.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Total";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].total;
                        cmdDetalle.Parameters.Add(p);


                        cmdDetalle.CommandType = CommandType.StoredProcedure;
                        cmdDetalle.Transaction = transaccion;
                        cmdDetalle.ExecuteNonQuery();


                        // The stock procedure receives island and position numbers as given,
                        // including 0 values that were left out of the header.
                        SqlCommand cmdCambioStock = new SqlCommand("IOT_CambiarStockProductoPorVenta", conexion);

                        p = new SqlParameter();
                        p.ParameterName = "@IdEstacion";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.idEstacion;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@NumIsla";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.numeroIslaLocal;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Posicion";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.numeroPosicionLocal;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdProducto";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].idProductoCanastilla;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Cantidad";
                        p.SqlDbType = SqlDbType.Int;
                        p.Value = pVentaCanastilla.detalleVentaCanastilla[i].cantidad;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Fecha";
                        p.SqlDbType = SqlDbType.DateTime;
                        // The stock change is stamped with this machine's local clock at the
                        // moment of the loop, not with the sale's fechaVenta.
                        p.Value = DateTime.Now;
                        cmdCambioStock.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@IdUsuario";
                        p.SqlDbType = SqlDbType.Int;
                        // The islero id is what goes as @IdUsuario for the stock change.
                        p.Value = pVentaCanastilla.idIslero;
                        cmdCambioStock.Parameters.Add(p);

                        cmdCambioStock.CommandType = CommandType.StoredProcedure;
                        cmdCambioStock.Transaction = transaccion;
                        cmdCambioStock.ExecuteNonQuery();

                    }

                }

                // Commit makes header, details and stock changes permanent together.
                transaccion.Commit();

                conexion.Close();

                return idVenta;
            }
            catch (Exception e)
            {
                // Rollback undoes every step of this call; the error record then runs outside the
                // finished transaction, so it is kept.
                transaccion.Rollback();
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // 0 signals failure to callers.
                return 0;
            }
        }

        /// <summary>
        /// Inserta los pagos de la venta
        /// </summary>
        /// <param name="pVentaCanastilla"></param>
        /// <returns></returns>
        public bool insertarPagosVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            // Opened before the try, so an Open failure reaches the caller rather than returning
            // false.
            conexion.Open();
            SqlTransaction transaccion = conexion.BeginTransaction();
            try
            {
                SqlCommand cmdDeletePagos = new SqlCommand("IOT_EliminarPagosVentaCanastilla", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaCanastilla";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVentaCanastilla.idVentaCanastilla;
                cmdDeletePagos.Parameters.Add(p);

                cmdDeletePagos.CommandType = CommandType.StoredProcedure;
                cmdDeletePagos.Transaction = transaccion;



                // ExecuteNonQuery's affected-row count from the delete decides whether payments
                // are inserted.
                int regEjecutado = int.Parse(cmdDeletePagos.ExecuteNonQuery().ToString());


                // Payments are inserted only when the delete affected at least one row; for a sale
                // with no earlier payments nothing is inserted, yet the method still commits and
                // returns true.
                if (regEjecutado > 0)
                {
                    //Recorre los pagos pero trabajando con un solo comando enviando los valores de como parametros
                    for (int i = 0; i < pVentaCanastilla.pagosVenta.Count; i++)
                    {
                        SqlCommand cmdPago = new SqlCommand("IOT_InsertarPagoVentaCanastilla", conexion);


                        p = new SqlParameter();
                        p.ParameterName = "@IdVentaCanastilla";
                        p.SqlDbType = SqlDbType.Int;
                        // The key is pVentaCanastilla.idVentaCanastilla as supplied by the caller,
                        // not a value read from the database.
                        p.Value = pVentaCanastilla.idVentaCanastilla;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@Valor";
                        p.SqlDbType = SqlDbType.Float;
                        p.Value = pVentaCanastilla.pagosVenta[i].valor;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@idFormaPago";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pVentaCanastilla.pagosVenta[i].idFormaPago;
                        cmdPago.Parameters.Add(p);

                        p = new SqlParameter();
                        p.ParameterName = "@referencia";
                        p.SqlDbType = SqlDbType.VarChar;
                        p.Value = pVentaCanastilla.pagosVenta[i].referenciaPago;
                        cmdPago.Parameters.Add(p);

                        cmdPago.CommandType = CommandType.StoredProcedure;
                        // Each payment command joins the transaction, so a failing insert also
                        // rolls back the delete.
                        cmdPago.Transaction = transaccion;


                        cmdPago.ExecuteNonQuery();
                    }
                }
                // Commit keeps the delete and all inserted payments together.
                transaccion.Commit();
                conexion.Close();
                return true;
            }
            catch (Exception e)
            {
                transaccion.Rollback();
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();

                // false after rollback and, when the connection is open, an error record.
                return false;
            }
        }

        /// <summary>
        /// Trae las Ultimas ventas de canastilla de acuerdo a la fecha incial de turno.
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pFechaTurno"></param>
        /// <returns></returns>
        public DataTable traerUltimasVentasCanastilla(int pIdEstacion, DateTime pFechaTurnoCerrada)
        {
            DataSet ds = new DataSet();
            try
            {
                // Filters by station and by the closed-turn start time, sent as
                // @FechaInicioTurnoCerrada; errors give an empty DataTable.
                SqlCommand cmd = new SqlCommand("IOT_TraerUltimasVentasCanastilla", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurnoCerrada";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pFechaTurnoCerrada;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }


        /// <summary>
        /// Trae el resumen de una venta de canastilla
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pIdVentaCanastilla"></param>
        /// <returns></returns>
        public DataSet traerVentaCanastilla(int pIdVentaCanastilla)
        {
            DataSet ds = new DataSet();
            try
            {
                // Only the Canastilla sale id is sent, with no station; the whole DataSet is
                // returned.
                SqlCommand cmd = new SqlCommand("IOT_TraerVentaCanastilla", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaCanastilla";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVentaCanastilla;
                cmd.Parameters.Add(p);



                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception)
            {
                conexion.Close();
                // Errors give an empty DataSet with no tables.
                return new DataSet();
            }
        }

        /// <summary>
        /// Inserta la programación generada por el surtidor y que no esta relacionada directamente con el back end
        /// </summary>
        /// <param name="pMensajePreset"></param>
        /// <returns></returns>
        public bool insertarProgramacionVenta(ProgramacionVenta pProgramacionVenta)
        {
            try
            {
                // Writes a full preset record, Fidelizacion fields included, through
                // IOT_InsertarProgramacionVenta; every parameter except the expiry date is always
                // sent.
                SqlCommand cmd = new SqlCommand("IOT_InsertarProgramacionVenta", conexion);

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@FechaProgramacion";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pProgramacionVenta.FechaProgramacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdProgramacionTerminal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdProgramacionTerminal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroTerminalLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.NumeroTerminalLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdTipoProgramacion";
                // IdTipoProgramacion and IdTipoTransaccion are sent as Char rather than VarChar.
                p.SqlDbType = SqlDbType.Char;
                p.Value = pProgramacionVenta.IdTipoProgramacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ValorProgramado";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pProgramacionVenta.ValorProgramado;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Placa";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pProgramacionVenta.Placa;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Kilometraje";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.Kilometraje;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdDispensador";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pProgramacionVenta.IdDispensador;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdPosicion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdPosicion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroPosicionLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.NumeroPosicionLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdGrado";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdGrado;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@NumeroGradoLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.NumeroGradoLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdTipoTransaccion";
                p.SqlDbType = SqlDbType.Char;
                p.Value = pProgramacionVenta.IdTipoTransaccion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdentificadorWeb";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pProgramacionVenta.IdentificadorWeb;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@IdIslero";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdIslero;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurno";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pProgramacionVenta.FechaInicioTurno;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@FechaInicioTurnoCerrada";
                p.SqlDbType = SqlDbType.DateTime;
                p.Value = pProgramacionVenta.FechaInicioTurnoCerrada;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Precio";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pProgramacionVenta.Precio;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdAutorizacionOnLine";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.IdAutorizacionOnLine;
                cmd.Parameters.Add(p);

                //variables sincronizacion de fidelizacion.
                p = new SqlParameter();
                // The three Fidelizacion identity values are all sent as VarChar.
                p.ParameterName = "@IdTipoIdentificacionFidelidad";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pProgramacionVenta.IdTipoIdentificacionFidelidad;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdentificacionFidelidad";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pProgramacionVenta.IdentificacionFidelidad;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@IdTipoSistemaFidelidad";
                p.SqlDbType = SqlDbType.VarChar;
                // The entity field is spelled IdTipoSistemaFedelidad while the parameter is
                // @IdTipoSistemaFidelidad; both names are kept as they are.
                p.Value = pProgramacionVenta.IdTipoSistemaFedelidad;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@ProgramacionPosVenta";
                // Three Bit parameters carry the boolean flags programacionPosVenta, Acumula and
                // Redime.
                p.SqlDbType = SqlDbType.Bit;
                p.Value = pProgramacionVenta.programacionPosVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Acumula";
                p.SqlDbType = SqlDbType.Bit;
                p.Value = pProgramacionVenta.Acumula;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Redime";
                p.SqlDbType = SqlDbType.Bit;
                p.Value = pProgramacionVenta.Redime;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@puntajeFidelidad";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.puntajeFidelidad;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@PuntajeEnDineroFidelidad";
                p.SqlDbType = SqlDbType.Float;
                p.Value = pProgramacionVenta.puntajeEnDineroFidelidad;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@PuntajeExpiraFidelidad";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pProgramacionVenta.puntajeExpiraFidelidad;
                cmd.Parameters.Add(p);


                // This cutoff is inclusive (>=), whereas insertarVenta's turn check is strict (>);
                // a DateTime.MinValue expiry leaves @FechaExpiraFidelidad out.
                DateTime fecha = new DateTime(1900, 1, 1);
                if (pProgramacionVenta.fechaExpiraFidelidad >= fecha)
                {
                    p = new SqlParameter();
                    p.ParameterName = "@FechaExpiraFidelidad";
                    p.SqlDbType = SqlDbType.DateTime;
                    p.Value = pProgramacionVenta.fechaExpiraFidelidad;
                    cmd.Parameters.Add(p);
                }




                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                // true means only that the call did not throw; no id or output is read back.
                cmd.ExecuteNonQuery();
                conexion.Close();

                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // false after recording the error when the connection is open.
                return false;
            }
        }


        /// <summary>
        /// Inserta la informacion de la venta programada
        /// </summary>
        /// <param name="pVenta"></param>
        /// <returns></returns>
        public bool insertarInformacionAdicionalVenta(Venta pVenta)
        {
            try
            {
                // Writes plate and kilometre for a sale identified by local id and station; both
                // values are always sent.
                SqlCommand cmd = new SqlCommand("IOT_InsertarInformacionAdicionalVenta", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.idVentaLocal;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.idEstacion;
                cmd.Parameters.Add(p);


                p = new SqlParameter();
                p.ParameterName = "@Placa";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pVenta.placa;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Kilometraje";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pVenta.kilometraje;
                cmd.Parameters.Add(p);


                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

                // true once the procedure ran without throwing.
                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Trae la programación de venta, o recarga de una venta efectuada
        /// </summary>
        /// <param name="pIdVenta"></param>
        /// <returns></returns>
        public DataTable traerProgramacionVenta(int pIdVenta)
        {
            DataSet ds = new DataSet();
            try
            {
                // Looks up the preset tied to a sale id; returns the first table, or an empty one
                // on error.
                SqlCommand cmd = new SqlCommand("IOT_TraerProgramacionVenta", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVenta;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Trae las ventas de leal que no han sido enviadas a Mas por Mas
        /// </summary>
        public DataTable TraerFidelizacionVentasNosincronizadasLeal(string pAmbiente)
        {
            DataSet ds = new DataSet();
            try
            {
                // Only the environment text is sent as @Ambiente; which rows count as not yet
                // synced is decided by the procedure.
                SqlCommand cmd = new SqlCommand("IOT_TraerFidelizacionVentasNoSincronizadasLeal", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@Ambiente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pAmbiente;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Trae las ventas de más por más que no han sido enviadas a Mas por Mas
        /// </summary>
        public DataTable TraerFidelizacionVentasNoSincronizadas(string pAmbiente)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same single-parameter shape as the Leal query above, against
                // IOT_TraerFidelizacionVentasNoSincronizadas.
                SqlCommand cmd = new SqlCommand("IOT_TraerFidelizacionVentasNoSincronizadas", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@Ambiente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pAmbiente;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }


        /// <summary>
        /// Trae las ventas de puntos colombia que no han sido enviadas a Puntos Colombia
        /// </summary>
        public DataTable TraerFidelizacionVentasNoSincronizadasPuntosColombia(string pAmbiente, int pIdEstacion, int pRecibo)
        {
            DataSet ds = new DataSet();
            try
            {
                // Besides the environment, this query narrows by station and by the receipt number
                // pRecibo, sent as @IdVentaLocal.
                SqlCommand cmd = new SqlCommand("IOT_TraerFidelizacionVentasNoSincronizadasPuntosColombia", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@Ambiente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pAmbiente;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@IdVentaLocal";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pRecibo;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Trae las ventas de campeón que no han sido sincronizadas
        /// </summary>
        public DataTable TraerFidelizacionVentasNoSincronizadasCampeo(string pAmbiente)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same environment-only shape, against
                // IOT_TraerFidelizacionVentasNoSincronizadasCampeo.
                SqlCommand cmd = new SqlCommand("IOT_TraerFidelizacionVentasNoSincronizadasCampeo", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@Ambiente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pAmbiente;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Trae las ventas de efectivo de una estación que no han sido enviadas a Autogas
        /// </summary>
        public DataTable TraerVentasEfectivoNoSincronizadasAutogas(string pAmbiente)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same environment-only shape, against
                // IOT_TraerVentasEfectivoNoSincronizadasAutogas; errors give an empty DataTable.
                SqlCommand cmd = new SqlCommand("IOT_TraerVentasEfectivoNoSincronizadasAutogas", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();
                p.ParameterName = "@Ambiente";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pAmbiente;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// actualiza en la programacion los datos de fidelizacion de la venta
        /// </summary>
        public bool actualizarSincronizadoFidelizacion(int pIdProgramacionVenta, bool pSincronizado, int pPointsEarned, int pBonusPointsEarned, string pAprobationNumber, string pErrorCode)
        {
            try
            {
                // Writes the sync outcome for one preset: the flag, points, bonus points, approval
                // number and error code.
                SqlCommand cmd = new SqlCommand("IOT_ActualizarSincronizadoFidelizacion", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdProgramacionVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdProgramacionVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Sincronizado";
                p.SqlDbType = SqlDbType.Bit;
                p.Value = pSincronizado;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@PointsEarned";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pPointsEarned;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@BonusPointsEarned";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pBonusPointsEarned;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@AprobacionFidelidad";
                p.SqlDbType = SqlDbType.VarChar;
                // pAprobationNumber and pErrorCode go as @AprobacionFidelidad and @ErrorFidelidad,
                // both VarChar.
                p.Value = pAprobationNumber;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@ErrorFidelidad";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = pErrorCode;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                // false after recording the error when the connection is open.
                return false;
            }
        }


        /// <summary>
        /// actualiza en la venta si ha sido enviada o no a Autogas
        /// </summary>
        public bool actualizarSincronizadoEfectivoAutogas(int pIdVenta, bool pSincronizado)
        {
            try
            {
                // Sets the sync flag of one sale by IdVenta; true once the call completes.
                SqlCommand cmd = new SqlCommand("IOT_ActualizarSincronizadoEfectivoAutogas", conexion);


                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdVenta;
                cmd.Parameters.Add(p);

                p = new SqlParameter();
                p.ParameterName = "@Sincronizado";
                p.SqlDbType = SqlDbType.Bit;
                p.Value = pSincronizado;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                conexion.Close();

                return true;
            }
            catch (Exception e)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@error";
                p.SqlDbType = SqlDbType.VarChar;
                p.Value = e.Message;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Convierte la venta en efectivo en una venta a crédito de la placa ingresada.
        /// </summary>
        /// <param name="idVentaLocal"></param>
        /// <param name="idEstacion"></param>
        /// <param name="placa"></param>
        /// <param name="kilometraje"></param>
        /// <returns></returns>
        public DataSet ConvertirVentaEfectivoACredito(int idEstacion, int idVentaLocal, string placa, int kilometraje)
        {
            // This overload identifies the credit customer by plate: the identifier type is the
            // fixed text "PLACA", and the kilometre is sent as well.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_ConvertirVentaEfectivoACredito", conexion))
                    {
                        // Parameter names carry a p prefix for this procedure, such as
                        // @pIdVentaLocal, unlike the void overload's names.
                        cmd.Parameters.AddWithValue("@pIdVentaLocal", idVentaLocal);
                        cmd.Parameters.AddWithValue("@pIdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@pIdentificadorWeb", placa);
                        // The identifier type is a constant here, so only plate-based conversions
                        // go through this overload.
                        cmd.Parameters.AddWithValue("@pIdTipoIdentificador", "PLACA");
                        cmd.Parameters.AddWithValue("@pKilometraje", kilometraje);

                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Every result set the procedure returns comes back to the caller
                            // under default table names.
                            da.Fill(ds);
                        }
                    }
                }

                return ds;
            }
            catch (Exception)
            {
                // Errors give an empty DataSet, the same value as a call that produced no result
                // sets.
                return new DataSet();
            }
        }

        /// <summary>
        /// Divide la venta de la venta recuperada para generar una copia de la venta original y eliminar el dinero substraido solo se puede hacer con los ultimos 6 digitos de la venta
        /// </summary>        
        public int DividirVentaRecuperada(int idVenta, decimal valorARecuperar)
        {
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_DividirVentaRecuperada", conexion))
                    {
                        // idVenta goes as @IdVentaOri and valorARecuperar as @DineroDest;
                        // AddWithValue maps the decimal to a Decimal parameter.
                        cmd.Parameters.AddWithValue("@IdVentaOri", idVenta);

                        cmd.Parameters.AddWithValue("@DineroDest", valorARecuperar);

                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // Convert.ToInt32 returns the procedure's integer result unchanged; a
                        // DBNull output throws and the catch returns 0, the same value as a
                        // failure.
                        result = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();

                }
                return result;
            }
            catch (Exception)
            {
                // 0 covers both errors and a procedure result of 0.
                return 0;
            }
        }


        /// <summary>
        /// Trae una venta de canastilla por el recibo de una estación
        /// </summary>
        public DataSet traerVentaCanastillaByRecibo(int idEstacion, int recibo)
        {
            DataSet ds = new DataSet();
            try
            {
                // Looks up a Canastilla sale by station and receipt number; errors give an empty
                // DataSet.
                SqlCommand cmd = new SqlCommand("IOT_TraerVentaCanastillaByRecibo", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = idEstacion;
                cmd.Parameters.Add(p);
                p = new SqlParameter();
                p.ParameterName = "@Recibo";
                p.SqlDbType = SqlDbType.Int;
                p.Value = recibo;
                cmd.Parameters.Add(p);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataSet();
            }
        }
        /// <summary>
        /// Realiza la anulacion de la venta canastilla
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idRecibo"></param>
        /// <param name="responsable"></param>
        /// <param name="motivo"></param>
        /// <returns></returns>
        public int AnularVentaCanastilla(int idEstacion, int idRecibo, string responsable, string motivo)
        {
            try
            {
                DataSet data = new DataSet();
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    //Ejecuta el procedimiento.                    
                    using (SqlCommand cmd = new SqlCommand("IOT_AnularVentaCanastilla", conexion))
                    {
                        //parametros de entrada
                        cmd.Parameters.AddWithValue("@pIdRecibo", idRecibo);
                        // Station, responsible text and reason text follow the receipt id; the
                        // strings travel as NVarChar through AddWithValue.
                        cmd.Parameters.AddWithValue("@pIdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@pResponsable", responsable);
                        cmd.Parameters.AddWithValue("@pMotivo", motivo);
                        //parametros output
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();

                        // @Resultado is returned as an int, so callers can read codes beyond
                        // success or failure; exceptions return 0.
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
        /// Trae una venta en base al id de venta local que es el recibo mostrado en pantalla. Busca todas las ventas de combustible y productos de la tienda.
        /// </summary>
        public DataSet traerVentaByIdVenta(int idVenta, int pIdEstacion)
        {
            DataSet ds = new DataSet();
            try
            {
                // Unlike traerVenta, the id here goes as @IdVenta, together with the station.
                SqlCommand cmd = new SqlCommand("IOT_TraerVentaByIdVenta", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter p = new SqlParameter();

                //se le paso la venta a traer
                p.ParameterName = "@IdVenta";
                p.SqlDbType = SqlDbType.Int;
                p.Value = idVenta;
                cmd.Parameters.Add(p);

                //se le paso la estacion a la que pertenece
                p = new SqlParameter();
                p.ParameterName = "@IdEstacion";
                p.SqlDbType = SqlDbType.Int;
                p.Value = pIdEstacion;
                cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds, "tabla");

                conexion.Close();

                return ds;
            }
            catch (Exception e)
            {
                conexion.Close();
                // Errors close the connection and are rethrown to the caller.
                throw e;
            }
        }
    }
}
