/*
 * Authenticates a support user by passing the login name and key unchanged to
 * IOT_AutenticarUsuarioSoporte and returning its result sets in a DataSet, which a SqlDataAdapter
 * fills by opening and closing the inherited connection itself. Any exception yields an empty
 * DataSet with no tables, and the using block disposes the connection when the call ends.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class UsuarioSoporteDA : DAO
    {
        public System.Data.DataSet AutenticarUsuarioSoporte(string usuario, string clave)
        {
            try
            {
                DataSet table = new DataSet();
                using (this.conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_AutenticarUsuarioSoporte", this.conexion))
                    {
                        comando.Parameters.AddWithValue("@usuario", usuario);
                        comando.Parameters.AddWithValue("@clave", clave);
                        comando.CommandType = System.Data.CommandType.StoredProcedure;

                        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                        {
                            adapter.Fill(table);
                        }
                    }
                }
                return table;
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
    }
}
