// Stands in for System.Data.SqlClient.SqlDataAdapter (the SQL Server client): fills through MySqlConnector's MySqlDataAdapter.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlDataAdapter : IDisposable
    {
        readonly SqlCommand cmd;
        public SqlDataAdapter(SqlCommand cmd) { this.cmd = cmd; }

        public int Fill(DataSet ds) { using (var a = new MySqlDataAdapter(cmd.Listo())) return a.Fill(ds); }
        public int Fill(DataSet ds, string tabla) { using (var a = new MySqlDataAdapter(cmd.Listo())) return a.Fill(ds, tabla); }
        public int Fill(DataTable tabla) { using (var a = new MySqlDataAdapter(cmd.Listo())) return a.Fill(tabla); }
        public void Dispose() { }
    }
}
