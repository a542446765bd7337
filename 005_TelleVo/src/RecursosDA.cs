/*
 * Reads the system-wide resource and subresource catalogs into a DataSet, each through one
 * parameterless stored procedure. The inherited connection is opened and closed directly, without
 * a using block, and is closed again in the catch so a failed query does not leave it open. On
 * failure each method returns an empty DataSet.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class RecursosDA: DAO
    {
        /// <summary>
        /// Obtiene tooodos los recursos del sistema
        /// </summary>
        /// <returns></returns>
        public DataSet TraerRecursos()

        {
            try
            {
                DataSet dsRecurso = new DataSet();
                // Opened explicitly and later only closed, not disposed, so the same connection
                // object can be opened again by the next call.
                conexion.Open();
                using (SqlCommand oComando = new SqlCommand("IOT_TraerRecursos" , conexion))
                {
                    oComando.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                    {
                        oAdaptador.Fill(dsRecurso);
                    }
                }
                conexion.Close();
                return dsRecurso;
            }
            catch(Exception)
            {
                // Repeats the Close because no using block releases the connection when Open or
                // Fill throws. Closing an already closed SqlConnection does not throw.
                conexion.Close();
                return new DataSet();
            }

        }



        /// <summary>
        /// Obtiene TOODOS los subrecursos del sistema
        /// </summary>
        /// <returns></returns>
        public DataSet TraerSubRecursos()

        {
            try
            {
                DataSet dsSubRecurso = new DataSet();
                conexion.Open();
                using (SqlCommand oComando = new SqlCommand("IOT_TraerSubRecursos" , conexion))
                {
                    oComando.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter oAdaptador = new SqlDataAdapter(oComando))
                    {
                        oAdaptador.Fill(dsSubRecurso);
                    }
                }
                conexion.Close();
                return dsSubRecurso;
            }
            catch (Exception)
            {
                // Same failure handling as TraerRecursos: close the connection and return a
                // DataSet with no tables.
                conexion.Close();
                return new DataSet();
            }

        }
    }
}
