/*
 * Stores one web operation through IOT_InsertarOperacionWeb: the request and response text with
 * their timestamps, operation and system types, and the station and sale ids. The method opens
 * conexion, runs the procedure and closes it in finally. It returns true when the procedure ran
 * and false on any exception.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class LogOperacionDA : DAO
    {
        public bool insertarOperacionWeb(DateTime pFechaPeticion, DateTime pFechaRespuesta, string pPeticion, string pRespuesta, string pTipoOperacionWeb, string pTipoSistema,
            int pIdEstacion, int pIdVenta)
        {
            try
            {
                conexion.Open();
                using (SqlCommand cmd = new SqlCommand("IOT_InsertarOperacionWeb", conexion))
                {
                    cmd.Parameters.AddWithValue("@FechaPeticion", pFechaPeticion);
                    cmd.Parameters.AddWithValue("@FechaRespuesta", pFechaRespuesta);
                    cmd.Parameters.AddWithValue("@Peticion", pPeticion);
                    cmd.Parameters.AddWithValue("@Respuesta", pRespuesta);
                    // The type values are strings bound to @Id parameters, so a value that the
                    // procedure's parameter type can't take fails the call, which returns false.
                    cmd.Parameters.AddWithValue("@IdTipoOperacionWeb", pTipoOperacionWeb);
                    cmd.Parameters.AddWithValue("@IdTipoSistema", pTipoSistema);
                    cmd.Parameters.AddWithValue("@IdEstacion", pIdEstacion);
                    cmd.Parameters.AddWithValue("@IdVenta", pIdVenta);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception)
            {
                // The caller learns only false, and the exception itself is dropped.
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }
    }
}
