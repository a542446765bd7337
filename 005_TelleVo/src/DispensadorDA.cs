/*
 * Reads and writes dispenser and position records through IOT_ stored procedures on the inherited
 * conexion connection, in two styles. The methods in the Parametros Operacionales region never
 * dispose the connection: they open and close it around each command and, on error, close it and
 * throw the exception on to the caller. The other methods wrap conexion in a using block, dispose
 * the shared connection when done and swallow any exception, returning 0 or an empty DataSet.
 * Because disposal empties the connection string, once any using-style method has run on an
 * instance, every later call on that instance fails to open its connection.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class DispensadorDA : DAO
    {
        #region Parametros Operacionales

        /// <summary>
        /// Fills a table named tabla and returns it as Tables[0]; Fill opens and closes the
        /// connection on its own. If the procedure returns no result set, Tables[0] throws and the
        /// catch passes that error on.
        /// </summary>
        public DataTable traerPosicionesDispensador(string pIdDispensador)
        {
            DataSet dsPosiciones = new DataSet();
            try
            {
                SqlCommand comando = new SqlCommand("IOT_TraerPosicionesDispensador", conexion);
                // The parameter is typed VarChar explicitly instead of letting ADO.NET infer
                // NVarChar from the string.
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@IdDispensador";
                param.SqlDbType = SqlDbType.VarChar;
                param.Value = pIdDispensador;
                comando.Parameters.Add(param);

                comando.CommandType = CommandType.StoredProcedure;
                
                SqlDataAdapter adap = new SqlDataAdapter(comando);

                adap.Fill(dsPosiciones, "tabla");
                conexion.Close();
                return dsPosiciones.Tables[0];
            }
            catch (Exception Ex)
            {
                // Closing first leaves the undisposed connection closed so the instance can run
                // another command after an error; the caught exception object is then thrown again
                // to the caller.
                conexion.Close();
                throw Ex;
            }

        }

        public bool cambiarEstadoDispensador(string pIdDispensador, bool pActivo)
        {
            try
            {
                SqlCommand comando = new SqlCommand("IOT_ActualizarDispensador", conexion);
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@IdDispensador";
                param.SqlDbType = SqlDbType.VarChar;
                param.Value = pIdDispensador;
                comando.Parameters.Add(param);

                param = new SqlParameter();
                param.ParameterName = "@Activo";
                param.SqlDbType = SqlDbType.Bit;
                param.Value = pActivo;
                comando.Parameters.Add(param);
                comando.CommandType = CommandType.StoredProcedure;
                // comando.Connection is the same object as conexion; Open throws if the connection
                // is already open or has been disposed by one of the using-style methods.
                comando.Connection.Open();
                comando.ExecuteNonQuery();
                conexion.Close();
                return true;
            }
            catch (Exception Ex)
            {
                conexion.Close();
                throw Ex;
            }

        }


        /// <summary>
        /// Maps each Posicion field to a typed parameter: local position number and degrees as Int,
        /// activo as Bit, dispenser id as VarChar. Returns true or throws, never false.
        /// </summary>
        public bool insertarPosicion(Posicion pPosicion)
        {
            try
            {
                SqlCommand comando = new SqlCommand("IOT_InsertarPosicion", conexion);
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@NumeroPosicionLocal";
                param.SqlDbType = SqlDbType.Int;
                param.Value = pPosicion.numeroPosicionLocal;
                comando.Parameters.Add(param);

                param = new SqlParameter();
                param.ParameterName = "@NumeroGrados";
                param.SqlDbType = SqlDbType.Int;
                param.Value = pPosicion.numeroGrados;
                comando.Parameters.Add(param);

                param = new SqlParameter();
                param.ParameterName = "@Activo";
                param.SqlDbType = SqlDbType.Bit;
                param.Value = pPosicion.activo;
                comando.Parameters.Add(param);

                param = new SqlParameter();
                param.ParameterName = "@IdDispensador";
                param.SqlDbType = SqlDbType.VarChar;
                param.Value = pPosicion.idDispensador;
                comando.Parameters.Add(param);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Connection.Open();
                comando.ExecuteNonQuery();
                conexion.Close();
                return true;
            }
            catch (Exception Ex)
            {
                conexion.Close();
                throw Ex;
            }
        }
        #endregion

        public int ActualizarMacDispensador(string macAntigua, string macNueva)
        {
            try
            {
                int resultado = 0;
                // The using block closes and disposes the shared connection when it ends, so no
                // separate Close call is needed here.
                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_ActualizarMacDispensador", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@AntiguaMac", macAntigua);
                        oCommand.Parameters.AddWithValue("@NuevaMac", macNueva);
                        oCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        oCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(oCommand.Parameters["@Resultado"].Value);
                    }
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int ActualizarDispensador(string idDispensador, int idIsla, int numeroDispensadorLocal, string marca, string modelo, bool PPUx10, bool activo, decimal proximoServicio)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_ActualizarDispensador", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdDispensador", idDispensador);
                        oCommand.Parameters.AddWithValue("@IdIsla", idIsla);
                        oCommand.Parameters.AddWithValue("@NumeroDispensadorLocal", numeroDispensadorLocal);
                        oCommand.Parameters.AddWithValue("@Marca", marca);
                        oCommand.Parameters.AddWithValue("@Modelo", modelo);
                        oCommand.Parameters.AddWithValue("@PPUx10", PPUx10);
                        oCommand.Parameters.AddWithValue("@Activo", activo);
                        oCommand.Parameters.AddWithValue("@ProximoServicio", proximoServicio);
                        oCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        oCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;

                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(oCommand.Parameters["@Resultado"].Value);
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
        public int InsertarDispensador(string idDispensador, int idIsla, int numeroDispensadorLocal, string marca, string modelo, bool PPUx10, bool activo, decimal proximoServicio)
        {
            try
            {
                int resultado = 0;

                using (conexion)
                {
                    conexion.Open();

                    using (SqlCommand oCommand = new SqlCommand("IOT_InsertarDispensador", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdDispensador", idDispensador);
                        oCommand.Parameters.AddWithValue("@IdIsla", idIsla);
                        oCommand.Parameters.AddWithValue("@NumeroDispensadorLocal", numeroDispensadorLocal);
                        oCommand.Parameters.AddWithValue("@Marca", marca);
                        oCommand.Parameters.AddWithValue("@Modelo", modelo);
                        oCommand.Parameters.AddWithValue("@PPUx10", PPUx10);
                        oCommand.Parameters.AddWithValue("@Activo", activo);
                        oCommand.Parameters.AddWithValue("@ProximoServicio", proximoServicio);

                        oCommand.Parameters.Add("@Resultado", SqlDbType.Int);
                        oCommand.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oCommand.CommandType = CommandType.StoredProcedure;

                        oCommand.ExecuteNonQuery();

                        resultado = Convert.ToInt32(oCommand.Parameters["@Resultado"].Value);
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

        /// <summary>
        /// TraerDispensador
        /// Trae el dispensador registrado
        /// </summary>
        /// <param name="idDispensador">Identificador del dispensador</param>
        /// <returns></returns>
        public DataSet TraerDispensador(string idDispensador)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // Fill opens and closes the connection itself; the using block then disposes it.
                // An empty DataSet with no tables is returned on any error.
                using (conexion)
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerDispensador", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdDispensador", idDispensador);
                        oCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlData = new SqlDataAdapter(oCommand))
                        {
                            sqlData.Fill(dataSet);
                        }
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
        /// TraerDispensadores
        /// Trae la lista de dispensadores
        /// </summary>
        public DataSet TraerDispensadores(int idEstacion)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // Lists the dispensers for one station id; the DataSet gets one table per result
                // set the procedure returns, or none when it fails.
                using (conexion)
                {
                    using (SqlCommand oCommand = new SqlCommand("IOT_TraerDispensadores", conexion))
                    {
                        oCommand.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        oCommand.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter sqlData = new SqlDataAdapter(oCommand))
                        {
                            sqlData.Fill(dataSet);
                        }
                    }
                }
                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

    }
}
