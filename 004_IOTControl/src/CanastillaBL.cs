/*
 * Maps between entity objects (shop categories and products, billing resolutions, sales and
 * islands) and the DataSets that CanastillaDA returns. Write methods unpack an entity into the
 * scalar arguments of a CanastillaDA call and turn any exception into a fixed result: 0, false or
 * -1. Read methods call CanastillaDA and copy each DataRow column into a new entity with Convert
 * calls, mostly without catching errors. Each public method first replaces the canastillaDA field
 * with a new instance, so no method depends on an earlier call and they can be used in any order.
 * The sale readers also rebuild nested detail and payment lists, either from separate result
 * tables or by grouping flattened joined rows.
 */
using TelleVo;
using Entidades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// canastillaDA is the only field, and each method reads it only right after assigning it, so
    /// nothing passes from one call to the next through it.
    /// </summary>
    public class CanastillaBL
    {
        
        //Instancia a primera capa de acceso a datos
        private CanastillaDA canastillaDA;

        //--------------------------------------------
        //INICIO CATEGORIA PRODUCTO CANASTILLA
        //--------------------------------------------
        #region CategoriaProductoCanastilla

        public int ActualizarCategoriaProductoCanastilla(CategoriaProductoCanastilla categoriaProductoCanastilla)
        {
            
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // The whole data-layer call sits inside the try, so any exception becomes the result
            // 0, including a NullReferenceException when categoriaProductoCanastilla is null.
            // Callers must read 0 as a failed update.
            try
            {
                // IdCategoriaProducto picks the row to change. NombreCategoria, IdPropietarioEDS
                // and Activo are sent as the new values, and the integer from the data layer is
                // returned unchanged.
                return canastillaDA.ActualizarCategoriaProductoCanastilla(categoriaProductoCanastilla.IdCategoriaProducto, categoriaProductoCanastilla.NombreCategoria, categoriaProductoCanastilla.IdPropietarioEDS, categoriaProductoCanastilla.Activo);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Inserts a category from its name, owner and active flag. IdCategoriaProducto is not
        /// sent, so any value the caller set there is ignored.
        /// </summary>
        public int InsertarCategoriaProductoCanastilla(CategoriaProductoCanastilla categoriaProductoCanastilla)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // Same failure rule as the update: any exception, a null argument included, yields 0.
            try
            {
                return canastillaDA.InsertarCategoriaProductoCanastilla(categoriaProductoCanastilla.NombreCategoria, categoriaProductoCanastilla.IdPropietarioEDS, categoriaProductoCanastilla.Activo);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads one category by id and copies its four columns into a new object.
        /// </summary>
        public CategoriaProductoCanastilla TraerCategoriaProductoCanastilla(int idCategoriaProducto)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // There is no try here. When the query returns no row, Rows[0] throws
            // IndexOutOfRangeException to the caller, and a DBNull in Activo or either id column
            // makes Convert throw InvalidCastException.
            DataRow drCategoria = canastillaDA.TraerCategoriaProductoCanastilla(idCategoriaProducto).Tables[0].Rows[0];

            // Convert.ToString turns a DBNull name into an empty string, so NombreCategoria is the
            // only column that tolerates a missing value.
            CategoriaProductoCanastilla categoriaProducto = new CategoriaProductoCanastilla
            {
                Activo              = Convert.ToBoolean(drCategoria["Activo"]),
                IdCategoriaProducto = Convert.ToInt32(drCategoria["IdCategoriaProducto"]),
                IdPropietarioEDS    = Convert.ToInt32(drCategoria["IdPropietarioEDS"]),
                NombreCategoria     = Convert.ToString(drCategoria["NombreCategoria"])
            };

            return categoriaProducto;
        }

        /// <summary>
        /// Lists all categories of one owner. An empty result table gives an empty list, not null.
        /// </summary>
        public List<CategoriaProductoCanastilla> TraerCategoriasProductoCanastilla(int idPropietarioEDS)
        {
            //Nueva instancia de base de datos
            canastillaDA = new CanastillaDA();

            //Lista de resultado
            List<CategoriaProductoCanastilla> listCategorias = new List<CategoriaProductoCanastilla>();

            // Makes one object per row, in the order the data layer returned the rows.
            foreach (DataRow drCategoria in canastillaDA.TraerCategoriasProductoCanastilla(idPropietarioEDS).Tables[0].Rows)
            {
                CategoriaProductoCanastilla categoriaProducto = new CategoriaProductoCanastilla();

                categoriaProducto.Activo            = Convert.ToBoolean(drCategoria["Activo"]);
                categoriaProducto.IdCategoriaProducto = Convert.ToInt32(drCategoria["IdCategoriaProducto"]);
                categoriaProducto.IdPropietarioEDS  = Convert.ToInt32(drCategoria["IdPropietarioEDS"]);
                categoriaProducto.NombreCategoria   = Convert.ToString(drCategoria["NombreCategoria"]);

                listCategorias.Add(categoriaProducto);
            }


            return listCategorias;
        }
        #endregion
        //--------------------------------------------
        //FIN CATEGORIA PRODUCTO CANASTILLA
        //--------------------------------------------


        //--------------------------------------------
        //INICIO PRODUCTO CANASTILLA
        //--------------------------------------------
        #region ProductoCanastilla

        public int ActualizarProductoCanastilla(ProductoCanastilla productoCanastilla)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // Any exception from unpacking the product or from the data layer becomes 0.
            try
            {
                // IdProducto locates the row, and the other ten values are written exactly as they
                // sit on the object.
                return canastillaDA.ActualizarProductoCanastilla(productoCanastilla.IdProducto, productoCanastilla.Nombre, productoCanastilla.Descripcion,
                                                                productoCanastilla.Precio, productoCanastilla.Impuesto, productoCanastilla.IdCategoriaProducto,
                                                                productoCanastilla.CodigoSistema, productoCanastilla.Activo, productoCanastilla.IdPropietarioEDS,
                                                                productoCanastilla.CodigoBarras,productoCanastilla.ControlInventario);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Inserts a product and tags the insert with the station and user taken from logOperacion.
        /// The product's own IdProducto is not sent.
        /// </summary>
        public int InsertarProductoCanastilla(ProductoCanastilla productoCanastilla, LogOperacion logOperacion)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // A null product or a null logOperacion raises NullReferenceException inside the try.
            // Both cases then return 0, the same as a database failure.
            try
            {
                return canastillaDA.InsertarProductoCanastilla(productoCanastilla.Nombre, productoCanastilla.Descripcion,
                                                            productoCanastilla.Precio, productoCanastilla.Impuesto, productoCanastilla.IdCategoriaProducto,
                                                            productoCanastilla.CodigoSistema, productoCanastilla.Activo, productoCanastilla.IdPropietarioEDS,
                                                            productoCanastilla.CodigoBarras, productoCanastilla.ControlInventario, logOperacion.IdEstacion, logOperacion.IdUsuario);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads one product. Unlike the category reader, it checks that a table and a row exist,
        /// and otherwise returns an object left with its default field values.
        /// </summary>
        public ProductoCanastilla TraerProductoCanastilla(int idProductoCanastilla)
        {
            //Nueva instancia de base de datos
            canastillaDA = new CanastillaDA();

            DataSet lista = canastillaDA.TraerProductoCanastilla(idProductoCanastilla);

            // Created before the check, so this method never returns null, even when nothing is
            // found.
            ProductoCanastilla producto = new ProductoCanastilla();

            // Both tests are needed: with no tables, Tables[0] would throw, and with an empty
            // table, Rows[0] would throw.
            if (lista.Tables.Count > 0 && lista.Tables[0].Rows.Count > 0)
            {
                DataRow drProducto = lista.Tables[0].Rows[0];

                // ControlInventario can hold DBNull. It is set to false first and overwritten only
                // when the column holds a value, because Convert.ToBoolean throws on DBNull.
                producto.ControlInventario = false;

                if (!DBNull.Value.Equals(drProducto["ControlInventario"]))
                {
                    producto.ControlInventario = Convert.ToBoolean(drProducto["ControlInventario"]);
                }
                producto.Activo = Convert.ToBoolean(drProducto["Activo"]);
                // Cantidad is not read from the row, so every product loaded here starts with a
                // quantity of 1.
                producto.Cantidad = 1;
                producto.CodigoBarras = Convert.ToString(drProducto["CodigoBarras"]);
                producto.CodigoSistema = Convert.ToString(drProducto["CodigoSistema"]);
                producto.Descripcion = Convert.ToString(drProducto["DescripcionProducto"]);
                producto.IdCategoriaProducto = Convert.ToInt32(drProducto["IdCategoriaProducto"]);
                // The id comes from the IdProductoCanastilla column and the description from
                // DescripcionProducto, so the query's column names differ from the property names.
                producto.IdProducto = Convert.ToInt32(drProducto["IdProductoCanastilla"]);
                producto.IdPropietarioEDS = Convert.ToInt32(drProducto["IdPropietarioEDS"]);
                // Imagen is always set to an empty string here.
                producto.Imagen = ""; //AUN NO SE TIENE
                // Impuesto is converted with Convert.ToInt32, which rounds a fractional value to
                // the nearest even integer. For example, a stored 19.5 becomes 20 and 18.5 becomes
                // 18.
                producto.Impuesto = Convert.ToInt32(drProducto["Impuesto"]);
                producto.Nombre = Convert.ToString(drProducto["NombreProducto"]);
                producto.NombreCategoriaProducto = Convert.ToString(drProducto["NombreCategoriaProducto"]);
                producto.Precio = Convert.ToDecimal(drProducto["PrecioUnitario"]);
            }
            // Returned whether or not a row was found, so a null check cannot tell the caller that
            // nothing was found.
            return producto;
        }

        /// <summary>
        /// Lists the products of one category, one object per row in the order the data layer
        /// returns them. An empty table gives an empty list.
        /// </summary>
        public List<ProductoCanastilla> TraerProductosCanastillaPorCategoria(int idCategoriaProductoCanastilla)
        {
            //Nueva instancia de base de datos
            canastillaDA = new CanastillaDA();

            //Lista de resultado
            List<ProductoCanastilla> listProductos = new List<ProductoCanastilla>();

            // Tables[0] is indexed without a count check, so a DataSet with no tables throws here.
            foreach (DataRow drProducto in canastillaDA.TraerProductosCanastillaPorCategoria(idCategoriaProductoCanastilla).Tables[0].Rows)
            {
                ProductoCanastilla producto = new ProductoCanastilla();

                producto.Activo                 = Convert.ToBoolean(drProducto["Activo"]);
                // Same DBNull handling as in TraerProductoCanastilla: false unless the column
                // holds a value.
                producto.ControlInventario = false;

                if (!DBNull.Value.Equals(drProducto["ControlInventario"]))
                {
                    producto.ControlInventario = Convert.ToBoolean(drProducto["ControlInventario"]);
                }
                producto.Cantidad               = 1;
                producto.CodigoBarras           = Convert.ToString(drProducto["CodigoBarras"]);
                producto.CodigoSistema          = Convert.ToString(drProducto["CodigoSistema"]);
                producto.Descripcion            = Convert.ToString(drProducto["DescripcionProducto"]);
                producto.IdCategoriaProducto    = Convert.ToInt32(drProducto["IdCategoriaProducto"]);
                producto.IdProducto             = Convert.ToInt32(drProducto["IdProductoCanastilla"]);
                producto.IdPropietarioEDS       = Convert.ToInt32(drProducto["IdPropietarioEDS"]);
                producto.Imagen                 = ""; //AUN NO SE TIENE
                // The stored Impuesto is divided by 100 in decimal arithmetic, so a column value
                // of 19 becomes 0.19 and 5 becomes 0.05.
                producto.Impuesto               = Convert.ToDecimal(drProducto["Impuesto"])/100;
                producto.Nombre                 = Convert.ToString(drProducto["NombreProducto"]);
                producto.NombreCategoriaProducto= Convert.ToString(drProducto["NombreCategoriaProducto"]);
                producto.Precio                 = Convert.ToDecimal(drProducto["PrecioUnitario"]);
              
                listProductos.Add(producto);
            }


            return listProductos;
        }

        /// <summary>
        /// Same mapping as the category lister, but filtered by owner instead of by category, so
        /// one owner's whole catalogue comes back in row order.
        /// </summary>
        public List<ProductoCanastilla> TraerProductosCanastillaPorPropietarioEDS(int idPropietarioEDS)
        {
            //Nueva instancia de base de datos
            canastillaDA = new CanastillaDA();

            //Lista de resultado
            List<ProductoCanastilla> listProductos = new List<ProductoCanastilla>();

            foreach (DataRow drProducto in canastillaDA.TraerProductosCanastillaPorPropietarioEDS(idPropietarioEDS).Tables[0].Rows)
            {
                ProductoCanastilla producto = new ProductoCanastilla();

                producto.Activo = Convert.ToBoolean(drProducto["Activo"]);
                producto.ControlInventario = false;

                if (!DBNull.Value.Equals(drProducto["ControlInventario"]))
                {
                    producto.ControlInventario = Convert.ToBoolean(drProducto["ControlInventario"]);
                }
                producto.Cantidad = 1;
                producto.CodigoBarras = Convert.ToString(drProducto["CodigoBarras"]);
                producto.CodigoSistema = Convert.ToString(drProducto["CodigoSistema"]);
                producto.Descripcion = Convert.ToString(drProducto["DescripcionProducto"]);
                producto.IdCategoriaProducto = Convert.ToInt32(drProducto["IdCategoriaProducto"]);
                producto.IdProducto = Convert.ToInt32(drProducto["IdProductoCanastilla"]);
                producto.IdPropietarioEDS = Convert.ToInt32(drProducto["IdPropietarioEDS"]);
                producto.Imagen = ""; //AUN NO SE TIENE
                // As in the category lister, a stored 19 becomes 0.19.
                producto.Impuesto = Convert.ToDecimal(drProducto["Impuesto"]) / 100;
                producto.Nombre = Convert.ToString(drProducto["NombreProducto"]);
                producto.NombreCategoriaProducto = Convert.ToString(drProducto["NombreCategoriaProducto"]);
                producto.Precio = Convert.ToDecimal(drProducto["PrecioUnitario"]);

                listProductos.Add(producto);
            }


            return listProductos;
        }
        #endregion
        //--------------------------------------------
        //FIN PRODUCTO CANASTILLA
        //--------------------------------------------
                    
        //-----------------------------------------------------
        //INICIO RESOLUCION DE FACTURACION
        //-----------------------------------------------------
        #region RESOLUCION_DE_FACTURACION

        public bool ActualizarResolucionFacturacion(ResolucionFacturacion resolucionFacturacion)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // Any exception, including a NullReferenceException for a null resolution, becomes
            // false. Otherwise the boolean from the data layer is returned unchanged.
            try
            {
                // IdResolucionFacturacion picks the row. The station, document number, dates, the
                // range from RangoInicial to RangoFinal, the prefix, the active flag and both
                // alert thresholds are written as given.
                return canastillaDA.ActualizarResolucionFacturacion(resolucionFacturacion.IdResolucionFacturacion, resolucionFacturacion.IdEstacion,
                                                                    resolucionFacturacion.NumeroDocumento, resolucionFacturacion.FechaInicio,
                                                                    resolucionFacturacion.FechaFin, resolucionFacturacion.RangoInicial,
                                                                    resolucionFacturacion.RangoFinal, resolucionFacturacion.Prefijo,
                                                                    resolucionFacturacion.Activa, resolucionFacturacion.DiasAlerta,
                                                                    resolucionFacturacion.FacturasAlerta);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts a resolution, sending logOperacion.IdUsuario along with its fields. The object's
        /// IdResolucionFacturacion is not sent.
        /// </summary>
        public int InsertarResolucionFacturacion(ResolucionFacturacion resolucionFacturacion, LogOperacion logOperacion)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            try
            {
                return canastillaDA.InsertarResolucionFacturacion(resolucionFacturacion.IdEstacion,
                                                                    resolucionFacturacion.NumeroDocumento, resolucionFacturacion.FechaInicio,
                                                                    resolucionFacturacion.FechaFin, resolucionFacturacion.RangoInicial,
                                                                    resolucionFacturacion.RangoFinal, resolucionFacturacion.Prefijo,
                                                                    resolucionFacturacion.Activa, resolucionFacturacion.DiasAlerta,
                                                                    resolucionFacturacion.FacturasAlerta, logOperacion.IdUsuario);
            }
            catch (Exception e)
            {
                // Failure returns -1 here, not 0 as in the product and category inserts, so
                // callers of this method must test for -1.
                return -1;
            }
        }

        /// <summary>
        /// Reads one resolution. With no row, Rows[0] throws IndexOutOfRangeException, and a DBNull
        /// in any date, numeric or Activa column makes Convert throw.
        /// </summary>
        public ResolucionFacturacion TraerResolucionFacturacion(int idResolucionFacturacion)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            DataRow drResolucion = canastillaDA.TraerResolucionFacturacion(idResolucionFacturacion).Tables[0].Rows[0];

            // NumeroDocumento and Prefijo are read as strings and become empty when DBNull.
            // RangoInicial and RangoFinal must fit in Int32.
            ResolucionFacturacion resolucion = new ResolucionFacturacion
            {
                Activa                  = Convert.ToBoolean(drResolucion["Activa"]),
                DiasAlerta              = Convert.ToInt32(drResolucion["DiasAlerta"]),
                FacturasAlerta          = Convert.ToInt32(drResolucion["FacturasAlerta"]),
                FechaFin                = Convert.ToDateTime(drResolucion["FechaFin"]),
                FechaInicio             = Convert.ToDateTime(drResolucion["FechaInicio"]),
                IdEstacion              = Convert.ToInt32(drResolucion["IdEstacion"]),
                IdResolucionFacturacion = Convert.ToInt32(drResolucion["IdResolucionFacturacion"]),
                NumeroDocumento         = Convert.ToString(drResolucion["NumeroDocumento"]),
                Prefijo                 = Convert.ToString(drResolucion["Prefijo"]),
                RangoFinal              = Convert.ToInt32(drResolucion["RangoFinal"]),
                RangoInicial            = Convert.ToInt32(drResolucion["RangoInicial"])
            };
            
            return resolucion;
        }

        /// <summary>
        /// Lists the resolutions of one station in row order. No filtering on Activa is done here.
        /// </summary>
        public List<ResolucionFacturacion> TraerResolucionesFacturacion(int idEstacion)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            List<ResolucionFacturacion> listResoluciones = new List<ResolucionFacturacion>();

            // Repeats the column mapping of TraerResolucionFacturacion for each row. An empty
            // table yields an empty list.
            foreach(DataRow drResolucion in canastillaDA.TraerResolucionesFacturacion(idEstacion).Tables[0].Rows)
            {
                ResolucionFacturacion resolucion = new ResolucionFacturacion();

                resolucion.Activa = Convert.ToBoolean(drResolucion["Activa"]);
                resolucion.DiasAlerta = Convert.ToInt32(drResolucion["DiasAlerta"]);
                resolucion.FacturasAlerta = Convert.ToInt32(drResolucion["FacturasAlerta"]);
                resolucion.FechaFin = Convert.ToDateTime(drResolucion["FechaFin"]);
                resolucion.FechaInicio = Convert.ToDateTime(drResolucion["FechaInicio"]);
                resolucion.IdEstacion = Convert.ToInt32(drResolucion["IdEstacion"]);
                resolucion.IdResolucionFacturacion = Convert.ToInt32(drResolucion["IdResolucionFacturacion"]);
                resolucion.NumeroDocumento = Convert.ToString(drResolucion["NumeroDocumento"]);
                resolucion.Prefijo = Convert.ToString(drResolucion["Prefijo"]);
                resolucion.RangoFinal = Convert.ToInt32(drResolucion["RangoFinal"]);
                resolucion.RangoInicial = Convert.ToInt32(drResolucion["RangoInicial"]);

                listResoluciones.Add(resolucion);
            }

            return listResoluciones;
        }


        #endregion
        //-----------------------------------------------------
        //FIN RESOLUCION DE FACTURACION
        //-----------------------------------------------------
                    
        //----------------------------------------------------
        //INICIO VENTAS CANASTILLA
        //----------------------------------------------------
        #region VentasCanastilla

        public bool ActualizarClienteVentaCanastilla(int idVentaCanastilla, string cliente)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // Changes only the client of one sale. Any exception becomes false.
            try
            {
                return canastillaDA.ActualizarClienteVentaCanastilla(idVentaCanastilla, cliente);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Changes only the NIT of one sale. A failure of any kind returns false.
        /// </summary>
        public bool ActualizarNitVentaCanastilla(int idVentaCanastilla, string nit)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            try
            {
                return canastillaDA.ActualizarNitVentaCanastilla(idVentaCanastilla, nit);
            }
            catch (Exception e)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Rebuilds sales with their detail lines from a single flattened result, in which each row
        /// carries both the sale's columns and the columns of one detail line. The station, island
        /// filter, plate and date range are passed straight to the data layer.
        /// </summary>
        public List<VentaCanastilla> TraerUltimasVentasCanastillaPorEstacion(int idEstacion, string islasFiltro,string placa, DateTime fechaInicial, DateTime fechaFinal)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            List<VentaCanastilla> listarVentasCanastilla = new List<VentaCanastilla>();
            
            DataSet listaVentasTemporal = canastillaDA.TraerUltimasVentasCanastillaPorEstacion(idEstacion,islasFiltro,placa, fechaInicial, fechaFinal);

            // Holds the id of the sale currently being filled. The value -1 marks that no row has
            // been read yet.
            int ventaCanastillaTemporal = -1;
            // The detail list of the current sale. It is the same list object stored in that sale,
            // so adding to it fills the sale that is already in the result.
            List<DetalleVentaCanastilla> listDetalleVentaCanastillaTemporal = new List<DetalleVentaCanastilla>();

            // Rows for one sale must arrive next to each other. For ids 7, 7, 9 the result is two
            // sales: 7 with two details and 9 with one. For ids 7, 9, 7, sale 7 appears twice with
            // one detail each.
            foreach (DataRow drVenta in listaVentasTemporal.Tables[0].Rows)
            {
                // A new sale object is built for every row, but only the one built from a sale's
                // first row is added. Header values from that sale's later rows are discarded.
                VentaCanastilla ventaCanastilla = new VentaCanastilla();
                ventaCanastilla.cliente = Convert.ToString(drVenta["Cliente"]);
                ventaCanastilla.descuento = Convert.ToDecimal(drVenta["Descuento"]);
                ventaCanastilla.fechaInicioTurno = Convert.ToDateTime(drVenta["FechaInicioTurno"]);
                ventaCanastilla.fechaInicioTurnoCerrada = Convert.ToDateTime(drVenta["FechaInicioTurnoCerrada"]);
                ventaCanastilla.fechaVenta = Convert.ToDateTime(drVenta["Fecha"]);
                ventaCanastilla.idEstacion = Convert.ToInt32(drVenta["IdEstacion"]);
                ventaCanastilla.idIslero = Convert.ToInt32(drVenta["IdIslero"]);
                ventaCanastilla.idVentaCanastilla = Convert.ToInt32(drVenta["IdVentaCanastilla"]);
                ventaCanastilla.impuesto = Convert.ToDecimal(drVenta["Impuesto"]);
                ventaCanastilla.nit = Convert.ToString(drVenta["Nit"]);
                ventaCanastilla.NumeroResolucion = Convert.ToString(drVenta["NumeroDocumento"]);
                ventaCanastilla.prefijo = Convert.ToString(drVenta["Prefijo"]);
                ventaCanastilla.recibo = Convert.ToInt32(drVenta["Recibo"]);
                ventaCanastilla.valorBruto = Convert.ToDecimal(drVenta["ValorBruto"]);
                ventaCanastilla.valorNeto = Convert.ToDecimal(drVenta["ValorNeto"]);

                // The annulment columns are optional. Each is read only when the result table has
                // the column and the row's value is not DBNull, so result sets without these
                // columns still load and the properties keep their defaults.
                if (listaVentasTemporal.Tables[0].Columns.Contains("Anulada") && !drVenta.IsNull("Anulada"))
                {
                    ventaCanastilla.Anulada = Convert.ToBoolean(drVenta["Anulada"]);
                }
                if (listaVentasTemporal.Tables[0].Columns.Contains("FechaAnulada") && !drVenta.IsNull("FechaAnulada"))
                {
                    ventaCanastilla.FechaAnulada = Convert.ToDateTime(drVenta["FechaAnulada"]);
                }
                if (listaVentasTemporal.Tables[0].Columns.Contains("Motivo") && !drVenta.IsNull("Motivo"))
                {
                    ventaCanastilla.Motivo = Convert.ToString(drVenta["Motivo"]);
                }
                if (listaVentasTemporal.Tables[0].Columns.Contains("Responsable") && !drVenta.IsNull("Responsable"))
                {
                    ventaCanastilla.Responsable = Convert.ToString(drVenta["Responsable"]);
                }
                
                int numeroIslaLocal;
                // TryParse avoids an exception for a DBNull or non-numeric island number: DBNull
                // gives an empty string, parsing fails and numeroIslaLocal becomes 0.
                int.TryParse(drVenta["NumeroIslaLocal"].ToString(), out numeroIslaLocal);
                ventaCanastilla.numeroIslaLocal = numeroIslaLocal;

                // Runs on the first row only: it starts the first group and adds the sale. The
                // next test then sees equal ids and does nothing.
                if (ventaCanastillaTemporal == -1)
                {
                    listDetalleVentaCanastillaTemporal = new List<DetalleVentaCanastilla>();
                    ventaCanastillaTemporal = ventaCanastilla.idVentaCanastilla;
                    ventaCanastilla.detalleVentaCanastilla = listDetalleVentaCanastillaTemporal;
                    listarVentasCanastilla.Add(ventaCanastilla);
                }

                // A change of id starts a new group: a fresh detail list is attached to this row's
                // sale, the sale is added, and the following rows append to that list.
                if (ventaCanastillaTemporal != ventaCanastilla.idVentaCanastilla)
                {
                    listDetalleVentaCanastillaTemporal = new List<DetalleVentaCanastilla>();
                    ventaCanastilla.detalleVentaCanastilla = listDetalleVentaCanastillaTemporal;
                    ventaCanastillaTemporal = ventaCanastilla.idVentaCanastilla;
                    listarVentasCanastilla.Add(ventaCanastilla);
                }

                // Every row, including the first row of a group, adds exactly one detail line to
                // the current list.
                DetalleVentaCanastilla detalleVentaCanastilla = new DetalleVentaCanastilla();
                // Set from the tracked id, which equals this row's id by this point.
                detalleVentaCanastilla.idVentaCanastilla = ventaCanastillaTemporal;
                detalleVentaCanastilla.precioUnitario = Convert.ToDecimal(drVenta["PrecioUnitario"]);
                // The detail's tax and total come from the ImpuestoDetalle and TotalDetalle
                // columns, which are separate from the sale-level Impuesto column in the same row.
                detalleVentaCanastilla.impuesto = Convert.ToDecimal(drVenta["ImpuestoDetalle"]);
                detalleVentaCanastilla.cantidad = Convert.ToInt32(drVenta["Cantidad"]);
                detalleVentaCanastilla.total = Convert.ToDecimal(drVenta["TotalDetalle"]);
                detalleVentaCanastilla.nombreProducto = Convert.ToString(drVenta["NombreProducto"]);
                listDetalleVentaCanastillaTemporal.Add(detalleVentaCanastilla);
            }

            // Returns the sales in order of first appearance. An empty result table gives an empty
            // list.
            return listarVentasCanastilla;
        }

        /// <summary>
        /// Loads one full sale from a DataSet of three tables: the header row in table 0, its
        /// detail lines in table 1 and its payments in table 2.
        /// </summary>
        public VentaCanastilla TraerVentaCanastilla(int idVentaCanastilla)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();


            DataSet listaVenta = canastillaDA.TraerVentaCanastilla(idVentaCanastilla);

            // With no header row this throws IndexOutOfRangeException. With fewer than three
            // tables, the later Tables[1] or Tables[2] access throws. Nothing is caught here.
            DataRow drVenta = listaVenta.Tables[0].Rows[0];
            VentaCanastilla venta = new VentaCanastilla();
            venta.cliente = Convert.ToString(drVenta["Cliente"]);
            venta.descuento = Convert.ToDecimal(drVenta["Descuento"]);
            venta.fechaInicioTurno = Convert.ToDateTime(drVenta["FechaInicioTurno"]);
            venta.fechaInicioTurnoCerrada = Convert.ToDateTime(drVenta["FechaInicioTurnoCerrada"]);
            venta.fechaVenta = Convert.ToDateTime(drVenta["Fecha"]);
            venta.idEstacion = Convert.ToInt32(drVenta["IdEstacion"]);
            venta.idIslero = Convert.ToInt32(drVenta["IdIslero"]);
            venta.idVentaCanastilla = Convert.ToInt32(drVenta["IdVentaCanastilla"]);
            venta.impuesto = Convert.ToDecimal(drVenta["Impuesto"]);
            venta.nit = Convert.ToString(drVenta["Nit"]);
            venta.NumeroResolucion = Convert.ToString(drVenta["NumeroDocumento"]);
            venta.prefijo = Convert.ToString(drVenta["Prefijo"]);
            venta.recibo = Convert.ToInt32(drVenta["Recibo"]);
            venta.valorBruto = Convert.ToDecimal(drVenta["ValorBruto"]);
            venta.valorNeto = Convert.ToDecimal(drVenta["ValorNeto"]);
            // Cedula, Nombres and Apellidos are read only by this method, and the columns must
            // exist. Convert.ToString gives an empty string on DBNull, but the DataRow indexer
            // throws ArgumentException for a missing column.
            venta.Cedula = Convert.ToString(drVenta["Cedula"]);
            venta.Nombres = Convert.ToString(drVenta["Nombres"]);
            venta.Apellidos = Convert.ToString(drVenta["Apellidos"]);

            // Here the column check uses drVenta.Table, the header row's own table. The rules are
            // the same as in the sale list readers.
            if (drVenta.Table.Columns.Contains("Anulada") && !drVenta.IsNull("Anulada"))
            {
                venta.Anulada = Convert.ToBoolean(drVenta["Anulada"]);
            }
            if (drVenta.Table.Columns.Contains("FechaAnulada") && !drVenta.IsNull("FechaAnulada"))
            {
                venta.FechaAnulada = Convert.ToDateTime(drVenta["FechaAnulada"]);
            }
            if (drVenta.Table.Columns.Contains("Motivo") && !drVenta.IsNull("Motivo"))
            {
                venta.Motivo = Convert.ToString(drVenta["Motivo"]);
            }
            if (drVenta.Table.Columns.Contains("Responsable") && !drVenta.IsNull("Responsable"))
            {
                venta.Responsable = Convert.ToString(drVenta["Responsable"]);
            }


            List<DetalleVentaCanastilla> listDetalleVentaCanastilla = new List<DetalleVentaCanastilla>();

            // Detail rows are taken in the order they arrive. Their IdVentaCanastilla is read from
            // each row, not compared with the header.
            foreach (DataRow drVentaDetalle in listaVenta.Tables[1].Rows)
            {
                DetalleVentaCanastilla detalleVentaCanastilla = new DetalleVentaCanastilla();
                detalleVentaCanastilla.cantidad = Convert.ToInt32(drVentaDetalle["Cantidad"]);
                detalleVentaCanastilla.codigoBarras = Convert.ToString(drVentaDetalle["CodigoBarras"]);
                detalleVentaCanastilla.codigoSistema = Convert.ToString(drVentaDetalle["CodigoSistema"]);
                detalleVentaCanastilla.idDetalleVentaCanastilla = Convert.ToInt32(drVentaDetalle["IdDetalleVentaCanastilla"]);
                detalleVentaCanastilla.idProductoCanastilla = Convert.ToInt32(drVentaDetalle["IdProductoCanastilla"]);
                detalleVentaCanastilla.idVentaCanastilla = Convert.ToInt32(drVentaDetalle["IdVentaCanastilla"]);
                detalleVentaCanastilla.impuesto = Convert.ToDecimal(drVentaDetalle["Impuesto"]);
                detalleVentaCanastilla.nombreProducto = Convert.ToString(drVentaDetalle["NombreProducto"]);
                detalleVentaCanastilla.precioUnitario = Convert.ToDecimal(drVentaDetalle["PrecioUnitario"]);
                detalleVentaCanastilla.total = Convert.ToDecimal(drVentaDetalle["Total"]);
               
                listDetalleVentaCanastilla.Add(detalleVentaCanastilla);
            }

            venta.detalleVentaCanastilla = listDetalleVentaCanastilla;


            List<PagoVentaCanastilla> listPagoVentaCanastilla = new List<PagoVentaCanastilla>();

            // Each payment row becomes one PagoVentaCanastilla. A sale with no payment rows gets
            // an empty list.
            foreach(DataRow drVentaPago in listaVenta.Tables[2].Rows)
            {
                PagoVentaCanastilla pagoVenta = new PagoVentaCanastilla();

                pagoVenta.FormaPago = Convert.ToString(drVentaPago["FormaPago"]);
                // IdAprobacion is converted to Int32, while IdFormaPago is kept as a string. A
                // DBNull IdAprobacion makes Convert.ToInt32 throw InvalidCastException.
                pagoVenta.IdAprobacion = Convert.ToInt32(drVentaPago["IdAprobacion"]);
                pagoVenta.IdFormaPago = Convert.ToString(drVentaPago["IdFormaPago"]);
                pagoVenta.IdPagoCanastilla = Convert.ToInt32(drVentaPago["IdPagoCanastilla"]);
                pagoVenta.IdVentaCanastilla = Convert.ToInt32(drVentaPago["IdVentaCanastilla"]);
                pagoVenta.Pasarela = Convert.ToString(drVentaPago["Pasarela"]);
                pagoVenta.Referencia = Convert.ToString(drVentaPago["Referencia"]);
                pagoVenta.Valor = Convert.ToDecimal(drVentaPago["Valor"]);

                listPagoVentaCanastilla.Add(pagoVenta);
            }

            venta.pagoVentaCanastilla = listPagoVentaCanastilla;

            // Both nested lists are always set, possibly empty, before the sale is returned.
            return venta;
        }

        /// <summary>
        /// Lists only sale headers for one station and a date given as text, which is passed to the
        /// data layer without parsing. Detail lines, payments and annulment fields are not read.
        /// </summary>
        public List<VentaCanastilla> TraerVentasCanastillaPorFecha(int idEstacion, string fecha)
        {

            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            List<VentaCanastilla> listaVentasCanastilla = new List<VentaCanastilla>();
            foreach (DataRow drVenta in canastillaDA.TraerVentasCanastillaPorFecha(idEstacion,fecha).Tables[0].Rows)
            {
                VentaCanastilla ventaCanastilla = new VentaCanastilla();
                ventaCanastilla.cliente = Convert.ToString(drVenta["Cliente"]);
                ventaCanastilla.descuento = Convert.ToDecimal(drVenta["Descuento"]);
                ventaCanastilla.fechaInicioTurno = Convert.ToDateTime(drVenta["FechaInicioTurno"]);
                ventaCanastilla.fechaInicioTurnoCerrada = Convert.ToDateTime(drVenta["FechaInicioTurnoCerrada"]);
                ventaCanastilla.fechaVenta = Convert.ToDateTime(drVenta["Fecha"]);
                ventaCanastilla.idEstacion = Convert.ToInt32(drVenta["IdEstacion"]);
                ventaCanastilla.idIslero = Convert.ToInt32(drVenta["IdIslero"]);
                ventaCanastilla.idVentaCanastilla = Convert.ToInt32(drVenta["IdVentaCanastilla"]);
                ventaCanastilla.impuesto = Convert.ToDecimal(drVenta["Impuesto"]);
                ventaCanastilla.nit = Convert.ToString(drVenta["Nit"]);
                ventaCanastilla.NumeroResolucion = Convert.ToString(drVenta["NumeroDocumento"]);
                ventaCanastilla.prefijo = Convert.ToString(drVenta["Prefijo"]);
                ventaCanastilla.recibo = Convert.ToInt32(drVenta["Recibo"]);
                ventaCanastilla.valorBruto = Convert.ToDecimal(drVenta["ValorBruto"]);
                ventaCanastilla.valorNeto = Convert.ToDecimal(drVenta["ValorNeto"]);
                
                // As in the other sale readers, a DBNull or non-numeric island number becomes 0.
                int numeroIsla;
                int.TryParse(drVenta["NumeroIslaLocal"].ToString(), out numeroIsla);
                ventaCanastilla.numeroIslaLocal = numeroIsla;


                listaVentasCanastilla.Add(ventaCanastilla);
            }
            return listaVentasCanastilla;
        }

        /// <summary>
        /// Lists the sale headers that share one receipt number at a station, so more than one sale
        /// can come back. Each has no detail lines or payments, but carries the optional annulment
        /// fields when they are present.
        /// </summary>
        public List<VentaCanastilla> TraerVentasCanastillaPorRecibo(int idEstacion, int recibo)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            List<VentaCanastilla> listaVentasCanastilla = new List<VentaCanastilla>();

            DataSet dsVentaCanastilla = canastillaDA.TraerVentasCanastillaPorRecibo(idEstacion, recibo);

            foreach (DataRow drVenta in dsVentaCanastilla.Tables[0].Rows)
            {
                VentaCanastilla ventaCanastilla = new VentaCanastilla();
                ventaCanastilla.cliente = Convert.ToString(drVenta["Cliente"]);
                ventaCanastilla.descuento = Convert.ToDecimal(drVenta["Descuento"]);
                ventaCanastilla.fechaInicioTurno = Convert.ToDateTime(drVenta["FechaInicioTurno"]);
                ventaCanastilla.fechaInicioTurnoCerrada = Convert.ToDateTime(drVenta["FechaInicioTurnoCerrada"]);
                ventaCanastilla.fechaVenta = Convert.ToDateTime(drVenta["Fecha"]);
                ventaCanastilla.idEstacion = Convert.ToInt32(drVenta["IdEstacion"]);
                ventaCanastilla.idIslero = Convert.ToInt32(drVenta["IdIslero"]);
                ventaCanastilla.idVentaCanastilla = Convert.ToInt32(drVenta["IdVentaCanastilla"]);
                ventaCanastilla.impuesto = Convert.ToDecimal(drVenta["Impuesto"]);
                ventaCanastilla.nit = Convert.ToString(drVenta["Nit"]);
                ventaCanastilla.NumeroResolucion = Convert.ToString(drVenta["NumeroDocumento"]);
                ventaCanastilla.prefijo = Convert.ToString(drVenta["Prefijo"]);
                ventaCanastilla.recibo = Convert.ToInt32(drVenta["Recibo"]);
                ventaCanastilla.valorBruto = Convert.ToDecimal(drVenta["ValorBruto"]);
                ventaCanastilla.valorNeto = Convert.ToDecimal(drVenta["ValorNeto"]);

                // Same optional-column rule as in the other sale readers.
                if (dsVentaCanastilla.Tables[0].Columns.Contains("Anulada") && !drVenta.IsNull("Anulada"))
                {
                    ventaCanastilla.Anulada = Convert.ToBoolean(drVenta["Anulada"]);
                }
                if (dsVentaCanastilla.Tables[0].Columns.Contains("FechaAnulada") && !drVenta.IsNull("FechaAnulada"))
                {
                    ventaCanastilla.FechaAnulada = Convert.ToDateTime(drVenta["FechaAnulada"]);
                }
                if (dsVentaCanastilla.Tables[0].Columns.Contains("Motivo") && !drVenta.IsNull("Motivo"))
                {
                    ventaCanastilla.Motivo = Convert.ToString(drVenta["Motivo"]);
                }
                if (dsVentaCanastilla.Tables[0].Columns.Contains("Responsable") && !drVenta.IsNull("Responsable"))
                {
                    ventaCanastilla.Responsable = Convert.ToString(drVenta["Responsable"]);
                }

                int numeroIsla;
                int.TryParse(drVenta["NumeroIslaLocal"].ToString(), out numeroIsla);
                ventaCanastilla.numeroIslaLocal = numeroIsla;

                listaVentasCanastilla.Add(ventaCanastilla);

            }

            return listaVentasCanastilla;
        }



        #endregion
        //----------------------------------------------------
        //FIN VENTAS CANASTILLA
        //----------------------------------------------------
                    
        //-------------------------------------
        //INICIO ISLAS
        //-------------------------------------
        #region Islas

        public List<Isla> TraerIslasEstacion(int idEstacion)
        {
            //Nueva instancia de base de datos 
            canastillaDA = new CanastillaDA();

            // Returns an empty list when the DataSet holds no table, since the loop is then
            // skipped.
            List<Isla> listaIslas = new List<Isla>();

            DataSet dsIslas = canastillaDA.TraerIslasEstacion(idEstacion);

            // This is the only list reader here that checks the table count before indexing
            // Tables[0].
            if (dsIslas.Tables.Count > 0)
            {
                foreach (DataRow drIsla in dsIslas.Tables[0].Rows)
                {
                    Isla isla = new Isla();
                    // Uses direct casts instead of Convert, so each column must already hold
                    // exactly the cast type. A DBNull, or an Int64 or Int16 value in IdIsla,
                    // throws InvalidCastException.
                    isla.idIsla = (int)drIsla["IdIsla"];
                    isla.numeroLocal = (int)drIsla["NumeroIslaLocal"];
                    isla.IdEstacion = (int)drIsla["IdEstacion"];
                    isla.activo = (bool)drIsla["Activo"];
                    isla.FechaActualizacion = (DateTime)drIsla["FechaActualizacion"];

                    listaIslas.Add(isla);
                }
            }
            return listaIslas;
        }

        #endregion
        //-------------------------------------
        //FIN ISLAS
        //-------------------------------------
                    
        //-------------------------------------
        //INICIO SUBIDA PRODUCTOS CANASTA
        //-------------------------------------
        #region SubidaProductoCanasta

        public IEnumerable<ProductoCanastaModel> TraerProductosCanasta(int idPropietarioEDS)
        {
            // Reads an owner's products into models whose fields are all strings, Precio and
            // Impuesto included. Impuesto keeps the stored value, with no division by 100.
            canastillaDA = new CanastillaDA();


            DataSet dsProductoCanasta = canastillaDA.TraerProductosCanasta(idPropietarioEDS);

            List<ProductoCanastaModel> productoCanasta = new List<ProductoCanastaModel>();

            foreach(DataRow drProductoCanasta in dsProductoCanasta.Tables[0].Rows)
            {
                ProductoCanastaModel productoPrecargar = new ProductoCanastaModel();
                productoPrecargar.Nombre = Convert.ToString(drProductoCanasta["NombreProducto"]);
                productoPrecargar.Descripcion = Convert.ToString(drProductoCanasta["DescripcionProducto"]);
                productoPrecargar.CodigoBarras = Convert.ToString(drProductoCanasta["CodigoBarras"]);
                productoPrecargar.CodigoSistema = Convert.ToString(drProductoCanasta["CodigoSistema"]);
                // Convert.ToString of a decimal uses the current culture, so a price of 1500.5
                // becomes "1500,5" under a culture that uses a decimal comma.
                productoPrecargar.Precio = Convert.ToString(drProductoCanasta["PrecioUnitario"]);
                productoPrecargar.Impuesto = Convert.ToString(drProductoCanasta["Impuesto"]);

                productoCanasta.Add(productoPrecargar);
            }

            // The whole list is built before returning and is handed back typed as IEnumerable,
            // not streamed.
            return productoCanasta;

        }

        /// <summary>
        /// Inserts each model, in list order, through InsertarProductoCanasta, using the same
        /// owner, station and user for all of them. Nothing is returned.
        /// </summary>
        public void SubirProductosCanasta(List<ProductoCanastaModel> listProductoCanastaModel, int idPropietarioEDS, int idEstacion, int idUsuario)
        {
            // An empty list makes no database call. A null list throws NullReferenceException at
            // the foreach.
            foreach (ProductoCanastaModel productoCanastaModel in listProductoCanastaModel)
            {
                // A fresh CanastillaDA is made for each product. The catch rethrows with a bare
                // throw, so the original exception and stack trace reach the caller. The loop
                // stops at the first failing product, and products already inserted are not undone
                // here.
                try
                {
                    //Nueva instancia de base de datos
                    canastillaDA = new CanastillaDA();
                    //Ejecutar la inserccion en BD
                    canastillaDA.InsertarProductoCanasta(productoCanastaModel, idPropietarioEDS, idEstacion, idUsuario);
                }
                catch (Exception ex)
                {
                    //Devuelve error
                    throw;
                }
            }
        }
        #endregion
        //-------------------------------------
        //FIN SUBIDA PRODUCTOS CANASTA
        //-------------------------------------
    }
}
