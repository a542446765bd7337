/*
 * Reads rows still awaiting synchronization (tank heights, tank movements and sales) for one owner
 * through stored procedures, and flags processed rows by setting SincronizadoStorage to 1 with
 * direct UPDATE statements. Every method runs its query or update on the inherited conexion. Any
 * exception is swallowed: reads return an empty DataSet and updates return false. A caller
 * therefore cannot tell a failure from an empty result or from zero matched rows.
 */
namespace TelleVo
{
    using System;
    using System.Linq;
    using System.Data;
    using System.Data.SqlClient;
    
    public class StorageDA : DAO
    {
        /// <summary>
        /// Fills a DataSet from the parameterless stored procedure, so the tables and columns it
        /// holds come entirely from that procedure.
        /// </summary>
        public DataSet TraerPropietariosEDS()
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPropietariosEDS", conexion))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            // Fill opens the connection itself when it is closed and closes it
                            // again afterwards, which is why the read methods never call Open.
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // An error yields an empty DataSet with no tables, not null, so a caller reading
                // Tables[0] must first check Tables.Count.
                return new DataSet();
            }
        }

        public DataSet TraerAlturasTanquePendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerAlturasTanquePendientesSincronizarStorage", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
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
        /// Marks the heights of one tank at one exact measurement timestamp. Returns true when at
        /// least one row matched, and false both when none matched and when the update threw.
        /// </summary>
        public bool ActualizarSincronizadoStorageAlturasTanqueEnLote(int idTanque, DateTime FechaMedicion)
        {
            try
            {
                bool resultado = false;

                using (conexion)
                {
                    // ExecuteNonQuery does not open the connection on its own the way Fill does,
                    // so it is opened explicitly here.
                    conexion.Open();
                    // Both values are sent as parameters, so FechaMedicion must equal the stored
                    // value to the column's precision for a row to match.
                    SqlCommand cmd = new SqlCommand("UPDATE AlturasTanque SET SincronizadoStorage = 1 WHERE IdTanque = @IdTanque AND FechaMedicion = @FechaMedicion", conexion);
                    cmd.Parameters.AddWithValue("@IdTanque", idTanque);
                    cmd.Parameters.AddWithValue("@FechaMedicion", FechaMedicion);

                    resultado = cmd.ExecuteNonQuery() > 0;

                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }



        public DataSet TraerMovimientosTanquePendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerMovimientosTanquePendientesSincronizarStorage", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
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
        /// Accepts a comma-separated id list such as "4, 9,15" and marks all those movements in a
        /// single statement.
        /// </summary>
        public bool ActualizarSincronizadoStorageMovimientoTanqueEnLote(String listadoIdMovimientosTanque)
        {
            try
            {
                bool resultado = false;
                // Each piece is trimmed and parsed, so "4, 9,15" becomes "4,9,15". An empty
                // string, a trailing comma or any non-numeric piece makes int.Parse throw, and the
                // method returns false before touching the database.
                string listado = string.Join(",", listadoIdMovimientosTanque.Split(',').Select(x => int.Parse(x.Trim())));

                using (conexion)
                {
                    conexion.Open();
                    // The ids are concatenated into the IN clause rather than passed as
                    // parameters, and the parsing above means only integer text reaches the
                    // statement.
                    SqlCommand cmd = new SqlCommand("UPDATE MovimientoTanque SET SincronizadoStorage = 1 WHERE IdMovimientoTanque IN (" + listado + ")", conexion);

                    // True if any listed id matched, even when other ids in the list have no row.
                    resultado = cmd.ExecuteNonQuery() > 0;

                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataSet TraerVentasPendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerVentasPendientesSincronizarStorage", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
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
        /// Same batching as the movement update, applied to Venta rows by IdVenta.
        /// </summary>
        public bool ActualizarSincronizadoStorageVentaEnLote(String listadoIdVentas)
        {
            try
            {
                bool resultado = false;
                // For example, " 7,8 " becomes "7,8", while "7,,8" throws on the empty piece and
                // leads to false.
                string listado = string.Join(",", listadoIdVentas.Split(',').Select(x => int.Parse(x.Trim())));

                using (conexion)
                {
                    conexion.Open();
                    SqlCommand cmd = new SqlCommand("UPDATE Venta SET SincronizadoStorage = 1 WHERE IdVenta IN (" + listado + ")", conexion);

                    resultado = cmd.ExecuteNonQuery() > 0;

                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // Both a parsing error and a database error end here, with no way for the caller
                // to tell them apart.
                return false;
            }
        }
    }
}
