/*
 * Reads user roles through two overloads. One takes no arguments and runs a general procedure,
 * while the other takes a station id and runs a station-specific procedure. Both let Fill open and
 * close the inherited connection, dispose it through a using block, and return a DataSet with no
 * tables if anything throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class RolUsuarioDA : DAO
    {
        #region Consulta
    
        public DataSet TraerRolesUsuario()
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRolesUsuario", this.conexion))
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
                return new DataSet();
            }
        }
        public DataSet TraerRolesUsuario(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerRolesUsuarioEstacion", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
    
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
                // A table-less DataSet marks failure, while a station with no roles still returns
                // one empty table.
                return new DataSet();
            }
        }
        #endregion
    }
}
