/*
 * Builds two unopened SQL Server connections from the "conn" and "connLocal" app settings, exposed
 * as public fields that derived data classes run their stored procedures through.
 */
using System.Data.SqlClient;
using System.Configuration;

namespace TelleVo
{
    public class DAO
    {
        public SqlConnection conexion;
        public SqlConnection conexionLocal;


        public DAO()
        {
            string connectionString = ConfigurationSettings.AppSettings["conn"];
            conexion = new SqlConnection(connectionString);

            string connectionStringLocal = ConfigurationSettings.AppSettings["connLocal"];
            conexionLocal = new SqlConnection(connectionStringLocal);

        }
    }
}
