/*
 * Reads and writes which resources and subresources are enabled for each role at each station, one
 * stored procedure per operation. The two query methods fill a DataSet without opening the
 * connection themselves, leaving SqlDataAdapter.Fill to open and close it. The four write methods
 * open the connection, send the station, the item, the role and the Activo flag, and read an
 * integer status from the @Resultado output parameter. Exceptions are swallowed: queries return an
 * empty DataSet and writes return 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entidades;

namespace TelleVo
{
    public class RecursosRolEstacionDA : DAO
    {
        /// <summary>
        /// Obtiene todos los recursos y subrecursos con su estado por cada rol de cada estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public DataSet TraerRecursosRolEstacion(int idEstacion)
        {
            try
            {
                DataSet dsRecursosRolEstaconRecurso = new DataSet();
                // The using block disposes the inherited connection once Fill completes or throws.
                using (conexion)
                {
                    // No Open call is needed: Fill opens a closed connection itself and closes it
                    // again afterwards.
                    using (SqlCommand oSpTraerRRE = new SqlCommand("IOT_TraerRecursosRolEstacion" , conexion))
                    {
                        // Only the station is sent. The result covers every role at that station.
                        oSpTraerRRE.Parameters.AddWithValue("@IdEstacion" , idEstacion);
                        oSpTraerRRE.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oSpTraerRRE))
                        {
                            // Each result set the procedure returns becomes its own DataTable, for
                            // example one for resources and one for subresources if it returns
                            // two.
                            oAdaptador.Fill(dsRecursosRolEstaconRecurso);
                        }
                    }
                }
                return dsRecursosRolEstaconRecurso;
            }
            catch (Exception)
            {
                // An exception yields a DataSet with no tables. Callers should check Tables.Count
                // before indexing Tables[0].
                return new DataSet();
            }

        }

        /// <summary>
        /// metodo para insertar un recurso para un rol particular y para una estacion particular
        /// </summary>
        /// <param name="recursosRolEstacion"></param>
        /// <returns></returns>
        public int InsertarRecursosRolEstacion(RecursosRolEstacion recursosRolEstacion)
        {
            try
            {
                // Starts at 0, so 0 comes back if the procedure never gets to run.
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oInsertarRRE = new SqlCommand("IOT_InsertarRecursoRolEstacion" , conexion))
                    {
                        oInsertarRRE.Parameters.AddWithValue("@IdEstacion" , recursosRolEstacion.IdEstacion);
                        oInsertarRRE.Parameters.AddWithValue("@IdRecurso" , recursosRolEstacion.IdRecurso);
                        oInsertarRRE.Parameters.AddWithValue("@IdRol" , recursosRolEstacion.IdRol);
                        // Activo is the flag stored for this resource, role and station
                        // combination.
                        oInsertarRRE.Parameters.AddWithValue("@Activo" , recursosRolEstacion.Activo);
                        // Integer output parameter that the procedure fills with its status code.
                        oInsertarRRE.Parameters.Add("@Resultado" , SqlDbType.Int);
                        oInsertarRRE.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oInsertarRRE.CommandType = CommandType.StoredProcedure;
                        oInsertarRRE.ExecuteNonQuery();
                        // If the procedure leaves @Resultado NULL, Convert.ToInt32 throws on
                        // DBNull and the catch returns 0.
                        resultado = Convert.ToInt32(oInsertarRRE.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // Any failure returns 0, so callers cannot tell an exception from a procedure that
                // itself reported 0.
                return 0;
            }

        }

        /// <summary>
        /// metodo que actualiza el registro de estado de un recurso para cierto rol para cierta estacion
        /// </summary>
        /// <param name="recursosRolEstacion"></param>
        /// <returns></returns>
        public int ActualizarRecursosRolEstacion(RecursosRolEstacion recursosRolEstacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oActualizarRRE = new SqlCommand("IOT_ActualizarRecursoRolEstacion" , conexion))
                    {
                        // Sends the same four values as the insert. The procedure identifies the
                        // row by station, resource and role and sets its Activo flag.
                        oActualizarRRE.Parameters.AddWithValue("@IdEstacion" , recursosRolEstacion.IdEstacion);
                        oActualizarRRE.Parameters.AddWithValue("@IdRecurso" , recursosRolEstacion.IdRecurso);
                        oActualizarRRE.Parameters.AddWithValue("@IdRol" , recursosRolEstacion.IdRol);
                        oActualizarRRE.Parameters.AddWithValue("@Activo" , recursosRolEstacion.Activo);
                        oActualizarRRE.Parameters.Add("@Resultado" , SqlDbType.Int);
                        oActualizarRRE.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oActualizarRRE.CommandType = CommandType.StoredProcedure;
                        oActualizarRRE.ExecuteNonQuery();
                        // Read after ExecuteNonQuery, since output parameters are filled only once
                        // the procedure has finished.
                        resultado = Convert.ToInt32(oActualizarRRE.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // A failure gives 0, the same as the insert method.
                return 0;
            }

        }

        /// <summary>
        /// metodo que obtiene todos los recursos y subrecursos de un rol y en una estacion particular
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idRol"></param>
        /// <returns></returns>
        public DataSet TraerRecursosRol(int idEstacion , int idRol)
        {
            try
            {
                DataSet dsRecursosRolEstaconRol = new DataSet();
                using (conexion)
                {
                    // As in TraerRecursosRolEstacion, Fill opens and closes the connection on its
                    // own.
                    using (SqlCommand oSpTraerRRE = new SqlCommand("IOT_TraerRecursosRol" , conexion))
                    {
                        oSpTraerRRE.Parameters.AddWithValue("@IdEstacion" , idEstacion);
                        // Adds the role to the station filter, narrowing the result to a single
                        // role.
                        oSpTraerRRE.Parameters.AddWithValue("@IdRol" , idRol);
                        oSpTraerRRE.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oSpTraerRRE))
                        {
                            oAdaptador.Fill(dsRecursosRolEstaconRol);
                        }
                    }
                }
                return dsRecursosRolEstaconRol;
            }
            catch (Exception)
            {
                // An empty DataSet with no tables signals failure.
                return new DataSet();
            }

        }
    
		/// <summary>
        /// metodo para insertar un subrecurso y su estado para cierto rol en cierta estacion
        /// </summary>
        /// <param name="subRecursosRolEstacion"></param>
        /// <returns></returns>
        public int InsertarSubRecursosRolEstacion(SubRecursosRolEstacion subRecursosRolEstacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oInsertarSRRE = new SqlCommand("IOT_InsertarSubRecursoRolEstacion" , conexion))
                    {
                        oInsertarSRRE.Parameters.AddWithValue("@IdEstacion" , subRecursosRolEstacion.IdEstacion);
                        // Subresource id in place of the resource id; otherwise the same
                        // parameters as the resource insert.
                        oInsertarSRRE.Parameters.AddWithValue("@IdSubRecurso" , subRecursosRolEstacion.IdSubRecurso);
                        oInsertarSRRE.Parameters.AddWithValue("@IdRol" , subRecursosRolEstacion.IdRol);
                        oInsertarSRRE.Parameters.AddWithValue("@Activo" , subRecursosRolEstacion.Activo);
                        oInsertarSRRE.Parameters.Add("@Resultado" , SqlDbType.Int);
                        oInsertarSRRE.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oInsertarSRRE.CommandType = CommandType.StoredProcedure;
                        oInsertarSRRE.ExecuteNonQuery();
                        // A NULL status makes Convert.ToInt32 throw, which ends in the catch
                        // returning 0.
                        resultado = Convert.ToInt32(oInsertarSRRE.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // Failure and a procedure status of 0 both return 0.
                return 0;
            }

        }

        /// <summary>
        /// Metodo para actualizar los subrecursos y su estado para cierto rol en cierta estacion
        /// </summary>
        /// <param name="subRecursosRolEstacion"></param>
        /// <returns></returns>
        public int ActualizarSubRecursosRolEstacion(SubRecursosRolEstacion subRecursosRolEstacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand oSPActualizarSub = new SqlCommand("IOT_ActualizarSubRecursoRolEstacion" , conexion))
                    {
                        // Matches the subresource insert parameter for parameter; the procedure
                        // decides how the existing row is found and changed.
                        oSPActualizarSub.Parameters.AddWithValue("@IdEstacion" , subRecursosRolEstacion.IdEstacion);
                        oSPActualizarSub.Parameters.AddWithValue("@IdSubRecurso" , subRecursosRolEstacion.IdSubRecurso);
                        oSPActualizarSub.Parameters.AddWithValue("@IdRol" , subRecursosRolEstacion.IdRol);
                        oSPActualizarSub.Parameters.AddWithValue("@Activo" , subRecursosRolEstacion.Activo);
                        oSPActualizarSub.Parameters.Add("@Resultado" , SqlDbType.Int);
                        oSPActualizarSub.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        oSPActualizarSub.CommandType = CommandType.StoredProcedure;
                        oSPActualizarSub.ExecuteNonQuery();
                        // Integer status read from the output parameter after the procedure
                        // completes.
                        resultado = Convert.ToInt32(oSPActualizarSub.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                // An exception, including a NULL @Resultado, returns 0.
                return 0;
            }

        }



    }
}
