/*
 * Reads and writes a station's scheduled cuts and reports actual cuts, each method calling one SQL
 * Server stored procedure over the conexion connection, which this class uses without declaring.
 * The insert and the update pass their values as parameters and read an integer back from an
 * output parameter. The two lookups fill a DataSet through a SqlDataAdapter. The report sends a
 * shifted timestamp and tries to log any failure through a second procedure. Every method catches
 * all exceptions and returns a sentinel instead: -1, 0, an empty DataSet or false, and the methods
 * that wrap conexion in a using block dispose it as that block ends.
 */
using System;
using Entidades;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class CortesProgramadosDA : DAO
    {
        public int InsertarCorteProgramado(int idEstacion, string hora, int dia)
        {
            try
            {
                int resultado = -1;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        // TimeSpan.Parse turns text such as "14:30" into 14 hours 30 minutes; text
                        // it cannot parse throws, and the method returns -1.
                        cmd.Parameters.AddWithValue("@Hora", TimeSpan.Parse(hora));
                        cmd.Parameters.AddWithValue("@Dia", dia);
                        cmd.Parameters.Add("@IdCorteProgramado", SqlDbType.Int);
                        cmd.Parameters["@IdCorteProgramado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "IOT_InsertarCorteProgramado";
                        cmd.Connection = conexion;
                        cmd.ExecuteNonQuery();
                        // The output value can only be read after ExecuteNonQuery has run; if the
                        // procedure leaves it null, Convert.ToInt32 on DBNull throws and the catch
                        // returns -1.
                        resultado = Convert.ToInt32(cmd.Parameters["@IdCorteProgramado"].Value);
                    }
                    conexion.Close();
                }

                return resultado;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public DataSet TraerCortesProgramados(int idEstacion)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "IOT_TraerCortesProgramadosEstacion";
                        cmd.Connection = conexion;
                        // SqlDataAdapter.Fill opens the closed connection itself and closes it
                        // again, which is why this method has no Open call.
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
                // On failure the DataSet has no tables at all, so callers should check
                // Tables.Count before reading Tables[0].
                return new DataSet();
            }
        }

        /// <summary>
        /// Follows the same steps as TraerCortesProgramados, but filters on the schedule id instead
        /// of the station id.
        /// </summary>
        public DataSet TraerCorteProgramado(int idCorteProgramado)
        {
            try
            {
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Parameters.AddWithValue("@IdCorteProgramado", idCorteProgramado);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "IOT_TraerCorteProgramado";
                        cmd.Connection = conexion;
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
                return new DataSet();
            }
        }

        /// <summary>
        /// Returns true once the procedure has run; on any failure it tries to log the exception
        /// message and returns false.
        /// </summary>
        public bool ReportarCorte(int pIdEstacion, DateTime pFechaCorte, int pIdCorte)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ReportarCorte", conexion);
                SqlParameter parametro = new SqlParameter();

                //Datos de la locacion
                parametro.ParameterName = "@IdEstacion";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdEstacion;
                cmd.Parameters.Add(parametro);

                //Datos de fecha
                pFechaCorte = pFechaCorte.AddHours(-5);
                // The value sent is the argument moved back five hours by the line above, so 15:00
                // becomes 10:00 on the same day and 03:00 becomes 22:00 on the day before.
                parametro = new SqlParameter();
                parametro.ParameterName = "@FechaCorte";
                parametro.SqlDbType = SqlDbType.DateTime;
                parametro.Value = pFechaCorte;
                cmd.Parameters.Add(parametro);

                parametro = new SqlParameter();
                parametro.ParameterName = "@IdCorte";
                parametro.SqlDbType = SqlDbType.Int;
                parametro.Value = pIdCorte;
                cmd.Parameters.Add(parametro);

                cmd.CommandType = CommandType.StoredProcedure;
                // Open throws if conexion is already open, and that failure goes to the catch like
                // any other.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

                conexion.Close();
                return true;
            }
            catch (Exception ex)
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarError", conexion);
                SqlParameter parametro = new SqlParameter();

                parametro.ParameterName = "@error";
                parametro.SqlDbType = SqlDbType.VarChar;
                parametro.Value = ex.Message;
                cmd.Parameters.Add(parametro);
                cmd.CommandType = CommandType.StoredProcedure;
                // The error is logged only when the connection is still open, meaning the failure
                // came after Open; if Open itself failed, nothing is logged.
                if (conexion.State == ConnectionState.Open) cmd.ExecuteNonQuery();
                conexion.Close();
                return false;
            }
        }

        public int ActualizarCorteProgramado(int idCorteProgramado, int idEstacion, string hora, int dia)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Parameters.AddWithValue("@IdCorteProgramado", idCorteProgramado);
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.Parameters.AddWithValue("@Hora", hora);
                        cmd.Parameters.AddWithValue("@Dia", dia);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "IOT_ActualizarCorteProgramado";
                        cmd.Connection = conexion;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
