/*
 * Reads every fleet-owner user role through one parameterless stored procedure into a DataSet.
 * Fill opens and closes the inherited connection, and the using block disposes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
    
namespace TelleVo
{
    public class RolUsuarioPropietarioFlotaDA : DAO
    {
        #region Consulta
        public DataSet TraerRolesUsuarioPropietarioFlota()
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRolesUsuarioPropietarioFlota", this.conexion))
                    {                        
                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // Any exception yields a DataSet with no tables instead of propagating, which
                // keeps it distinct from an empty but successful result.
                return new DataSet();
            }
        }
        #endregion
    }
}
