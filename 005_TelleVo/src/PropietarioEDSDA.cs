/*
 * Creates, lists, reads and updates station owners through stored procedures on the connection
 * inherited from DAO. Insert and update pass the owner's name, NIT, address and phone, and return
 * the integer the procedure writes to @Resultado, with 0 for any failure. The two reads fill a
 * DataSet and return an empty one on failure. Each method wraps the inherited connection in a
 * using block, which closes and disposes it when the call ends, so the writes need no explicit
 * Close.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class PropietarioEDSDA : DAO
    {

        /// <summary>
        /// Inserta un propietario de EDS
        /// </summary>
        /// <param name="nombrePropietario"></param>
        /// <param name="NIT"></param>
        /// <param name="direccion"></param>
        /// <param name="telefono"></param>
        /// <returns></returns>
        public int InsertarPropietarioEDS(string nombrePropietario, string NIT, string direccion, string telefono)
        {
            try
            {
                // 0 is both the starting value and the failure value, so a procedure that writes 0
                // to @Resultado looks the same to the caller as an exception.
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarPropietarioEDS", conexion))
                    {
                        // AddWithValue infers each parameter's type from its .NET value, so these
                        // strings go out as NVarChar.
                        cmd.Parameters.AddWithValue("@NombrePropietario", nombrePropietario);
                        cmd.Parameters.AddWithValue("@NIT", NIT);
                        cmd.Parameters.AddWithValue("@Direccion", direccion);
                        cmd.Parameters.AddWithValue("@Telefono", telefono);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // @Resultado is only filled after ExecuteNonQuery returns; a DBNull value
                        // makes Convert.ToInt32 throw, and the catch turns that into 0.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Trae la información sobre todos los propietarios
        /// </summary>
        /// <returns></returns>
        public DataSet TraerPropietariosEDS()
        {
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPropietariosEDS", conexion))
                    {
                        // The procedure takes no parameters and returns every owner; Fill opens
                        // and closes the connection around the query.
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                // An empty DataSet has no tables, so callers should check Tables.Count before
                // using the result.
                DataSet resultado = new DataSet();
                return resultado;
            }

        }


        /// <summary>
        /// Trae la información sobre un propietario en especifico
        /// </summary>
        /// <param name="idPropietario"></param>
        /// <returns></returns>
        public DataSet TraerPropietarioEDSById(int idPropietario)
        {
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    // Uses the singular IOT_TraerPropietarioEDS procedure keyed by @IdPropietario,
                    // not the listing procedure above.
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPropietarioEDS", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPropietario", idPropietario);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                DataSet resultado = new DataSet();
                return resultado;
            }

        }

        /// <summary>
        /// Actualiza los datos de un propietario vs una EDS
        /// </summary>
        /// <param name="nombrePropietario"></param>
        /// <param name="NIT"></param>
        /// <param name="direccion"></param>
        /// <param name="telefono"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <returns></returns>
        public int ActualizarPropietarioEDS(string nombrePropietario, string NIT, string direccion, string telefono, int idPropietarioEDS)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarPropietarioEDS", conexion))
                    {
                        // The id is added first, but order does not matter: with
                        // CommandType.StoredProcedure, SqlClient passes parameters by name.
                        cmd.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        cmd.Parameters.AddWithValue("@NombrePropietario", nombrePropietario);
                        cmd.Parameters.AddWithValue("@NIT", NIT);
                        cmd.Parameters.AddWithValue("@Direccion", direccion);
                        cmd.Parameters.AddWithValue("@Telefono", telefono);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                }
                return resultado;
            }
            catch (Exception ex)
            {
                // Any failure, including failing to open the connection, returns 0, just as in the
                // insert.
                return 0;
            }
        }

    }
}
