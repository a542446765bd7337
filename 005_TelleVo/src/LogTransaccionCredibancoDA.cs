/*
 * Reads and writes transaction records in SQL Server over the conexion connection inherited from
 * DAO. It works with two tables: a log table whose rows carry receipt, terminal and date fields
 * parsed from comma-separated request and response strings, and a status table whose numeric
 * Estado is 0 for pending rows. insertarLogTransaccionCredibanco and both
 * insertarTransaccionEstado overloads write rows through stored procedures, the traer methods read
 * rows back as a DataTable, a DataSet or a joined string, and the actualizar and acabar methods
 * change Estado with inline UPDATE statements. Every method shares the one connection object,
 * either opening and closing it around an execute or leaving that to SqlDataAdapter.Fill. Most
 * methods catch every exception and return false, an empty table or an empty string, while
 * sincronzarTransaccionesEstado and both insertarTransaccionEstado overloads close the connection
 * and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Entidades;
using TelleVo;

namespace TelleVo
{
    /// <summary>
    /// All methods use the inherited conexion field and open and close it within the call, so two
    /// calls made at the same time on one instance would act on the same connection object.
    /// </summary>
    public class LogTransaccionCredibancoDA : DAO
    {
        /// <summary>
        /// insertarLogTransaccionCredibanco
        /// </summary>
        /// <param name="pData"></param>
        /// <param name="pResp"></param>
        /// <returns></returns>
        public bool insertarLogTransaccionCredibanco(int pIdEstacion, String pIdTransaccion, String pData, String pResp)
        {
            bool resultado;
            // pData and pResp are split on commas and read by zero-based position, so pData needs
            // at least 6 fields and pResp at least 10; fewer makes indexing throw and the method
            // return false.
            String[] arregloCreacion = pData.Split(',');
            String[] arregloResp = pResp.Split(',');
		    try
		    {
                // The command is bound to conexion but opened only after every parameter has been
                // added; cmd.Connection below is that same object.
                SqlCommand cmd = new SqlCommand("IOT_InsertarLogTransaccionCredibanco", conexion);
                SqlParameter parametro1 = new SqlParameter();
                parametro1.ParameterName = "@IdTransaccion";
                parametro1.SqlDbType = SqlDbType.VarChar;
                parametro1.Value = pIdTransaccion;
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@IdEstacion";
                parametro1.SqlDbType = SqlDbType.Int;
                parametro1.Value = pIdEstacion;
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@DataCreacion";
                parametro1.SqlDbType = SqlDbType.VarChar;
                parametro1.Value = pData;
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@DataRespuesta";
                parametro1.SqlDbType = SqlDbType.VarChar;
                parametro1.Value = pResp;
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@IdVenta";
                parametro1.SqlDbType = SqlDbType.Int;
                // The sale id is the sixth field of pData (index 5) and must parse as an int.
                parametro1.Value = int.Parse(arregloCreacion[5]);
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@TipoVenta";
                parametro1.SqlDbType = SqlDbType.VarChar;
                // pIdTransaccion must be numeric: "101" gives CANASTILLA, while "100" or anything
                // lower gives COMBUSTIB. A non-numeric id throws, so the method returns false.
                parametro1.Value = int.Parse(pIdTransaccion) > 100 ? "CANASTILLA" : "COMBUSTIB";
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@NumRecibo";
                parametro1.SqlDbType = SqlDbType.VarChar;
                // The receipt number is field index 5 of pResp and is stored as text, without
                // parsing.
                parametro1.Value = arregloResp[5];
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@Fecha";
                parametro1.SqlDbType = SqlDbType.DateTime;
                // Field 8 of pResp holds the date as two-digit pieces (year, month, day) and field
                // 9 holds the time (hour, minute); the loops below cut both into pairs.
                string fecha = arregloResp[8];
                string hora = arregloResp[9];
                String[] numsFecha = new String[3];
                String[] numsHora = new String[2];
                int i = 0;
                // One builder serves both loops; the date loop clears it just before it breaks, so
                // the time loop starts empty.
                StringBuilder sb = new StringBuilder();
                // The bound is Length inclusive so the last pair is flushed when j passes the end.
                // With a six-character date, pairs are stored at j=2, 4 and 6, and at j=6 i
                // becomes 3 and the loop breaks before fecha[6] is read. Characters after the
                // sixth are ignored. A five-character date reaches fecha[5] and throws.
                for (int j = 0; j < fecha.Length + 1; j++)
                {
                    // Each even j after 0 closes the pair collected so far; j=0 is skipped because
                    // nothing has been collected yet.
                    if (j % 2 == 0 && j != 0)
                    {
                        numsFecha[i] = sb.ToString();
                        sb.Clear();
                        i++;
                        if (i >= 3)
                        {
                            break;
                        }
                    }
                    sb.Append(fecha[j]);
                }
                i = 0;
                // The time is paired the same way. With four characters, pairs are stored at j=2
                // and 4 and the loop breaks at i=2. Extra characters are ignored, and fewer than
                // four throw.
                for (int j = 0; j < hora.Length + 1; j++)
                {
                    if (j % 2 == 0 && j != 0)
                    {
                        numsHora[i] = sb.ToString();
                        sb.Clear();
                        i++;
                        if (i >= 2)
                        {
                            break;
                        }
                    }
                    sb.Append(hora[j]);
                }
                // The year pair is prefixed with "20", so a two-digit year xx becomes 20xx, and
                // seconds are fixed at 0. An out-of-range part such as month 13 makes the
                // constructor throw and the method return false.
                DateTime fechaTransaccion = new DateTime(int.Parse("20" + numsFecha[0]), int.Parse(numsFecha[1]), int.Parse(numsFecha[2]), int.Parse(numsHora[0]), int.Parse(numsHora[1]), 0);
                parametro1.Value = fechaTransaccion;
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@Datafono";
                parametro1.SqlDbType = SqlDbType.VarChar;
                parametro1.Value = arregloResp[7];
                cmd.Parameters.Add(parametro1);
                // StoredProcedure makes the command text run as a procedure name rather than as
                // SQL.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // If ExecuteNonQuery throws, this close is skipped and the catch closes the
                // connection instead.
                conexion.Close();
                resultado = true;
		    } 
		    catch(Exception  )
		    {
			    // Every failure, whether parsing, indexing or SQL, becomes false and the exception
			    // itself is discarded.
			    conexion.Close();
			    return false;
		    }
		    return resultado;
        }

        /// <summary>
        /// Runs the same procedure as traerTransaccionesEstado, but the filled table stays local
        /// and nothing is returned, so a caller learns only whether the call threw.
        /// </summary>
        public void sincronzarTransaccionesEstado()
        {
            try
            {
                DataTable dt = new DataTable();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerTransaccionesEstadoCredibanco", conexion))
                    {
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                        {
                            // Fill opens the closed connection and closes it again when done, so
                            // no explicit Open is needed here.
                            da.Fill(dt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                conexion.Close();
                // Closes and then rethrows, so callers have to handle the failure themselves.
                throw ex;
            }
        }

        /// <summary>
        /// Returns the rows of the same status procedure. On failure it returns a new table with no
        /// columns or rows, which a caller cannot tell apart from an empty result.
        /// </summary>
        public DataTable traerTransaccionesPendientes()
        {
            try
            {
                DataTable dt = new DataTable();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerTransaccionesEstadoCredibanco", conexion))
                    {
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                        {
                            da.Fill(dt);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// Pending means Estado = 0 in the status table, limited to one station; the station id
        /// goes in as a parameter and is not concatenated into the SQL.
        /// </summary>
        public DataTable traerTransaccionesPendientes(int idEstacion)
        {
            try
            {
                DataTable dt = new DataTable();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("SELECT * FROM TransaccionesCredibanco WHERE IdEstacion = @IdEstacion AND Estado = 0", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        myCommand.CommandType = System.Data.CommandType.Text;
                        using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                        {
                            da.Fill(dt);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Sets Estado = 1 for each id in pendientes. Every id gets its own open, update and close
        /// with no enclosing transaction, so if one throws, the ids before it stay updated and the
        /// method returns false. An id matching no row sets the result to false but the loop
        /// continues, and an empty list returns true.
        /// </summary>
        public bool acabarTransaccionesPendientes(List<string> pendientes)
        {
            bool resultado = true;
            try
            {
                using (conexion)
                {
                    foreach (string id in pendientes)
                    {
                        using (SqlCommand myCommand = new SqlCommand("UPDATE TransaccionesCredibanco SET Estado = 1 WHERE IdTransaccion = @IdTransaccion", conexion))
                        {
                            myCommand.Parameters.AddWithValue("@IdTransaccion", id);
                            myCommand.CommandType = System.Data.CommandType.Text;
                            conexion.Open();
                            int i = myCommand.ExecuteNonQuery();
                            conexion.Close();
                            if (i < 1)
                            {
                                resultado = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                conexion.Close();
                return false;
            }
            return resultado;
        }

        /// <summary>
        /// Writes a status row through a stored procedure and attaches the sale as JSON. The
        /// overload below differs only in serializing a Venta, and both send the same nine
        /// parameters.
        /// </summary>
        public void insertarTransaccionEstado(string idTransaccion, string token, string data, string pCodigoUnicoCredibanco,
            int estado, DateTime fecha, int pIdEstacion, VentaCanastilla pVentaCanastilla, string credenciales)
        {
            try
            {
                // A null sale is sent as an empty string, not as a database null.
                string venta = "";
                if (pVentaCanastilla != null)
                {
                    venta = IOTControl.JsonService.SerializeJSon<VentaCanastilla>(pVentaCanastilla);
                }
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_InsertarTransaccionEstadoCredibanco", conexion))
                    {
                        SqlParameter parametro = new SqlParameter();
                        parametro.ParameterName = "@IdTransaccion";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = idTransaccion;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@IdEstacion";
                        parametro.SqlDbType = SqlDbType.Int;
                        parametro.Value = pIdEstacion;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@DataCreacion";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = data;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Token";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = token;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@CodigoUnico";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = pCodigoUnicoCredibanco;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Estado";
                        // The int estado is sent as a bit; elsewhere in this class the status
                        // table uses 0 for pending and 1 for done.
                        parametro.SqlDbType = SqlDbType.Bit;
                        parametro.Value = estado;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Fecha";
                        parametro.SqlDbType = SqlDbType.DateTime;
                        parametro.Value = fecha;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@JsonVenta";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = venta;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Credenciales";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = credenciales;
                        myCommand.Parameters.Add(parametro);
                        // CommandType is set after Open, which works because it only matters when
                        // the command executes.
                        conexion.Open();
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        myCommand.ExecuteNonQuery();
                        conexion.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the bool-returning methods, this one closes and rethrows, so a failed
                // insert reaches the caller.
                conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Same steps as the VentaCanastilla overload; this one is chosen when the sale argument is
        /// typed as Venta.
        /// </summary>
        public void insertarTransaccionEstado(string idTransaccion, string token, string data, string pCodigoUnicoCredibanco, 
            int estado, DateTime fecha, int pIdEstacion, Venta pVenta, string credenciales)
        {
            try
            {
                // A null pVenta is sent as an empty JsonVenta.
                string venta = "";
                if (pVenta != null)
                {
                    venta = IOTControl.JsonService.SerializeJSon<Venta>(pVenta);
                }
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_InsertarTransaccionEstadoCredibanco", conexion))
                    {
                        SqlParameter parametro = new SqlParameter();
                        parametro.ParameterName = "@IdTransaccion";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = idTransaccion;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@IdEstacion";
                        parametro.SqlDbType = SqlDbType.Int;
                        parametro.Value = pIdEstacion;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@DataCreacion";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = data;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Token";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = token;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@CodigoUnico";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = pCodigoUnicoCredibanco;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Estado";
                        parametro.SqlDbType = SqlDbType.Bit;
                        parametro.Value = estado;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Fecha";
                        parametro.SqlDbType = SqlDbType.DateTime;
                        parametro.Value = fecha;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@JsonVenta";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = venta;
                        myCommand.Parameters.Add(parametro);
                        parametro = new SqlParameter();
                        parametro.ParameterName = "@Credenciales";
                        parametro.SqlDbType = SqlDbType.VarChar;
                        parametro.Value = credenciales;
                        myCommand.Parameters.Add(parametro);
                        conexion.Open();
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        myCommand.ExecuteNonQuery();
                        conexion.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// traerTransacciones from a station
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <returns></returns>
        public DataSet traerTransacciones(int pIdEstacion)
        {
            // Fill on a DataSet adds one table for each result set the procedure returns. On
            // failure an empty DataSet with no tables comes back, so code that reads Tables[0] has
            // to check the count first.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerLogsTransaccionesCredibanco", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Joins IdTransaccion, DataCreacion and NumRecibo from one log row with ';', because
        /// DataCreacion is itself comma-separated. For example, "12", "a,b,c" and "7" give
        /// "12;a,b,c;7". Any failure returns an empty string.
        /// </summary>
        public String traerDataAnulacion(int pIdEstacion, String pIdLogTransaccion)
        {
            String respuesta;
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand("IOT_TraerLogTransaccionCredibanco", conexion);
                SqlParameter parametro1 = new SqlParameter();
                parametro1.ParameterName = "@IdLogTransaccion";
                parametro1.SqlDbType = SqlDbType.Int;
                // pIdLogTransaccion must parse as an int, or the catch returns an empty string.
                parametro1.Value = int.Parse(pIdLogTransaccion);
                cmd.Parameters.Add(parametro1);
                parametro1 = new SqlParameter();
                parametro1.ParameterName = "@IdEstacion";
                parametro1.SqlDbType = SqlDbType.Int;
                parametro1.Value = pIdEstacion;
                cmd.Parameters.Add(parametro1);
                cmd.CommandType = CommandType.StoredProcedure;
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                // Only the first row is read; if the procedure returns no row, Rows[0] throws and
                // the result is an empty string.
                DataRow dr = dt.Rows[0];
                respuesta = Convert.ToString(dr["IdTransaccion"]) + ";" + Convert.ToString(dr["DataCreacion"]) + ";" + Convert.ToString(dr["NumRecibo"]);
            }
            catch (Exception ex)
            {
                conexion.Close();
                return "";
            }
            return respuesta;
        }
        /// <summary>
        /// Same procedure as traerTransaccionesPendientes(), with an explicit close after Fill; on
        /// failure it returns an empty table.
        /// </summary>
        public DataTable traerTransaccionesEstado()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand("IOT_TraerTransaccionesEstadoCredibanco", conexion);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                conexion.Close();
                return dt;
            }
            catch (Exception ex)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Sets the text status of a log row. Only the exact, case-sensitive value "APROBADA"
        /// clears FechaAnulacion to NULL; any other value stamps it with this process's local
        /// DateTime.Now.
        /// </summary>
        public bool actualizarTransaccionEstado(string pIdLogTransaccion, string estado)
        {
            try
            {
                SqlCommand myCommand;
                if (estado == "APROBADA")
                {
                    myCommand = new SqlCommand("UPDATE LogTransaccionesCredibanco SET Estado = @Estado, FechaAnulacion = NULL WHERE IdLogTransaccion = @IdLogTransaccion", conexion);
                }
                else
                {
                    myCommand = new SqlCommand("UPDATE LogTransaccionesCredibanco SET Estado = @Estado, FechaAnulacion = @FechaAnulacion WHERE IdLogTransaccion = @IdLogTransaccion", conexion);
                    myCommand.Parameters.AddWithValue("@FechaAnulacion", DateTime.Now);
                }
                myCommand.Parameters.AddWithValue("@Estado", estado);
                myCommand.Parameters.AddWithValue("@IdLogTransaccion", pIdLogTransaccion);
                myCommand.CommandType = System.Data.CommandType.Text;
                conexion.Open();
                int i = myCommand.ExecuteNonQuery();
                conexion.Close();
                // Zero affected rows means no log row had that id, and it is reported as false,
                // the same as an error.
                if (i < 1)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Updates the status-table row that matches both transaction and station, setting Estado
        /// and stamping Fecha with DateTime.Now. Returns false if nothing matched or the update
        /// failed.
        /// </summary>
        public bool actualizarTransaccionEstadoEstado(string idTransaccion, int estado, int idEstacion)
        {
            try
            {
                SqlCommand myCommand = new SqlCommand("UPDATE TransaccionesCredibanco SET Estado=@Estado, Fecha=@Fecha WHERE IdTransaccion=@IdTransaccion AND IdEstacion = @IdEstacion", conexion);
                myCommand.Parameters.AddWithValue("@Estado", estado);
                myCommand.Parameters.AddWithValue("@Fecha", DateTime.Now);
                myCommand.Parameters.AddWithValue("@IdTransaccion", idTransaccion);
                myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                myCommand.CommandType = System.Data.CommandType.Text;
                conexion.Open();
                int i = myCommand.ExecuteNonQuery();
                conexion.Close();
                if (i < 1)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Sets the log-table Estado only where sale id, station and transaction id all match, so
        /// other log rows for the same sale keep their status. Returns false when no row matched or
        /// the update failed.
        /// </summary>
        public bool actualizarEstadoPorIdVenta(int pIdVenta, int idEstacion, string estado, string pIdTransaccion)
        {
            try
            {
                SqlCommand myCommand = new SqlCommand("UPDATE LogTransaccionesCredibanco SET Estado = @Estado WHERE IdVenta = @IdVenta and IdEstacion = @IdEstacion AND IdTransaccion = @IdTransaccion", conexion);
                myCommand.Parameters.AddWithValue("@Estado", estado);
                myCommand.Parameters.AddWithValue("@IdVenta", pIdVenta);
                myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                myCommand.Parameters.AddWithValue("@IdTransaccion", pIdTransaccion);
                myCommand.CommandType = System.Data.CommandType.Text;
                conexion.Open();
                int i = myCommand.ExecuteNonQuery();
                conexion.Close();
                if (i < 1)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                conexion.Close();
                return false;
            }
        }
    }
}
