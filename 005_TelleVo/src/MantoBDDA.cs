/*
 * Holds maintenance operations against a SQL Server database through the conexion connection
 * inherited from DAO. Most methods are deletions: one group deletes from fixed tables by a single
 * key, and another deletes from any table the caller names, by station, sale or date. The Traer
 * methods run stored procedures and return their result sets as a DataSet. Every method wraps its
 * work in try/catch/finally, writes errors to the console instead of throwing, and signals failure
 * only through a false return or an empty DataSet. Each call disposes the shared connection at the
 * end of its using block and closes it again in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using IOTMensajes;
using Entidades;

namespace TelleVo
{
	/// <summary>
	/// Every method here uses the single conexion field from DAO, so calls on one instance are
	/// meant to run one after another and never overlap on that connection.
	/// </summary>
	public class MantoBDDA : DAO
	{
        /// <summary>
        ///Eliminar despues de configuracion
        /// </summary>
        /// <returns></returns>
        public bool EliminarGrado(int idGrado)
        {
            // Deletes every Grado row with the given id. It returns true whenever the statement
            // runs without an exception, including when no row matched, so true does not mean a
            // row existed.
            try
            {
                bool resultado = true;
                // The using block disposes conexion when the block ends, and the finally clause
                // calls Close on it again whether the body succeeded or threw.
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[Grado] WHERE IdGrado = @IdGrado";
                    // The connection must be opened explicitly here, because ExecuteNonQuery does
                    // not open a closed connection the way a data adapter's Fill does.
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdGrado", idGrado);
                    myCommand.ExecuteNonQuery();
                }
                // This success message is printed only after the using block has finished without
                // an exception.
                Console.WriteLine("Grado Eliminado.");
                return resultado;
            }
            catch (Exception ex)
            {
                // Any exception from Open or ExecuteNonQuery is caught here, logged with the id,
                // and turned into false. The finally clause still runs afterwards.
                Console.WriteLine("---->>  Error al eliminar el grado ID :  " + idGrado.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar By IdEstacion
        /// </summary>
        /// <returns></returns>
        public bool EliminarByIdEstacion(String nombreTable, int idEstacion)
        {
            // Deletes every row with the given station id from whichever table the caller names,
            // so the same method serves any table that has an IdEstacion column.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    // The table name is spliced into the SQL text because a parameter can only
                    // carry a value, not an identifier. Only the station id travels as a
                    // parameter. A null or misspelled name makes the statement fail, and the
                    // method then returns false.
                    cadena = "DELETE FROM " + nombreTable + " WHERE IdEstacion = @IdEstacion";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                    // The timeout is raised to 300 seconds from the 30-second default, because a
                    // station-wide delete can touch many rows.
                    myCommand.CommandTimeout = 300;
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar " + nombreTable + " idEstacion " + idEstacion.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Returns the shifts of one attendant by running a stored procedure. Each result set the
        /// procedure produces becomes one table in the returned DataSet.
        /// </summary>
        public DataSet traerTurnosByIdIslero(int idIslero)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerTurnosdeIslero", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@IdIslero", idIslero);
                        // Setting StoredProcedure makes the command text a procedure name, and
                        // @IdIslero is passed as that procedure's argument.
                        myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                        {
                            // Fill opens the connection itself when it is closed and closes it
                            // again afterwards, which is why this method never calls Open.
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error Al traer turnos" + ex.Message);
                // On failure the caller receives a DataSet with no tables. To the caller this
                // looks the same as a procedure that returned no result set; only the console line
                // shows the difference.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar By Fecha
        /// </summary>
        /// <returns></returns>
        public bool EliminarByFecha(String nombreTable,String nombreCampo, DateTime fechaManto)
        {
            // Deletes rows from the named table whose named date column is at or before
            // fechaManto. The comparison is inclusive, so a row whose column equals fechaManto
            // exactly is deleted too.
            try
            {
                bool resultado = true;
                // Convert.ToDateTime on a DateTime returns the same value, so fecha always equals
                // fechaManto.
                DateTime fecha = Convert.ToDateTime(fechaManto);
                using (conexion)
                {
                    String cadena;
                    // Both the table and the column name are concatenated into the statement. Only
                    // the cut-off date is parameterized, so both names must be valid identifiers
                    // in this database.
                    cadena = "DELETE FROM " + nombreTable + " WHERE " + nombreCampo + " <= @FechaManto";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@FechaManto", fecha);
                    // The 300-second timeout allows for a date-range delete that removes a large
                    // number of rows.
                    myCommand.CommandTimeout = 300;
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar " + nombreTable + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Todas las ventas
        /// </summary>
        /// <returns></returns>
        public DataSet TraerVentasxEliminiar(DateTime fechaManto)
        {
            // Runs IOT_TraerVentasxEliminar with the cut-off date and returns its result sets. On
            // any error it returns an empty DataSet, after writing the error to the console.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerVentasxEliminar", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@FechaManto", fechaManto);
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
                Console.WriteLine("---->>  Error Al traer lista de ventas por Eliminar" + ex.Message);
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Todas las ventas Canastillas por eliminar
        /// </summary>
        /// <returns></returns>
        public DataSet TraerVentasCanastillaxEliminiar(DateTime fechaManto)
        {
            // Works like TraerVentasxEliminiar but calls the procedure for basket sales. It passes
            // the same @FechaManto parameter and returns an empty DataSet on error.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerVentasCanastillaxEliminar", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@FechaManto", fechaManto);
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
                Console.WriteLine("---->>  Error Al traer lista de ventas canastilla por Eliminar" + ex.Message);
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Todas las ventas Canastillas
        /// </summary>
        /// <returns></returns>
        public DataSet traerVentasCanastillaByIdEstacion(int idEstacion)
        {
            // Returns the basket sales of one station from IOT_TraerVentaCanastillaEstacion. The
            // adapter opens and closes the connection, as in the other Traer methods.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerVentaCanastillaEstacion", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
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
                Console.WriteLine("---->>  Error Al traer lista de ventas canastilla" + ex.Message);
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Todas las ventas
        /// </summary>
        /// <returns></returns>
        public DataSet traerVentasByIdEstacion(int idEstacion)
        {
            // Returns the sales of one station from IOT_TraerVentasEstacion. Errors yield an empty
            // DataSet rather than an exception.
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand myCommand = new SqlCommand("IOT_TraerVentasEstacion", conexion))
                    {
                        myCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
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
                Console.WriteLine("---->>  Error Al traer lista de ventas" + ex.Message);
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Paquete By IdEstacion
        /// </summary>
        /// <returns></returns>
        public bool EliminarPaquete(int idEstacion)
        {
            // Deletes Paquete rows whose Topic equals the station id. AddWithValue types the
            // parameter from the int argument, so the database compares Topic against an integer
            // value.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[Paquete] WHERE Topic = @Topic";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@Topic", idEstacion);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar paquete estacion ID :  " + idEstacion.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Turno By IdIslero
        /// </summary>
        /// <returns></returns>
        public bool EliminarTurnoByIslero(int idIslero)
        {
            // Deletes every Turno row that belongs to the given attendant. It returns true even
            // when the attendant had no shifts.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[Turno] WHERE IdIslero = @IdIslero";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdIslero", idIslero);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar Turno del islero ID :  " + idIslero.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar TurnoTotales By IdTurno
        /// </summary>
        /// <returns></returns>
        public bool EliminarTurnoTotalesByTurno(int idTurno)
        {
            // Deletes the TurnoTotales rows of one shift. It succeeds, and returns true, even when
            // that shift has no totals.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[TurnoTotales] WHERE IdTurno = @IdTurno";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdTurno", idTurno);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar TurnoTotales del turno ID :  " + idTurno.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Consignacion By IdTurno
        /// </summary>
        /// <returns></returns>
        public bool EliminarConsignacionByTurno(int idTurno)
        {
            // Deletes the ConsignacionTurno rows of one shift. The column is written idTurno here,
            // but it is still bound to the @IdTurno parameter.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[ConsignacionTurno] WHERE idTurno = @IdTurno";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdTurno", idTurno);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar consignacion del turno ID :  " + idTurno.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Altura Tanque By IdTanque
        /// </summary>
        /// <returns></returns>
        public bool EliminarAlturaTanque(int idTanque)
        {
            // Deletes every AlturasTanque row for the given tank. It returns false only when an
            // exception occurs, not when no rows match.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[AlturasTanque]WHERE IdTanque = @IdTanque";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdTanque", idTanque);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar Altura Tanque ID :  " + idTanque.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Aforo Tanque By IdTanque
        /// </summary>
        /// <returns></returns>
        public bool EliminarAforoTanque(int idTanque)
        {
            // Deletes every AforoTanque row for the given tank, using the same open, execute,
            // dispose and close sequence as the other single-key deletes.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[AforoTanque] WHERE IdTanque = @IdTanque";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdTanque", idTanque);
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar Aforo Tanque ID :  " + idTanque.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar By IdVenta
        /// </summary>
        /// <returns></returns>
        public bool EliminarByIdVenta(String nombreTable, int idVenta)
        {
            // Deletes the rows tied to one sale from the table the caller names. The table name is
            // concatenated into the SQL and the sale id is a parameter, with the same 300-second
            // timeout as the other caller-named deletes.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM " + nombreTable + " WHERE IdVenta = @IdVenta";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdVenta", idVenta);
                    myCommand.CommandTimeout = 300;
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar " + nombreTable + " idVenta " + idVenta.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        ///Eliminar By IdVentaCanastilla
        /// </summary>
        /// <returns></returns>
        public bool EliminarByIdVentaCanastilla(String nombreTable, int idVenta)
        {
            // Matches the caller-named table on IdVentaCanastilla. The argument is named idVenta
            // but is bound to @IdVentaCanastilla, so it must hold a basket sale id.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM " + nombreTable + " WHERE IdVentaCanastilla = @IdVentaCanastilla";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdVentaCanastilla", idVenta);
                    myCommand.CommandTimeout = 300;
                    myCommand.ExecuteNonQuery();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                Console.WriteLine("---->>  Error al eliminar " + nombreTable + " idVentaCanastilla " + idVenta.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        ///Eliminar Dispensador
        /// </summary>
        /// <returns></returns>
        public bool EliminarDispensador(string idDispensador)
        {
            // Deletes a dispenser by its string id and prints a confirmation line only when no
            // exception occurred.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[Dispensador] WHERE IdDispensador = @IdDispensador";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    // A null id is replaced with an empty string, so the parameter always carries
                    // a string value instead of a null.
                    myCommand.Parameters.AddWithValue("@IdDispensador", idDispensador ?? "");
                    myCommand.ExecuteNonQuery();
                }
                Console.WriteLine("Dispensador Eliminado.");
                return resultado;
            }
            catch (Exception ex)
            {
                // The id is concatenated as-is into the error message, so a null id simply appears
                // as nothing in the text.
                Console.WriteLine("---->>  Error al eliminar la Dispensador ID :  " + idDispensador + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        ///Eliminar Posicion
        /// </summary>
        /// <returns></returns>
        public bool EliminarPosicion(int idPosicion)
        {
            // Deletes the Posicion row with the given id and prints a confirmation. As with the
            // other deletes, a missing row still returns true.
            try
            {
                bool resultado = true;
                using (conexion)
                {
                    String cadena;
                    cadena = "DELETE FROM [dbo].[Posicion] WHERE IdPosicion = @IdPosicion";
                    conexion.Open();
                    SqlCommand myCommand = new SqlCommand(cadena, conexion);
                    myCommand.Parameters.AddWithValue("@IdPosicion", idPosicion);
                    myCommand.ExecuteNonQuery();
                }
                Console.WriteLine("Posicion Eliminada.");
                return resultado;
            }
            catch (Exception ex)
            {
                // Errors are logged with the position id, and the method returns false; the
                // finally clause then closes the connection.
                Console.WriteLine("---->>  Error al eliminar la Posicion ID :  " + idPosicion.ToString() + " / " + ex.Message);
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
	}
}
