// Stands in for System.Data.SqlClient.SqlCommand, SqlParameter and SqlParameterCollection (the SQL Server client):
// hands each call on to MySqlConnector against MariaDB. A stored-procedure parameter that the call does not add
// gets NULL, as SQL Server's parameter defaults do (the procedure's parameters are read once from information_schema).
using System.Collections.Generic;
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : IDisposable
    {
        static readonly Dictionary<string, List<KeyValuePair<string, string>>> procedimientos =
            new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
        internal readonly MySqlCommand C = new MySqlCommand();

        public SqlCommand() { Parameters = new SqlParameterCollection(C.Parameters); }
        public SqlCommand(string texto) : this() { CommandText = texto; }
        public SqlCommand(string texto, SqlConnection conexion) : this(texto) { Connection = conexion; }
        public SqlCommand(string texto, SqlConnection conexion, SqlTransaction tran) : this(texto, conexion) { Transaction = tran; }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }
        public int CommandTimeout { get => C.CommandTimeout; set => C.CommandTimeout = value; }
        public SqlParameterCollection Parameters { get; }

        public int ExecuteNonQuery() => Listo().ExecuteNonQuery();
        public object ExecuteScalar() => Listo().ExecuteScalar();
        public Task<int> ExecuteNonQueryAsync() => Listo().ExecuteNonQueryAsync();
        public void Dispose() => C.Dispose();

        internal MySqlCommand Listo()
        {
            C.Connection = Connection?.C;
            C.Transaction = Transaction?.T;
            C.CommandType = CommandType;
            // [dbo] is SQL Server's default schema; MariaDB has none: the table is in the connection's (or USE'd) database
            C.CommandText = CommandType == CommandType.StoredProcedure ? CommandText.Replace("[", "").Replace("]", "") : CommandText.Replace("[dbo].", "");
            if (CommandType == CommandType.StoredProcedure)
                foreach (var p in ParametrosProcedimiento())
                    if (Parameters.Buscar(p.Key) == null)
                        C.Parameters.Add(new MySqlParameter(p.Key, DBNull.Value)
                        { Direction = p.Value == "OUT" ? ParameterDirection.Output : p.Value == "INOUT" ? ParameterDirection.InputOutput : ParameterDirection.Input });
            return C;
        }

        List<KeyValuePair<string, string>> ParametrosProcedimiento()
        {
            bool abrir = C.Connection.State != ConnectionState.Open;
            if (abrir) Connection.Open();
            try
            {
                string[] nombre = C.CommandText.Split('.');
                string clave = (nombre.Length > 1 ? nombre[0] : C.Connection.Database) + "." + nombre[nombre.Length - 1];
                lock (procedimientos)
                    if (procedimientos.TryGetValue(clave, out var lista)) return lista;
                var nueva = new List<KeyValuePair<string, string>>();
                using (var q = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = @s AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", C.Connection, C.Transaction))
                {
                    q.Parameters.AddWithValue("@s", clave.Substring(0, clave.LastIndexOf('.')));
                    q.Parameters.AddWithValue("@n", nombre[nombre.Length - 1]);
                    using (var r = q.ExecuteReader())
                        while (r.Read()) nueva.Add(new KeyValuePair<string, string>(r.GetString(0), r.GetString(1)));
                }
                if (nueva.Count > 0) lock (procedimientos) procedimientos[clave] = nueva;
                return nueva;
            }
            finally { if (abrir) C.Connection.Close(); }
        }
    }

    public sealed class SqlParameter
    {
        internal readonly MySqlParameter P = new MySqlParameter();

        public SqlParameter() { }
        public SqlParameter(string nombre, SqlDbType tipo) { ParameterName = nombre; SqlDbType = tipo; }

        public string ParameterName { get => P.ParameterName; set => P.ParameterName = value; }
        public object Value { get => P.Value; set => P.Value = value; }
        public ParameterDirection Direction { get => P.Direction; set => P.Direction = value; }
        public int Size { get => P.Size; set => P.Size = value; }

        /// <summary>
        /// This property is write-only in the stub, unlike SqlParameter, whose SqlDbType can be
        /// read back. Any SQL Server type not listed below, such as NVarChar or UniqueIdentifier,
        /// becomes VarChar.
        /// </summary>
        public SqlDbType SqlDbType
        {
            set
            {
                switch (value)
                {
                    case SqlDbType.BigInt: P.MySqlDbType = MySqlDbType.Int64; break;
                    case SqlDbType.Int: P.MySqlDbType = MySqlDbType.Int32; break;
                    case SqlDbType.SmallInt: P.MySqlDbType = MySqlDbType.Int16; break;
                    case SqlDbType.TinyInt: P.MySqlDbType = MySqlDbType.UByte; break;
                    case SqlDbType.Bit: P.MySqlDbType = MySqlDbType.Bool; break;
                    case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney: P.MySqlDbType = MySqlDbType.Decimal; break;
                    case SqlDbType.Float: P.MySqlDbType = MySqlDbType.Double; break;
                    case SqlDbType.Real: P.MySqlDbType = MySqlDbType.Float; break;
                    case SqlDbType.Date: P.MySqlDbType = MySqlDbType.Date; break;
                    case SqlDbType.Time: P.MySqlDbType = MySqlDbType.Time; break;
                    case SqlDbType.DateTime: case SqlDbType.DateTime2: case SqlDbType.SmallDateTime: case SqlDbType.DateTimeOffset: P.MySqlDbType = MySqlDbType.DateTime; break;
                    case SqlDbType.Binary: case SqlDbType.VarBinary: case SqlDbType.Image: P.MySqlDbType = MySqlDbType.Blob; break;
                    default: P.MySqlDbType = MySqlDbType.VarChar; break;
                }
            }
        }
    }

    public sealed class SqlParameterCollection
    {
        readonly MySqlParameterCollection c;
        readonly List<SqlParameter> lista = new List<SqlParameter>();
        internal SqlParameterCollection(MySqlParameterCollection c) { this.c = c; }

        public SqlParameter Add(SqlParameter p) { c.Add(p.P); lista.Add(p); return p; }
        public SqlParameter Add(string nombre, SqlDbType tipo) => Add(new SqlParameter(nombre, tipo));
        public SqlParameter Add(string nombre, SqlDbType tipo, int tamano) { var p = Add(nombre, tipo); p.Size = tamano; return p; }
        public SqlParameter AddWithValue(string nombre, object valor) => Add(new SqlParameter { ParameterName = nombre, Value = valor });
        public void Clear() { c.Clear(); lista.Clear(); }
        public SqlParameter this[string nombre] => Buscar(nombre) ?? throw new IndexOutOfRangeException("No existe el parámetro " + nombre);

        internal SqlParameter Buscar(string nombre) =>
            lista.Find(p => string.Equals(p.ParameterName.TrimStart('@'), nombre.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
    }
}
