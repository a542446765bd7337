/*
 * Runs vehicle stored procedures on the connection held in the inherited DAO field conexion. Each
 * method builds one SqlCommand, binds its arguments as named parameters and runs it. The write
 * methods open and close the connection themselves. The read methods let SqlDataAdapter.Fill open
 * and close it, and they return what it fills. Failures are handled three ways: the update returns
 * false, the insert returns -1, and the reads return an empty DataSet, while
 * SubirVehiculosPorCuenta logs the error and rethrows it.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Entidades;

namespace TelleVo
{
    /// <summary>
    /// Every method wraps the inherited conexion in a using block, so that connection is disposed
    /// when each method's block exits.
    /// </summary>
    public class VehiculoDA : DAO
    {
        /// <summary>
        /// Updates one vehicle through IOT_ActualizarVehiculo. It returns true once ExecuteNonQuery
        /// finishes without throwing, whatever the number of affected rows, so an update that
        /// matches no vehicle still reports true. Any exception from opening or executing returns
        /// false, and the error itself is discarded.
        /// </summary>
        public Boolean ActualizarVehiculo(int idPropietarioEDS, string placa, string idTipoVehiculo,
                                            Boolean activo, int idClienteEDS, int idPropietario, int idCuentaCliente, int idDescuentoClienteEDS)
        {
            try
            {
                // Set to true only after the command has run; it is the value returned when no
                // exception occurs.
                Boolean realizado = false;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarVehiculo", conexion))
                    {
                        comando.Parameters.AddWithValue("@idPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@placa", placa);
                        comando.Parameters.AddWithValue("@idTipoVehiculo", idTipoVehiculo);
                        comando.Parameters.AddWithValue("@activo", activo);
                        comando.Parameters.AddWithValue("@idClienteEDS", idClienteEDS);
                        comando.Parameters.AddWithValue("@idPropietario", idPropietario);
                        comando.Parameters.AddWithValue("@idCuentaCliente", idCuentaCliente);
                        comando.Parameters.AddWithValue("@idDescuentoClienteEDS", idDescuentoClienteEDS);

                        // StoredProcedure makes the command text be used as a procedure name with
                        // the added parameters bound to it. With the default Text type the name
                        // would go out as a plain SQL batch.
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
                        realizado = true;
                    }
                    // The using block would also close the connection when it disposes it. An
                    // exception skips this line and relies on that.
                    conexion.Close();
                }
                return realizado;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Inserts a vehicle from the same eight values as ActualizarVehiculo and returns the id
        /// the procedure yields. id starts at -1 and the catch returns -1, so -1 marks a failure.
        /// </summary>
        public int InsertarVehiculo(int idPropietarioEDS, string placa, string idTipoVehiculo,
                                           Boolean activo, int idClienteEDS, int idPropietario, int idCuentaCliente, int idDescuentoClienteEDS)
        {
            try
            {
                int id = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarVehiculo", conexion))
                    {
                        comando.Parameters.AddWithValue("@idPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@placa", placa);
                        comando.Parameters.AddWithValue("@idTipoVehiculo", idTipoVehiculo);
                        comando.Parameters.AddWithValue("@activo", activo);
                        comando.Parameters.AddWithValue("@idClienteEDS", idClienteEDS);
                        comando.Parameters.AddWithValue("@idPropietario", idPropietario);
                        comando.Parameters.AddWithValue("@idCuentaCliente", idCuentaCliente);
                        comando.Parameters.AddWithValue("@idDescuentoClienteEDS", idDescuentoClienteEDS);

                        comando.CommandType = CommandType.StoredProcedure;
                        // ExecuteScalar reads the first column of the first row. If the procedure
                        // returns no row, the null becomes 0, so the caller gets 0 rather than -1.
                        // A DBNull makes Convert throw InvalidCastException, and the catch turns
                        // that into -1. A returned 57 comes back as 57.
                        id = Convert.ToInt32(comando.ExecuteScalar());
                    }

                    conexion.Close();
                }
                return id;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Looks up vehicles by owner id and placa. On any exception it returns a new DataSet with
        /// no tables. A successful query that matches nothing still yields one table with zero
        /// rows, so callers can tell the two cases apart by Tables.Count. The other Traer methods
        /// follow the same rule.
        /// </summary>
        public DataSet TraerVehiculo(int idPropietarioEDS, string placa)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    // Open is not called here because SqlDataAdapter.Fill opens a closed
                    // connection and closes it again afterwards.
                    using (SqlCommand comando = new SqlCommand("IOT_TraerVehiculo", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@Placa", placa);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            // Each result set the procedure returns becomes its own table, named
                            // Table, Table1 and so on.
                            sda.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // Any tables already filled into ds are dropped, and the caller sees an empty
                // DataSet.
                return new DataSet();
            }
        }

        /// <summary>
        /// Same read pattern as TraerVehiculo, filtered only by client id.
        /// </summary>
        public DataSet TraerVehiculosPorClienteEDS(int idClienteEDS)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerVehiculosPorClienteEDS", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            sda.Fill(ds);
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
        /// Same read pattern, filtered only by the account id.
        /// </summary>
        public DataSet TraerVehiculosPorCuenta(int idCuentaCliente)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerVehiculosPorCuenta", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdCuentaCliente", idCuentaCliente);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            sda.Fill(ds);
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
        /// Same read pattern, but filtered by owner, client and placa together.
        /// </summary>
        public DataSet TraerVehiculosPorPlaca(int idPropietarioEDS, int idClienteEDS, string placa)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerVehiculosPorPlaca", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        comando.Parameters.AddWithValue("@IdClienteEDS", idClienteEDS);
                        comando.Parameters.AddWithValue("@Placa", placa);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            sda.Fill(ds);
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
        /// Takes no parameters; the procedure name alone decides the rows returned. Failure still
        /// yields an empty DataSet.
        /// </summary>
        public DataSet TraerTiposVehiculo()
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerTiposVehiculo", conexion))
                    {
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            sda.Fill(ds);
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
        /// Reads through IOT_TraerVehiculosPorCuentaExportar, a different procedure from the one
        /// TraerVehiculosPorCuenta uses, for the same account id.
        /// </summary>
        public DataSet TraerVehiculosExportarPorCuenta(int idCuentaCliente)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerVehiculosPorCuentaExportar", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdCuentaCliente", idCuentaCliente);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter sda = new SqlDataAdapter(comando))
                        {
                            sda.Fill(ds);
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
        /// Inserts one vehicle from a VehiculoExportarModel plus the context ids through
        /// IOT_InsertarVehiculoPorCuenta. Unlike the other methods it returns nothing. Exceptions
        /// reach the caller after their message is written to the console.
        /// </summary>
        public void SubirVehiculosPorCuenta(VehiculoExportarModel vehiculoExportarModel, int idPropietarioEDS,
                                int idEstacion, int idUsuario, int idCuenta, int idCliente)
        {
            try
            {
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand p = new SqlCommand("IOT_InsertarVehiculoPorCuenta", conexion))
                    {
                        p.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        p.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        p.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        // The arguments are crossed by name: idCliente is sent as @IdClienteEDS
                        // and idCuenta as @IdCuentaCliente.
                        p.Parameters.AddWithValue("@IdClienteEDS", idCliente);
                        p.Parameters.AddWithValue("@IdCuentaCliente", idCuenta);

                        p.Parameters.AddWithValue("@NombreCliente", vehiculoExportarModel.NombreCliente);
                        p.Parameters.AddWithValue("@NombreCuenta", vehiculoExportarModel.NombreCuenta);
                        p.Parameters.AddWithValue("@Placa", vehiculoExportarModel.Placa);
                        p.Parameters.AddWithValue("@IdTipoIdentificador", vehiculoExportarModel.IdTipoIdentificador);
                        p.Parameters.AddWithValue("@Identificador", vehiculoExportarModel.Identificador);
                        // These conversions run while the parameters are built, before
                        // ExecuteNonQuery. A model value that cannot convert throws here, and the
                        // procedure is not run for that vehicle.
                        p.Parameters.AddWithValue("@VisitasDia", Convert.ToInt32(vehiculoExportarModel.VisitasDia));
                        p.Parameters.AddWithValue("@VisitasSemana", Convert.ToInt32(vehiculoExportarModel.VisitasSemana));
                        p.Parameters.AddWithValue("@VisitasMes", Convert.ToInt32(vehiculoExportarModel.VisitasMes));
                        p.Parameters.AddWithValue("@PorVolumen", Convert.ToBoolean(vehiculoExportarModel.PorVolumen));
                        // Convert.ToSingle sends a single-precision float with about seven
                        // significant digits. For example, 12345678.9 arrives as 12345679. The
                        // same applies to every Valor and Acumulado parameter.
                        p.Parameters.AddWithValue("@ValorVisita", Convert.ToSingle(vehiculoExportarModel.ValorVisita));
                        p.Parameters.AddWithValue("@ValorSemana", Convert.ToSingle(vehiculoExportarModel.ValorSemana));
                        p.Parameters.AddWithValue("@ValorMes", Convert.ToSingle(vehiculoExportarModel.ValorMes));

                        // The accumulated visit counts are also sent as floats, unlike the visit
                        // limits above, which go as ints.
                        p.Parameters.AddWithValue("@AcumuladoVisitasDia", Convert.ToSingle(vehiculoExportarModel.AcumuladoVisitasDia));
                        p.Parameters.AddWithValue("@AcumuladoVisitasSemana", Convert.ToSingle(vehiculoExportarModel.AcumuladoVisitasSemana));
                        p.Parameters.AddWithValue("@AcumuladoVisitasMes", Convert.ToSingle(vehiculoExportarModel.AcumuladoVisitasMes));
                        p.Parameters.AddWithValue("@AcumuladoValorDia", Convert.ToSingle(vehiculoExportarModel.AcumuladoValorDia));
                        p.Parameters.AddWithValue("@AcumuladoValorSemana", Convert.ToSingle(vehiculoExportarModel.AcumuladoValorSemana));
                        p.Parameters.AddWithValue("@AcumuladoValorMes", Convert.ToSingle(vehiculoExportarModel.AcumuladoValorMes));

                        // The fuel values are passed without conversion, so AddWithValue infers
                        // each SQL type from the model property's runtime type.
                        p.Parameters.AddWithValue("@Corriente", vehiculoExportarModel.CORR);
                        p.Parameters.AddWithValue("@Diesel", vehiculoExportarModel.DIES);
                        p.Parameters.AddWithValue("@Extra", vehiculoExportarModel.EXTR);
                        p.Parameters.AddWithValue("@Plus", vehiculoExportarModel.PLUS);
                        p.Parameters.AddWithValue("@Premium", vehiculoExportarModel.PREM);
                        p.Parameters.AddWithValue("@Supreme", vehiculoExportarModel.SUPM);
                        p.Parameters.AddWithValue("@Super", vehiculoExportarModel.SUPR);

                        // The weekday values are converted to int before binding, so each one must
                        // be convertible or the method throws before executing.
                        p.Parameters.AddWithValue("@Domingo", Convert.ToInt32(vehiculoExportarModel.DOMINGO));
                        p.Parameters.AddWithValue("@Lunes", Convert.ToInt32(vehiculoExportarModel.LUNES));
                        p.Parameters.AddWithValue("@Martes", Convert.ToInt32(vehiculoExportarModel.MARTES));
                        p.Parameters.AddWithValue("@Miercoles", Convert.ToInt32(vehiculoExportarModel.MIERCOLES));
                        p.Parameters.AddWithValue("@Jueves", Convert.ToInt32(vehiculoExportarModel.JUEVES));
                        p.Parameters.AddWithValue("@Viernes", Convert.ToInt32(vehiculoExportarModel.VIERNES));
                        p.Parameters.AddWithValue("@Sabado", Convert.ToInt32(vehiculoExportarModel.SABADO));

                        p.CommandType = CommandType.StoredProcedure;

                        p.ExecuteNonQuery();
                    }
                    conexion.Close();
                }

            }
            catch (Exception e)
            {
                // The message goes to the console first. The bare throw then rethrows the same
                // exception with its original stack trace.
                Console.WriteLine(e.Message);
                throw;
            }
        }
    }
}
