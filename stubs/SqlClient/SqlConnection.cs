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
        public ConnectionState State => C.State;

        public void Dispose()
        {
            C.Dispose();
            cs = "";
            C = new MySqlConnection();
        }

        public SqlCommand CreateCommand() => new SqlCommand { Connection = this };
        public SqlTransaction BeginTransaction() => new SqlTransaction(C.BeginTransaction(), this);
        public SqlTransaction BeginTransaction(IsolationLevel nivel) => new SqlTransaction(C.BeginTransaction(nivel), this);
    }

    public sealed class SqlTransaction : IDisposable
    {
        internal readonly MySqlTransaction T;
        readonly SqlConnection conexion;
        internal SqlTransaction(MySqlTransaction t, SqlConnection c) { T = t; conexion = c; }
        // As SqlClient: null once committed or rolled back.
        public SqlConnection Connection => T.Connection == null ? null : conexion;
        public void Commit() => T.Commit();
        public void Rollback() => T.Rollback();
        public void Dispose() => T.Dispose();
    }
}
