/*
 * Wraps the SQL Server stored procedures for SKY modules and their assignment to stations. Write
 * methods send scalar arguments and read back an integer @Resultado output parameter. Read methods
 * fill a DataSet through a SqlDataAdapter. Every method uses the conexion inherited from DAO
 * inside a using block, so the connection is closed and disposed when the method leaves that
 * block. No method lets an exception escape: writes return 0 and reads return an empty DataSet, so
 * to a caller a failure looks the same as a procedure that reports 0 or returns no rows.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class ModuloSkyDA : DAO
    {
        public int ActualizarModuloSky(string idModuloSKY, string moduloSKY, decimal precioLista, bool activo)
        {
            try
            {
                int resultado = 0;

                // The using block disposes conexion on exit, even when an exception jumps to the
                // catch. The explicit Close further down therefore only runs on the success path.
                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_ActualizarModuloSky", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdModuloSKY", idModuloSKY);
                        sqlCommand.Parameters.AddWithValue("@ModuloSKY", moduloSKY);
                        sqlCommand.Parameters.AddWithValue("@PrecioLista", precioLista);
                        sqlCommand.Parameters.AddWithValue("@Activo", activo);
                        // @Resultado must be declared with Output direction before
                        // ExecuteNonQuery, and its Value is only filled in after the call returns.
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        // StoredProcedure makes the command text be treated as a procedure name,
                        // so the named parameters bind to the procedure's arguments instead of
                        // being sent as a batch.
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        // If the procedure never assigns @Resultado, Value is DBNull.
                        // Convert.ToInt32 then throws InvalidCastException, and the catch turns
                        // that into 0.
                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                // Any failure, whether opening, executing or converting, becomes 0. The exception
                // object is not used.
                return 0;
            }
        }

        /// <summary>
        /// Updates one station's assignment of a module. The station id and module id identify it;
        /// the config text, price, three contract dates and the active flag are the values written.
        /// Result handling is the same as ActualizarModuloSky.
        /// </summary>
        public int ActualizarModuloSkyEstacion(int idEstacion, string idModuloSKY, string parametrosConfig, decimal precio, DateTime fechaInicioOperacion, DateTime fechaVencimientoLicencia, DateTime fechaRenovacionContrato, bool activo)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_ActualizarModuloSkyEstacion", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        sqlCommand.Parameters.AddWithValue("@IdModuloSKY", idModuloSKY);
                        sqlCommand.Parameters.AddWithValue("@ParametrosConfig", parametrosConfig);
                        sqlCommand.Parameters.AddWithValue("@Precio", precio);
                        // AddWithValue infers SQL datetime from a DateTime. An unset DateTime
                        // (year 1) is outside datetime's range, so execution throws and the method
                        // returns 0.
                        sqlCommand.Parameters.AddWithValue("@FechaInicioOperacion", fechaInicioOperacion);
                        sqlCommand.Parameters.AddWithValue("@FechaVencimientoLicencia", fechaVencimientoLicencia);
                        sqlCommand.Parameters.AddWithValue("@FechaRenovacionContrato", fechaRenovacionContrato);
                        sqlCommand.Parameters.AddWithValue("@Activo", activo);
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                return 0;
            }
        }

        public int FacturarModulosSky()
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_FacturarModulosSky", this.conexion))
                    {
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a module. Unlike the update, it also sends a billing type and the id of the
        /// acting user, so the insert and update procedures take different parameter sets.
        /// </summary>
        public int InsertarModuloSky(string idModuloSKY, string moduloSKY, decimal precioLista, string tipoFacturacion, bool activo, int idUsuario)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_InsertarModuloSky", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdModuloSKY", idModuloSKY);
                        sqlCommand.Parameters.AddWithValue("@ModuloSKY", moduloSKY);
                        sqlCommand.Parameters.AddWithValue("@PrecioLista", precioLista);
                        sqlCommand.Parameters.AddWithValue("@TipoFacturacion", tipoFacturacion);
                        sqlCommand.Parameters.AddWithValue("@Activo", activo);
                        sqlCommand.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                return 0;
            }
        }

        public int InsertarModuloSkyEstacion(int idEstacion, string idModuloSKY, string parametrosConfig, decimal precio, DateTime fechaInicioOperacion, DateTime fechaVencimientoLicencia, DateTime fechaRenovacionContrato, bool activo, int idUsuario)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand sqlCommand = new SqlCommand("IOT_InsertarModuloSkyEstacion", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        sqlCommand.Parameters.AddWithValue("@IdModuloSKY", idModuloSKY);
                        sqlCommand.Parameters.AddWithValue("@ParametrosConfig", parametrosConfig);
                        sqlCommand.Parameters.AddWithValue("@Precio", precio);
                        sqlCommand.Parameters.AddWithValue("@FechaInicioOperacion", fechaInicioOperacion);
                        sqlCommand.Parameters.AddWithValue("@FechaVencimientoLicencia", fechaVencimientoLicencia);
                        sqlCommand.Parameters.AddWithValue("@FechaRenovacionContrato", fechaRenovacionContrato);
                        sqlCommand.Parameters.AddWithValue("@Activo", activo);
                        // Only the insert passes @IdUsuario; the station update sends no user id.
                        sqlCommand.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        sqlCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        sqlCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(sqlCommand.Parameters["@Resultado"].Value);
                    }

                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception exp)
            {
                return 0;
            }
        }

        /// <summary>
        /// Read methods never call Open, because SqlDataAdapter.Fill opens a closed connection
        /// itself and closes it again when done.
        /// </summary>
        public DataSet TraerModuloSky(string idModuloSky)
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerModuloSky", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdModuloSky", idModuloSky);
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            // Fill adds one DataTable per result set (Table, Table1, and so on).
                            // If the procedure returns no result set, the DataSet has zero tables.
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                // On error an empty DataSet comes back, so a caller checking Tables.Count treats a
                // failure as having no data.
                return new DataSet();
            }
        }

        /// <summary>
        /// Overload that filters by both station and module.
        /// </summary>
        public DataSet TraerModuloSkyEstacion(int idEstacion, string idModuloSky)
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerModuloSkyEstacion", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        sqlCommand.Parameters.AddWithValue("@IdModuloSky", idModuloSky);
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                return new DataSet();
            }
        }

        public DataSet TraerModuloSkyEstacion(string idModuloSky)
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerModuloSkyEstacion", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdModuloSky", idModuloSky);
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Lists modules with no filter arguments.
        /// </summary>
        public DataSet TraerModulosSky() 
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerModulosSky", this.conexion))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Lists the modules for one station through IOT_TraerModulosSkyEstacion (plural), a
        /// different procedure from the IOT_TraerModuloSkyEstacion used by the two overloads above.
        /// </summary>
        public DataSet TraerModulosSkyEstacion(int idEstacion) 
        {
            try
            {
                DataSet dataSet = new DataSet();

                using (conexion)
                {
                    using (SqlCommand sqlCommand = new SqlCommand("IOT_TraerModulosSkyEstacion", this.conexion))
                    {
                        sqlCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                        {
                            sqlDataAdapter.Fill(dataSet);
                        }
                    }
                }

                return dataSet;
            }
            catch (Exception exp)
            {
                return new DataSet();
            }
        }
    }
}
