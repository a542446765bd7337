/*
 * Reads and changes the products and stock of a station's warehouses through BodegaDA, turning its
 * DataSets into model lists and counts. Each method assigns a new BodegaDA to the shared field
 * before using it, and the mapping methods read only the first table with exact-type casts. Most
 * methods turn an exception into a fallback value (an empty list, 0, false, or -3 in the out
 * code), but TraerBodegasCanasta and TraerProductosBodega let exceptions reach the caller. Both
 * stock changes go through one data call with a signed amount.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    public class BodegaBL
    {
        /// <summary>
        /// No constructor sets this field; every method overwrites it with a fresh instance before
        /// first use.
        /// </summary>
        private BodegaDA bodegaDA;

        /// <summary>
        /// No try/catch here. A missing first table, a DBNull cell or a column of another type
        /// makes the direct casts throw to the caller, and int columns must be exactly Int32
        /// because unboxing does not convert.
        /// </summary>
        public List<BodegaCanasta> TraerBodegasCanasta(int idEDS)
        {
            bodegaDA = new BodegaDA();
            List<BodegaCanasta> Bodegas = new List<BodegaCanasta>();
            DataSet dsBodega = bodegaDA.TraerBodegasCanasta(idEDS);
            foreach (DataRow row in dsBodega.Tables[0].Rows)
            {
                BodegaCanasta bodega = new BodegaCanasta();
                bodega.IdBodega = (int)row["IdBodega"];
                bodega.NumIsla = (int)row["NumIsla"];
                bodega.IdEstacion = (int)row["IdEstacion"];
                bodega.Nombre = (string)row["Nombre"];
                bodega.FechaActualizacion = (DateTime)row["FechaActualizacion"];
                bodega.Activo = (bool)row["Activo"];
                bodega.Principal = (bool)row["Principal"];
                bodega.InvGlobal = (bool)row["InvGlobal"];
                Bodegas.Add(bodega);
            }
            return Bodegas;
        }

        /// <summary>
        /// Unlike the method above, any error here yields an empty list.
        /// </summary>
        public List<ProductoBodegaModel> TraerBodegasPorProducto(int idProductoCanastilla, int idEstacion)
        {
            bodegaDA = new BodegaDA();
            try
            {
                List<ProductoBodegaModel> prodBodegas = new List<ProductoBodegaModel>();
                DataSet dsProdBodega = bodegaDA.TraerBodegasPorProducto(idProductoCanastilla, idEstacion);
                foreach (DataRow row in dsProdBodega.Tables[0].Rows)
                {
                    ProductoBodegaModel proBodega = new ProductoBodegaModel();
                    proBodega.IdBodega = (int)row["IdBodega"];
                    proBodega.StockMinimo = (int)row["StockMinimo"];
                    proBodega.StockMaximo = (int)row["StockMaximo"];
                    proBodega.StockActual = (int)row["StockActual"];
                    proBodega.ControlInventario = false;
                    // ControlInventario is the only column allowed to be DBNull, and then it stays
                    // false. Activo is read from the ActivoProducto column.
                    if (!System.DBNull.Value.Equals(row["ControlInventario"]))
                    {
                        proBodega.ControlInventario = (bool)row["ControlInventario"];
                    }
                    proBodega.IdProductoCanastilla = (int)row["IdProductoCanastilla"];
                    proBodega.Activo = (bool)row["ActivoProducto"];
                    prodBodegas.Add(proBodega);
                }
                return prodBodegas;
            }
            catch (Exception)
            {
                List<ProductoBodegaModel> prodBodegas = new List<ProductoBodegaModel>();
                return prodBodegas;
            }
        }

        /// <summary>
        /// Returns whatever number the data layer gives for the insert, or 0 when the call throws.
        /// </summary>
        public int InsertarBodega(BodegaCanasta bodega, LogOperacion logOperacion)
        {
            bodegaDA = new BodegaDA();
            try
            {
                return bodegaDA.InsertarBodega(bodega, logOperacion);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// No try/catch, so errors reach the caller. CodigoBarras goes through ToString and becomes
        /// an empty string on DBNull, while every other column must be non-null and of the exact
        /// type.
        /// </summary>
        public List<ProductoBodegaTablaModel> TraerProductosBodega(int idBodega)
        {
            bodegaDA = new BodegaDA();
            List<ProductoBodegaTablaModel> productosBodegas = new List<ProductoBodegaTablaModel>();
            DataSet dsBodega = bodegaDA.TraerProductosBodega(idBodega);
            foreach (DataRow row in dsBodega.Tables[0].Rows)
            {
                ProductoBodegaTablaModel proBodega = new ProductoBodegaTablaModel();
                proBodega.IdBodega = (int)row["IdBodega"];
                proBodega.IdProductoCanastilla = (int)row["IdProductoCanastilla"];
                proBodega.Nombre = (string)row["Nombre"];
                proBodega.CodigoSistema = (string)row["CodigoSistema"];
                proBodega.CodigoBarras = row["CodigoBarras"].ToString();
                proBodega.Activo = (bool)row["Activo"];
                proBodega.StockMaximo = (int)row["StockMaximo"];
                proBodega.StockMinimo = (int)row["StockMinimo"];
                proBodega.StockActual = (int)row["StockActual"];
                proBodega.FechaActualizacion = (DateTime)row["FechaActualizacion"];
                proBodega.IdUsuario = (int)row["IdUsuario"];
                proBodega.TipoActualizacion = (string)row["TipoActualizacion"];
                productosBodegas.Add(proBodega);
            }
            return productosBodegas;
        }

        /// <summary>
        /// The amount is negated before the shared stock-change call, so a request of 5 reaches
        /// CambiarStockBodega as -5, and a negative numE would raise the stock.
        /// </summary>
        public bool DisminuirStockBodega(int idBodega, int idProductoCanastilla, int numE, int idUsuario, string tipoAjuste, out int respuesta)
        {
            bodegaDA = new BodegaDA();
            try
            {
                numE = numE * -1; ;
                return bodegaDA.CambiarStockBodega(idBodega, idProductoCanastilla, numE, idUsuario, tipoAjuste, out respuesta);
            }
            catch (Exception)
            {
                // On an exception the out code is -3 and the result is false; otherwise both come
                // unchanged from the data layer.
                respuesta = -3;
                return false;
            }
        }

        /// <summary>
        /// This method and ActualizarBodegaCanasta below return the data layer's result, or false
        /// when it throws.
        /// </summary>
        public bool InsertarProductoBodega(ProductoBodegaModel productoBodega)
        {
            bodegaDA = new BodegaDA();
            try
            {
                return bodegaDA.InsertarProductoBodega(productoBodega);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool ActualizarBodegaCanasta(BodegaCanasta pr)
        {
            bodegaDA = new BodegaDA();
            try
            {
                return bodegaDA.ActualizarBodegaCanasta(pr);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same data call as DisminuirStockBodega but passes numE as is, so only the sign
        /// of numE decides the direction of the change.
        /// </summary>
        public bool AumentarStockBodega(int idBodega, int idProductoCanastilla, int numE, int idUsuario, string tipoAjuste, out int respuesta)
        {
            bodegaDA = new BodegaDA();
            try
            {
                return bodegaDA.CambiarStockBodega(idBodega, idProductoCanastilla, numE, idUsuario, tipoAjuste, out respuesta);
            }
            catch (Exception)
            {
                respuesta = -3;
                return false;
            }
        }

        /// <summary>
        /// Only the first row counts: its StockActual is returned and its InvGlobal goes to the out
        /// parameter. With no rows, or on any error, the result is 0 and InvGlobal stays false,
        /// since it is set before the try.
        /// </summary>
        public int TraerInventarioProducto(int idProducto, int idEstacion, int idIsla, out bool InvGlobal)
        {
            bodegaDA = new BodegaDA();
            int cantidad = 0;
            InvGlobal = false;
            try
            {
                DataSet dsInventario = bodegaDA.TraerInventarioProducto(idProducto, idEstacion, idIsla);
                foreach (DataRow rowInventario in dsInventario.Tables[0].Rows)
                {
                    cantidad = (int)rowInventario["StockActual"];
                    InvGlobal = System.Convert.ToBoolean(rowInventario["InvGlobal"]);
                    break;
                }

                return cantidad;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same first-row rule without the flag: returns 0 when there is no row or the call fails.
        /// </summary>
        public int TraerInvGeneralProducto(int idProducto, int idEstacion)
        {
            bodegaDA = new BodegaDA();
            int cantidad = 0;
            try
            {
                DataSet dsInventario = bodegaDA.TraerInvGeneralProducto(idProducto, idEstacion);
                foreach (DataRow rowInventario in dsInventario.Tables[0].Rows)
                {
                    cantidad = (int)rowInventario["StockActual"];
                    break;
                }

                return cantidad;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int TraerInventarioProductoPorPosicion(int idProducto, int idEstacion, int idPosicion, int cantidad)
        {
            bodegaDA = new BodegaDA();
            int cantidadInventario = 0;
            bool controlInventario = true;
            try
            {
                DataSet dsInventario = bodegaDA.TraerInventarioProductoPorPosicion(idProducto, idPosicion, idEstacion);

                bool invGeneral = false;
                // The loop returns the figure from the last row it reaches. A row short of
                // cantidad ends the loop if it does not control inventory; otherwise it counts as
                // 0 and the next row is tried. A row that covers cantidad ends the loop unless it
                // is principal and no row so far had InvGlobal. Example with cantidad 3: a
                // controlled row with stock 2 gives 0 and the loop moves on, then a principal row
                // with stock 10 sets 10, and with no rows left the result is 10.
                foreach (DataRow rowInventario in dsInventario.Tables[0].Rows)
                {
                    // The flag is OR-ed across the rows visited, so once any row sets it, it stays
                    // true for the rest of the loop.
                    invGeneral |= System.Convert.ToBoolean(rowInventario["InvGlobal"]);
                    bool principal = System.Convert.ToBoolean(rowInventario["Principal"]);

                    cantidadInventario = (int)rowInventario["StockActual"];
                    controlInventario = System.Convert.ToBoolean(rowInventario["ControlInventario"]);

                    if (cantidad > cantidadInventario)
                    {
                        if (!controlInventario)
                            break;
                        else
                        {
                            cantidadInventario = 0;
                            controlInventario = true;
                        }

                    }
                    else if (!principal || invGeneral)
                    {
                        break;
                    }

                }

                // When any visited row had InvGlobal, the station-wide stock replaces whatever
                // figure the loop picked.
                if (invGeneral)
                {
                    cantidadInventario = TraerInvGeneralProducto(idProducto, idEstacion);
                }

                // With no rows the result is 0. Any error, such as a DBNull in a column read with
                // Convert.ToBoolean, also leads to 0 through the catch.
                return cantidadInventario;
            }
            catch (Exception)
            {
                controlInventario = true;
                return 0;
            }
        }
    }
}
