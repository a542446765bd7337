// Stands in for System.Data.SqlClient.SqlBulkCopy (the SQL Server client): writes the rows with one INSERT each,
// through the SqlCommand stand-in, inside the caller's transaction.
using System.Collections.Generic;
using System.Linq;

namespace System.Data.SqlClient
{
    public sealed class SqlBulkCopy : IDisposable
    {
        readonly SqlConnection conexion;
        readonly SqlTransaction tran;

        public SqlBulkCopy(SqlConnection conexion, SqlBulkCopyOptions opciones, SqlTransaction tran) { this.conexion = conexion; this.tran = tran; }

        public string DestinationTableName { get; set; }
        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new SqlBulkCopyColumnMappingCollection();

        public void WriteToServer(DataTable tabla)
        {
            // Only mapped columns are written. With no mappings this stub builds an empty column
            // list, whereas SqlBulkCopy then matches columns by position.
            var m = ColumnMappings.Lista;
            string sql = "INSERT INTO " + DestinationTableName + " (" + string.Join(", ", m.Select(x => x.Value)) + ") VALUES ("
                + string.Join(", ", m.Select((x, i) => "@p" + i)) + ")";
            foreach (DataRow fila in tabla.Rows)
                using (var cmd = new SqlCommand(sql, conexion, tran))
                {
                    for (int i = 0; i < m.Count; i++) cmd.Parameters.AddWithValue("@p" + i, fila[m[i].Key]);
                    cmd.ExecuteNonQuery();
                }
        }

        public void Dispose() { }
    }

    public sealed class SqlBulkCopyColumnMappingCollection
    {
        internal readonly List<KeyValuePair<string, string>> Lista = new List<KeyValuePair<string, string>>();
        public void Add(string origen, string destino) => Lista.Add(new KeyValuePair<string, string>(origen, destino));
    }
}
