/*
 * Turns the DataTables returned by TelleVo.ProductoDA into product entities: all products, the
 * products of one station, price levels, and the product-system pairing for a grade. Each method
 * makes one data-access call, walks the rows by index and reads named columns through ToString.
 * Numeric and boolean columns go through int.Parse and bool.Parse, so a DBNull cell, whose
 * ToString is empty, throws a FormatException instead of getting a default. No method catches
 * exceptions, so they reach the caller. traerProductos and TraerProductosEDS use the shared field
 * instance, while the other two methods construct their own ProductoDA.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelleVo;
using Entidades;
using System.Data.SqlClient;

namespace IOTControl
{
    public class ProductoBL
    {
        /// <summary>
        /// Data-access instance created with each ProductoBL and used by traerProductos and
        /// TraerProductosEDS.
        /// </summary>
        private TelleVo.ProductoDA productoDA = new TelleVo.ProductoDA();

        /// <summary>
        /// Metodo que trae todos los productos
        /// </summary>
        /// <returns></returns>
		public List<Producto> traerProductos()
        {
            DataTable dt = new DataTable();

            dt = productoDA.traerProductos();


            // An empty table gives an empty list, never null.
            List<Producto> lista = new List<Producto>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Producto row = new Producto();

                row.idProducto = int.Parse(dt.Rows[i]["IdProducto"].ToString());
                row.nombreProducto = dt.Rows[i]["Nombre"].ToString();
                // bool.Parse accepts only "True" or "False" text, in any case, so the Activo cell
                // must hold a boolean value. IdFamiliaProducto is kept as a string and is not
                // parsed.
                row.activo = bool.Parse(dt.Rows[i]["Activo"].ToString());
                row.idFamiliaProducto = dt.Rows[i]["IdFamiliaProducto"].ToString();
                row.nombreFamiliaProducto = dt.Rows[i]["NombreFamiliaProducto"].ToString();

                lista.Add(row);
            }

            return lista;
        }
			
        /// <summary>
        /// Metodo que trae la información del producto según el grado y tipo de sistema asignado a la estación.
        /// </summary>
        /// <param name="pIdGrado"></param>
        /// <param name="pIdTipoSistema"></param>
        /// <returns></returns>
        public ProductoTipoSistema traerProductoTipoSistema(int pIdGrado, String pIdTipoSistema)
        {
            TelleVo.ProductoDA productoDA = new TelleVo.ProductoDA();
            DataTable dt = new DataTable();
            dt = productoDA.traerProductoTipoSistema(pIdGrado, pIdTipoSistema);

            ProductoTipoSistema productoTipoSistema = new ProductoTipoSistema();

            // With no matching row the caller gets a new ProductoTipoSistema with default values
            // instead of null. With several rows only the first is used.
            if (dt.Rows.Count > 0)
            {

                productoTipoSistema.idProducto = int.Parse(dt.Rows[0]["IdProducto"].ToString());
                productoTipoSistema.idTipoSistema = dt.Rows[0]["IdTipoSistema"].ToString();
                productoTipoSistema.codigoProductoSistema = int.Parse(dt.Rows[0]["CodigoProductoSistema"].ToString());
            }

            return productoTipoSistema;
        }

        /// <summary>
        /// Metodo para traer los niveles de precios
        /// </summary>
        /// <returns></returns>
        public List<NivelPrecio> traerNivelesPrecio()
        {
            ProductoDA productoDA = new ProductoDA();
            DataTable dt = new DataTable();
            dt = productoDA.traerNivelesPrecio();

            List<NivelPrecio> lista = new List<NivelPrecio>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                
                NivelPrecio row = new NivelPrecio();

                row.idNivelPrecio = int.Parse(dt.Rows[i]["IdNivelPrecio"].ToString());
                row.nivelPrecio = dt.Rows[i]["Nombre"].ToString();
                row.descripcion = dt.Rows[i]["Descripcion"].ToString();

                lista.Add(row);
            }

            return lista;
        }

        /// <summary>
        /// Metodo que trae todos los productos de una EDS
        /// </summary>
        /// <returns></returns>
        public List<Producto> TraerProductosEDS(int pIdEstacion)
        {
            DataTable dt = new DataTable();

            dt = productoDA.TraerProductosEDS(pIdEstacion);


            List<Producto> lista = new List<Producto>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Producto row = new Producto();

                // Reads the same five columns as traerProductos, so a mapping change in one
                // belongs in the other too.
                row.idProducto = int.Parse(dt.Rows[i]["IdProducto"].ToString());
                row.nombreProducto = dt.Rows[i]["Nombre"].ToString();
                row.activo = bool.Parse(dt.Rows[i]["Activo"].ToString());
                row.idFamiliaProducto = dt.Rows[i]["IdFamiliaProducto"].ToString();
                row.nombreFamiliaProducto = dt.Rows[i]["NombreFamiliaProducto"].ToString();

                lista.Add(row);
            }

            return lista;
        }
	}
}
