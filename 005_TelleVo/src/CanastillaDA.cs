/*
 * Each public method calls one SQL Server stored procedure on the `conexion` inherited from DAO,
 * covering canastilla categories and products, invoicing resolutions, canastilla sales and station
 * islas. Inserts and updates open the connection, bind named arguments and read back an @Resultado
 * output parameter, a scalar, or nothing. Selects hand the command to SqlDataAdapter, which opens
 * and closes the connection itself and fills a DataSet. No method lets an exception escape:
 * failures turn into a fixed value (0, -1, false, an empty DataSet, or a console message), so
 * callers must treat those values as possible errors. Each method wraps `conexion` in a using
 * block, which disposes it when the method finishes.
 */
using Entidades;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TelleVo
{
    /// <summary>
    /// Declares no fields of its own, so every call on an instance works on the same base-class
    /// connection object, one method at a time.
    /// </summary>
    public class CanastillaDA : DAO
    {
        #region Insert

        /// <summary>
        /// Metodo que permite crear una nueva categoria de producto canastilla para un propietario EDS
        /// </summary>
        /// <param name="nombreCategoria"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="activo"></param>
        /// <returns></returns>
        public int InsertarCategoriaProductoCanastilla(string nombreCategoria,int idPropietarioEDS,bool activo)
        {
            // Creates a category through IOT_InsertarCategoriaProductoCanastilla and returns the
            // integer the procedure writes to @Resultado. Any exception, from opening the
            // connection to a procedure error, yields 0, so a returned 0 cannot be told apart from
            // a procedure that itself reports 0.
            try {
                int result = 0;
                // The using block disposes the base-class connection when it ends, whether the
                // command succeeds or throws; the explicit Close further down only runs on the
                // success path.
                using(conexion)
                {
                conexion.Open();
                using(SqlCommand command = new SqlCommand("IOT_InsertarCategoriaProductoCanastilla",conexion))
                {
                      // AddWithValue infers the SQL type from the .NET value: strings go as
                      // NVarChar, ints as Int and bools as Bit.
                      command.Parameters.AddWithValue("@NombreCategoria",nombreCategoria);
                      command.Parameters.AddWithValue("@IdPropietarioEDS",idPropietarioEDS);
                      command.Parameters.AddWithValue("@Activo",activo);
                      // @Resultado carries no input value; declaring it Int and marking it Output
                      // lets the procedure fill it during ExecuteNonQuery.
                      command.Parameters.Add("@Resultado", SqlDbType.Int);
                    command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                      // StoredProcedure makes SqlClient call the procedure by name with the
                      // parameters bound to its arguments; it only has to be set before the
                      // command executes.
                      command.CommandType = CommandType.StoredProcedure;
                      command.ExecuteNonQuery();
                      // If the procedure never assigns @Resultado, Value is DBNull and
                      // Convert.ToInt32 throws InvalidCastException, which the catch below turns
                      // into 0.
                      result = Convert.ToInt32(command.Parameters["@Resultado"].Value); 

                }
                    conexion.Close();
                }
            return result;
            }catch(Exception e){
                // The exception is discarded without logging, so the caller only sees the 0.
                return 0;
            }
        }

        /// <summary>
        /// Metodo que permite crear un nuevo producto canastilla
        /// </summary>
        /// <param name="nombreProducto"></param>
        /// <param name="descripcionProducto"></param>
        /// <param name="precioUnitario"></param>
        /// <param name="impuesto"></param>
        /// <param name="idCategoriaProducto"></param>
        /// <param name="codigoSistema"></param>
        /// <param name="activo"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="codigoBarras"></param>
        /// <param name="controlInventario"></param>
        /// <param name="idEstacion"></param>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public int InsertarProductoCanastilla(string nombreProducto, string descripcionProducto, decimal precioUnitario, decimal impuesto,
            int idCategoriaProducto, string codigoSistema, bool activo, int idPropietarioEDS, string codigoBarras,bool controlInventario,int idEstacion,int idUsuario)
        {
            // Creates a product through IOT_InsertarProductoCanastilla with its twelve arguments
            // plus the @Resultado output, and returns that output or 0 on any exception.
            try
            {
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_InsertarProductoCanastilla", conexion))
                    {
                        // A null string argument is sent as the parameter's default rather than as
                        // SQL NULL, so the procedure needs a default for it or the call fails and
                        // 0 comes back.
                        command.Parameters.AddWithValue("@NombreProducto", nombreProducto);
                        command.Parameters.AddWithValue("@DescripcionProducto", descripcionProducto);
                        // Decimal values go as SQL Decimal, with precision and scale taken from
                        // the value passed in.
                        command.Parameters.AddWithValue("@PrecioUnitario", precioUnitario);
                        command.Parameters.AddWithValue("@Impuesto", impuesto);
                        command.Parameters.AddWithValue("@IdCategoriaProducto", idCategoriaProducto);
                        command.Parameters.AddWithValue("@CodigoSistema", codigoSistema);
                        command.Parameters.AddWithValue("@Activo", activo);
                        command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        command.Parameters.AddWithValue("@CodigoBarras", codigoBarras);
                        command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                        command.Parameters.AddWithValue("@IdUsuario", idUsuario);
                        // Parameters are bound by name for a stored procedure, so the order in
                        // which they are added does not have to match the procedure's argument
                        // list.
                        command.Parameters.AddWithValue("@ControlInventario", controlInventario);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // The output value can only be read after ExecuteNonQuery has returned;
                        // reading it earlier gives the unset value.
                        result = Convert.ToInt32(command.Parameters["@Resultado"].Value);
                        
                    }
                    conexion.Close();
                }
                return result;
            }
            catch (Exception e)
            {
                // Returns the same 0 a procedure could report, so callers cannot distinguish a
                // failure from a zero result here.
                return 0;
            }
        }

        /// <summary>
        /// Metodo que guarda una resolucion de facturacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="numeroDocumento"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        /// <param name="rangoInicial"></param>
        /// <param name="rangoFinal"></param>
        /// <param name="prefijo"></param>
        /// <param name="activa"></param>
        /// <param name="diasAlerta"></param>
        /// <param name="facturasAlerta"></param>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public int InsertarResolucionFacturacion(int idEstacion, string numeroDocumento, DateTime fechaInicio,DateTime fechaFin,
            int rangoInicial, int rangoFinal, string prefijo, bool activa, int diasAlerta, int facturasAlerta, int idUsuario)
        {
            // Unlike the other inserts, failure is signalled with -1 and the returned value comes
            // from ExecuteScalar rather than an output parameter, so callers of this method test
            // for -1, not 0.
            try{
                int result = -1;
                    using(conexion){
                     conexion.Open();
                     using(SqlCommand command = new SqlCommand("IOT_InsertarResolucionFacturacion",conexion))
                     {
                   // Values go to the procedure exactly as given; ordering rules such as
                   // fechaInicio before fechaFin or rangoInicial below rangoFinal are not applied
                   // in this method.
                   command.Parameters.AddWithValue("@IdEstacion",idEstacion);
                   command.Parameters.AddWithValue("@NumeroDocumento",numeroDocumento);
                   command.Parameters.AddWithValue("@FechaInicio",fechaInicio);
                   command.Parameters.AddWithValue("@FechaFin",fechaFin);
                   command.Parameters.AddWithValue("@RangoInicial",rangoInicial);
                   command.Parameters.AddWithValue("@RangoFinal", rangoFinal);
                   command.Parameters.AddWithValue("@Prefijo",prefijo);
                   command.Parameters.AddWithValue("@Activa",activa);
                   command.Parameters.AddWithValue("@DiasAlerta",diasAlerta);
                   command.Parameters.AddWithValue("@FacturasAlerta",facturasAlerta);
                   command.Parameters.AddWithValue("@IdUsuario",idUsuario);
                   command.CommandType = CommandType.StoredProcedure;
                   // ExecuteScalar takes the first column of the first row the procedure selects.
                   // If no rows come back it returns null and Convert.ToInt32 gives 0; a DBNull
                   // cell throws and ends as -1 in the catch. Example: a procedure ending in
                   // SELECT 42 makes this method return 42.
                   result = Convert.ToInt32(command.ExecuteScalar());

                     }
                     conexion.Close();
                    }
                return result;
            }catch(Exception e){
                // Any failure, including a DBNull scalar, is reported as -1.
                return -1;
            }
        }
        #endregion 
        #region Update

        /// <summary>
        /// Metodo que permite actualizar una categoria de producto canastilla
        /// </summary>
        /// <param name="idCategoriaProducto"></param>
        /// <param name="nombreCategoria"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="activo"></param>
        /// <returns></returns>
        public int ActualizarCategoriaProductoCanastilla(int idCategoriaProducto, string nombreCategoria, int idPropietarioEDS, bool activo)
        {
            // Updates a category by id through IOT_ActualizarCategoriaProductoCanastilla and
            // returns @Resultado, with 0 also standing for any exception, as in the insert.
            try
            {
   
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_ActualizarCategoriaProductoCanastilla", conexion))
                    {
                        command.Parameters.AddWithValue("@IdCategoriaProducto", idCategoriaProducto);
                        command.Parameters.AddWithValue("@NombreCategoria", nombreCategoria);
                        command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        command.Parameters.AddWithValue("@Activo", activo);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        // A DBNull output throws here and becomes 0 through the catch.
                        result =  Convert.ToInt32(command.Parameters["@Resultado"].Value);
                    }
                    conexion.Close();
                }
                return result;

            }catch(Exception e){
                return 0;
            }
        }

        /// <summary>
        /// Metodo que permite actualizar un producto canastilla
        /// </summary>
        /// <param name="idProductoCanastilla"></param>
        /// <param name="nombreProducto"></param>
        /// <param name="descripcionProducto"></param>
        /// <param name="precioUnitario"></param>
        /// <param name="impuesto"></param>
        /// <param name="idCategoriaProducto"></param>
        /// <param name="codigoSistema"></param>
        /// <param name="activo"></param>
        /// <param name="idPropietarioEDS"></param>
        /// <param name="codigoBarras"></param>
        /// <returns></returns>
         public int ActualizarProductoCanastilla(int idProductoCanastilla, string nombreProducto, string descripcionProducto, decimal precioUnitario, decimal impuesto, int idCategoriaProducto,string codigoSistema, bool activo, int idPropietarioEDS, string codigoBarras,bool controlInventario){

            // Updates a product by id. The arguments match InsertarProductoCanastilla without
            // idEstacion and idUsuario, and the result follows the same @Resultado-or-0
            // convention.
            try
            {
   
                int result = 0;
                using (conexion)
                {
                    conexion.Open();
                    using (SqlCommand command = new SqlCommand("IOT_ActualizarProductoCanastilla", conexion))
                    {
                        // Adding @ControlInventario first does not matter, because stored
                        // procedure parameters are matched by name.
                        command.Parameters.AddWithValue("@ControlInventario", controlInventario);
                        command.Parameters.AddWithValue("@IdProductoCanastilla", idProductoCanastilla);
                        command.Parameters.AddWithValue("@NombreProducto", nombreProducto);
                        command.Parameters.AddWithValue("@DescripcionProducto", descripcionProducto);
                        command.Parameters.AddWithValue("@PrecioUnitario", precioUnitario);
                        command.Parameters.AddWithValue("@Impuesto", impuesto);
                        command.Parameters.AddWithValue("@IdCategoriaProducto", idCategoriaProducto);
                        command.Parameters.AddWithValue("@CodigoSistema", codigoSistema);
                        command.Parameters.AddWithValue("@Activo", activo);
                        command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                        command.Parameters.AddWithValue("@CodigoBarras",codigoBarras);
                        command.Parameters.Add("@Resultado", SqlDbType.Int);
                        command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        result = Convert.ToInt32(command.Parameters["@Resultado"].Value); 
                    }
                    conexion.Close();
                }
                return result;

            }catch(Exception e){
                return 0;
            }
        }

         /// <summary>
         /// Metodo que actualiza una resolucoin de facturacion
         /// </summary>
         /// <param name="idResolucionFacturacion"></param>
         /// <param name="idEstacion"></param>
         /// <param name="numeroDocumento"></param>
         /// <param name="fechaInicio"></param>
         /// <param name="fechaFin"></param>
         /// <param name="rangoInicial"></param>
         /// <param name="rangoFinal"></param>
         /// <param name="prefijo"></param>
         /// <param name="activa"></param>
         /// <param name="diasAlerta"></param>
         /// <param name="facturasAlerta"></param>
         /// <returns></returns>
         public bool ActualizarResolucionFacturacion(int idResolucionFacturacion, int idEstacion, string numeroDocumento, 
             DateTime fechaInicio, DateTime fechaFin, int rangoInicial, int rangoFinal, string prefijo, bool activa, int diasAlerta, int facturasAlerta)
         {
             // Reports true whenever ExecuteNonQuery completes without throwing. The affected-row
             // count is not read, so an id that matches no row still returns true.
             try{
                 bool result = false;
                 using(conexion){
                  conexion.Open();
                  using(SqlCommand command = new SqlCommand("IOT_ActualizarResolucionFacturacion",conexion))
                  {
                      command.Parameters.AddWithValue("@IdResolucionFacturacion", idResolucionFacturacion);
                      command.Parameters.AddWithValue("@IdEstacion",idEstacion);
                      command.Parameters.AddWithValue("@NumeroDocumento",numeroDocumento);
                      command.Parameters.AddWithValue("@FechaInicio", fechaInicio);
                      command.Parameters.AddWithValue("@FechaFin",fechaFin);
                      command.Parameters.AddWithValue("@RangoInicial",rangoInicial);
                      command.Parameters.AddWithValue("@RangoFinal",rangoFinal);
                      command.Parameters.AddWithValue("@Prefijo",prefijo);
                      command.Parameters.AddWithValue("@Activa",activa);
                      command.Parameters.AddWithValue("@DiasAlerta",diasAlerta);
                      command.Parameters.AddWithValue("@FacturasAlerta",facturasAlerta);
                      command.CommandType = CommandType.StoredProcedure;
                      command.ExecuteNonQuery();
                      // Set only after ExecuteNonQuery returns, so a procedure error skips it and
                      // leads to false.
                      result = true;

                  }
                     conexion.Close();
                 }
                 return result;
             }
             catch (Exception e)
             {
                 // Every failure, from opening the connection to an error raised inside the
                 // procedure, ends here as false.
                 return false;
             }
         }


         /// <summary>
         /// Metodo que permite actualizar el nit de una venta de canastilla
         /// </summary>
         /// <param name="idVentaCanastilla"></param>
         /// <param name="nit"></param>
         /// <returns></returns>
         public bool ActualizarNitVentaCanastilla(int idVentaCanastilla, string nit)
         {
             // Sets the nit on one sale and turns @Resultado into a bool with Convert.ToBoolean: 0
             // gives false, and any other integer, such as 1 or -1, gives true.
             try
             {
                 bool result = false;
                 using(conexion)
                 {
                     conexion.Open();
                     using(SqlCommand command = new SqlCommand("IOT_ActualizarNitVentaCanastilla",conexion))
                     {
                         command.Parameters.AddWithValue("@IdVentaCanastilla",idVentaCanastilla);
                         command.Parameters.AddWithValue("@Nit",nit);
                         command.Parameters.Add("@Resultado", SqlDbType.Int);
                         command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                         command.CommandType = CommandType.StoredProcedure;
                         command.ExecuteNonQuery();
                         // A DBNull output makes Convert.ToBoolean throw, which also ends as false
                         // through the catch.
                         result = Convert.ToBoolean(command.Parameters["@Resultado"].Value);
                     }
                     conexion.Close();
                 }
                 return result;
             }
             catch (Exception e)
             {
                 return false;
             }
         }

         /// <summary>
         /// Metodo que permite actualizar el cliente de la venta canastilla
         /// </summary>
         /// <param name="idVentaCanastilla"></param>
         /// <param name="cliente"></param>
         /// <returns></returns>
         public bool ActualizarClienteVentaCanastilla(int idVentaCanastilla, string cliente)
         {
             // Follows the same flow as ActualizarNitVentaCanastilla for the cliente text, through
             // IOT_ActualizarClienteVentaCanastilla. It returns true only when the procedure sets
             // @Resultado to a non-zero value.
             try
             {
                 bool result = false;
                 using(conexion)
                 {
                     conexion.Open();
                     using(SqlCommand command = new SqlCommand("IOT_ActualizarClienteVentaCanastilla",conexion))
                     {
                         command.Parameters.AddWithValue("@IdVentaCanastilla",idVentaCanastilla);
                         command.Parameters.AddWithValue("@Cliente",cliente);
                         command.Parameters.Add("@Resultado", SqlDbType.Int);
                         command.Parameters["@Resultado"].Direction = ParameterDirection.Output;
                         command.CommandType = CommandType.StoredProcedure;
                         command.ExecuteNonQuery();
                         result = Convert.ToBoolean(command.Parameters["@Resultado"].Value);
                     }
                     conexion.Close();
                 }
                 return result;
             }catch(Exception e){
                 // A procedure result of 0 and a failure both come back as false.
                 return false;
             }
         }

        #endregion
        #region Select

        /// <summary>
        /// Metodo que permite consultar una categoria de producto canastilla
        /// </summary>
        /// <param name="idCategoriaProducto"></param>
        /// <returns></returns>
         public DataSet TraerCategoriaProductoCanastilla(int idCategoriaProducto)
         {
             // Selects never call Open: SqlDataAdapter.Fill opens the closed connection for the
             // fill and closes it again, leaving it as it found it.
             try
             {
            
                 DataSet dataSet = new DataSet();
                 using(conexion){
                     using(SqlCommand command = new SqlCommand("IOT_TraerCategoriaProductoCanastilla",conexion))
                     {
                      command.Parameters.AddWithValue("@IdCategoriaProducto",idCategoriaProducto);
                      command.CommandType = CommandType.StoredProcedure;
                      using(SqlDataAdapter adaptador = new SqlDataAdapter(command)){
                          // Fill adds one DataTable per result set the procedure returns, named
                          // Table, Table1 and so on, so callers index dataSet.Tables by position.
                          adaptador.Fill(dataSet);
                      }
                      // The DataSet holds the rows in memory, so it stays usable after the return
                      // disposes the command and the connection.
                      return dataSet;
                     }
                }

             }catch(Exception e){
                 // On error an empty DataSet with no tables is returned. A query that succeeds
                 // with no matches instead gives a table with zero rows, so callers reading
                 // Tables[0] must check Tables.Count first.
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar las categorias de productos canastilla de un propietario EDS
         /// </summary>
         /// <param name="idPropietarioEDS"></param>
         /// <returns></returns>
         public DataSet TraerCategoriasProductoCanastilla(int idPropietarioEDS)
         {
             // Lists a propietario's categories with the same fill-and-return flow and
             // empty-DataSet-on-error rule as TraerCategoriaProductoCanastilla.
             try{

                 DataSet dataSet = new DataSet();
                 using(conexion){
                     using(SqlCommand command = new SqlCommand("IOT_TraerCategoriasProductoCanastilla",conexion))
                     {
                         command.Parameters.AddWithValue("@IdPropietarioEDS",idPropietarioEDS);
                         command.CommandType = CommandType.StoredProcedure;
                         using(SqlDataAdapter adaptador = new SqlDataAdapter(command)){
                          adaptador.Fill(dataSet);
                      }
                      return dataSet;
                     }
                 }

             }catch(Exception e){
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar todos los productos canastilla de una categoria de producto canastilla
         /// </summary>
         /// <param name="idCategoriaProducto"></param>
         /// <returns></returns>
         public DataSet TraerProductosCanastillaPorCategoria(int idCategoriaProducto)
         {
             // Lists the products of one category; only the category id is sent, so any filtering
             // by owner or active flag happens inside the procedure, if at all.
             try
             {

                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerProductosCanastillaPorCategoria", conexion))
                     {
                         command.Parameters.AddWithValue("@IdCategoriaProducto", idCategoriaProducto);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }

             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar los productos canastilla de un propietario EDS
         /// </summary>
         /// <param name="idPropietarioEDS"></param>
         /// <returns></returns>
         public DataSet TraerProductosCanastillaPorPropietarioEDS(int idPropietarioEDS)
         {
             // Lists products by propietario rather than by category, through a separate procedure
             // with the same fill and error rules.
             try
             {

                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerProductosCanastillaPorPropietarioEDS", conexion))
                     {
                         command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }

             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar un producto canastilla
         /// </summary>
         /// <param name="idProductoCanastilla"></param>
         /// <returns></returns>
         public DataSet TraerProductoCanastilla(int idProductoCanastilla)
         {
             // Looks up one product through IOT_TraerProductoCanastillaPorId; a missing id gives a
             // zero-row table, not an error.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerProductoCanastillaPorId", conexion))
                     {
                         command.Parameters.AddWithValue("@IdProductoCanastilla", idProductoCanastilla);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }

             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar una resolucion de facturacion
         /// </summary>
         /// <param name="idResolucionFacturacion"></param>
         /// <returns></returns>
         public DataSet TraerResolucionFacturacion(int idResolucionFacturacion)
         {
             // Reads one invoicing resolution by id; the result is empty either on error (no
             // tables) or when nothing matches (zero rows).
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerResolucionFacturacion", conexion))
                     {
                         command.Parameters.AddWithValue("@IdResolucionFacturacion", idResolucionFacturacion);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar las resoluciones de facturacion para una estacion
         /// </summary>
         /// <param name="idEstacion"></param>
         /// <returns></returns>
         public DataSet TraerResolucionesFacturacion(int idEstacion)
         {
             // Lists the resolutions of a station, keyed by station id where the category and
             // product queries use propietario.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerResolucionesFacturacion", conexion))
                     {
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }
         /// <summary>
         /// Metodo que permite consultar las ventas canastilla de una estación
         /// filtradas por islas y rango de fechas
         /// </summary>
         /// <param name="idEstacion"></param>
         /// <param name="islasFiltro"></param>
         /// <param name="placa"></param>
         /// <param name="fechaInicial"></param>
         /// <param name="fechaFinal"></param>
         /// <returns></returns>
         public DataSet TraerUltimasVentasCanastillaPorEstacion(int idEstacion,string islasFiltro,string placa,DateTime fechaInicial,DateTime fechaFinal)
         {
             // Returns sales for a station. Its optional filters are only added when set, so the
             // procedure decides what a missing filter means.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerUltimasVentasCanastillaPorEstacion", conexion))
                     {
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         // A null islasFiltro leaves @Islas out entirely, while an empty string is
                         // still sent as a value.
                         if(islasFiltro != null)
                         {
                             command.Parameters.AddWithValue("@Islas",islasFiltro);
                         }
                         // Both dates are sent only when fechaInicial is not DateTime.MinValue and
                         // fechaFinal is not DateTime.MaxValue. Example: a MinValue start drops
                         // both dates even if fechaFinal is a real day, and the procedure falls
                         // back on its own handling of the missing range.
                         if(!(fechaInicial.Equals(DateTime.MinValue)) && !(fechaFinal.Equals(DateTime.MaxValue))){
                             command.Parameters.AddWithValue("@FechaInicial", fechaInicial);
                             command.Parameters.AddWithValue("@FechaFinal", fechaFinal);
                         }
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             // If the procedure has no default for a parameter that was left out,
                             // Fill throws and the catch returns an empty DataSet.
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// metodo que permite consultar una venta de canastilla
         /// </summary>
         /// <param name="idVentaCanastilla"></param>
         /// <returns></returns>
         public DataSet TraerVentaCanastilla(int idVentaCanastilla)
         {
             // Reads one sale by id through IOT_TraerVentaCanastilla, with the same
             // empty-DataSet-on-error rule.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerVentaCanastilla", conexion))
                     {
                         command.Parameters.AddWithValue("@IdVentaCanastilla", idVentaCanastilla);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar las ventas de canastilla de un estacion
         /// A partir de una fecha
         /// </summary>
         /// <param name="idEstacion"></param>
         /// <param name="fecha"></param>
         /// <returns></returns>
         public DataSet TraerVentasCanastillaPorFecha(int idEstacion, String fecha)
         {
             // fecha is passed as a string, so AddWithValue sends it as NVarChar and any
             // conversion to a date happens in SQL Server under its own date-format rules.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerVentaCanastillaPorFecha", conexion))
                     {
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         command.Parameters.AddWithValue("@Fecha", fecha);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar las ventas de canastilla de un estacion
         /// A partir de un recibo
         /// </summary>
         /// <param name="idEstacion"></param>
         /// <param name="recibo"></param>
         /// <returns></returns>
         public DataSet TraerVentasCanastillaPorRecibo(int idEstacion, int recibo)
         {
             // Reads a station's sales by receipt number; both values are ints, so no conversion
             // happens on this side.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerVentaCanastillaPorRecibo", conexion))
                     {
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         command.Parameters.AddWithValue("@Recibo", recibo);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar las islas de una estacion
         /// </summary>
         /// <param name="idEstacion"></param>
         /// <returns></returns>
         public DataSet TraerIslasEstacion(int idEstacion)
         {
             // Reads the islas of a station through IOT_TraerIslas, with the usual
             // empty-DataSet-on-error rule.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerIslas", conexion))
                     {
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

         /// <summary>
         /// Metodo que permite consultar los productos de canasta para un propietarioEDS
         /// </summary>
         /// <param name="idPropietarioEDS"></param>
         /// <returns></returns>
         public DataSet TraerProductosCanasta(int idPropietarioEDS)
         {
             // Lists canasta products for a propietario through IOT_TraerProductosCanasta, a
             // procedure separate from the canastilla product queries above.
             try
             {
                 DataSet dataSet = new DataSet();
                 using (conexion)
                 {
                     using (SqlCommand command = new SqlCommand("IOT_TraerProductosCanasta", conexion))
                     {
                         command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                         command.CommandType = CommandType.StoredProcedure;
                         using (SqlDataAdapter adaptador = new SqlDataAdapter(command))
                         {
                             adaptador.Fill(dataSet);
                         }
                         return dataSet;
                     }
                 }
             }
             catch (Exception e)
             {
                 return new DataSet();
             }
         }

        #endregion
         #region Canasta Insert

         /// <summary>
         /// Permite guardar un producto canasta
         /// y enlazarlo con el propietario de la estación de servicio
         /// </summary>
         /// <param name="productoCanastaModel"></param>
         /// <param name="idPropietarioEDS"></param>
         public void InsertarProductoCanasta(ProductoCanastaModel productoCanastaModel,int idPropietarioEDS,int idEstacion,int idUsuario)
         {
             // Saves a product taken from a ProductoCanastaModel. Unlike the other writes it
             // returns nothing and reads no output, and on failure it only writes the exception
             // message to the console, so the caller cannot tell whether the row was stored.
             try
             {
                 using (conexion)
                 {
                     conexion.Open();
                     using (SqlCommand command = new SqlCommand("IOT_InsertarProductoCanasta", conexion))
                     {
                         // Only nine values are sent; category, activo and inventory control are
                         // not part of this call.
                         command.Parameters.AddWithValue("@NombreProducto", productoCanastaModel.Nombre);
                         command.Parameters.AddWithValue("@DescripcionProducto", productoCanastaModel.Descripcion);
                         command.Parameters.AddWithValue("@CodigoBarras", productoCanastaModel.CodigoBarras);
                         command.Parameters.AddWithValue("@CodigoSistema", productoCanastaModel.CodigoSistema);
                         // Convert.ToDecimal runs while parameters are built, after the connection
                         // is open. If Precio or Impuesto cannot be converted, the exception skips
                         // ExecuteNonQuery and lands in the catch, so nothing is saved.
                         command.Parameters.AddWithValue("@PrecioUnitario", Convert.ToDecimal(productoCanastaModel.Precio));
                         command.Parameters.AddWithValue("@Impuesto", Convert.ToDecimal(productoCanastaModel.Impuesto));
                         command.Parameters.AddWithValue("@IdPropietarioEDS", idPropietarioEDS);
                         command.Parameters.AddWithValue("@IdEstacion", idEstacion);
                         command.Parameters.AddWithValue("@IdUsuario", idUsuario);
                         command.CommandType = CommandType.StoredProcedure;
                         // The number of affected rows is not read, so success is only the absence
                         // of an exception.
                         command.ExecuteNonQuery();
                     }
                     conexion.Close();
                 }
             }
             catch (Exception e)
             {
                 Console.WriteLine(e.Message);
             }
         }

         #endregion
    }
}
