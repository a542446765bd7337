/*
 * Runs SQL Server stored procedures for one class of data access, one procedure per method, all
 * through the single conexion connection that this class inherits from DAO. Each method builds a
 * SqlCommand of type StoredProcedure and attaches typed SqlParameters. It then does one of three
 * things: fills a DataSet through a SqlDataAdapter and returns its first table or the whole set,
 * reads one value with ExecuteScalar, or runs ExecuteNonQuery. Because every method reuses the
 * same connection object, calls on one instance must not overlap. Methods that call Open
 * themselves need conexion closed on entry. Failures are reported in different ways: some methods
 * rethrow, some return false or an empty DataTable or DataSet, and one returns nothing at all; the
 * methods that return a DataSet also dispose conexion through a using block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entidades;

namespace TelleVo
{
    /// <summary>
    /// Holds no fields of its own; its whole state is the inherited conexion. Two threads sharing
    /// one instance would therefore open, fill and close the same SqlConnection at once, which
    /// SqlConnection does not support.
    /// </summary>
    public class EstacionDA:DAO
    {
       
        /// <summary>
        /// Returns the first result set of the procedure for one station id. No Open is called
        /// because SqlDataAdapter.Fill opens a closed connection itself and puts it back in the
        /// state it found it. If the procedure produces no result set, Tables[0] throws, and the
        /// catch closes conexion and rethrows.
        /// </summary>
        public DataTable traerIslasSinTurno(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            { 
                // The command is bound to the shared conexion, so this method and every other
                // method here run on the same connection object.
                SqlCommand comando = new SqlCommand("IOT_TraerIslasSinTurno", conexion );
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                // CommandType must be StoredProcedure before Fill runs, otherwise the name would
                // be sent as a plain SQL batch and the parameters would not be mapped to the
                // procedure's arguments.
                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                // Fill names the first result table "tabla". Any further result sets become
                // "tabla1", "tabla2" and so on, but only index 0 is handed back.
                dataAdapter.Fill(dataSet, "tabla");
                // Close has an effect when conexion was already open on entry, since Fill then
                // leaves it open. When Fill opened the connection itself, it is closed again by
                // now and this call does nothing.
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                // Closing before rethrowing keeps a failed call from leaving conexion open, which
                // would break the next method that calls Open on this instance.
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Same read pattern as traerIslasSinTurno, plus a second string parameter. It differs in
        /// one respect: when the procedure returns no result set at all, the caller gets an empty
        /// DataTable instead of an exception.
        /// </summary>
        public DataTable traerIslasTurno(int pIdEstacion, string pPosicionesTurno)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerIslasTurnoAbierto", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                // The string is sent unchanged as VarChar, with its size inferred from the value's
                // length. A null pPosicionesTurno leaves the value unset, so SQL Server falls back
                // to the procedure's declared default or reports the parameter as not supplied.
                parametro.ParameterName = "@PosicionesAbiertas";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPosicionesTurno;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                // Example: a procedure branch that ends without a SELECT leaves
                // dataSet.Tables.Count at 0. The caller then receives a DataTable with no columns
                // and no rows, not an IndexOutOfRangeException.
                if (dataSet.Tables.Count > 0)
                    return dataSet.Tables[0];
                else return new DataTable();
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw e;
            } 
        }

        public DataTable traerDispensadores(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerDispensadores", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                // Returns just the first table. An empty station yields an empty table, provided
                // the procedure still issues its SELECT.
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {
                conexion.Close();
                // Rethrows the caught exception after conexion is closed, so callers see the
                // database error itself.
                throw(e);
            }
        }

        /// <summary>
        /// Reads the first result set for one station id, using the same Fill, close and
        /// return-first-table sequence as the other single-parameter readers.
        /// </summary>
        public DataTable traerDatafonos(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // Only the procedure name separates this reader from its neighbours; the single
                // Int parameter @IdEstacion is built the same way.
                SqlCommand comando = new SqlCommand("IOT_TraerDatafonos", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                throw (e);
            }
        }

        public DataTable traerUsuariosCredibanco(int idEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerUsuariosCredibanco", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                conexion.Close();
                throw (e);
            }
        }

        /// <summary>
        /// Looks up a station id from the macBeagle string. ExecuteScalar keeps only the first
        /// column of the first row. When no row comes back, ExecuteScalar gives null and
        /// Convert.ToInt32 turns that into 0, so 0 means not found. A NULL in that cell arrives as
        /// DBNull, which makes Convert throw InvalidCastException; the catch then closes and
        /// rethrows.
        /// </summary>
        public int traerIdEstacion(string macBeagle)
        {
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerIdEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@macBeagle";
                parametro.SqlDbType = SqlDbType.VarChar;
                // A null macBeagle leaves the parameter value unset, so the procedure sees its
                // default or rejects the call. It is not the same as passing an empty string.
                parametro.Value = macBeagle;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                // Open is needed here because ExecuteScalar, unlike Fill, requires an open
                // connection. If conexion is already open on entry, Open throws
                // InvalidOperationException, and the catch closes the connection and rethrows.
                conexion.Open();
                int lvIdEstacion = Convert.ToInt32(comando.ExecuteScalar());
                conexion.Close();
                return lvIdEstacion;
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Returns the scalar from the last-cut procedure as an int. The same Convert.ToInt32 rules
        /// apply: no row gives 0, a NULL cell throws, and a numeric string such as "42" is parsed
        /// to 42.
        /// </summary>
        public int traerUltimoCorte(int pIdEstacion)
        {
            // id stays 0 only when the procedure returns no row. Any exception is rethrown, so the
            // initial value never hides a failure.
            int id = 0;
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerUltimoCorte", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                // Explicit Open, as ExecuteScalar requires; conexion must be closed when this
                // method is entered.
                conexion.Open();

                id = Convert.ToInt32(comando.ExecuteScalar());
                conexion.Close();
            }
            catch (Exception e)
            {
                conexion.Close();
                throw e;
            }
            // Returned after the try block, so the closed connection and the converted value are
            // both settled before the caller sees id.
            return id;
        }

        public DataTable traerDispensadoresEstacion(int pIdEstacion, string pImei)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerDispensadores", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@imei";
                parametro.SqlDbType = SqlDbType.VarChar;
                // pImei is sent as VarChar sized to its length. A null value is not sent as SQL
                // NULL; the procedure's default for @imei applies instead.
                parametro.Value = pImei;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }
        }

        /// <summary>
        /// Reads the first result set for one station from the HoraFeliz procedure. It rethrows on
        /// any error, including a call that returns no result set.
        /// </summary>
        public DataTable traerHoraFelizEstacion(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerHoraFelizEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }

        }

        /// <summary>
        /// Reads the terminals of one station. Compare traerTerminal, which looks terminals up by
        /// IMEI without a station id.
        /// </summary>
        public DataTable traerTerminalesEstacion(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerTerminalesEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }

        }

        /// <summary>
        /// Reads payment forms for one station. The procedure name carries an Estacion suffix that
        /// the method name lacks, so search by the procedure string when tracing this call.
        /// </summary>
        public DataTable traerFormasPago(int pIdEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerFormasPagoEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }
        }

        public DataTable traerMacSkyVeederRoot(int idEstacion)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerMacSkyVeederRoot", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@idEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }
        }

        /// <summary>
        /// Looks up terminal rows by pImei alone. Without a station id, any filtering by station is
        /// left to the procedure or to the caller reading the returned table.
        /// </summary>
        public DataTable traerTerminal(string pImei)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerTerminal", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@Imei";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pImei;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {

                conexion.Close();
                throw (e);
            }
        }

        /// <summary>
        /// Links an authorization id to a sale id with one non-query call. It returns true when
        /// ExecuteNonQuery completes and false for any exception, so a database error and a
        /// connection already open on entry both look like false to the caller.
        /// </summary>
        public bool RegistrarVentaAutorizacionCanastilla(int idAutorizacionCreditoCanasta, int idVentaCanastilla)
        {
            try
            {
                // This and the other writers name their command query instead of comando; the
                // variable name does not affect the call.
                SqlCommand query = new SqlCommand("IOT_RegistrarVentaAutorizacionCanastilla", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@idAutorizacionCreditoCanasta";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idAutorizacionCreditoCanasta;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@idVentaCanastilla";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idVentaCanastilla;
                query.Parameters.Add(parametro);
                
                query.CommandType = CommandType.StoredProcedure;
                // query.Connection is the same object as conexion, so this Open and the Close
                // below act on the shared connection.
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            }
            catch (Exception e)
            {
                conexion.Close();
                // The exception object is dropped here; only the false return tells the caller
                // something failed.
                return false;
            }
        }

        /// <summary>
        /// Reads the first result set for one station. It uses a bare throw after closing, so the
        /// rethrown exception keeps its original stack trace, as do the three readers that follow.
        /// </summary>
        public DataTable traerIslerosEstacion(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerIslerosEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception) {
                conexion.Close();
                // A bare throw rethrows the exception currently being handled unchanged, which is
                // why the catch needs no variable.
                throw;
            }
        }

        public DataTable traerIslerosEstacionManto(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerIslerosEstacionManto", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception) {
                conexion.Close();
                throw;
            }
        }

        /// <summary>
        /// Reads the positions of one station as the first result set and rethrows with a bare
        /// throw on failure.
        /// </summary>
        public DataTable traerPosiciones(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerPosiciones", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception) {
                conexion.Close();
                throw;
            }
        }

        /// <summary>
        /// Reads the grades of one station as the first result set. Failures are rethrown with the
        /// original stack trace.
        /// </summary>
        public DataTable traerGrados(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerGrados", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception) {
                conexion.Close();
                throw;
            }
        }

        /// <summary>
        /// Reads the Beagle mapping rows for one station. If the procedure returns no result set,
        /// Tables[0] throws and the exception is rethrown.
        /// </summary>
        public DataTable traerMapeoBeagle(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerMapeoBeagle", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }

        }

        public DataTable traerMapeoBeagleResolucion(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerMapeoBeagleResolucion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }

        }

        /// <summary>
        /// Reads the islands of one station. This is unlike traerIslasSinTurno and traerIslasTurno,
        /// which call procedures whose names narrow the result to islands with or without an open
        /// turn.
        /// </summary>
        public DataTable traerIslas(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerIslas", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");

                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }

        }

        /// <summary>
        /// Reads the last local sale id as a table rather than a scalar, unlike traerUltimoCorte.
        /// Callers get the whole first result set, and an empty table when the procedure selects no
        /// row.
        /// </summary>
        public DataTable traerIdVenta(int pidEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerIdUltimaVentaLocal", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pidEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Reads product prices for one station as the first result set. It is the read side of
        /// insertarPrecioProducto, which writes prices for the same station id.
        /// </summary>
        public DataTable traerPreciosProducto(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerPreciosProducto", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {
                conexion.Close();
                throw e;
            }
        }

        public DataTable traerTanques(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerTanques", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {
                conexion.Close();
                throw e;
            }

        }

        /// <summary>
        /// Reads the station record for pIdEstacion. If no station matches, the caller gets an
        /// empty first table, as long as the procedure still runs its SELECT.
        /// </summary>
        public DataTable traerEstacion(int pIdEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Reads the scheduled cuts of one station. Compare traerCortesProgramadosByDia, which
        /// selects them by day across stations and swallows errors instead of rethrowing.
        /// </summary>
        public DataTable TraerCortesProgramados(int idEstacion) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerCortesProgramadosEstacion", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Reads a parameter keyed by two strings, an id and an environment. It pairs with
        /// actualizarParametro, which writes a value under the same two keys.
        /// </summary>
        public DataTable traerParametro(string pIdParametro, string pAmbiente) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerParametro", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdParametro";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pIdParametro;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Ambiente";
                parametro.SqlDbType = SqlDbType.VarChar;
                // Both keys are VarChar with sizes inferred from each string. A null for either
                // key means SQL Server sees the procedure default for that parameter, not NULL.
                parametro.Value = pAmbiente;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Writes pValor for the (pIdParametro, pAmbiente) pair. It returns false for any failure
        /// instead of throwing, so callers must check the bool to know whether the write happened.
        /// </summary>
        public bool actualizarParametro(string pIdParametro, string pValor, string pAmbiente) {
            try {
                SqlCommand query = new SqlCommand("IOT_ActualizarParametro", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdParametro";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pIdParametro;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Valor";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pValor;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Ambiente";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pAmbiente;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                // Explicit Open is needed for ExecuteNonQuery. An already open conexion makes this
                // line throw, which ends up as a false return.
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        public DataTable traerCodigoProductoSistema(int pIdProductoSKY, string pIdTipoSistema) {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand comando = new SqlCommand("IOT_TraerProductoTipoSistemaByIdProducto", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdProducto";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdProductoSKY;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdTipoSistema";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pIdTipoSistema;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (System.Exception e) {

                conexion.Close();
                throw e;
            }
        }

        public DataTable traerModulosEstacion(int pIdEstacion, string pIdModulo)
        {
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerModulosEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                comando.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdModuloSKY";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pIdModulo;
                comando.Parameters.Add(parametro);

                comando.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(comando);
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            }
            catch (System.Exception e)
            {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Returns every result set of the procedure, not just the first. Any exception turns into
        /// an empty DataSet with no tables, so callers can detect failure only as Tables.Count ==
        /// 0.
        /// </summary>
        public DataSet TraerEstaciones()
        {
            try
            { 
                DataSet dataSet = new DataSet();
                // The using disposes the shared conexion when the block ends, not just the command
                // and the adapter. The connection's lifetime therefore ends with this call.
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerEstaciones", conexion))
                    {
                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        // Fill without a table name names the tables "Table", "Table1" and so on.
                        // That differs from the "tabla" name used by the methods returning a
                        // DataTable.
                        using (SqlDataAdapter dataAdapter = new SqlDataAdapter(comando))
                        dataAdapter.Fill(dataSet);
                    }
                }

                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Same dispose-and-return-DataSet pattern as TraerEstaciones, filtered by an owner id. It
        /// also answers every failure with an empty DataSet.
        /// </summary>
        public DataSet TraerEstacionesPropietario(int idPropietarioEDS)
        {
            try
            {
                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerEstacionesPropietario", conexion))
                    {
                        // AddWithValue infers SqlDbType.Int from the int argument, so no explicit
                        // type is set as in the other methods.
                        comando.Parameters.AddWithValue("@idPropietarioEDS", idPropietarioEDS);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter dataAdapter = new SqlDataAdapter(comando))
                            dataAdapter.Fill(dataSet);
                    }
                }

                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Returns all result sets for the stations linked to idUsuario. Errors are swallowed into
        /// an empty DataSet, and conexion is disposed when the call ends.
        /// </summary>
        public DataSet TraerEstacionesUsuario(int idUsuario)
        {
            try
            {
                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerEstacionesUsuario", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter dataAdapter = new SqlDataAdapter(comando))
                            dataAdapter.Fill(dataSet);
                    }
                }

                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Inserts an island for the station, local number and active flag taken from pIsla. It
        /// returns true or throws and never returns false, so callers detect failure by catching.
        /// </summary>
        public bool insertarIsla(Isla pIsla) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarIsla", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIsla.IdEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroIslaLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIsla.numeroLocal;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Activo";
                parametro.SqlDbType = SqlDbType.Bit;
                // Sent as Bit, so the procedure receives 1 or 0.
                parametro.Value = pIsla.activo;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                // Closes and rethrows. Unlike the writers that return false, this lets the caller
                // see why the insert failed.
                throw e;
            }
        }

        /// <summary>
        /// Updates a terminal identified by station id, local number and IMEI, and sets its last
        /// credit-update date. It returns true or rethrows after closing.
        /// </summary>
        public bool actualizarTerminal(Terminal pTerminal) {
            try {
                SqlCommand query = new SqlCommand("IOT_ActualizarTerminal", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pTerminal.idEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroTerminalLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pTerminal.numeroTerminalLocal;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Imei";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pTerminal.imei;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaUltimaActualizacionCreditos";
                parametro.SqlDbType = SqlDbType.DateTime;
                // Sent as SqlDbType.DateTime. If this value is a .NET DateTime earlier than 1753,
                // it is outside SQL datetime's range and the call throws before reaching the
                // server.
                parametro.Value = pTerminal.FechaUltimaActualizacionCreditos;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Inserts one price row from pPrecioProducto's price, product family, price level and
        /// station. It returns true or throws.
        /// </summary>
        public bool insertarPrecioProducto(PrecioProducto pPrecioProducto) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarPrecioProducto", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@Precio";
                // Precision and scale are left unset on this Decimal parameter, so the provider
                // derives them from the value being sent.
                parametro.SqlDbType = SqlDbType.Decimal;
                parametro.Value = pPrecioProducto.precio;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdFamiliaProducto";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pPrecioProducto.idFamiliaProducto;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdNivelPrecio";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pPrecioProducto.idNivelPrecio;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pPrecioProducto.idEstacion;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Takes only the environment string. Which scheduled prices get applied is decided inside
        /// the procedure, and any failure returns false.
        /// </summary>
        public bool actualizarPreciosProductoProgramados(string pAmbiente) {
            try {
                SqlCommand query = new SqlCommand("IOT_ActualizarPreciosProductoProgramados", conexion);
                // Setting CommandType before adding parameters is fine; it only has to be in place
                // before ExecuteNonQuery.
                query.CommandType = CommandType.StoredProcedure;
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@Ambiente";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pAmbiente;
                query.Parameters.Add(parametro);

                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (System.Exception e) {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Reads the grade prices pending local sync, with no parameters. Any error returns an
        /// empty DataTable, so an empty result can mean either nothing pending or a failed call.
        /// </summary>
        public DataTable traerPreciosGradosSincronizarLocal() {
            DataSet lvDataSet = new DataSet();
            try {
                SqlCommand query = new SqlCommand("IOT_TraerPreciosGradosSincronizarLocal", conexion);
                query.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);
                dataAdapter.Fill(lvDataSet, "tabla");
                conexion.Close();
                return lvDataSet.Tables[0];
            } catch (Exception e) {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Reads the tank-gauge schedule with no parameters. As with
        /// traerPreciosGradosSincronizarLocal, failures come back as an empty DataTable instead of
        /// an exception.
        /// </summary>
        public DataTable traerProgramacionVeederRoot() {
            DataSet lvDataSet = new DataSet();
            try {
                SqlCommand query = new SqlCommand("IOT_TraerProgramacionVeederRoot", conexion);
                query.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);
                dataAdapter.Fill(lvDataSet, "tabla");
                conexion.Close();
                return lvDataSet.Tables[0];
            } catch (Exception e) {
                conexion.Close();
                return new DataTable();
            }
        }

        public bool insertarTanque(Tanque pTanque) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarTanque", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroTanqueLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pTanque.numeroTanqueLocal;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenTanque";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pTanque.volumenTanque;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaTanque";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pTanque.alturaTanque;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Activa";
                parametro.SqlDbType = SqlDbType.Bit;
                parametro.Value = pTanque.activo;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdProducto";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pTanque.idProducto;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pTanque.idEstacion;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                throw e;
            }
        }

        /// <summary>
        /// Records one height reading for a tank, with its date, product height, water height and
        /// the id and type of the user who made it. Returns false on any error.
        /// </summary>
        public bool insertarAlturaTanque(int pIdTanque, DateTime pFechaMedicion, decimal pAltura, decimal pAlturaAgua, int pIdIUsuario, string pTipoUsuario) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarAlturaTanque", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdTanque";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdTanque;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaMedicion";
                parametro.SqlDbType = SqlDbType.DateTime;
                // pFechaMedicion is a .NET DateTime sent as SQL datetime. A default
                // DateTime.MinValue is below that type's 1753 floor and makes the call fail, which
                // this method reports as false.
                parametro.Value = pFechaMedicion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Altura";
                parametro.SqlDbType = SqlDbType.Float;
                // Declared as Float, so the provider converts this decimal to a double. A value
                // with more than about 15 significant digits loses its trailing digits.
                parametro.Value = pAltura;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaAgua";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaAgua;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@idUsuario";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdIUsuario;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@tipoUsuario";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = pTipoUsuario;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        public bool insertarAlturaTanqueVeederRoot(int pIdEstacion, IOTMensajes.MensajeAlturaTanque pAlturaTanque) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarAlturaTanqueVeederRoot", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroTanqueLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pAlturaTanque.IdTanque;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenTanque";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaTanque.CapacidadTotal;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaMedicion";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = pAlturaTanque.FechaMedicion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaMedida";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaTanque.Altura;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenMedido";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaTanque.VolumenCalculado;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaAguaMedida";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaTanque.AlturaAgua;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenAguaMedida";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = pAlturaTanque.VolumenAgua;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                // Explicit Open before ExecuteNonQuery. If the connection was left open by an
                // earlier call, this throws and the method returns false.
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Stores one tank delivery from a gauge message. The station id comes from the message's
        /// IDEstacion field, not from a separate argument. Start and end dates, volumes, water
        /// volumes and heights are each sent as pairs.
        /// </summary>
        public bool insertarDescargueTanqueVeederRoot(IOTMensajes.MensajeVeederRootDescargueTanque vlMensajeDescargue) {
            try {
                SqlCommand query = new SqlCommand("IOT_InsertarDescargueTanqueVeederRoot", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = vlMensajeDescargue.IDEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@NumeroTanqueLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = vlMensajeDescargue.idTanqueSolicitado;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaInicial";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = vlMensajeDescargue.fechaIni;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaFinal";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = vlMensajeDescargue.fechaFin;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenInicial";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.VolumenIni;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenFinal";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.VolumenFin;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenAguaInicial";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.VolumenAguaIni;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@VolumenAguaFinal";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.VolumenAguaFin;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaInicial";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.AlturaIni;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@AlturaFinal";
                parametro.SqlDbType = SqlDbType.Float;
                parametro.Value = vlMensajeDescargue.AlturaFin;
                query.Parameters.Add(parametro);

                query.CommandType = CommandType.StoredProcedure;
                query.Connection.Open();
                query.ExecuteNonQuery();
                conexion.Close();
                return true;
            } catch (Exception e) {
                // This method also writes the error message to the console before returning false;
                // that output is the only trace of the failure.
                Console.WriteLine(e.Message);
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Returns all result sets describing one station's state. Like the other DataSet methods,
        /// it disposes conexion at the end of the using block and answers any failure with an empty
        /// DataSet.
        /// </summary>
        public DataSet TraerEstadoEDS(int idEstacion) {
            try { 
                DataSet dataSet = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerEstadoEDS", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;
                        using (SqlDataAdapter dataAdapter = new SqlDataAdapter(comando))
                        dataAdapter.Fill(dataSet);
                    }
                }

                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Reads scheduled cuts for a day number. On any error it returns an empty DataTable
        /// instead of rethrowing, so no scheduled cuts and a failed call look the same.
        /// </summary>
        public DataTable traerCortesProgramadosByDia(int dia) {
            DataSet dataSet = new DataSet();

            try {
                SqlCommand query = new SqlCommand("IOT_TraerCortesProgramadosByDia", conexion);
                query.CommandType = CommandType.StoredProcedure;

                // The adapter keeps a reference to this same command, so parameters added after it
                // is created are still sent when Fill runs.
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@Dia";
                parametro.SqlDbType = SqlDbType.VarChar;
                // An int value on a VarChar parameter is converted to text; for example, dia 3
                // reaches the procedure as '3'.
                parametro.Value = dia;
                query.Parameters.Add(parametro);

                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (Exception e) {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Reads the last cut of one station as a table, unlike traerUltimoCorte, which returns a
        /// scalar. The int id is sent as VarChar text, and errors yield an empty DataTable.
        /// </summary>
        public DataTable traerUltimoCorteByEstacion(int idEstacion) {
            DataSet dataSet = new DataSet();

            try {
                SqlCommand query = new SqlCommand("IOT_TraerUltimoCorteByEstacion", conexion);
                query.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = idEstacion;
                query.Parameters.Add(parametro);

                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (Exception e) {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Inserts a cut from the station id, local cut id and scheduled cut id in corte. It
        /// returns true when the procedure runs and its output value converts to an int, and false
        /// for any exception.
        /// </summary>
        public bool insertarCorteByEstacion(Cortes corte) {
            try { 
                SqlCommand query = new SqlCommand("IOT_InsertarCorteByEstacion", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = corte.IdEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdCorteLocal";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = corte.IdCorteLocal;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdCorteProgramado";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = corte.IdCorteProgramado;
                query.Parameters.Add(parametro);

                // The output parameter must be added with Direction Output before execution; SQL
                // Server fills it only for parameters marked that way.
                query.Parameters.Add("@Resultado", SqlDbType.Int);
                query.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                query.CommandType = CommandType.StoredProcedure;

                query.Connection.Open();
                query.ExecuteNonQuery();
                // If the procedure never assigns @Resultado, Value is DBNull and Convert.ToInt32
                // throws InvalidCastException. The method then returns false even though the
                // insert may already have run.
                int result = Convert.ToInt32(query.Parameters["@Resultado"].Value);
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        public bool actualizaCorteByEstacion(int idEstacion, int idCorte) {
            try {
                SqlCommand query = new SqlCommand("IOT_ActualizarCorteByEstacion", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdCorte";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idCorte;
                query.Parameters.Add(parametro);

                query.Parameters.Add("@Resultado", SqlDbType.Int);
                query.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                query.CommandType = CommandType.StoredProcedure;

                query.Connection.Open();
                query.ExecuteNonQuery();
                // The converted value does not affect the returned bool; only an exception, such
                // as one raised on a DBNull output, changes the outcome to false.
                int result = Convert.ToInt32(query.Parameters["@Resultado"].Value);
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Reads the sales that still need syncing, with no parameters. Errors are printed to the
        /// console and returned as an empty DataTable.
        /// </summary>
        public DataTable traerVentasMercadoPagoPorSincronizar() {
            DataSet dataSet = new DataSet();

            try {
                SqlCommand query = new SqlCommand("IOT_TraerVentasMercadoPagoPorSincronizar", conexion);
                query.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);
                
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                conexion.Close();
                return new DataTable();
            }
        }

        public bool ActualizarSincronizaVentaMercadoPago(int idVentaMercadoPago, int idEstacion) {
            try {
                SqlCommand query = new SqlCommand("IOT_ActualizarSincronizaVentaMercadoPago", conexion);
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdVentaMercadoPago";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idVentaMercadoPago;
                query.Parameters.Add(parametro);

                query.Parameters.Add("@Resultado", SqlDbType.Int);
                query.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                query.CommandType = CommandType.StoredProcedure;

                query.Connection.Open();
                query.ExecuteNonQuery();
                int result = Convert.ToInt32(query.Parameters["@Resultado"].Value);
                conexion.Close();
                return true;
            } catch (Exception e) {
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Reads the orders pending sync through a procedure whose name differs from the method's.
        /// On any error it prints the message and returns an empty DataTable.
        /// </summary>
        public DataTable ObtenerOrdenesMercadoPagoSinLeerQR() {
            DataSet dataSet = new DataSet();
            try {
                SqlCommand query = new SqlCommand("IOT_TraerOrdenesMercadoPagoPorSincronizar", conexion);
                query.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);

                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Logs one request and response pair, with their timestamps, station id and sale id. It
        /// returns nothing and swallows every exception after closing, so callers cannot tell
        /// whether the row was written.
        /// </summary>
        public void InsertarOperacionMercadoPago(OperacionMercadoPago operacionMercadoPago) {
            try {
                SqlCommand command = new SqlCommand("IOT_InsertarOperacionMercadoPago", conexion);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@FechaPeticion";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = operacionMercadoPago.FechaPeticion;
                command.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaRespuesta";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = operacionMercadoPago.FechaRespuesta;
                command.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Peticion";
                parametro.SqlDbType = SqlDbType.VarChar;
                // Request and response text go as VarChar with sizes inferred from each string. A
                // null string leaves the parameter to the procedure's default instead of sending
                // SQL NULL.
                parametro.Value = operacionMercadoPago.Peticion;
                command.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@Respuesta";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = operacionMercadoPago.Respuesta;
                command.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = operacionMercadoPago.IdEstacion;
                command.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdVenta";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = operacionMercadoPago.IdVenta;
                command.Parameters.Add(parametro);

                command.CommandType = CommandType.StoredProcedure;
                command.Connection.Open();
                command.ExecuteNonQuery();
                conexion.Close();
            } catch (Exception e) {
                conexion.Close();
            }
        }

        /// <summary>
        /// Reads the order tied to one local sale of a station. The sale id is a string sent as
        /// VarChar. Errors print to the console and return an empty DataTable.
        /// </summary>
        public DataTable ObtenerOrdeMercadoPagoByIdVentaLocal(int idEstacion, string IdVentaLocal) {
            DataSet dataSet = new DataSet();

            try {
                SqlCommand query = new SqlCommand("IOT_TraerOrdenMercadoPagoByIdVentaLocal", conexion);
                query.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);

                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                query.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdVentaLocal";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = IdVentaLocal;
                query.Parameters.Add(parametro);

                // Both parameters were added after the adapter was built; Fill still sends them
                // because the adapter uses this same command object.
                dataAdapter.Fill(dataSet, "tabla");
                conexion.Close();
                return dataSet.Tables[0];
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                conexion.Close();
                return new DataTable();
            }
        }
    }
}
