/*
 * Calls SQL Server stored procedures that register, update, synchronize and look up online credit
 * authorizations, along with related sales, balances and network owners. Every method builds a
 * SqlCommand on the conexion connection inherited from DAO and adds each parameter by hand. It
 * then runs the procedure in one of two ways: it opens the connection and executes directly
 * (scalar or non-query), or it lets a SqlDataAdapter fill a DataSet and returns its first table.
 * Exceptions from the main call are caught in every method. Eight methods record ex.Message
 * through IOT_InsertarError and return 0, false, nothing or an empty DataTable, while the other
 * five only close the connection. All methods share one connection object, and several call Open
 * themselves, which throws on an already open SqlConnection, so calls on one instance need to run
 * one at a time.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    /// <summary>
    /// Data-access class with no fields of its own. Each call depends only on its arguments and on
    /// the current state of the conexion connection it shares with DAO.
    /// </summary>
    public class CreditoDA : DAO
    {
        /// <summary>
        /// Registers a new online authorization through IOT_InsertarAutorizacionOnLine and returns
        /// the integer the procedure selects, or 0 after any failure. Seven values are sent, and
        /// the scalar result is read as text and then parsed.
        /// </summary>
        public int insertarAutorizacion(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, String pIdTipoSistema, String pPlaca)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarAutorizacionOnLine", conexion);

                // Each parameter gets an explicit SqlDbType, so the value is sent with the
                // declared SQL type rather than one inferred from the CLR value. Each name has to
                // match the procedure's parameter name exactly.
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstacion";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdEstacion;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdGrado";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdGrado;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Kilometraje";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pKilometraje;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdentificadorWeb";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdentificadorWeb;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdIslero";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdIslero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@FechaInicioTurno";
                vlParametro.SqlDbType = SqlDbType.DateTime;
                vlParametro.Value = pFechaInicioTurno;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdTipoSistema";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdTipoSistema;
                vlComando.Parameters.Add(vlParametro);

                // StoredProcedure makes the command text be treated as a procedure name, so the
                // parameters bind by name to that procedure instead of being run as a plain batch.
                vlComando.CommandType = CommandType.StoredProcedure;
                // Opened explicitly because ExecuteScalar, unlike SqlDataAdapter.Fill, does not
                // open a closed connection by itself.
                vlComando.Connection.Open();
                // ExecuteScalar returns the first column of the first row. For example, a selected
                // 1542 becomes "1542" and then 1542. No row gives null, so ToString throws; a NULL
                // value gives DBNull, whose text is empty, so int.Parse throws. Both cases end in
                // the catch block and return 0.
                int vlRetorno = int.Parse(vlComando.ExecuteScalar().ToString());
                // Closed on success so the next method on this instance can open the shared
                // connection again.
                conexion.Close();
                return vlRetorno;
            }
            catch (Exception ex)
            {
                // Records the exception message through IOT_InsertarError, reusing the same shared
                // connection.
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                // The error is written only if the connection is still open, which means the
                // failure came after Open succeeded, during execution or parsing. If Open itself
                // failed, nothing is recorded and the method just returns 0.
                if (conexion.State == ConnectionState.Open) vlComando.ExecuteNonQuery();

                conexion.Close();
                // Callers get 0 after any failure, so an id of 0 selected by the procedure would
                // look the same as a failure.
                return 0;
            }
        }


        /// <summary>
        /// Registers an authorization through IOT_InsertarAutorizacionOnLineSKY, adding an
        /// identifier type, an identifier key and an optional network owner. It returns the
        /// procedure's first result set as a DataTable instead of a single id.
        /// </summary>
        public DataTable insertarAutorizacionSKY(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb,
                        int pIdIslero, DateTime pFechaInicioTurno, String pIdTipoSistema, String pIdTipoIdentificador,
                        String pClaveIdentificador, int pIdPropietarioRed)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarAutorizacionOnLineSKY", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstacion";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdEstacion;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdGrado";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdGrado;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Kilometraje";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pKilometraje;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdentificadorWeb";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdentificadorWeb;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdTipoIdentificador";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdTipoIdentificador;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdIslero";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdIslero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@FechaInicioTurno";
                vlParametro.SqlDbType = SqlDbType.DateTime;
                vlParametro.Value = pFechaInicioTurno;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdTipoSistema";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdTipoSistema;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@ClaveIdentificador";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pClaveIdentificador;
                vlComando.Parameters.Add(vlParametro);

                // A value of 0 leaves @IdPropietarioRed out of the call entirely, so the
                // procedure's own default for it applies. For example, 7 is sent as
                // @IdPropietarioRed = 7, while 0 sends nothing.
                if (pIdPropietarioRed != 0)
                {
                    vlParametro = new SqlParameter();
                    vlParametro.ParameterName = "@IdPropietarioRed";
                    vlParametro.SqlDbType = SqlDbType.Int;
                    vlParametro.Value = pIdPropietarioRed;
                    vlComando.Parameters.Add(vlParametro);
                }

                DataSet vlDataSet = new DataSet();
                vlComando.CommandType = CommandType.StoredProcedure;

                // SqlDataAdapter.Fill opens the closed connection, runs the procedure, loads each
                // result set into the DataSet, and then puts the connection back in its earlier
                // closed state. That is why no explicit Open appears here.
                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                // The first result set is stored under the name "tabla"; any further result sets
                // get numbered names such as "tabla1", but only Tables[0] is returned.
                vlAdaptador.Fill(vlDataSet, "tabla");

                // Fill has already left the connection closed, and Close on a closed SqlConnection
                // does nothing.
                conexion.Close();
                // If the procedure returns no result set, indexing Tables[0] throws and control
                // moves to the catch block below.
                return vlDataSet.Tables[0];
            }
            catch (Exception ex)
            {
                // Unlike insertarAutorizacion, this handler opens the connection itself, because
                // Fill puts it back to closed even when it fails. The message is therefore
                // recorded whether the failure came from the query or from reading Tables[0]. If
                // this Open or the logging call throws, that exception leaves the method.
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                if (conexion.State != ConnectionState.Open) conexion.Open();
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.ExecuteNonQuery();

                conexion.Close();
                // A new DataTable has no columns and no rows, so a caller reading a column by name
                // on it gets an error; checking Rows.Count first avoids that.
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the first result set of IOT_TraerPropietariosRed for one station id, or an empty
        /// table after recording the failure. It uses the same fill, recover and log steps as
        /// insertarAutorizacionSKY.
        /// </summary>
        public DataTable traerPropietariosRedEDS(int pIdEstacion)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_TraerPropietariosRed", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstacion";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdEstacion;
                vlComando.Parameters.Add(vlParametro);

                DataSet vlDataSet = new DataSet();
                vlComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");
                conexion.Close();

                return vlDataSet.Tables[0];
            }
            catch (Exception ex)
            {
                // Same recovery as insertarAutorizacionSKY: open the connection if needed, record
                // ex.Message, close it, and return an empty table.
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                if (conexion.State != ConnectionState.Open) conexion.Open();
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.ExecuteNonQuery();

                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Writes the online outcome back onto an existing authorization identified by
        /// pIdAutorizacion through IOT_ActualizarAutorizacionOnLine. It returns nothing; a failure
        /// is only recorded, when the connection had opened, and then swallowed.
        /// </summary>
        public void actualizarAutorizacion(int pIdAutorizacion, String pNumeroAutorizacionOnLine, decimal pSaldo, String pNombre, String pNIT, String pPlaca,
            decimal pDinero, decimal pVolumen, String pIdEstadoAutorizacion, int pIdFormaPago, bool pEsDinero, String pMensaje, decimal pPrecioLocal,
            decimal pValorDescuneto, bool pEsPorcentajeDescuento, bool pInfoAdicional)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_ActualizarAutorizacionOnLine", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdAutorizacionOnLine";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdAutorizacion;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@NumeroAutorizacionOnLine";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNumeroAutorizacionOnLine;
                vlComando.Parameters.Add(vlParametro);

                // @Saldo and the other amounts below are declared Float, so each decimal argument
                // is converted to a double when the command is sent.
                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Saldo";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pSaldo;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Nombre";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNombre;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@NIT";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNIT;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Placa";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pPlaca;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Dinero";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pDinero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Volumen";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pVolumen;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstadoAutorizacion";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdEstadoAutorizacion;
                vlComando.Parameters.Add(vlParametro);

                // Here @IdFormaPago is sent as Int, while actualizarAutorizacion_V2 sends the same
                // name as VarChar to its own procedure.
                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdFormaPago";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdFormaPago;
                vlComando.Parameters.Add(vlParametro);

                // Bit parameters send true as 1 and false as 0.
                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@EsDinero";
                vlParametro.SqlDbType = SqlDbType.Bit;
                vlParametro.Value = pEsDinero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Mensaje";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pMensaje;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Precio";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pPrecioLocal;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@ValorDescuento";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pValorDescuneto;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@EsPorcentajeDescuento";
                vlParametro.SqlDbType = SqlDbType.Bit;
                vlParametro.Value = pEsPorcentajeDescuento;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;
                // Opened explicitly because ExecuteNonQuery needs an open connection and does not
                // open one itself.
                vlComando.Connection.Open();
                vlComando.ExecuteNonQuery();
                conexion.Close();
            }
            catch (Exception ex)
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                // As in insertarAutorizacion, the error is recorded only when the failure happened
                // after the connection was opened.
                if (conexion.State == ConnectionState.Open) vlComando.ExecuteNonQuery();
                conexion.Close();
            }
        }

        /// <summary>
        /// Same update as actualizarAutorizacion but through IOT_ActualizarAutorizacionOnLine_V2,
        /// with the payment form passed as a string instead of an int. Apart from that, the
        /// parameter names and types are the same.
        /// </summary>
        public void actualizarAutorizacion_V2(int pIdAutorizacion, String pNumeroAutorizacionOnLine, decimal pSaldo, String pNombre, String pNIT, String pPlaca,
            decimal pDinero, decimal pVolumen, String pIdEstadoAutorizacion, String pIdFormaPago, bool pEsDinero, String pMensaje, decimal pPrecioLocal,
            decimal pValorDescuneto, bool pEsPorcentajeDescuento)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_ActualizarAutorizacionOnLine_V2", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdAutorizacionOnLine";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdAutorizacion;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@NumeroAutorizacionOnLine";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNumeroAutorizacionOnLine;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Saldo";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pSaldo;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Nombre";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNombre;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@NIT";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pNIT;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Placa";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pPlaca;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Dinero";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pDinero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Volumen";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pVolumen;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstadoAutorizacion";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdEstadoAutorizacion;
                vlComando.Parameters.Add(vlParametro);

                // The string argument is sent as VarChar unchanged. If that string is null, the
                // parameter counts as not supplied, so the procedure's default for it, if any,
                // applies.
                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdFormaPago";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdFormaPago;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@EsDinero";
                vlParametro.SqlDbType = SqlDbType.Bit;
                vlParametro.Value = pEsDinero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Mensaje";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pMensaje;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Precio";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pPrecioLocal;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@ValorDescuento";
                vlParametro.SqlDbType = SqlDbType.Float;
                vlParametro.Value = pValorDescuneto;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@EsPorcentajeDescuento";
                vlParametro.SqlDbType = SqlDbType.Bit;
                vlParametro.Value = pEsPorcentajeDescuento;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.Connection.Open();
                vlComando.ExecuteNonQuery();
                conexion.Close();
            }
            catch (Exception ex)
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                // Records the error only when the connection had opened before the failure, then
                // closes it for later calls.
                if (conexion.State == ConnectionState.Open) vlComando.ExecuteNonQuery();
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs IOT_TraerAutorizacionesQuadatorNoSincronizadas for one environment value through
        /// ExecuteNonQuery, which hands no rows back to the caller. Only the procedure's effects in
        /// the database remain.
        /// </summary>
        public void BuscarAutorizacionesQuadatorNoSincronizadas(String pAmbiente)
        {
            DataSet vlDataSet = new DataSet();
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_TraerAutorizacionesQuadatorNoSincronizadas", conexion)
                { CommandType = CommandType.StoredProcedure };

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Ambiente";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pAmbiente;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;
                // Explicit Open, since ExecuteNonQuery requires an open connection.
                vlComando.Connection.Open();

                vlComando.ExecuteNonQuery();
                conexion.Close();
            }
            catch (Exception)
            {
                // This method does not call IOT_InsertarError. Close on an already closed
                // SqlConnection does nothing, so this line can run whether or not Open succeeded.
                conexion.Close();
            }
        }

        public void sincronizarAutorizacionOnLine(int pIdAutorizacionOnLine, bool pSincronizado)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_sincronizarAutorizacionOnLine", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdAutorizacionOnLine";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdAutorizacionOnLine;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@sincronizado";
                vlParametro.SqlDbType = SqlDbType.Bit;
                vlParametro.Value = pSincronizado;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.Connection.Open();
                vlComando.ExecuteNonQuery();
                conexion.Close();
            }
            catch (Exception ex)
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                // Recorded only when the failure happened after Open succeeded; otherwise the
                // method ends silently.
                if (conexion.State == ConnectionState.Open) vlComando.ExecuteNonQuery();
                conexion.Close();
            }
        }

        /// <summary>
        /// Reads what IOT_TraerVentasOnLineNoSincronizadas returns for one environment value. A
        /// failure is neither recorded nor rethrown; the caller just gets an empty table.
        /// </summary>
        public DataTable TraerVentasOnLineNoSincronizadas(String pAmbiente)
        {
            DataSet vlDataSet = new DataSet();
            try
            {
                // The command type set in the initializer is what Fill uses when it runs this
                // command.
                SqlCommand vlComando = new SqlCommand("IOT_TraerVentasOnLineNoSincronizadas", conexion)
                { CommandType = CommandType.StoredProcedure };

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Ambiente";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pAmbiente;
                vlComando.Parameters.Add(vlParametro);

                // Fill opens and closes the shared connection itself, so no explicit Open is
                // needed here.
                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");

                conexion.Close();

                // Only the first result set is returned; if the procedure returns none, the index
                // throws and the catch block returns an empty table.
                return vlDataSet.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Looks up a cash sale by receipt number and station code through
        /// IOT_TraerVentaEfectivoQuadator, sending both keys as Int. It returns the first result
        /// set, or an empty table with nothing recorded on any failure.
        /// </summary>
        public DataTable TraerVentaEfectivoQuadator(int pRecibo, int pCodigoEstacionQuadator)
        {
            DataSet vlDataSet = new DataSet();
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_TraerVentaEfectivoQuadator", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@Recibo";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pRecibo;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@CodigoEstacionQuadator";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pCodigoEstacionQuadator;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");
                conexion.Close();
                return vlDataSet.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the payment forms that IOT_TraerFormasPagoVenta lists for one sale id, using the
        /// same silent fill pattern as TraerVentaEfectivoQuadator.
        /// </summary>
        public DataTable TraerFormasPagoVentas(int pIdVenta)
        {
            DataSet vlDataSet = new DataSet();
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_TraerFormasPagoVenta", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@idVenta";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdVenta;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");
                conexion.Close();
                return vlDataSet.Tables[0];
            }
            catch (Exception)
            {
                conexion.Close();
                return new DataTable();
            }
        }

        public DataTable insertarAutorizacionCanastillaCredito(int pIdEstacion, String pIdentificadorWeb, int pIdIslero, 
            DateTime pFechaInicioTurno, String pIdTipoIdentificador, String pClaveIdentificador, decimal pValorSolictado, int vlIdpropietarioRed)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_SolicitarCretidoCanasta", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdEstacion";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdEstacion;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdentificadorWeb";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdentificadorWeb;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdTipoIdentificador";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pIdTipoIdentificador;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdIslero";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = pIdIslero;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@FechaInicioTurno";
                vlParametro.SqlDbType = SqlDbType.DateTime;
                vlParametro.Value = pFechaInicioTurno;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@ClaveIdentificador";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pClaveIdentificador;
                vlComando.Parameters.Add(vlParametro);

                // @ValorSolicitado is declared VarChar, so the decimal amount is converted to text
                // before it reaches the server rather than being sent as a number.
                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@ValorSolicitado";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = pValorSolictado;
                vlComando.Parameters.Add(vlParametro);

                // A non-zero id is sent as Int; for example, 12 goes as @IdPropietarioRed = 12.
                // For 0, the parameter is still added but with a null Value, which ADO.NET treats
                // as not supplied, so the procedure's default for it applies.
                if (vlIdpropietarioRed != 0 )
                {
                    vlParametro = new SqlParameter();
                    vlParametro.ParameterName = "@IdPropietarioRed";
                    vlParametro.SqlDbType = SqlDbType.Int;
                    vlParametro.Value = vlIdpropietarioRed;
                    vlComando.Parameters.Add(vlParametro);
                }
                else
                {
                    vlParametro = new SqlParameter();
                    vlParametro.ParameterName = "@IdPropietarioRed";
                    vlParametro.SqlDbType = SqlDbType.Int;
                    vlParametro.Value = null ;
                    vlComando.Parameters.Add(vlParametro);
                }


                DataSet vlDataSet = new DataSet();
                vlComando.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");
                
                conexion.Close();

                return vlDataSet.Tables[0];
            }
            catch (Exception ex)
            {
                // Same recovery as insertarAutorizacionSKY: open the connection if needed, record
                // ex.Message through IOT_InsertarError, close it, and return an empty table.
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                if (conexion.State != ConnectionState.Open) conexion.Open();
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.ExecuteNonQuery();

                conexion.Close();
                return new DataTable();
            }
        }

        /// <summary>
        /// Stores extra text for one online authorization through
        /// IOT_InsertarInformacionAdicionalQuadator and reports the outcome as a Boolean. It
        /// returns true once ExecuteNonQuery returns and false after any exception; in that case
        /// the message is recorded only if the connection had opened.
        /// </summary>
        public Boolean insertarInformacionAdicionalQuadator(String infoAdicional, int idAutorizacionOnline)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarInformacionAdicionalQuadator", conexion);

                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@IdAutorizacionOnline";
                vlParametro.SqlDbType = SqlDbType.Int;
                vlParametro.Value = idAutorizacionOnline;
                vlComando.Parameters.Add(vlParametro);

                vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@InfoAdicional";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = infoAdicional;
                vlComando.Parameters.Add(vlParametro);

                vlComando.CommandType = CommandType.StoredProcedure;
                vlComando.Connection.Open();
                vlComando.ExecuteNonQuery();
                conexion.Close();
                return true;
            }
            catch (Exception ex)
            {
                SqlCommand vlComando = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter vlParametro = new SqlParameter();
                vlParametro.ParameterName = "@error";
                vlParametro.SqlDbType = SqlDbType.VarChar;
                vlParametro.Value = ex.Message;
                vlComando.Parameters.Add(vlParametro);
                vlComando.CommandType = CommandType.StoredProcedure;
                if (conexion.State == ConnectionState.Open) vlComando.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }

        /// <summary>
        /// Fetches balance rows for a station and customer identifier through IOT_TraerSaldoOnLine,
        /// returning the first result set or an empty table on failure.
        /// </summary>
        public DataTable traerSaldoOnLine(int pIdEstacion, String pIdentificadorWeb, String pIdTipoIdentificador, String pClaveIdentificador)
        {
            try
            {
                SqlCommand vlComando = new SqlCommand("IOT_TraerSaldoOnLine", conexion);
                // AddWithValue infers each SQL type from the CLR value: the int goes as Int and
                // the strings as NVarChar, unlike the VarChar declared elsewhere in this class. A
                // null string leaves its parameter unsupplied.
                vlComando.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                vlComando.Parameters.AddWithValue("@IdentificadorWeb", pIdentificadorWeb);
                vlComando.Parameters.AddWithValue("@IdTipoIdentificador", pIdTipoIdentificador);
                vlComando.Parameters.AddWithValue("@ClaveIdentificador", pClaveIdentificador);
                vlComando.CommandType = CommandType.StoredProcedure;

                DataSet vlDataSet = new DataSet();
                SqlDataAdapter vlAdaptador = new SqlDataAdapter(vlComando);
                vlAdaptador.Fill(vlDataSet, "tabla");
                conexion.Close();
                return vlDataSet.Tables[0];
            }
            catch (Exception)
            {
                // Nothing is recorded here, so the empty table is the only sign of a failure.
                conexion.Close();
                return new DataTable();
            }
        }
    }
}
