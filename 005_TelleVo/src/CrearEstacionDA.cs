/*
 * Supplies the station-setup screens: lookup lists of system types, controllers and flags, the
 * last station id, the network-configuration rows, and inserts and updates of stations and their
 * network configuration. The lookup methods fill a DataSet and return its first table, or return a
 * scalar, and rethrow any exception to the caller. The write methods instead catch every exception
 * and return -1, and otherwise return the procedure's @Resultado output. All methods use the
 * connection inherited from DAO; the write methods dispose it through a using block.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class CrearEstacionDA : DAO
    {
        /// <summary>
        /// Fill opens and closes the connection itself and loads the first result set into a table
        /// named "tabla", which Tables[0] then returns. If the procedure produces no result set,
        /// Tables[0] throws; that exception is rethrown like any other.
        /// </summary>
        public DataTable TraerTipoSistema()
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand CMD = new SqlCommand("IOT_TraerTipoSistema", conexion);
                CMD.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(CMD);
                da.Fill(ds, "tabla");
                // Fill has already returned the connection to closed, so this Close leaves the
                // connection state unchanged.
                conexion.Close();
                return (ds.Tables[0]);
            }


            catch (Exception f)
            {
                conexion.Close();
                throw (f);
            }
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row. If there are no rows it returns
        /// null, and Convert.ToInt32(null) gives 0. If the value is SQL NULL, it returns DBNull,
        /// Convert throws InvalidCastException, and that exception is rethrown.
        /// </summary>
        public int TraerUltimoIdEstacion()
        {
            int ultimo = 0;
            try
            {
                SqlCommand CMD = new SqlCommand("IOT_TraerUltimoIdEstacion", conexion);
                CMD.CommandType = CommandType.StoredProcedure;

                // ExecuteScalar needs an open connection, unlike Fill, so this method opens and
                // closes the connection around the call.
                conexion.Open();
                ultimo = Convert.ToInt32(CMD.ExecuteScalar());
                conexion.Close();

                return ultimo;
            }

            catch (Exception f)
            {
                conexion.Close();
                throw (f);
            }

        }

        /// <summary>
        /// Same lookup pattern as TraerTipoSistema: Fill manages the connection, the first table is
        /// returned, and errors are rethrown.
        /// </summary>
        public DataTable TraerIdControlador()
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand CMD = new SqlCommand("IOT_TraerIdControlador", conexion);
                CMD.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(CMD);
                da.Fill(ds, "tabla");
                conexion.Close();
                return (ds.Tables[0]);
            }


            catch (Exception f)
            {
                conexion.Close();
                throw (f);
            }
        }

        public DataTable TraerConfigRedSky(int idEstacion)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand CMD = new SqlCommand("IOT_TraerConfigRedSky", conexion);
                // The parameter is built with an explicit Int SQL type instead of AddWithValue,
                // which would infer the type from the CLR value.
                SqlParameter parametro = new SqlParameter();
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = idEstacion;
                CMD.Parameters.Add(parametro);

                CMD.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(CMD);
                da.Fill(ds, "tabla");
                conexion.Close();
                return (ds.Tables[0]);
            }


            catch (Exception f)
            {
                conexion.Close();
                throw (f);
            }
        }

        public int InsertarConfiguracionRedSky(Entidades.ConfiguracionRedSkyModel configuracionRedSkyModel)
        {
            try
            {
                int resultado = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarConfiguracionRedSky", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", configuracionRedSkyModel.IdEstacion);
                        comando.Parameters.AddWithValue("@Pedido", configuracionRedSkyModel.Pedido);
                        comando.Parameters.AddWithValue("@Router", configuracionRedSkyModel.Router);
                        comando.Parameters.AddWithValue("@ReferenciaRouter", configuracionRedSkyModel.ReferenciaRouter);
                        comando.Parameters.AddWithValue("@NombreWIFI", configuracionRedSkyModel.NombreWIFI);
                        comando.Parameters.AddWithValue("@PasswordWIFI", configuracionRedSkyModel.PasswordWIFI);
                        comando.Parameters.AddWithValue("@UsuarioRouter", configuracionRedSkyModel.UsuarioRouter);
                        comando.Parameters.AddWithValue("@PasswordRouter", configuracionRedSkyModel.PasswordRouter);
                        comando.Parameters.AddWithValue("@PasswordAccesoRedTarjetaSky", configuracionRedSkyModel.PasswordAccesoRedTarjetaSky);
                        comando.Parameters.AddWithValue("@UsuarioConfigTarjetaSky", configuracionRedSkyModel.UsuarioConfigTarjetaSky);
                        comando.Parameters.AddWithValue("@PasswordConfigTarjetaSky", configuracionRedSkyModel.PasswordConfigTarjetaSky);
                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        // A NULL @Resultado makes Convert.ToInt32 throw, and the catch turns that
                        // into -1.
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                    // Closes the connection before the using disposes it; disposal would also
                    // close it.
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public int ActualizarEstacion(Entidades.Estacion estacion)
        {
            try
            {
                int resultado = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarEstacion", conexion))
                    {
                        comando.Parameters.AddWithValue("@NombreEstacion", estacion.NombreEstacion);
                        comando.Parameters.AddWithValue("@Direccion", estacion.Direccion);
                        comando.Parameters.AddWithValue("@Telefono", estacion.Telefono);
                        comando.Parameters.AddWithValue("@Nit", estacion.Nit);
                        comando.Parameters.AddWithValue("@IdBandera", estacion.IdBandera);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", estacion.IdPropietarioEDS);
                        comando.Parameters.AddWithValue("@Activo", estacion.Activo);
                        comando.Parameters.AddWithValue("@IdControladorEDS", estacion.IdControladorEDS);
                        comando.Parameters.AddWithValue("@IdTipoSistema1", estacion.IdTipoSistema1);
                        comando.Parameters.AddWithValue("@IdTipoSistema2", estacion.IdTipoSistema2);
                        comando.Parameters.AddWithValue("@IdTipoSistema3", estacion.IdTipoSistema3);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema1", estacion.CodigoEDSSistema1);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema2", estacion.CodigoEDSSistema2);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema3", estacion.CodigoEDSSistema3);
                        comando.Parameters.AddWithValue("@MQTTURL", estacion.mqttURL);
                        comando.Parameters.AddWithValue("@MQTTUser", estacion.mqttUser);
                        comando.Parameters.AddWithValue("@MQTTPass", estacion.mqttPass);
                        comando.Parameters.AddWithValue("@MQTTSSL", estacion.mqttSSL);
                        comando.Parameters.AddWithValue("@CerrarCorteTurno", estacion.cerrarTurnoEnCorte);
                        comando.Parameters.AddWithValue("@MacBeagle", estacion.MacBeagle);
                        comando.Parameters.AddWithValue("@PCC", estacion.PCC);
                        // The key is bound by name, so its position in the parameter list is
                        // irrelevant.
                        comando.Parameters.AddWithValue("@IdEstacion", estacion.IdEstacion);

                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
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

        public int InsertarEstacion(Entidades.Estacion estacion)
        {
            try
            {
                int resultado=-1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarEstacion", conexion))
                    {
                        comando.Parameters.AddWithValue("@NombreEstacion", estacion.NombreEstacion);
                        comando.Parameters.AddWithValue("@Direccion", estacion.Direccion);
                        comando.Parameters.AddWithValue("@Telefono", estacion.Telefono);
                        comando.Parameters.AddWithValue("@Nit", estacion.Nit);
                        comando.Parameters.AddWithValue("@IdBandera", estacion.IdBandera);
                        comando.Parameters.AddWithValue("@IdPropietarioEDS", estacion.IdPropietarioEDS);
                        comando.Parameters.AddWithValue("@Activo", estacion.Activo);
                        comando.Parameters.AddWithValue("@IdControladorEDS", estacion.IdControladorEDS);
                        comando.Parameters.AddWithValue("@IdTipoSistema1", estacion.IdTipoSistema1);
                        comando.Parameters.AddWithValue("@IdTipoSistema2", estacion.IdTipoSistema2);
                        comando.Parameters.AddWithValue("@IdTipoSistema3", estacion.IdTipoSistema3);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema1", estacion.CodigoEDSSistema1);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema2", estacion.CodigoEDSSistema2);
                        comando.Parameters.AddWithValue("@CodigoEDSSistema3", estacion.CodigoEDSSistema3);
                        comando.Parameters.AddWithValue("@MQTTURL", estacion.mqttURL);
                        comando.Parameters.AddWithValue("@MQTTUser", estacion.mqttUser);
                        comando.Parameters.AddWithValue("@MQTTPass", estacion.mqttPass);
                        comando.Parameters.AddWithValue("@MQTTSSL", estacion.mqttSSL);
                        comando.Parameters.AddWithValue("@CerrarCorteTurno", estacion.cerrarTurnoEnCorte);
                        comando.Parameters.AddWithValue("@MacBeagle", estacion.MacBeagle);
                        comando.Parameters.AddWithValue("@PCC", estacion.PCC);

                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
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

        /// <summary>
        /// Same lookup pattern as TraerTipoSistema: Fill opens and closes the connection, the first
        /// table is returned, and exceptions are rethrown.
        /// </summary>
        public DataTable TraerIdBanderas()
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand CMD = new SqlCommand("IOT_TraerIdBanderas", conexion);
                CMD.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(CMD);
                da.Fill(ds, "tabla");
                conexion.Close();
                return (ds.Tables[0]);
            }


            catch (Exception f)
            {
                conexion.Close();
                throw (f);
            }
        }
    }
}
