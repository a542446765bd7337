/*
 * Copies pending station records, including fuel sales, basket sales, their details and payments,
 * online authorizations and closed turns, from the database behind the inherited `conexion` into a
 * per-client database reached through `conexionLocal`. The `traer*` methods run stored procedures
 * on `conexion` and return their rows as a DataSet. The `Insertar*` and
 * `ActualizarVentasTurnosXCerrar` methods write into the client database named by
 * `BDSincronizarModel.NombreBD`, and report success as a Boolean. `ActualizarEstadoSincronizador`
 * and `ActualizarEstadoTurno` then set `SincronizadoBDC = 1` on the source rows. Each method opens
 * and disposes one of the two inherited connection fields itself, so no method relies on a
 * connection left open by another.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace TelleVo
{
    /// <summary>
    /// Every method wraps one of the inherited connection fields in a `using` block, so the
    /// connection object held by that field is disposed when the method ends. Any method runs only
    /// if the field holds a usable connection at the moment it is called. Write methods catch every
    /// exception, write a message to the console and return false, so callers learn of a failure
    /// only through that Boolean.
    /// </summary>
    public class SincronizarClienteDA : DAO
    {
        /// <summary>
        /// Runs `IOT_TraerUltimasVentasPendienteBDCliente` for one station and returns whatever
        /// tables the procedure yields, in the order it yields them.
        /// </summary>
        public DataSet traerVentaPendientesXSincronizar(int idEstacion)
        {
            try
            {
                DataSet datos = new DataSet();
                // The `using` disposes the shared `conexion` object when the block ends, including
                // the early exit through an exception.
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerUltimasVentasPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            // `Fill` opens the connection itself when it is closed and closes it
                            // again afterwards, which is why this method never calls `Open`.
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                // An empty DataSet has no tables. A caller therefore cannot tell a failed query
                // from a station with nothing pending, and must check `Tables.Count` before
                // reading `Tables[0]`.
                return new DataSet();
            }
        }

        public DataSet traerAutorizacionesXSincronizar(int idVenta)
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerUltimasAutorizacionesPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdVenta", idVenta);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Marks one source row as copied by setting `SincronizadoBDC = 1` in the table named by
        /// `nombreTabla`. The table name is bracket-quoted, with `]` doubled. The key column
        /// depends on the table. The method returns nothing, so a failed update is visible only on
        /// the console.
        /// </summary>
        public void ActualizarEstadoSincronizador(int idVenta, String nombreTabla)
        {
            try
            {
                using (conexion)
                {
                    conexion.Open();

                    string campoAConsultar = "IdVenta";

                    // Only these three table names switch the key to `IdVentaCanastilla`. The
                    // comparison is exact and case-sensitive, so any other spelling keeps
                    // `IdVenta`.
                    if (nombreTabla == "VentaCanastilla" || nombreTabla == "PagoVentaCanastilla" || nombreTabla == "DetalleVentaCanastilla")
                    {
                        campoAConsultar = "IdVentaCanastilla";
                    }

                    // For example, `nombreTabla` "PagoVentaCanastilla" with `idVenta` 42 builds
                    // `UPDATE [dbo].[PagoVentaCanastilla] SET [SincronizadoBDC] = 1 WHERE
                    // IdVentaCanastilla=42`. The id is an int, so it is concatenated as digits.
                    string query = "UPDATE [dbo].[" + nombreTabla.Replace("]", "]]") + "]" +
                              " SET [SincronizadoBDC] = 1" +
                              " WHERE " + campoAConsultar + "=" + idVenta + "";


                    SqlCommand command = new SqlCommand(query, conexion);
                    // The affected row count is ignored, so an id that matches no row completes
                    // without any message.
                    command.ExecuteNonQuery();
                    conexion.Close();
                }//using conexion
            }
            catch (System.Exception error)
            {
                // Any error, including a null `nombreTabla` failing at `Replace`, ends here.
                // Because the concatenation treats null as empty, the message itself still builds.
                Console.WriteLine("Error al actualizar registro " + idVenta + " venta en la tabla " + nombreTabla + " / " + error.Message);
            }
        }

        /// <summary>
        /// Inserts one online authorization into `VentaOnline` of the client database. Ids, dates,
        /// amounts and the discount flag are written as literals in the SQL text. The five text
        /// fields go in as parameters.
        /// </summary>
        public Boolean InsertarAutorizacionBdCliente(AutorizacionBDClienteModel auto,BDSincronizarModel sincronizar)
        {
            try
            {
                Boolean result = true;
                // The SQL text needs a number, not the C# `True`/`False` that concatenating a bool
                // would produce, so the flag is turned into 1 or 0 here.
                int esPorcentajeDescuento = 0;

                // A freshly constructed NumberFormatInfo uses "." as its number decimal separator
                // whatever the thread culture. Passed to `ToString` below, it makes a Saldo of
                // 1234.5 appear as 1234.5 in the SQL.
                NumberFormatInfo provider = new NumberFormatInfo();
                provider.CurrencyDecimalSeparator = ".";

                if (auto.EsPorcentajeDescuento)
                {
                    esPorcentajeDescuento = 1;
                }
    
                using (conexionLocal)
                {
                    conexionLocal.Open();

                    // `NombreBDEntreCorchetes` ends with `;`, so the batch reads `USE [db]; INSERT
                    // ...` and the insert lands in the client database. Dates are written as
                    // quoted `yyyy-MM-dd HH:mm:ss` strings, which drops fractions of a second.
                    String query = "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[VentaOnline]" +
                               "([IdAutorizacionOnline]" +
                               ",[IdVenta]" +
                               ",[FechaSolicitud]" +
                               ",[FechaAutorizacion]" +
                               ",[Nombre]" +
                               ",[NIT]" +
                               ",[CuentaCliente]" +
                               ",[Saldo]" +
                               ",[ValorDescuento]" +
                               ",[EsPorcentajeDescuento]" +
                               ",[FormaPago]" +
                               ",[IdentificadorWeb])" +
                         "VALUES " +
                               "(" +
                               auto.IdAutorizacionOnLine + "," +//IdAutorizacionOnline
                               auto.IdVenta + "," +//IdVenta
                               "'" + auto.FechaSolicitud.ToString("yyyy-MM-dd HH:mm:ss") + "'," +//FechaSolicitud
                               "'" + auto.FechaAutorizacion.ToString("yyyy-MM-dd HH:mm:ss") + "'," +//FechaAutorizacion
                               "@Nombre," +//Nombre
                               "@NIT," +//NIT
                               "@CuentaCliente," +//CuentaCliente
                               "" + auto.Saldo.ToString(provider) + "," +//Saldo
                               "" + auto.ValorDescuento.ToString(provider) + "," +//ValorDescuento
                               "" + esPorcentajeDescuento + "," +//EsPorcentajeDescuento
                               "@FormaPago," +//FormaPago
                               "@IdentificadorWeb)";//IdentificadorWeb
                    ;

                    SqlCommand command = new SqlCommand(query, conexionLocal);
                    // `(object)x ?? String.Empty` sends an empty string instead of a null
                    // parameter value, so a missing name, NIT, account, payment form or web id is
                    // stored as '' rather than NULL.
                    command.Parameters.AddWithValue("@Nombre", (object)auto.Nombre ?? String.Empty);
                    command.Parameters.AddWithValue("@NIT", (object)auto.NIT ?? String.Empty);
                    command.Parameters.AddWithValue("@CuentaCliente", (object)auto.CuentaCliente ?? String.Empty);
                    command.Parameters.AddWithValue("@FormaPago", (object)auto.FormaPago ?? String.Empty);
                    command.Parameters.AddWithValue("@IdentificadorWeb", (object)auto.IdentificadorWeb ?? String.Empty);
                    command.ExecuteNonQuery();
                    conexionLocal.Close();
                }//using conexionLocal

                // `result` is never changed from true. Reaching this line means the insert ran
                // without throwing.
                return result;
            }
            catch (System.Exception error)
            {
                // Any failure, for example a duplicate key, a bad database name or a closed
                // connection, is logged with the database name and sale id and reported as false.
                Console.WriteLine("Error al insertar Autorizacion en BD " + sincronizar.NombreBD + " venta " + auto.IdVenta + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike the other read methods, this one has no try/catch, so a failing procedure call
        /// throws to the caller instead of returning an empty DataSet.
        /// </summary>
        public DataSet traerDetalleVentaCanasta(int idVentaCanastilla)
        {
            DataSet datos = new DataSet();
            using (conexion)
            {
                using (SqlCommand command = new SqlCommand("IOT_TraerDetalleVentaCanastaBDCliente", conexion))
                {
                    command.Parameters.AddWithValue("@IdVentaCanastilla", idVentaCanastilla);
                    command.CommandType = System.Data.CommandType.StoredProcedure;

                    using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                    {
                        adapter.Fill(datos);
                        // Returning from inside the nested `using` blocks still disposes the
                        // adapter, the command and `conexion`, in that order.
                        return datos;
                    }//using Adapter
                }//using command
            }//using conexion
        }

        /// <summary>
        /// Inserts one closed turn into the client `Turno` table. The ids, the terminal number and
        /// both dates are literals in the SQL text. Positions, document and seller are parameters,
        /// each turned into '' when null.
        /// </summary>
        public Boolean InsertarTurnosCerradosBDC(BDSincronizarModel sincronizar,TurnoBDClienteModel turno)
        {
            try
            {
                Boolean result = true;

                using (conexionLocal)
                {
                    conexionLocal.Open();

                    // Both dates are cut to whole seconds by the format string. `IdTurnoLocal`,
                    // `IdIslero` and `NumeroTerminalLocal` are concatenated with their default
                    // `ToString`.
                    String query = "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[Turno] " +
                               "([IdTurnoLocal]" +
                               ",[IdIslero]" + 
                               ",[FechaApertura]" +
                               ",[FechaCierre]" +
                               ",[Posiciones]" +
                               ",[NumeroTerminalLocal]" +
                               ",[Documento]" +
                               ",[Vendedor])" +
                         "VALUES " +
                               "(" +
                               turno.IdTurnoLocal + "," +//IdTurnoLocal
                               turno.IdIslero + "," +//IdIslero
                               "'" + turno.FechaApertura.ToString("yyyy-MM-dd HH:mm:ss") + "'," +//FechaApertura
                               "'" + turno.FechaCierre.ToString("yyyy-MM-dd HH:mm:ss") + "'," +//FechaCierre
                               "@Posiciones," +//Posiciones
                               turno.NumeroTerminalLocal + "," +//NumeroTerminalLocal
                               "@Documento," +//Documento
                               "@Vendedor)";//Vendedor
                    ;

                    SqlCommand command = new SqlCommand(query, conexionLocal);
                    command.Parameters.AddWithValue("@Posiciones", (object)turno.Posiciones ?? String.Empty);
                    command.Parameters.AddWithValue("@Documento", (object)turno.Documento ?? String.Empty);
                    command.Parameters.AddWithValue("@Vendedor", (object)turno.Vendedor ?? String.Empty);
                    command.ExecuteNonQuery();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                // The log names `turno.IdTurno`, which is not one of the inserted columns. Only
                // `IdTurnoLocal` reaches the client table.
                Console.WriteLine("Error al insertar Turno en BD " + sincronizar.NombreBD + " turno " + turno.IdTurno + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Inserts one basket-sale detail line into `DetalleVentaCanasta` of the client database.
        /// The amounts are formatted with "." as decimal separator, and the barcode and product
        /// name are parameters.
        /// </summary>
        public Boolean InsertarDetalleVentaCanasta(BDSincronizarModel sincronizar, DetalleVentaCanastaBDCModel detalle)
        {
            try
            {
                Boolean result = true;
                using (conexionLocal)
                {
                    conexionLocal.Open();

                    System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
                    provider.CurrencyDecimalSeparator = ".";

                    // For example, `PrecioUnitario` 2500.5 appears as `2500.5` in the VALUES list.
                    // `Cantidad` is concatenated without the provider.
                    String query = "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[DetalleVentaCanasta]" +
                               "([IdVentaCanastilla]" +
                               ",[CodigoBarras]" +
                               ",[ProductoCanasta]" +
                               ",[PrecioUnitario]" +
                               ",[Impuesto]" +
                               ",[Cantidad]" +
                               ",[Total])" +
                         "VALUES " +
                               "(" +
                               detalle.IdVentaCanastilla + "," + 
                               "@CodigoBarras," +
                               "@ProductoCanasta," +
                               "" + detalle.PrecioUnitario.ToString(provider) + "," +
                               "" + detalle.Impuesto.ToString(provider) + "," +
                               "" + detalle.Cantidad + "," +
                               "" + detalle.Total.ToString(provider) + ")";
                    
                    SqlCommand command = new SqlCommand(query, conexionLocal);
                    // A null barcode or product name is stored as an empty string, not NULL.
                    command.Parameters.AddWithValue("@CodigoBarras", (object)detalle.CodigoBarras ?? String.Empty);
                    command.Parameters.AddWithValue("@ProductoCanasta", (object)detalle.ProductoCanasta ?? String.Empty);
                    command.ExecuteNonQuery();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar Detalle Venta canasta " + sincronizar.NombreBD + " venta " + detalle.IdVentaCanastilla + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets `SincronizadoBDC = 1` on one source turn through `conexion`. Unlike
        /// `ActualizarEstadoSincronizador`, it reports failure as false.
        /// </summary>
        public Boolean ActualizarEstadoTurno(int idTurno)
        {
            try
            {
                using (conexion)
                {
                    conexion.Open();

                    String query = "UPDATE [dbo].[Turno]" +
                              " SET [SincronizadoBDC] = 1" +
                              " WHERE [IdTurno] =" + idTurno;

                    SqlCommand command = new SqlCommand(query, conexion);
                    command.ExecuteNonQuery();
                    conexion.Close();
                }//using conexion

                // True means only that no exception occurred. An `idTurno` with no matching row
                // also returns true.
                return true;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al actualizar turno " + idTurno + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Stamps the closing time of a turn onto the client's fuel sales of that turn. It works
        /// only on rows already copied into `VentaCombustible` for this seller, turn start and
        /// station.
        /// </summary>
        public Boolean ActualizarVentasTurnosXCerrar(BDSincronizarModel sincronizar, Turno turno)
        {
            try
            {
                bool result = true;
                using (conexionLocal)
                {
                    conexionLocal.Open();

                    // A row matches only if `FechaInicioTurno` equals the opening time to the
                    // second. For example, a turn with `idIslero` 7 opened at 2020-01-01 06:00:00
                    // sets `FechaFinTurno` on station rows with `IdVendedor = 7` and that exact
                    // start.
                    String query =
                        "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " UPDATE [dbo].[VentaCombustible] " +
                        "SET " +
                        " [FechaFinTurno] = '" + turno.fechaCierre.ToString("yyyy-MM-dd HH:mm:ss") + "' " +
                        "WHERE [IdVendedor] = " + turno.idIslero + " " +
                        "and [FechaInicioTurno] = '" + turno.fechaApertura.ToString("yyyy-MM-dd HH:mm:ss") + "' " +
                        "and [IdEstacion] = " + sincronizar.IdEstacion;

                    SqlCommand command = new SqlCommand(query, conexionLocal);
                    // The row count is not checked, so a turn with no copied sales still returns
                    // true.
                    command.ExecuteNonQuery();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar fecha cierre turno en BD " + sincronizar.NombreBD + " islero " + turno.idIslero + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs `IOT_TraerTurnosPendienteBDCliente` for one station through `conexion`. Any failure
        /// returns an empty DataSet with no tables.
        /// </summary>
        public DataSet traerTurnosXSincronizar(int idEstacion)
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerTurnosPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        public DataSet traerPagoVentaCanastaXSincronizar(int idVentaCanastilla)
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerPagoVentasCanastillaPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdVenta", idVentaCanastilla);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Writes one basket sale into the client `VentaCanasta` table as an update-or-insert: an
        /// UPDATE keyed by `IdVentaCanastilla` runs first, and an INSERT follows only when it
        /// changed no row. Both run in one transaction, which is committed on success and rolled
        /// back in the catch.
        /// </summary>
        public Boolean InsertarVentaCanasta(VentaCanastillaBDClienteModel canasta, BDSincronizarModel sincronizar)
        {
            SqlTransaction sqlTran = null;
            SqlCommand command = null;

            try
            {
                Boolean result = true;

                NumberFormatInfo provider = new NumberFormatInfo();
                provider.CurrencyDecimalSeparator = ".";
    
                using (conexionLocal)
                {
                    conexionLocal.Open();
                    command = conexionLocal.CreateCommand();
                    // Serializable isolation keeps the key range read by the UPDATE locked until
                    // commit, so another transaction cannot insert the same `IdVentaCanastilla`
                    // between this UPDATE and the INSERT that follows it.
                    sqlTran = conexionLocal.BeginTransaction(IsolationLevel.Serializable);
                    command.Connection = conexionLocal;
                    command.Transaction = sqlTran;

                    // The UPDATE rewrites every column except the key and `IdEstacion`, so a sale
                    // that already exists keeps its station.
                    command.CommandText =
                        "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " UPDATE [dbo].[VentaCanasta] " +
                        "SET [Prefijo] = @Prefijo" +
                        ",[NoRecibo] = @NoRecibo" +
                        ",[Vendedor] = @Vendedor" +
                        ",[FechaInicioTurno] = @FechaInicioTurno" +
                        ",[FechaVenta] = @FechaVenta" +
                        ",[Nit] = @Nit" +
                        ",[Cliente] = @Cliente" +
                        ",[ValorBruto] = @ValorBruto" +
                        ",[Impuesto] = @Impuesto" +
                        ",[Descuento] = @Descuento" +
                        ",[ValorNeto] = @ValorNeto" +
                        ",[IdTurno] = @IdTurno" +

                        ",[Isla] = @Isla" +
                        ",[Anulada] = @Anulada" +
                        ",[FechaAnulada] = @FechaAnulada" +
                        ",[Motivo] = @Motivo" +
                        ",[Responsable] = @Responsable" +

                        " WHERE [IdVentaCanastilla] = @IdVentaCanastilla";

                    command.Parameters.Add("@IdVentaCanastilla", SqlDbType.Int);
                    command.Parameters.Add("@Prefijo", SqlDbType.VarChar);
                    command.Parameters.Add("@NoRecibo", SqlDbType.Int);
                    // `@IdEstacion` is added to the shared parameter list now, although only the
                    // INSERT text uses it. The same parameter set serves both statements.
                    command.Parameters.Add("@IdEstacion", SqlDbType.Int);
                    command.Parameters.Add("@Vendedor", SqlDbType.VarChar);
                    command.Parameters.Add("@FechaInicioTurno", SqlDbType.DateTime);
                    command.Parameters.Add("@FechaVenta", SqlDbType.DateTime);
                    command.Parameters.Add("@Nit", SqlDbType.VarChar);
                    command.Parameters.Add("@Cliente", SqlDbType.VarChar);
                    command.Parameters.Add("@ValorBruto", SqlDbType.Float);
                    command.Parameters.Add("@Impuesto", SqlDbType.Float);
                    command.Parameters.Add("@Descuento", SqlDbType.Float);
                    command.Parameters.Add("@ValorNeto", SqlDbType.Float);
                    command.Parameters.Add("@IdTurno", SqlDbType.Int);

                    command.Parameters.Add("@Isla", SqlDbType.Int);
                    command.Parameters.Add("@Anulada", SqlDbType.Bit);
                    command.Parameters.Add("@FechaAnulada", SqlDbType.DateTime);
                    command.Parameters.Add("@Motivo", SqlDbType.NVarChar);
                    command.Parameters.Add("@Responsable", SqlDbType.NVarChar);

                    // `Prefijo`, `Vendedor`, `Nit` and `Cliente` get no null mapping, unlike the
                    // optional fields handled below.
                    command.Parameters["@IdVentaCanastilla"].Value = canasta.IdVentaCanastilla;
                    command.Parameters["@Prefijo"].Value = canasta.Prefijo;
                    command.Parameters["@NoRecibo"].Value = canasta.NoRecibo;
                    command.Parameters["@IdEstacion"].Value = canasta.IdEstacion;
                    command.Parameters["@Vendedor"].Value = canasta.Vendedor;
                    command.Parameters["@FechaInicioTurno"].Value = canasta.FechaInicioTurno;
                    command.Parameters["@FechaVenta"].Value = canasta.FechaVenta;
                    command.Parameters["@Nit"].Value = canasta.Nit;
                    command.Parameters["@Cliente"].Value = canasta.Cliente;
                    command.Parameters["@ValorBruto"].Value = canasta.ValorBruto;
                    command.Parameters["@Impuesto"].Value = canasta.Impuesto;
                    command.Parameters["@Descuento"].Value = canasta.Descuento;
                    command.Parameters["@ValorNeto"].Value = canasta.ValorNeto;
                    command.Parameters["@IdTurno"].Value = canasta.IdTurno;

                    // -1 marks a sale without an island. It is stored as NULL, so an island value
                    // of 3 is stored as 3 and -1 never reaches the table.
                    if (canasta.Isla != -1)
                        command.Parameters["@Isla"].Value = canasta.Isla;
                    else
                        command.Parameters["@Isla"].Value = DBNull.Value;

                    // Only `true` is written as a bit. A sale that is not annulled stores NULL in
                    // `Anulada`, not 0.
                    if (canasta.Anulada)
                        command.Parameters["@Anulada"].Value = canasta.Anulada;
                    else
                        command.Parameters["@Anulada"].Value = DBNull.Value;

                    // `DateTime.MinValue` marks a missing annulment date and becomes NULL. Any
                    // other date is sent as it is.
                    if (!DateTime.MinValue.Equals(canasta.FechaAnulada))
                        command.Parameters["@FechaAnulada"].Value = canasta.FechaAnulada;
                    else
                        command.Parameters["@FechaAnulada"].Value = DBNull.Value;

                    // A null `Motivo` or `Responsable` becomes DBNull, so these two text columns
                    // receive NULL, whereas the insert methods that use `?? String.Empty` store
                    // ''.
                    if (canasta.Motivo != null)
                        command.Parameters["@Motivo"].Value = canasta.Motivo;
                    else
                        command.Parameters["@Motivo"].Value = DBNull.Value;

                    if (canasta.Responsable != null)
                        command.Parameters["@Responsable"].Value = canasta.Responsable;
                    else
                        command.Parameters["@Responsable"].Value = DBNull.Value;

                    //Si el registro no existe se inserta de lo contrario
                    //se actualiza
                    int update = command.ExecuteNonQuery();
                    // Zero affected rows means no sale with this `IdVentaCanastilla` exists in the
                    // client table. The same command, transaction and parameter values are reused
                    // for the INSERT.
                    if (update == 0)
                    {
                        command.CommandText =
                        "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[VentaCanasta] " +
                               "([IdVentaCanastilla]" +
                               ",[Prefijo]" +
                               ",[NoRecibo]" +
                               ",[IdEstacion]" +
                               ",[Vendedor]" +
                               ",[FechaInicioTurno]" +
                               ",[FechaVenta]" +
                               ",[Nit]" +
                               ",[Cliente]" +
                               ",[ValorBruto]" +
                               ",[Impuesto]" +
                               ",[Descuento]" +
                               ",[ValorNeto]" +
                               ",[IdTurno]" +

                                ",[Isla]" +
                                ",[Anulada]" +
                                ",[FechaAnulada]" +
                                ",[Motivo]" +
                                ",[Responsable])" +

                         "VALUES " +
                               "(@IdVentaCanastilla," +
                               "@Prefijo," +
                               "@NoRecibo," +
                               "@IdEstacion," +
                               "@Vendedor," +
                               "@FechaInicioTurno," +
                               "@FechaVenta," +
                               "@Nit," +
                               "@Cliente," +
                               "@ValorBruto," +
                               "@Impuesto," +
                               "@Descuento," +
                               "@ValorNeto," +
                               "@IdTurno," +

                               "@Isla," +
                               "@Anulada," +
                               "@FechaAnulada," +
                               "@Motivo," +
                               "@Responsable)";

                        command.ExecuteNonQuery();
                    }

                    // The commit covers both the UPDATE and, when it ran, the INSERT, so the
                    // client table never keeps one without the other.
                    sqlTran.Commit();
                    sqlTran.Dispose();
                    command.Dispose();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar venta canastilla en BD " + sincronizar.NombreBD + " venta " + canasta.IdVentaCanastilla + " / " + error.Message);
                // `command` and `sqlTran` are null when the failure came before
                // `BeginTransaction`, for example when `Open` threw. In that case there is nothing
                // to roll back.
                if (command != null && sqlTran != null)
                {
                    // `SqlTransaction.Connection` is null once the transaction has been committed
                    // or rolled back, including a rollback by the server. The check avoids calling
                    // `Rollback` on a finished transaction, which would throw from inside the
                    // catch.
                    if (sqlTran.Connection != null)
                    {
                        sqlTran.Rollback();
                    }
                    sqlTran.Dispose();
                    command.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Runs `IOT_TraerPagoVentasPendienteBDCliente` for one fuel sale. Any failure returns an
        /// empty DataSet.
        /// </summary>
        public DataSet traerPagoVentaXSincronizar(int idVenta)
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerPagoVentasPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdVenta", idVenta);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Inserts one basket-sale payment into `PagoVentaCanasta`. It runs with no transaction and
        /// no prior delete, so calling it twice for the same payment inserts two rows. The turn id
        /// comes from the caller, not from `pagoCanasta`.
        /// </summary>
        public Boolean InsertarFormadePagoCanasta(PagoVentaCanastillaBDCModel pagoCanasta,BDSincronizarModel sincronizar,int idTurno)
        {
            try
            {
                Boolean result = true;

                NumberFormatInfo provider = new NumberFormatInfo();
                provider.CurrencyDecimalSeparator = ".";
    
                using (conexionLocal)
                {
                    conexionLocal.Open();

                    // The sale id, amount, approval id and turn are literals in the SQL. The
                    // amount uses the "." separator, for example 15000.75 becomes `15000.75`.
                    String query = "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[PagoVentaCanasta]" +
                               "([IdVentaCanastilla]" +
                               ",[FormaPago]" +
                               ",[Valor]" +
                               ",[IdAprobacion]" +
                               ",[IdFormaPago]" +
                               ", [IdTurno])" +
                         "VALUES " +
                               "(" +
                               pagoCanasta.IdVentaCanastilla + "," +//IdVentaCanastilla
                               "@FormaPago," +//FormaPago
                               "" + pagoCanasta.Valor.ToString(provider) + "," +//Valor
                               "" + pagoCanasta.IdAprobacion + "," +//IdAprobacion
                               "@IdFormaPago," + //IdFormaPago
                               "" + idTurno + ")";//IdTurno
                    ;

                    SqlCommand command = new SqlCommand(query, conexionLocal);
                    // A null payment form or form id is stored as an empty string.
                    command.Parameters.AddWithValue("@FormaPago", (object)pagoCanasta.FormaPago ?? String.Empty);
                    command.Parameters.AddWithValue("@IdFormaPago", (object)pagoCanasta.IdFormaPago ?? String.Empty);
                    command.ExecuteNonQuery();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar forma pago combustible en BD " + sincronizar.NombreBD + " venta " + pagoCanasta.IdVentaCanastilla + " / " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one fuel-sale payment into `PagoVentaCombustible` inside a Serializable
        /// transaction. When the payment covers the whole sale, the sale's earlier payment rows are
        /// deleted before the new row is inserted.
        /// </summary>
        public Boolean InsertarFormaPagoCombustible(PagoVentaModel pago,BDSincronizarModel sincronizar,int idTurno,decimal valorVenta)
        {
            SqlTransaction sqlTran = null;
            SqlCommand command = null;
            try
            {
                Boolean result = true;

                NumberFormatInfo provider = new NumberFormatInfo();
                provider.CurrencyDecimalSeparator = ".";
    
                using (conexionLocal)
                {
                    conexionLocal.Open();
                     
                    command = conexionLocal.CreateCommand();
                    // The delete and the insert share this transaction, so a failed insert also
                    // undoes the delete in the catch's rollback.
                    sqlTran = conexionLocal.BeginTransaction(IsolationLevel.Serializable);
                    command.Connection = conexionLocal;
                    command.Transaction = sqlTran;

                    // All six parameters are set once and serve both the DELETE, which reads only
                    // `@IdVenta`, and the INSERT.
                    command.Parameters.Add("@IdVenta", SqlDbType.Int);
                    command.Parameters.Add("@FormaPago", SqlDbType.VarChar);
                    command.Parameters.Add("@IdAprobacion", SqlDbType.Int);
                    command.Parameters.Add("@IdFormaPago", SqlDbType.VarChar);
                    command.Parameters.Add("@IdTurno", SqlDbType.Int);
                    command.Parameters.Add("@Valor", SqlDbType.Float);

                    command.Parameters["@IdVenta"].Value = pago.IdVenta;
                    command.Parameters["@FormaPago"].Value = pago.FormaPago;
                    command.Parameters["@IdAprobacion"].Value = pago.IdAprobacion;
                    command.Parameters["@IdFormaPago"].Value = pago.IdFormaPago;
                    command.Parameters["@IdTurno"].Value = idTurno;
                    command.Parameters["@Valor"].Value = pago.Valor;

                    // For example, with `valorVenta` 50000, a payment of 50000 first removes every
                    // stored payment of that `IdVenta` and then inserts itself as the only row. A
                    // payment of 20000 is added next to any rows already there.
                    if (pago.Valor == valorVenta)
                    {
                        command.CommandText =
                            "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                            " DELETE FROM [dbo].[PagoVentaCombustible] " +
                            " WHERE [IdVenta] = @IdVenta";

                        command.ExecuteNonQuery();
                    }

                    // The INSERT always runs, whether or not the DELETE did.
                    command.CommandText =
                        "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " INSERT INTO [dbo].[PagoVentaCombustible]" +
                               "([IdVenta]" +
                               ",[FormaPago]" +
                               ",[Valor]" +
                               ",[IdAprobacion]" +
                               ",[IdFormaPago]" +
                               ", [IdTurno])" +
                         "VALUES " +
                               "(" +
                               "@IdVenta," +//IdVenta
                               "@FormaPago," +//FormaPago
                               "@Valor," +//Valor
                               "@IdAprobacion," +//IdAprobacion
                               "@IdFormaPago, " + //IdFormaPago
                                 "@IdTurno)";

                    command.ExecuteNonQuery();

                    // Committing before the disposals makes both statements permanent together. If
                    // anything before this line throws, the catch rolls them back.
                    sqlTran.Commit();
                    sqlTran.Dispose();
                    command.Dispose();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar forma pago combustible en BD " + sincronizar.NombreBD + " venta " + pago.IdVenta + " / " + error.Message);
                if (command != null && sqlTran != null)
                {
                    if (sqlTran.Connection != null)
                    {
                        sqlTran.Rollback();
                    }
                    sqlTran.Dispose();
                    command.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Runs `IOT_TraerUltimasVentasCanastillaPendienteBDCliente` for one station. Any failure
        /// returns an empty DataSet.
        /// </summary>
        public DataSet traerVentaCanastillaXSincronizar(int idEstacion)
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerUltimasVentasCanastillaPendienteBDCliente", conexion))
                    {
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Writes one fuel sale into the client `VentaCombustible` table. It updates the amounts
        /// and vehicle data of an existing row matched by both `IdVenta` and `IdVentaLocal`, and
        /// when no row matches it inserts the full sale. Both steps run in one Serializable
        /// transaction.
        /// </summary>
        public Boolean InsertarVentaBdCliente(VentaBDClienteModel venta, BDSincronizarModel sincronizar)
        {
            SqlTransaction sqlTran = null;
            SqlCommand command = null;

            try
            {
                Boolean result = true;

                NumberFormatInfo provider = new NumberFormatInfo();
                provider.CurrencyDecimalSeparator = ".";

                using (conexionLocal)
                {
                    conexionLocal.Open();
                     
                    command = conexionLocal.CreateCommand();
                    sqlTran = conexionLocal.BeginTransaction(IsolationLevel.Serializable);
                    command.Connection = conexionLocal;
                    command.Transaction = sqlTran;

                    // Only these seven columns are refreshed on an existing sale. Dispenser,
                    // product, turn and counter columns keep the values from the first insert.
                    command.CommandText =
                        "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                        " UPDATE [dbo].[VentaCombustible] " +
                        "SET [TipoTransaccion] = @TipoTransaccion" +
                            ",[Placa] = @Placa" +
                            ",[Kilometraje] = @Kilometraje" +
                            ",[Descuento] = @Descuento" +
                            ",[DineroNeto] = @DineroNeto" +
                            ",[Volumen] = @Volumen" +
                            ",[Dinero] = @Dinero" +

                        " WHERE [IdVenta] = @IdVenta" +
                        " AND [IdVentaLocal] = @IdVentaLocal";

                    // Just the parameters the UPDATE needs are added here. The others are added
                    // only on the insert path, so an update of an existing sale never reads those
                    // fields.
                    command.Parameters.Add("@IdVenta", SqlDbType.Int);
                    command.Parameters.Add("@IdVentaLocal", SqlDbType.Int);
                    command.Parameters.Add("@TipoTransaccion", SqlDbType.VarChar);   
                    command.Parameters.Add("@Volumen", SqlDbType.Float);
                    command.Parameters.Add("@Dinero", SqlDbType.Float);
                    command.Parameters.Add("@Placa", SqlDbType.VarChar);
                    command.Parameters.Add("@Kilometraje", SqlDbType.Int);
                    command.Parameters.Add("@Descuento", SqlDbType.Float);
                    command.Parameters.Add("@DineroNeto", SqlDbType.Float);

                    command.Parameters["@IdVenta"].Value = venta.IdVenta;
                    command.Parameters["@IdVentaLocal"].Value = venta.IdVentaLocal;
                    command.Parameters["@TipoTransaccion"].Value = venta.TipoTransaccion;
                    command.Parameters["@Volumen"].Value = venta.Volumen;
                    command.Parameters["@Dinero"].Value = venta.Dinero;
                    command.Parameters["@Placa"].Value = venta.Placa;
                    command.Parameters["@Kilometraje"].Value = venta.Kilometraje;
                    command.Parameters["@Descuento"].Value = venta.Descuento;
                    command.Parameters["@DineroNeto"].Value = venta.DineroNeto;

                    //Si el registro no existe se inserta de lo contrario
                    //se actualiza
                    int update = command.ExecuteNonQuery();
                    // A row counts as existing only when both ids match. With `IdVenta` 10 and
                    // `IdVentaLocal` 3, a stored row 10/4 does not match, so the INSERT is
                    // attempted.
                    if (update == 0)
                    {
                        command.CommandText =
                            "USE " + NombreBDEntreCorchetes(sincronizar.NombreBD) +
                            " INSERT INTO [dbo].[VentaCombustible]" +
                                   "([IdVenta]" +
                                   ",[IdVentaLocal]" +
                                   ",[IdEstacion]" + 
                                   ",[Vendedor]" +
                                   ",[Isla]" + 
                                   ",[NumeroDispensadorLocal]" +
                                   ",[NumeroPosicionLocal]" +
                                   ",[NumeroGradoLocal]" +
                                   ",[FamiliaProducto]" +
                                   ",[NombreProducto]" +
                                   ",[FechaInicial]" +
                                   ",[FechaFinal]" +
                                   ",[TipoTransaccion]" +
                                   ",[Volumen]" +
                                   ",[Dinero]" + 
                                   ",[Precio]" +
                                   ",[VolumenInicial]" +
                                   ",[VolumenFinal]" +
                                   ",[DineroInicial]" +
                                   ",[DineroFinal]" +
                                   ",[Placa]" +
                                   ",[Kilometraje]" +
                                   ",[Descuento]" +
                                   ",[DineroNeto]" +
                                   ", [IdVendedor]"+
                                   ", [IdTurno])" +
                             "VALUES " +
                                   "(@IdVenta," +//IdVenta
                                   "@IdVentaLocal," +//IdVentaLocal
                                   "@IdEstacion," +//IdEstacion
                                   "@Vendedor," +//Vendedor
                                   "@Isla," +//Isla
                                   "@NumeroDispensadorLocal," +//NumeroDispensadorLocal
                                   "@NumeroPosicionLocal," +//NumeroPosicionLocal
                                   "@NumeroGradoLocal," + //NumeroGradoLocal
                                   "@FamiliaProducto," +//FamiliaProducto
                                   "@NombreProducto," +//NombreProducto
                                   "@FechaInicial," +//FechaInicial
                                   "@FechaFinal," +//FechaFinal
                                   "@TipoTransaccion," +//TipoTransaccion
                                   "@Volumen," +//Volumen
                                   "@Dinero," +//Dinero
                                   "@Precio," +//Precio
                                   "@VolumenInicial," +//VolumenInicial
                                   "@VolumenFinal," +//VolumenFinal
                                   "@DineroInicial," +//DineroInicial
                                   "@DineroFinal," +//DineroFinal
                                   "@Placa," +//Placa
                                   "@Kilometraje," +//Kilometraje
                                   "@Descuento," +//Descuento
                                   "@DineroNeto," +//DineroNeto
                                   "@IdVendedor," +
                                     "@IdTurno)";

                        // These parameters must be added before the INSERT executes. The UPDATE's
                        // nine parameters remain in the collection and supply the rest of the
                        // VALUES list.
                        command.Parameters.Add("@IdEstacion", SqlDbType.Int);
	                    command.Parameters.Add("@Vendedor", SqlDbType.VarChar);
	                    command.Parameters.Add("@Isla", SqlDbType.Int);
	                    command.Parameters.Add("@NumeroDispensadorLocal", SqlDbType.Int);
	                    command.Parameters.Add("@NumeroPosicionLocal", SqlDbType.Int);
	                    command.Parameters.Add("@NumeroGradoLocal", SqlDbType.Int);
	                    command.Parameters.Add("@FamiliaProducto", SqlDbType.VarChar);
	                    command.Parameters.Add("@NombreProducto", SqlDbType.VarChar);
	                    command.Parameters.Add("@FechaInicial", SqlDbType.DateTime);
	                    command.Parameters.Add("@FechaFinal", SqlDbType.DateTime);
	                    command.Parameters.Add("@Precio", SqlDbType.Float);
	                    command.Parameters.Add("@VolumenInicial", SqlDbType.Float);
	                    command.Parameters.Add("@VolumenFinal", SqlDbType.Float);
	                    command.Parameters.Add("@DineroInicial", SqlDbType.Float);
	                    command.Parameters.Add("@DineroFinal", SqlDbType.Float);
	                    command.Parameters.Add("@IdVendedor", SqlDbType.Int);
	                    command.Parameters.Add("@IdTurno", SqlDbType.Int);

	                    command.Parameters["@IdEstacion"].Value = venta.IdEstacion;
	                    command.Parameters["@Vendedor"].Value = venta.Vendedor;
	                    command.Parameters["@Isla"].Value = venta.Isla;
	                    command.Parameters["@NumeroDispensadorLocal"].Value = venta.NumeroDispensadorLocal;
	                    command.Parameters["@NumeroPosicionLocal"].Value = venta.NumeroPosicionLocal;
	                    command.Parameters["@NumeroGradoLocal"].Value = venta.NumeroGradoLocal;
	                    command.Parameters["@FamiliaProducto"].Value = venta.FamiliaProducto;
	                    command.Parameters["@NombreProducto"].Value = venta.NombreProducto;
	                    command.Parameters["@FechaInicial"].Value = venta.FechaInicial;
	                    command.Parameters["@FechaFinal"].Value = venta.FechaFinal;
	                    command.Parameters["@Precio"].Value = venta.Precio;
	                    command.Parameters["@VolumenInicial"].Value = venta.VolumenInicial;
	                    command.Parameters["@VolumenFinal"].Value = venta.VolumenFinal;
	                    command.Parameters["@DineroInicial"].Value = venta.DineroInicial;
	                    command.Parameters["@DineroFinal"].Value = venta.DineroFinal;
	                    command.Parameters["@IdVendedor"].Value = venta.IdVendedor;
	                    command.Parameters["@IdTurno"].Value = venta.IdTurno;

                        command.ExecuteNonQuery();
                    }

                    // One commit covers the UPDATE or the UPDATE plus INSERT. In the catch, the
                    // same `Connection` check as in the basket method guards the rollback.
                    sqlTran.Commit();
                    sqlTran.Dispose();
                    command.Dispose();
                    conexionLocal.Close();
                }//using conexionLocal

                return result;
            }
            catch (System.Exception error)
            {
                Console.WriteLine("Error al insertar venta en BD " + sincronizar.NombreBD + " venta " + venta.IdVenta + " / " + error.Message);
                if (command != null && sqlTran != null)
                {
                    if (sqlTran.Connection != null)
                    {
                        sqlTran.Rollback();
                    }
                    sqlTran.Dispose();
                    command.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Runs `IOT_TraerBDClienteXSincronizar` with no parameters. Any failure returns an empty
        /// DataSet.
        /// </summary>
        public DataSet traerClientesXSincronizar()
        {
            try
            {
                DataSet datos = new DataSet();
                using (conexion)
                {
                    using (SqlCommand command = new SqlCommand("IOT_TraerBDClienteXSincronizar", conexion))
                    {
                        command.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(datos);
                        }//using Adapter
                    }//using command
                }//using conexion
                return datos;
            }
            catch (System.Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Turns a database name into a bracket-quoted identifier followed by `;`. Every write into
        /// a client database builds its `USE` prefix from it. A null name throws at `Replace`, and
        /// the calling method's catch reports that as false.
        /// </summary>
        private static string NombreBDEntreCorchetes(string nombreBD)
        {
            // Doubling `]` keeps it inside the brackets. For example, "Cli]ente" becomes
            // `[Cli]]ente];`, and "Estacion1" becomes `[Estacion1];`.
            return "[" + nombreBD.Replace("]", "]]") + "];";
        }

    }//Class SincronizarClienteDA
}
