/*
 * Reads and writes warehouse, product-per-warehouse and inventory data through stored procedures
 * on the connection inherited from DAO. Each method runs one procedure. Reads fill a DataSet, and
 * writes send the fields of an entity or plain arguments as parameters. No method lets an
 * exception escape: reads return a DataSet, writes return false, 0 or -3. Each method wraps the
 * shared connection in a using block, so the connection is disposed when that block ends, even if
 * the call fails.
 */
using System.Collections.Generic;
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    public class BodegaDA : DAO
    {
        /// <summary>
        /// Never calls Open: SqlDataAdapter.Fill opens a closed connection itself and returns it to
        /// closed after loading, so the connection is open only while the rows are read.
        /// </summary>
        public DataSet TraerBodegasCanasta(int idEDS)
        {
            List<BodegaCanasta> bodegas = new List<BodegaCanasta>();
            try
            {
                DataSet Tabla = new DataSet();
                // The using disposes the inherited connection when the block ends, also when Fill
                // throws; the finally's Close runs after that.
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerBodegasCanastaEDS", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEDS", idEDS);
                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(Tabla);
                        }
                    }
                }
                return Tabla;
            }
            catch (Exception e)
            {
                // On failure the caller gets a DataSet with no tables, while a successful run
                // normally yields at least one table, so Tables.Count is how a caller can tell the
                // two apart.
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        public int InsertarBodega(BodegaCanasta bodega, LogOperacion logOperacion)
        {
            try
            {
                int resultado = 0;
                using (conexion)
                {

                    // ExecuteNonQuery, unlike Fill, needs a connection that is already open, so it
                    // is opened here.
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarBodega", conexion))
                    {

                        comando.Parameters.AddWithValue("@NombreBodega", bodega.Nombre);
                        comando.Parameters.AddWithValue("@NumeroIsla", bodega.NumIsla);
                        comando.Parameters.AddWithValue("@IdEstacion", bodega.IdEstacion);
                        comando.Parameters.AddWithValue("@Fecha", bodega.FechaActualizacion);
                        comando.Parameters.AddWithValue("@Activo", bodega.Activo);
                        comando.Parameters.AddWithValue("@Principal", bodega.Principal);
                        // The user id comes from the operation log argument, not from the
                        // warehouse entity.
                        comando.Parameters.AddWithValue("@IdUsuario", logOperacion.IdUsuario);
                        comando.Parameters.AddWithValue("@InvGlobal", bodega.InvGlobal);
                        // Declared as an Int output parameter, so its Value is only meaningful
                        // after ExecuteNonQuery has returned.
                        comando.Parameters.Add("@Resultado", SqlDbType.Int);
                        comando.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        // If the procedure leaves @Resultado NULL, Value is DBNull,
                        // Convert.ToInt32 throws InvalidCastException and the catch returns 0.
                        resultado = Convert.ToInt32(comando.Parameters["@Resultado"].Value);
                    }
                }
                return resultado;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerBodegasPorProducto(int idProductoCanastilla, int idEstacion)
        {
            try
            {
                DataSet tabla = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerBodegasPorProducto", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEDS", idEstacion);
                        comando.Parameters.AddWithValue("@IdProducto", idProductoCanastilla);
                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(tabla);
                        }
                    }
                }
                return tabla;
            }
            catch (Exception)
            {
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Follows the same pattern as TraerBodegasCanasta: Fill opens and closes the connection,
        /// and an exception yields a DataSet with no tables.
        /// </summary>
        public DataSet TraerProductosBodega(int idBodega)
        {
            List<BodegaCanasta> bodegas = new List<BodegaCanasta>();
            try
            {
                DataSet Tabla = new DataSet();
                using (conexion)
                {
                    using (SqlCommand comando = new SqlCommand("IOT_TraerProductosBodegaEDS", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdBodega", idBodega);
                        comando.CommandType = CommandType.StoredProcedure;

                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(Tabla);
                        }
                    }
                }
                return Tabla;
            }
            catch (Exception e)
            {
                return new DataSet();
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Sends only the state flags and the id keys, not the name or island number. Returns true
        /// whenever ExecuteNonQuery completes without an exception, however many rows it touched.
        /// </summary>
        public bool ActualizarBodegaCanasta(BodegaCanasta pr)
        {
            try
            {

                using (conexion)
                {

                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_ActualizarBodegaCanasta", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdBodega", pr.IdBodega);
                        comando.Parameters.AddWithValue("@IdEstacion", pr.IdEstacion);
                        comando.Parameters.AddWithValue("@Activo", pr.Activo);
                        comando.Parameters.AddWithValue("@Principal", pr.Principal);
                        comando.Parameters.AddWithValue("@InvGlobal", pr.InvGlobal);
                        // The timestamp is the local clock of this process at call time, not a
                        // date carried by the entity.
                        comando.Parameters.AddWithValue("@FechaActualizacion", DateTime.Now);

                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conexion.Close();
            }

        }

        /// <summary>
        /// Each field of the model is passed through unchanged, including TipoActualizacion.
        /// Success means only that the procedure ran without throwing; its row count is not
        /// checked.
        /// </summary>
        public bool InsertarProductoBodega(ProductoBodegaModel productoBodega)
        {
            try
            {
                using (conexion)
                {

                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_InsertarProductoBodega", conexion))
                    {

                        comando.Parameters.AddWithValue("@IdBodega", productoBodega.IdBodega);
                        comando.Parameters.AddWithValue("@IdProductoCanastilla", productoBodega.IdProductoCanastilla);
                        comando.Parameters.AddWithValue("@StockMaximo", productoBodega.StockMaximo);
                        comando.Parameters.AddWithValue("@StockMinimo", productoBodega.StockMinimo);
                        comando.Parameters.AddWithValue("@StockActual", productoBodega.StockActual);
                        comando.Parameters.AddWithValue("@FechaActualizacion", productoBodega.FechaActualizacion);
                        comando.Parameters.AddWithValue("@Activo", productoBodega.Activo);
                        comando.Parameters.AddWithValue("@IdUsuario", productoBodega.IdUsuario);
                        comando.Parameters.AddWithValue("@TipoActualizacion", productoBodega.TipoActualizacion);  

                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// The DataSet is created before the try so that the catch can return the same instance. On
        /// failure the caller may get that object with no tables.
        /// </summary>
        public DataSet TraerInvGeneralProducto(int idProducto, int idEstacion)
        {
            DataSet inventarioProducto = new DataSet();
            try
            {
                using (conexion)
                {
                    // The connection is opened explicitly, so Fill leaves it open afterwards. The
                    // using block then closes and disposes it.
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerInvGeneralProducto", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.Parameters.AddWithValue("@IdProducto", idProducto);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(inventarioProducto);
                        }
                    }
                }
                return inventarioProducto;
            }
            catch (Exception)
            {
                return inventarioProducto;
            }
            finally
            {
                conexion.Close();
            }

        }
        public DataSet TraerInventarioProductoPorPosicion(int idProducto, int idPosicion, int idEstacion)
        {
            DataSet inventarioProductoPosicion = new DataSet();
            try
            {
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerInventarioProductoPorPosicion", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.Parameters.AddWithValue("@IdPosicion", idPosicion);
                        comando.Parameters.AddWithValue("@IdProducto", idProducto);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(inventarioProductoPosicion);
                        }
                    }
                }
                return inventarioProductoPosicion;
            }
            catch (Exception)
            {
                return inventarioProductoPosicion;
            }
            finally
            {
                conexion.Close();
            }
        }

        public DataSet TraerInventarioProducto(int idProducto, int idEstacion, int idIsla)
        {

            DataSet inventarioProductoPosicion = new DataSet();
            try
            {
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_TraerInventarioProducto", conexion))
                    {
                        comando.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        comando.Parameters.AddWithValue("@NumIsla", idIsla);
                        comando.Parameters.AddWithValue("@IdProducto", idProducto);

                        comando.CommandType = CommandType.StoredProcedure;
                        using (SqlDataAdapter da = new SqlDataAdapter(comando))
                        {
                            da.Fill(inventarioProductoPosicion);
                        }
                    }
                }
                return inventarioProductoPosicion;
            }
            catch (Exception)
            {
                return inventarioProductoPosicion;
            }
            finally
            {
                conexion.Close();
            }
        }

        public bool CambiarStockBodega(int idBodega, int idProductoCanastilla, int numE, int idUsuario, string tipoAjuste, out int resultado)
        {
            try
            {
                // An out parameter must be assigned on every path before the method returns, so it
                // is set here and set again in the catch.
                resultado = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand comando = new SqlCommand("IOT_CambiarStockBodega", conexion))
                    {

                        comando.Parameters.AddWithValue("@IdBodega", idBodega);
                        comando.Parameters.AddWithValue("@IdProducto", idProductoCanastilla);
                        // numE is passed as @Cantidad unchanged; how it combines with @TipoAjuste
                        // is decided inside the procedure.
                        comando.Parameters.AddWithValue("@Cantidad", numE);
                        comando.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        comando.Parameters.AddWithValue("@TipoAjuste", tipoAjuste);
                        // The adjustment date is this process's local time when the call is made.
                        comando.Parameters.AddWithValue("@Fecha", DateTime.Now);
                        comando.Parameters.Add("@Respuesta", SqlDbType.Int);
                        comando.Parameters["@Respuesta"].Direction = ParameterDirection.Output;
                        

                        comando.CommandType = CommandType.StoredProcedure;

                        comando.CommandType = CommandType.StoredProcedure;
                        comando.ExecuteNonQuery();

                        resultado = Convert.ToInt32(comando.Parameters["@Respuesta"].Value);

                    }
                }


                return true;
            }
            catch (Exception)
            {
                // -3 marks a failure on the client side, as opposed to any code the procedure
                // returned.
                resultado = -3;
                return false;
            }
            finally
            {
                conexion.Close();
            }
        }


    }
}
