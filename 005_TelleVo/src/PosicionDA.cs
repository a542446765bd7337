/*
 * Manages dispensing positions and their grades in the database: it inserts and updates positions,
 * toggles their active flag, inserts grades from a Grado object, and reads positions, their state,
 * their dispenser and their products. Every method calls a stored procedure on the connection
 * inherited from DAO, but two styles coexist. The AddWithValue methods wrap the connection in a
 * using block and swallow exceptions, returning 0 or an empty DataSet. The methods that build
 * SqlParameter objects by hand close the connection themselves, both after success and in the
 * catch, and then rethrow the exception to the caller. Reads go through SqlDataAdapter.Fill, which
 * opens and closes the connection on its own.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using Entidades;

namespace TelleVo
{
    public class PosicionDA : DAO
    {
        public int ActualizarPosicion(int idPosicion, int numeroPosicionLocal, int numeroGrados, string idDispensador, int noImpresora, int noIbutton, int noTag, int noBanda , bool activo)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_ActualizarPosicion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPosicion", idPosicion);
                        cmd.Parameters.AddWithValue("@NumeroPosicionLocal", numeroPosicionLocal);
                        cmd.Parameters.AddWithValue("@NumeroGrados", numeroGrados);
                        cmd.Parameters.AddWithValue("@IdDispensador", idDispensador);
                        cmd.Parameters.AddWithValue("@NoImpresora", noImpresora);
                        cmd.Parameters.AddWithValue("@NoIbutton", noIbutton);
                        cmd.Parameters.AddWithValue("@NoTag", noTag);
                        cmd.Parameters.AddWithValue("@NoBanda", noBanda);
                        cmd.Parameters.AddWithValue("@Activo", activo);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        // @Resultado can only be read after ExecuteNonQuery has returned; before
                        // that it holds no value from the procedure.
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public bool cambiarEstadoPosicion(int pIdPosicion, bool pActivo)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_ActualizarPosicion", conexion);

                SqlParameter par;

                par = new SqlParameter();
                par.ParameterName = "@IdPosicion";
                // The int id goes out as a VarChar parameter, so SQL Server receives its text form
                // (12 is sent as '12') and converts it to the procedure's declared type.
                par.SqlDbType = SqlDbType.VarChar;
                par.Value = pIdPosicion;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@Activo";
                par.SqlDbType = SqlDbType.Bit;
                par.Value = pActivo;
                cmd.Parameters.Add(par);
                
                cmd.CommandType = System.Data.CommandType.StoredProcedure;


                // The command's connection is the inherited conexion, so the Close calls below and
                // in the catch act on the same object this opens.
                cmd.Connection.Open();

                cmd.ExecuteNonQuery();

                conexion.Close();

                // The method never returns false: success gives true, and any failure propagates
                // as an exception.
                return true;

            }
            catch (Exception ex)
            {

                // Closing before rethrowing keeps the shared connection from staying open after a
                // failed Open or ExecuteNonQuery.
                conexion.Close();

                throw ex;

            }
        }


        /// <summary>
        /// Copies the five Grado fields into typed parameters and runs the insert procedure. It
        /// reports no id, returns true only on success, and rethrows on failure after closing the
        /// connection.
        /// </summary>
        public bool insertarGrado(Grado pGrado)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_InsertarGrado", conexion);

                SqlParameter par;

                par = new SqlParameter();
                par.ParameterName = "@NumeroGradoLocal";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pGrado.numeroGradoLocal;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@IdTanque";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pGrado.idTanque;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@IdNivelPrecio";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pGrado.idNivelPrecio;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@IdPosicion";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pGrado.idPosicion;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@Activo";
                par.SqlDbType = SqlDbType.Bit;
                par.Value = pGrado.activo;
                cmd.Parameters.Add(par);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Connection.Open();

                cmd.ExecuteNonQuery();

                conexion.Close();

                return true;

            }
            catch (Exception ex)
            {

                conexion.Close();

                throw ex;

            }
        }


        public int InsertarPosicion(int numeroPosicionLocal, int numeroGrados, string idDispensador, int noImpresora, int noIbutton, int noTag, int noBanda, int multiplo15, bool activo)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand cmd = new SqlCommand("IOT_InsertarPosicion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@NumeroPosicionLocal", numeroPosicionLocal);
                        cmd.Parameters.AddWithValue("@NumeroGrados", numeroGrados);
                        cmd.Parameters.AddWithValue("@IdDispensador", idDispensador);
                        cmd.Parameters.AddWithValue("@NoImpresora", noImpresora);
                        cmd.Parameters.AddWithValue("@NoIbutton", noIbutton);
                        cmd.Parameters.AddWithValue("@NoTag", noTag);
                        cmd.Parameters.AddWithValue("@NoBanda", noBanda);
                        cmd.Parameters.AddWithValue("@Multiplo15", multiplo15);
                        cmd.Parameters.AddWithValue("@Activo", activo);
                        cmd.Parameters.Add("@Resultado", SqlDbType.Int);
                        cmd.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                        resultado = Convert.ToInt32(cmd.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return 0;
            }

        }

        /// <summary>
        /// Returns the first table of the procedure's result; Fill names it "tabla" and opens and
        /// closes the connection itself.
        /// </summary>
        public DataTable traerDispensadorPosicion(int pIdPosicion)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerDispensadorPosicion", conexion);

                SqlParameter par;

                par = new SqlParameter();
                par.ParameterName = "@IdPosicion";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pIdPosicion;
                cmd.Parameters.Add(par);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                dataAdapter.Fill(ds, "tabla");

                // This Close only has an effect if the connection was already open before Fill,
                // since Fill leaves the connection in the state it found it.
                conexion.Close();

                // If the procedure returns no result set, the DataSet has no tables and this index
                // throws; the catch then closes the connection and rethrows.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                conexion.Close();

                throw ex;
            }

        }

        /// <summary>
        /// Trae el estado de las posiciones de una Estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public DataSet TraerEstadoPosiciones(int idEstacion)
        {
            // Unlike the hand-built readers, this method returns an empty DataSet on failure
            // instead of throwing, so callers see no tables rather than an exception.
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerEstadoPosiciones", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        // Fill opens the closed connection and closes it again. Returning from
                        // inside the using blocks then disposes both the command and the inherited
                        // connection.
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                // The empty DataSet has no tables, so reading Tables[0] on it throws; callers must
                // check Tables.Count first.
                DataSet resultado = new DataSet();
                return resultado;
            }
        }

        /// <summary>
        /// Trae todas las posiciones de una Estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public DataSet TraerPosiciones(int idEstacion)
        {
            // Same read pattern as TraerEstadoPosiciones, using the procedure that lists every
            // position of the station.
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPosiciones", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                DataSet resultado = new DataSet();
                return resultado;
            }
        }

        /// <summary>
        /// Trae una Posicion
        /// </summary>
        /// <param name="idPosicion"></param>
        /// <returns></returns>
        public DataSet TraerPosicion(int idPosicion)
        {
            // Same read pattern, keyed by the position id instead of the station id.
            try
            {
                using (conexion)
                {
                    SqlDataAdapter dataAdapter;

                    using (SqlCommand cmd = new SqlCommand("IOT_TraerPosicion", conexion))
                    {
                        cmd.Parameters.AddWithValue("@IdPosicion", idPosicion);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        var resultado = new DataSet();
                        using (dataAdapter = new SqlDataAdapter(cmd))
                            dataAdapter.Fill(resultado);
                        return resultado;
                    }
                }
            }
            catch (Exception ex)
            {
                DataSet resultado = new DataSet();
                return resultado;
            }
        }

        /// <summary>
        /// Reads the product of one grade through IOT_TraerProductoGrado. Like
        /// traerDispensadorPosicion, it throws on failure, including when no result set comes back.
        /// </summary>
        public DataTable traerProductoGrado(int pIdGrado)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerProductoGrado", conexion);

                SqlParameter par;

                par = new SqlParameter();
                par.ParameterName = "@IdGrado";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pIdGrado;
                cmd.Parameters.Add(par);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                dataAdapter.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                conexion.Close();

                throw ex;
            }

        }

        /// <summary>
        /// Trae los grados de una posicion
        /// </summary>
        /// <param name="pIdPosicion"></param>
        /// <returns></returns>
        public DataTable traerProductosPosicion(int pIdPosicion)
        {
            // Same hand-built read as traerDispensadorPosicion, keyed by position id. A result set
            // with no rows still returns a table, but no result set at all makes Tables[0] throw.
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerProductosPosicion", conexion);

                SqlParameter par;

                par = new SqlParameter();
                par.ParameterName = "@IdPosicion";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pIdPosicion;
                cmd.Parameters.Add(par);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                dataAdapter.Fill(ds, "tabla");

                conexion.Close();

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                conexion.Close();

                throw ex;
            }

        }

    }
}
