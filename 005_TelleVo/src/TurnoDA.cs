/*
 * Runs one SQL Server stored procedure per public method over the single conexion that TurnoDA
 * inherits from DAO, with typed parameters taken from its arguments or message objects. The write
 * methods (abrirTurno, cerrarTurno, insertarTurno) open the connection explicitly, run the
 * command, close the connection and turn any exception into an integer result of -1 or 0. The read
 * methods hand the command to a SqlDataAdapter, return the first table of the filled DataSet, and
 * on error close the connection and rethrow. Because all methods share the one connection object,
 * calls on an instance have to run one after another.
 */
using System;
using Entidades;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    /// <summary>
    /// All commands bind to the inherited conexion instead of creating their own.
    /// SqlConnection.Open throws InvalidOperationException when the connection is already open, so
    /// a method that opens explicitly fails if an earlier call left it open.
    /// </summary>
    public class TurnoDA : DAO
    {
        /// <summary>
        /// Sends the islero and isla ids from the message, lets the procedure report the new shift
        /// id through an output parameter, and returns that id.
        /// </summary>
        public int abrirTurno(MensajeAbrirTurno mensajeAbrirTurno)
        {
            try
            {



                SqlCommand sqlComando = new SqlCommand("IOT_AbrirTurno", this.conexion);

                //parametros del StoreProcedures
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdIslero";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = mensajeAbrirTurno.idIslero;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdIsla";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = mensajeAbrirTurno.idIsla;
                sqlComando.Parameters.Add(sqlParametro);
                
                //parametro output
                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdTurno";
                // An output parameter has no input Value; the procedure assigns it, and it can be
                // read only after the command has executed.
                sqlParametro.Direction = ParameterDirection.Output;
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlComando.Parameters.Add(sqlParametro);
                
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                // Opened by hand because ExecuteNonQuery, unlike SqlDataAdapter.Fill, requires a
                // connection that is already open.
                sqlComando.Connection.Open();

                sqlComando.ExecuteNonQuery();

               

                // Reads the output back by name. If the procedure sets 57, the method returns 57;
                // a DBNull value fails the int cast and ends up in the catch.
                int idTurno = (int)sqlComando.Parameters["@IdTurno"].Value;

                this.conexion.Close();

                return idTurno;




            }
            catch (Exception ex)
            {
                // Every failure collapses to -1, from Open through the cast, and the exception
                // detail is discarded.
                return -1;
            }
        }

        /// <summary>
        /// Returns the first result set of the totals procedure for one shift id. Errors are
        /// rethrown to the caller instead of being mapped to a sentinel value.
        /// </summary>
        public DataTable TraerTotalesTurno(int idTurno)
        {
            DataSet dsTotalesTurno = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerTotalesTurno", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdTurno";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = idTurno;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                // No explicit Open is needed: Fill opens a closed connection itself and closes it
                // again when it finishes.
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsTotalesTurno, "tabla");
                this.conexion.Close();
                // Only the first table is returned. Further result sets would be added as tabla1
                // and so on and then ignored, and if there is no result set at all Tables[0]
                // throws and control reaches the catch.
                return dsTotalesTurno.Tables[0];

            }
            catch (Exception ex)
            {
                // Close does nothing on a closed connection, so this line runs whether or not Fill
                // got as far as opening it.
                this.conexion.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Runs the close procedure for one shift id and returns the row count reported by
        /// ExecuteNonQuery; any exception returns -1.
        /// </summary>
        public int cerrarTurno(int pIdTurno)
        {
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_CerrarTurno", this.conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdTurno";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pIdTurno;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                sqlComando.Connection.Open();

                int filasAfectadas = sqlComando.ExecuteNonQuery();
                this.conexion.Close();

                return filasAfectadas;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Inserts a complete shift record together with its positions string and local terminal
        /// number, and returns the id the procedure selects. On failure it returns 0 after trying
        /// to log the exception message through a second procedure.
        /// </summary>
        public int insertarTurno(Turno pTurno, String pPosiciones,int pNumeroTerminalLocal)
        {
            try
            {

                SqlCommand sqlComando = new SqlCommand("IOT_InsertarTurno", this.conexion);

                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdIslero";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pTurno.idIslero;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@FechaInicial";
                sqlParametro.SqlDbType = System.Data.SqlDbType.DateTime;
                sqlParametro.Value = pTurno.fechaApertura;
                sqlComando.Parameters.Add(sqlParametro);

                // The close date is sent only when it lies after the cutoff. An unset DateTime
                // holds its default value, which is below the range of SQL Server's datetime type,
                // so sending it would fail. For an open shift the parameter is therefore left out,
                // and the procedure's own handling of a missing @FechaFinal applies.
                if (pTurno.fechaCierre > new DateTime(1900, 01, 01))
                {
                    sqlParametro = new SqlParameter();
                    sqlParametro.ParameterName = "@FechaFinal";
                    sqlParametro.SqlDbType = System.Data.SqlDbType.DateTime;
                    sqlParametro.Value = pTurno.fechaCierre;
                    sqlComando.Parameters.Add(sqlParametro);
                }



                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@Abierto";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Bit;
                sqlParametro.Value = pTurno.abierto;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@idEstacion";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pTurno.idEstacion;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                // pPosiciones is passed through unchanged as a single VarChar, so its layout is
                // whatever the procedure expects.
                sqlParametro.ParameterName = "@strPosiciones";
                sqlParametro.SqlDbType = System.Data.SqlDbType.VarChar;
                sqlParametro.Value = pPosiciones;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@NumeroTerminalLocal";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pNumeroTerminalLocal;
                sqlComando.Parameters.Add(sqlParametro);

                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                sqlComando.Connection.Open();

                // ExecuteScalar yields the first column of the first row, and ToString followed by
                // int.Parse turns a numeric 42 into 42. If no row comes back the result is null,
                // ToString throws, and the catch returns 0.
                int idNuevoTurno = int.Parse(sqlComando.ExecuteScalar().ToString()); 

                this.conexion.Close();

                return idNuevoTurno;

            }
            catch (Exception ex)
            {
                // The error log reuses the same conexion, so it can only work if the connection is
                // still usable after the original failure.
                SqlCommand sqlComando = new SqlCommand("IOT_InsertarError", conexion);

                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@error";
                sqlParametro.SqlDbType = System.Data.SqlDbType.VarChar;
                sqlParametro.Value = ex.Message;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                // The log runs only when the failure happened after Open, for example inside
                // ExecuteScalar. If the exception came before or during Open, the message is not
                // recorded. An exception thrown by the log call itself leaves the method uncaught.
                if (conexion.State == ConnectionState.Open) sqlComando.ExecuteNonQuery();
                this.conexion.Close();

                return 0;
            }
        }

        /// <summary>
        /// Looks up a shift by islero, opening date and station. The DateTime is passed exactly as
        /// given, so whether a row matches depends on how the procedure compares it.
        /// </summary>
        public DataTable traerTurnoByFechaAperturaIdIslero(int idIslero, DateTime fechaApertura, int idEstacion)
        {
            DataSet dsTurnoByFechaAperturaIdIslero = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerTurnoByFechaAperturaIdIslero", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                
                sqlParametro.ParameterName = "@IdIslero";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = idIslero;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@FechaInicial";
                sqlParametro.SqlDbType = System.Data.SqlDbType.DateTime;
                sqlParametro.Value = fechaApertura;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdEstacion";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = idEstacion;
                sqlComando.Parameters.Add(sqlParametro);

                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                // As with the other reads, Fill opens and closes the connection around the query.
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsTurnoByFechaAperturaIdIslero, "tabla");
                this.conexion.Close();
                return dsTurnoByFechaAperturaIdIslero.Tables[0];

            }
            catch (Exception ex)
            {
                this.conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the open-shift rows for one islero. When there are none, the caller gets an
        /// empty table rather than null, as long as the procedure still emits its result set.
        /// </summary>
        public DataTable traerTurnosAbiertos(int pIdIslero)
        {

            DataSet dsTurnosAbiertos = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerTurnosAbiertos", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdIslero";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pIdIslero;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsTurnosAbiertos, "tabla");
                this.conexion.Close();
                return dsTurnosAbiertos.Tables[0];

            }
            catch (Exception ex)
            {
                this.conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the position rows that the procedure yields for one shift id, using the same
        /// Fill, close and first-table pattern as the other reads.
        /// </summary>
        public DataTable traerPosicionesTurno(int pIdTurno)
        {

            DataSet dsPosicionesTurno = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerPosicionesTurno", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdTurno";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pIdTurno;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsPosicionesTurno, "tabla");
                this.conexion.Close();
                return dsPosicionesTurno.Tables[0];

            }
            catch (Exception ex)
            {
                this.conexion.Close();
                throw ex;
            }

        }

        public DataTable traerDispensadoresTurno(int pIdTurno)
        {

            DataSet dsDispensadoresTurno = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerDispensadoresTurno", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdIslero";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pIdTurno;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsDispensadoresTurno, "tabla");
                this.conexion.Close();
                return dsDispensadoresTurno.Tables[0];

            }
            catch (Exception ex)
            {
                this.conexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Returns the row or rows that the procedure yields for a single shift id; how many rows a
        /// given id produces is up to the procedure.
        /// </summary>
        public DataTable traerTurno(int pIdTurno)
        {
            DataSet dsTurno = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_TraerTurno", conexion);
                SqlParameter sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdTurno";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = pIdTurno;
                sqlComando.Parameters.Add(sqlParametro);
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsTurno, "tabla");
                this.conexion.Close();
                return dsTurno.Tables[0];

            }
            catch (Exception ex)
            {
                this.conexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Passes the cedula, clave and station id from the message as plain parameters and returns
        /// whatever rows the procedure selects. Deciding from that table whether authentication
        /// succeeded is left to the caller.
        /// </summary>
        public DataTable autenticarIslero(MensajeAutenticaIslero mensajeAutenticaIslero)
        {
            DataSet dsIsleros = new DataSet();
            try
            {
                SqlCommand sqlComando = new SqlCommand("IOT_AutenticarIslero", conexion);

                //parametros del StoreProcedures
                SqlParameter sqlParametro = new SqlParameter();
                // The cedula is sent as VarChar with no explicit Size, so its length is taken from
                // the value actually supplied.
                sqlParametro.ParameterName = "@Cedula";
                sqlParametro.SqlDbType = System.Data.SqlDbType.VarChar;
                sqlParametro.Value = mensajeAutenticaIslero.cedulaIslero;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@Clave";
                sqlParametro.SqlDbType = System.Data.SqlDbType.VarChar;
                sqlParametro.Value = mensajeAutenticaIslero.claveIsero;
                sqlComando.Parameters.Add(sqlParametro);

                sqlParametro = new SqlParameter();
                sqlParametro.ParameterName = "@IdEstacion";
                sqlParametro.SqlDbType = System.Data.SqlDbType.Int;
                sqlParametro.Value = mensajeAutenticaIslero.idEstacion;
                sqlComando.Parameters.Add(sqlParametro);
                
                sqlComando.CommandType = System.Data.CommandType.StoredProcedure;

                SqlDataAdapter sqldComando = new SqlDataAdapter(sqlComando);
                sqldComando.Fill(dsIsleros, "tabla");
                this.conexion.Close();
                return dsIsleros.Tables[0];


               
            }
            catch (Exception ex)
            {
                // A failed lookup is rethrown rather than returned as an empty table, so callers
                // can tell an error apart from a table with no matching rows.
                this.conexion.Close();
                throw ex;
            }
        }
        



    }
}
