/*
 * Reads product catalog data: all products, the products stocked in a station's tanks, a product
 * by system type, and the price levels. Three methods call stored procedures, close the inherited
 * connection themselves and rethrow failures. TraerProductosEDS instead runs an inline
 * parameterized query and returns an empty DataTable on any failure.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TelleVo
{
    public class ProductoDA : DAO
    {
        public DataTable traerProductos()
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerProductos", conexion);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                // Fill opens and closes the connection around the procedure call, so no explicit
                // Open is needed before it.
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
        /// Trae los productos que maneja una EDS
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <returns></returns>
        public DataTable TraerProductosEDS(int pIdEstacion)
        {
            try
            {
                //
                // Create database connection & SqlCommand object, then add parameters and execute.
                //
                DataSet ds = new DataSet();
                using (conexion)
                {
                    using (SqlCommand cmd = conexion.CreateCommand())
                    {
                        cmd.Connection = conexion;
                        // Joins Tanque to PRODUCTO and FamiliaProducto without DISTINCT, so a
                        // product held in two tanks of the same station comes back as two rows.
                        cmd.CommandText = "SELECT P.IdProducto,P.Nombre,P.Activo,P.IdFamiliaProducto,F.Nombre NombreFamiliaProducto FROM Tanque T INNER JOIN PRODUCTO P ON T.IdProducto = P.IdProducto INNER JOiN FamiliaProducto f ON p.IdFamiliaProducto = f.IdFamiliaProducto WHERE T.IdEstacion = @IdEstacion";
                        // The station id is bound as a typed Int parameter rather than pasted into
                        // the SQL text, and CommandType stays Text by default.
                        cmd.Parameters.Add("@IdEstacion", SqlDbType.Int);
                        cmd.Parameters["@IdEstacion"].Value = pIdEstacion;

                        using (SqlDataAdapter adaptador = new SqlDataAdapter(cmd))
                            adaptador.Fill(ds);
                    }
                }

                // Guarding Tables[0] with the count means the method always returns a DataTable,
                // even when Fill added none.
                if (ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                else
                {
                    return new DataTable();
                }
                
            }
            catch (Exception ex)
            {
                //
                // En caso de error se debe enviar un objeto de tipo DataTableVacio

                return new DataTable();
            }

        }

        public DataTable traerProductoTipoSistema(int pIdProducto, string pIdTipoSistema)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerProductoTipoSistema", conexion);

                SqlParameter par;

                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                par = new SqlParameter();
                par.ParameterName = "@IdGrado";
                par.SqlDbType = SqlDbType.Int;
                par.Value = pIdProducto;
                cmd.Parameters.Add(par);

                par = new SqlParameter();
                par.ParameterName = "@IdTipoSistema";
                par.SqlDbType = SqlDbType.VarChar;
                par.Value = pIdTipoSistema;
                cmd.Parameters.Add(par);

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
        /// Lists every price level from IOT_TraerNivelPrecio with no filter. Fill opens and closes
        /// the connection, and a missing result set makes Tables[0] throw into the rethrowing
        /// catch.
        /// </summary>
        public DataTable traerNivelesPrecio()
        {
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("IOT_TraerNivelPrecio", conexion);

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
