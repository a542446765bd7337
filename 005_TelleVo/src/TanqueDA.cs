/*
 * Runs SQL Server stored procedures keyed by tank or station ids to read tank data, record tank
 * movements, create and update tanks, and replace a tank's rows in dbo.AforoTanque. Every method
 * goes through the connection field conexion inherited from DAO, and most wrap it in a using block
 * that disposes it when the call ends. The DataSet readers fill through a SqlDataAdapter and
 * return an empty DataSet on any error. The insert and update methods open the connection
 * themselves and return the procedure's result, or -1 or 0 on failure. The AforoTanque replacement
 * runs inside one transaction, while the price-level and state-change methods close the connection
 * and rethrow.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Declares no fields of its own, so which database every call reaches depends on how the DAO
    /// base builds conexion.
    /// </summary>
    public class TanqueDA : DAO
    {
        public DataSet TraerTanque(int idTanque)
        {
            try
            {
                DataSet ds = new DataSet();
                // Fill opens the connection itself when it is closed and closes it again
                // afterwards, so these readers never call Open; the using block then disposes the
                // connection.
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdTanque", idTanque);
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
                // On any exception the caller gets a DataSet with zero tables rather than null, so
                // Tables.Count has to be checked before reading Tables[0].
                return new DataSet();
            }
        }


        public DataSet TraerInventarioGrado(int idEstacion, int numGrado)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerInventarioCombustible", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // The numGrado argument is sent under the parameter name @IdGrado.
                        cmd.Parameters.AddWithValue("@IdGrado", numGrado);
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

        public DataSet TraerTanques(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTanques", conexion))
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
            catch (Exception)
            {
                return new DataSet();
            }
        }

        public DataSet TraerTiposMovimientoTanqueVisibles()
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    // No filter is passed here; any selection of rows happens inside the
                    // procedure.
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTiposMovimientoTanqueVisibles", conexion))
                    {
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

        public DataSet TraerUltimosMovimientosTanque(int idTanque)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerUltimosMovimientosTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdTanque", idTanque);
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
        /// Returns whatever single value the procedure selects, converted to int, or -1 when
        /// anything fails.
        /// </summary>
        public int InsertarMovimientoTanque(int idTanque, int idEstacion, int idTipoMovimientoTanque, decimal volumen, string comentario, DateTime fechaMovimiento, int idUsuario, string tipoUsuario)
        {
            try
            {
                int resultado = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarMovimientoTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdTanque", idTanque);
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@IdTipoMovimientoTanque", idTipoMovimientoTanque);
                        cmd.Parameters.AddWithValue("@Volumen", volumen);
                        cmd.Parameters.AddWithValue("@Comentario", comentario);
                        cmd.Parameters.AddWithValue("@FechaMovimiento", fechaMovimiento);
                        cmd.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        cmd.Parameters.AddWithValue("@TipoUsuario", tipoUsuario);
                        cmd.CommandType = CommandType.StoredProcedure;
                        // ExecuteScalar reads the first column of the first row. A null result (no
                        // rows) converts to 0, while a DBNull value makes Convert.ToInt32 throw,
                        // which the catch turns into -1.
                        resultado = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    // Closing here and disposing at the end of the using block both leave the
                    // connection closed.
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }


        public DataSet TraerUltimasAlturasTanque(int idTanque)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerUltimasAlturasTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdTanque", idTanque);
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
        /// Replaces all AforoTanque rows of idTanque with the rows of AforoTanque in a single
        /// transaction. It returns true after a commit and false after a rollback.
        /// </summary>
        public bool InsertarAforoTanque(int idTanque, DataTable AforoTanque)
        {
            bool exito;
            using (conexion)
            {
                // The connection has to be open before BeginTransaction can start a transaction on
                // it.
                conexion.Open();
                using (SqlTransaction tran = this.conexion.BeginTransaction())
                {
                    // The delete is enlisted in tran, so a rollback after a failed bulk copy
                    // brings the deleted rows back.
                    SqlCommand cmdBorrar = new SqlCommand("DELETE FROM AforoTanque WHERE IdTanque = @IdTanque", this.conexion, tran);
                    cmdBorrar.Parameters.AddWithValue("@IdTanque", idTanque);
                    cmdBorrar.ExecuteNonQuery();
                    // Passing tran places the bulk insert in the same transaction as the delete,
                    // so it is committed or undone together with it.
                    using (SqlBulkCopy s = new SqlBulkCopy(conexion, SqlBulkCopyOptions.Default, tran))
                    {
                        s.DestinationTableName = "dbo.AforoTanque";
                        // Source columns are matched by name, so the DataTable must have IdTanque,
                        // Altura, Volumen and FechaIngreso. Because mappings are given, any other
                        // columns are not copied. Every row is written whatever its IdTanque
                        // holds, although the delete only cleared rows of idTanque.
                        s.ColumnMappings.Add("IdTanque", "IdTanque");
                        s.ColumnMappings.Add("Altura", "Altura");
                        s.ColumnMappings.Add("Volumen", "Volumen");
                        s.ColumnMappings.Add("FechaIngreso", "FechaIngreso");

                        try
                        {
                            s.WriteToServer(AforoTanque);
                            tran.Commit();
                            conexion.Close();
                            exito = true;
                        }
                        catch (Exception)
                        {
                            // A failed WriteToServer undoes both the partial insert and the
                            // delete, so the tank keeps its previous rows.
                            tran.Rollback();
                            conexion.Close();
                            exito = false;
                        }
                    }
                }
            }
            // exito is set on both branches of the inner try. Exceptions from Open,
            // BeginTransaction or the delete are not caught and reach the caller instead of
            // producing false.
            return exito; ;
        }

        public System.Data.DataTable traerNivelesPrecioTanque(int pIdTanque)
        {
            DataSet ds = new DataSet();
            try
            {
                // There is no using block here; Fill opens and closes the connection, and the
                // explicit Close calls cover both outcomes.
                SqlCommand cmd = new SqlCommand("IOT_TraerNivelPrecioTanque", conexion);
                SqlParameter p = new SqlParameter();
                p.ParameterName = "@IdTanque";
                p.SqlDbType = System.Data.SqlDbType.Int;
                p.Value = pIdTanque;
                cmd.Parameters.Add(p);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The first result set is stored as "tabla". Any further sets become "tabla1" and
                // so on, so Tables[0] is always the first one because ds starts out empty.
                da.Fill(ds, "tabla");
                conexion.Close();
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // The connection is closed before the same exception object is thrown on to the
                // caller.
                conexion.Close();
                throw ex;
            }
        }

        public int InsertarTanque(int numeroTanqueLocal, double volumenTanque, double alturaTanque, bool activo, int idProducto, int idEstacion)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@numeroTanqueLocal", numeroTanqueLocal);
                        cmd.Parameters.AddWithValue("@volumenTanque", volumenTanque);
                        cmd.Parameters.AddWithValue("@alturaTanque", alturaTanque);
                        cmd.Parameters.AddWithValue("@activo", activo);
                        cmd.Parameters.AddWithValue("@idProducto", idProducto);
                        cmd.Parameters.AddWithValue("@idEstacion", idEstacion);
                        // @Resultado is declared as an Int output parameter, so its value can only
                        // be read after ExecuteNonQuery completes.
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // If the procedure leaves @Resultado as DBNull, Convert.ToInt32 throws and
                        // the method returns -1.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }

        }

        public int ActualizarTanque(int idTanque, int numeroTanqueLocal, double volumenTanque, double alturaTanque, bool activo, int idProducto, int idEstacion)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarTanque", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdTanque", idTanque);
                        cmd.Parameters.AddWithValue("@NumeroTanqueLocal", numeroTanqueLocal);
                        cmd.Parameters.AddWithValue("@VolumenTanque", volumenTanque);
                        cmd.Parameters.AddWithValue("@AlturaTanque", alturaTanque);
                        cmd.Parameters.AddWithValue("@Activo", activo);
                        cmd.Parameters.AddWithValue("@IdProducto", idProducto);
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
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

        //Cambiar estado de tanque
        public bool cambiarEstadoTanque(int pIdTanque, bool pActivo)
        {
            //llama el sp
            try
            {                
                    // Calls the same procedure as ActualizarTanque but sends only @IdTanque and
                    // @Activo, both with explicit SQL types, and declares no @Resultado.
                    SqlCommand cmd = new SqlCommand("IOT_ActualizarTanque", conexion);
                    SqlParameter p1 = new SqlParameter();
                    p1.ParameterName = "@IdTanque";
                    p1.SqlDbType = System.Data.SqlDbType.Int;
                    p1.Value = pIdTanque;
                    cmd.Parameters.Add(p1);
                    p1 = new SqlParameter();
                    p1.ParameterName = "@Activo";
                    p1.SqlDbType = System.Data.SqlDbType.Bit;
                    p1.Value = pActivo;
                    cmd.Parameters.Add(p1);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // cmd.Connection is conexion, so this opens the shared connection, which Close
                    // then returns to the closed state.
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    conexion.Close();
                    // True only means no exception was raised; the affected-row count from
                    // ExecuteNonQuery is discarded.
                    return true;                        
            }
            catch (Exception ex)
            {
                // Closes the connection and rethrows, so failures surface as exceptions rather
                // than false.
                conexion.Close();
                throw ex;
            }
        }
    }
}
