// Stands in for System.Data.SqlClient.SqlConnection and SqlTransaction (the SQL Server client):
// hands each call on to MySqlConnector against MariaDB (run with sql_mode=MSSQL, see scripts/db.sh).
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal MySqlConnection C;
        string cs;

        public SqlConnection(string connectionString)
        {
            cs = connectionString ?? "";
            C = new MySqlConnection(cs);
        }

        public void Open()
        {
            // As SqlClient: after Dispose the connection string is empty.
            if (cs.Length == 0) throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            C.Open();
        }

        public void Close() => C.Close();

        public void Dispose()
        {
            C.Dispose();
            cs = "";
            C = new MySqlConnection();
        }

        public SqlCommand CreateCommand() => new SqlCommand { Connection = this };
        public SqlTransaction BeginTransaction() => new SqlTransaction(C.BeginTransaction());
        public SqlTransaction BeginTransaction(IsolationLevel nivel) => new SqlTransaction(C.BeginTransaction(nivel));
    }

    public sealed class SqlTransaction : IDisposable
    {
        internal readonly MySqlTransaction T;
        internal SqlTransaction(MySqlTransaction t) { T = t; }
        public void Commit() => T.Commit();
        public void Rollback() => T.Rollback();
        public void Dispose() => T.Dispose();
    }
}
