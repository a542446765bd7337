/*
 * Reads the list of customer account types from SQL Server by filling a DataSet from a
 * parameterless stored procedure over the connection inherited from DAO.
 */
namespace TelleVo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class TipoCuentaClienteDA : DAO
    {
        public DataSet TraerTiposCuentaCliente()
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand("IOT_TraerTiposCuentaCliente", conexion))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                    }
                }
                return ds;
            }
            catch (Exception)
            {
                // Any failure returns a DataSet with zero tables instead of throwing.
                return new DataSet();
            }
        }
    }
}
