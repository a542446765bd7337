/*
 * Reads records pending synchronization through SincronizarClienteDA and maps the first table of
 * each DataSet to model objects: sales, canastilla sales with their details and payments,
 * authorizations, shifts and the list of client databases. The Insertar and Actualizar methods
 * hand models straight to the same data-access class and return its Boolean result unchanged. Most
 * of them take a BDSincronizarModel, the type that traerClientesXSincronizar builds from
 * IdEstacion, NombreBD and Activo. No state is shared, because every method creates its own
 * SincronizarClienteDA. Columns read without a DBNull check must be filled, since converting
 * DBNull to a number, date or Boolean throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class SincronizadorBL
    {
        /// <summary>
        /// Returns a single model, not a list. Every row overwrites the same object, so with two
        /// rows the fields hold the second row's values. With no rows the caller gets a model left
        /// at its default values, never null.
        /// </summary>
        public AutorizacionBDClienteModel traerAutorizacionesXSincronizar(int idVenta)
        {            
            AutorizacionBDClienteModel autorizacion = new AutorizacionBDClienteModel();
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            DataSet ds = sincronizarClienteDA.traerAutorizacionesXSincronizar(idVenta);

            foreach (DataRow auto in ds.Tables[0].Rows)
            {
                autorizacion.IdAutorizacionOnLine = Convert.ToInt32(auto["IdAutorizacionOnLine"]);
                autorizacion.IdVenta = Convert.ToInt32(auto["IdVenta"]);
                autorizacion.FechaSolicitud = Convert.ToDateTime(auto["FechaSolicitud"]);
                // FechaAutorizacion is converted without a DBNull check, so a row with a null
                // authorization date makes this call throw.
                autorizacion.FechaAutorizacion = Convert.ToDateTime(auto["FechaAutorizacion"]);                
                autorizacion.Nombre = Convert.ToString(auto["Nombre"]);
                autorizacion.NIT = Convert.ToString(auto["NIT"]);
                autorizacion.CuentaCliente = Convert.ToString(auto["CuentaCliente"]);
                autorizacion.Saldo = Convert.ToDecimal(auto["Saldo"]);
                autorizacion.ValorDescuento = Convert.ToInt32(auto["ValorDescuento"]);
                autorizacion.EsPorcentajeDescuento = Convert.ToBoolean(auto["EsPorcentajeDescuento"]);
                autorizacion.FormaPago = Convert.ToString(auto["FormaPago"]);
                autorizacion.IdentificadorWeb = Convert.ToString(auto["IdentificadorWeb"]);
            }

            return autorizacion;
        }

        /// <summary>
        /// Forwards idVenta and nombreTabla unchanged. This method returns nothing, so the caller
        /// only sees a problem if the data layer throws.
        /// </summary>
        public void ActualizarEstadoSincronizador(int idVenta, string nombreTabla)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            sincronizarClienteDA.ActualizarEstadoSincronizador(idVenta, nombreTabla);
        }

        /// <summary>
        /// No argument checks are made here; the authorization and the target BDSincronizarModel go
        /// to SincronizarClienteDA as given, and its Boolean is returned unchanged.
        /// </summary>
        public Boolean InsertarAutorizacionBdCliente(AutorizacionBDClienteModel auto, BDSincronizarModel sincronizar)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarAutorizacionBdCliente(auto, sincronizar);
        }

        /// <summary>
        /// Same pass-through as the authorization insert, for a fuel sale model.
        /// </summary>
        public Boolean InsertarVentaBdCliente(VentaBDClienteModel venta, BDSincronizarModel sincronizar)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarVentaBdCliente(venta, sincronizar);
        }
        
        /// <summary>
        /// Builds one BDSincronizarModel per row in result order. This method does not filter on
        /// Activo, so inactive rows returned by the query stay in the list for the caller to
        /// handle.
        /// </summary>
        public List<BDSincronizarModel> traerClientesXSincronizar()
        {

            List<BDSincronizarModel> lstBaseDeConexion = new List<BDSincronizarModel>();
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            DataSet ds = sincronizarClienteDA.traerClientesXSincronizar();

            foreach (DataRow cliente in ds.Tables[0].Rows)
            {
                BDSincronizarModel base3 = new BDSincronizarModel();
                base3.IdEstacion = Convert.ToInt32(cliente["IdEstacion"]);
                base3.NombreBD = Convert.ToString(cliente["NombreBD"]);
                base3.Activo = Convert.ToBoolean(cliente["Activo"]);
                lstBaseDeConexion.Add(base3);
            }

            return lstBaseDeConexion;
        }

        /// <summary>
        /// Returns one entry per payment row in row order, and an empty list when the query yields
        /// no rows.
        /// </summary>
        public List<PagoVentaCanastillaBDCModel> traerPagoVentaCanastaXSincronizar(int idVentaCanastilla)
        {

            List<PagoVentaCanastillaBDCModel> lstPagoVenta = new List<PagoVentaCanastillaBDCModel>();
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            DataSet ds = sincronizarClienteDA.traerPagoVentaCanastaXSincronizar(idVentaCanastilla);

            foreach (DataRow pago in ds.Tables[0].Rows)
            {
                PagoVentaCanastillaBDCModel pagoVenta = new PagoVentaCanastillaBDCModel();
                pagoVenta.IdVentaCanastilla = Convert.ToInt32(pago["IdVentaCanastilla"]);
                pagoVenta.FormaPago = Convert.ToString(pago["FormaPago"]);
                pagoVenta.Valor = Convert.ToDecimal(pago["Valor"]);
                // IdAprobacion is converted to an int and throws on DBNull, while IdFormaPago is
                // kept as a string.
                pagoVenta.IdAprobacion = Convert.ToInt32(pago["IdAprobacion"]);
                pagoVenta.IdFormaPago = Convert.ToString(pago["IdFormaPago"]);
                lstPagoVenta.Add(pagoVenta);
            }

            return lstPagoVenta;
        }

        /// <summary>
        /// One DetalleVentaCanastaBDCModel per row. Total is copied from its column, not computed
        /// from PrecioUnitario, Cantidad and Impuesto, so the caller gets exactly what the query
        /// returns.
        /// </summary>
        public List<DetalleVentaCanastaBDCModel> traerDetalleVentaCanasta(int idVentaCanastilla)
        {
            List<DetalleVentaCanastaBDCModel> lstDetalleVentaCanastilla = new List<DetalleVentaCanastaBDCModel>();
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            DataSet ds = sincronizarClienteDA.traerDetalleVentaCanasta(idVentaCanastilla);
            foreach (DataRow detalleVentaCanasta in ds.Tables[0].Rows)
            {
                DetalleVentaCanastaBDCModel detalleVentaCanastaBDCModel = new DetalleVentaCanastaBDCModel();
                detalleVentaCanastaBDCModel.IdVentaCanastilla = Convert.ToInt32(detalleVentaCanasta["IdVentaCanastilla"]);
                detalleVentaCanastaBDCModel.CodigoBarras = Convert.ToString(detalleVentaCanasta["CodigoBarras"]);
                detalleVentaCanastaBDCModel.ProductoCanasta = Convert.ToString(detalleVentaCanasta["ProductoCanasta"]);
                detalleVentaCanastaBDCModel.PrecioUnitario = Convert.ToDecimal(detalleVentaCanasta["PrecioUnitario"]);
                detalleVentaCanastaBDCModel.Impuesto = Convert.ToDecimal(detalleVentaCanasta["Impuesto"]);
                detalleVentaCanastaBDCModel.Cantidad = Convert.ToInt32(detalleVentaCanasta["Cantidad"]);
                detalleVentaCanastaBDCModel.Total = Convert.ToDecimal(detalleVentaCanasta["Total"]);
                lstDetalleVentaCanastilla.Add(detalleVentaCanastaBDCModel);
            }

            return lstDetalleVentaCanastilla;
        }


        /// <summary>
        /// Watch the argument order: this method takes the detail first, but the data-access call
        /// receives sincronizar first.
        /// </summary>
        public Boolean InsertarDetalleVentaCanasta(DetalleVentaCanastaBDCModel detalleVentaCanastilla, BDSincronizarModel sincronizar)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarDetalleVentaCanasta(sincronizar, detalleVentaCanastilla);
        }

        /// <summary>
        /// Forwards the shift model with the target database first, matching the data-access
        /// signature, and returns its Boolean.
        /// </summary>
        public Boolean InsertarTurnosCerradosBDC(BDSincronizarModel sincronizar, TurnoBDClienteModel turno)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarTurnosCerradosBDC(sincronizar, turno);
        }

        /// <summary>
        /// Takes only the shift id and no BDSincronizarModel, so unlike the insert methods it names
        /// no client database.
        /// </summary>
        public Boolean ActualizarEstadoTurno(int idTurno)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.ActualizarEstadoTurno(idTurno);
        }

        /// <summary>
        /// Uses the Turno type rather than TurnoBDClienteModel, together with the target database;
        /// the result is the data layer's Boolean.
        /// </summary>
        public Boolean ActualizarVentasTurnosXCerrar(BDSincronizarModel sincronizar, Turno turno)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.ActualizarVentasTurnosXCerrar(sincronizar, turno);
        }

        /// <summary>
        /// Rows without IdTurnoLocal are left out and reported on the console, so the list can be
        /// shorter than the query result. Example: rows with IdTurno 7 and 8, where 8 has a null
        /// IdTurnoLocal, give a one-item list and one console line naming 8.
        /// </summary>
        public List<TurnoBDClienteModel> traerTurnosXSincronizar(int idEstacion)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            DataSet dsListado = new DataSet();
            DataSet ds = sincronizarClienteDA.traerTurnosXSincronizar(idEstacion);
            List<TurnoBDClienteModel> listadoTurnos = new List<TurnoBDClienteModel>();
            foreach (DataRow turno in ds.Tables[0].Rows)
            {
                // Only IdTurnoLocal is checked. FechaCierre and the other columns must be filled
                // in every row that passes this test, or the conversion throws.
                if (turno["IdTurnoLocal"] != DBNull.Value)
                {
                    TurnoBDClienteModel turnoCliente = new TurnoBDClienteModel();

                    turnoCliente.IdTurno = Convert.ToInt32(turno["IdTurno"]);
                    turnoCliente.IdIslero = Convert.ToInt32(turno["IdIslero"]);
                    turnoCliente.FechaApertura = Convert.ToDateTime(turno["FechaApertura"]);
                    turnoCliente.FechaCierre = Convert.ToDateTime(turno["FechaCierre"]);
                    turnoCliente.Posiciones = Convert.ToString(turno["Posiciones"]);
                    turnoCliente.NumeroTerminalLocal = Convert.ToInt32(turno["NumeroTerminalLocal"]);
                    turnoCliente.IdTurnoLocal = Convert.ToInt32(turno["IdTurnoLocal"]);
                    turnoCliente.Documento = Convert.ToString(turno["Documento"]);
                    turnoCliente.Vendedor = Convert.ToString(turno["Vendedor"]);

                    listadoTurnos.Add(turnoCliente);
                }
                else
                {
                    Console.WriteLine("El turno con IdTurno = " + turno["IdTurno"].ToString() + " no cuenta con IdTurnoLocal y por este motivo no es posible insertarlo en la base de datos espejo.");
                }
            }

            return listadoTurnos;
        }

        /// <summary>
        /// The shift id travels as a separate argument next to the payment model and the target
        /// database.
        /// </summary>
        public Boolean InsertarFormadePagoCanasta(PagoVentaCanastillaBDCModel pagoCanasta, BDSincronizarModel sincronizar, int idTurno)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarFormadePagoCanasta(pagoCanasta, sincronizar, idTurno);
        }

        /// <summary>
        /// Fuel payments also carry the sale value, passed to the data layer unchanged together
        /// with the shift id.
        /// </summary>
        public Boolean InsertarFormaPagoCombustible(PagoVentaModel pago, BDSincronizarModel sincronizar, int idTurno, decimal valorVenta)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            return sincronizarClienteDA.InsertarFormaPagoCombustible(pago, sincronizar, idTurno, valorVenta);
        }

        /// <summary>
        /// No checks here; the canastilla sale and the target database are passed on, and the data
        /// layer's Boolean is returned.
        /// </summary>
        public Boolean InsertarVentaCanasta(VentaCanastillaBDClienteModel canasta, BDSincronizarModel sincronizar)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();

            return sincronizarClienteDA.InsertarVentaCanasta(canasta, sincronizar);
        }

        /// <summary>
        /// Unlike the other readers, this one checks for a DataSet with no tables and returns an
        /// empty list in that case instead of failing on Tables[0]. A table with no rows also gives
        /// an empty list.
        /// </summary>
        public List<PagoVentaModel> traerPagoVentaXSincronizar(int idVenta)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            List<PagoVentaModel> listaPagoVenta = new List<PagoVentaModel>();
            DataSet ds = sincronizarClienteDA.traerPagoVentaXSincronizar(idVenta);

            if (ds.Tables.Count == 0)
            {
                return listaPagoVenta;
            }

            foreach (DataRow rw in ds.Tables[0].Rows)
            {
                PagoVentaModel pagoVenta = new PagoVentaModel();
                pagoVenta.IdVenta = Convert.ToInt32(rw["IdVenta"]);
                pagoVenta.FormaPago = Convert.ToString(rw["FormaPago"]);
                pagoVenta.Valor = Convert.ToDecimal(rw["Valor"]);
                pagoVenta.IdAprobacion = Convert.ToInt32(rw["IdAprobacion"]);
                pagoVenta.IdFormaPago = Convert.ToString(rw["IdFormaPago"]);

                listaPagoVenta.Add(pagoVenta);
            }

            return listaPagoVenta;
        }

        /// <summary>
        /// Maps canastilla sales for a station. Isla, Anulada, FechaAnulada, Motivo and Responsable
        /// may be null and get fixed fallbacks below, while every other column must be filled.
        /// </summary>
        public List<VentaCanastillaBDClienteModel> traerVentaCanastillaXSincronizar(int idEstacion)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            List<VentaCanastillaBDClienteModel> listaVenta = new List<VentaCanastillaBDClienteModel>();
            DataSet ds = sincronizarClienteDA.traerVentaCanastillaXSincronizar(idEstacion);

            foreach (DataRow venta in ds.Tables[0].Rows)
            {
                VentaCanastillaBDClienteModel ventaCliente = new VentaCanastillaBDClienteModel();

                ventaCliente.IdVentaCanastilla = Convert.ToInt32(venta["IdVentaCanastilla"]);
                ventaCliente.Prefijo = Convert.ToString(venta["Prefijo"]);
                ventaCliente.NoRecibo = Convert.ToInt32(venta["NoRecibo"]);
                ventaCliente.IdEstacion = Convert.ToInt32(venta["IdEstacion"]);
                ventaCliente.Vendedor = Convert.ToString(venta["Vendedor"]);
                ventaCliente.FechaInicioTurno = Convert.ToDateTime(venta["FechaInicioTurno"]);
                ventaCliente.FechaVenta = Convert.ToDateTime(venta["FechaVenta"]);
                ventaCliente.Nit = Convert.ToString(venta["Nit"]);
                ventaCliente.Cliente = Convert.ToString(venta["Cliente"]);
                ventaCliente.ValorBruto = Convert.ToDecimal(venta["ValorBruto"]);
                ventaCliente.Impuesto = Convert.ToDecimal(venta["Impuesto"]);
                ventaCliente.Descuento = Convert.ToDecimal(venta["Descuento"]);
                ventaCliente.ValorNeto = Convert.ToDecimal(venta["ValorNeto"]);

                // A null Isla is stored as -1, so callers see -1 rather than a conversion error.
                if (!venta["Isla"].Equals(DBNull.Value))
                {
                    ventaCliente.Isla = Convert.ToInt32(venta["Isla"]);
                }
                else
                {
                    ventaCliente.Isla = -1;
                }

                if (!venta["Anulada"].Equals(DBNull.Value))
                {
                    ventaCliente.Anulada = Convert.ToBoolean(venta["Anulada"]);
                }
                else
                {
                    // A null Anulada reads as false.
                    ventaCliente.Anulada = false;
                }

                if (!venta["FechaAnulada"].Equals(DBNull.Value))
                {
                    ventaCliente.FechaAnulada = Convert.ToDateTime(venta["FechaAnulada"]);
                }
                else
                {
                    // A null FechaAnulada becomes DateTime.MinValue, so code looking for a real
                    // date must compare against that value.
                    ventaCliente.FechaAnulada = DateTime.MinValue;
                }

                if (!venta["Motivo"].Equals(DBNull.Value))
                {
                    ventaCliente.Motivo = Convert.ToString(venta["Motivo"]);
                }
                else
                {
                    // Motivo and Responsable are left null when the column is null, rather than
                    // being run through Convert.ToString.
                    ventaCliente.Motivo = null;
                }

                if (!venta["Responsable"].Equals(DBNull.Value))
                {
                    ventaCliente.Responsable = Convert.ToString(venta["Responsable"]);
                }
                else
                {
                    ventaCliente.Responsable = null;
                }

                listaVenta.Add(ventaCliente);

            }

            return listaVenta;
        }

        /// <summary>
        /// Maps pending fuel sales for a station. Only Kilometraje and IdTurnoLocal are
        /// null-checked, each falling back to 0; every other column must be filled.
        /// </summary>
        public List<VentaBDClienteModel> traerVentaPendientesXSincronizar(int idEstacion)
        {
            SincronizarClienteDA sincronizarClienteDA = new SincronizarClienteDA();
            List<VentaBDClienteModel> listaVenta = new List<VentaBDClienteModel>();
            DataSet ds = sincronizarClienteDA.traerVentaPendientesXSincronizar(idEstacion);

            foreach (DataRow venta in ds.Tables[0].Rows)
            {
                VentaBDClienteModel ventaCliente = new VentaBDClienteModel();

                ventaCliente.IdVenta = Convert.ToInt32(venta["IdVenta"]);
                // IdVentaLocal has no DBNull check, so a null value throws, unlike Kilometraje
                // below.
                ventaCliente.IdVentaLocal = Convert.ToInt32(venta["IdVentaLocal"]);
                ventaCliente.IdEstacion = Convert.ToInt32(venta["IdEstacion"]);
                ventaCliente.Vendedor = Convert.ToString(venta["Vendedor"]);
                ventaCliente.Isla = Convert.ToInt32(venta["Isla"]);
                ventaCliente.NumeroDispensadorLocal = Convert.ToInt32(venta["NumeroDispensadorLocal"]);
                ventaCliente.NumeroPosicionLocal = Convert.ToInt32(venta["NumeroPosicionLocal"]);
                ventaCliente.NumeroGradoLocal = Convert.ToInt32(venta["NumeroGradoLocal"]);
                ventaCliente.FamiliaProducto = Convert.ToString(venta["FamiliaProducto"]);
                ventaCliente.NombreProducto = Convert.ToString(venta["NombreProducto"]);
                ventaCliente.FechaInicial = Convert.ToDateTime(venta["FechaInicial"]);
                ventaCliente.FechaFinal = Convert.ToDateTime(venta["FechaFinal"]);
                ventaCliente.TipoTransaccion = Convert.ToString(venta["TipoTransaccion"]);
                ventaCliente.Volumen = Convert.ToDecimal(venta["Volumen"]);
                ventaCliente.Dinero = Convert.ToDecimal(venta["Dinero"]);
                ventaCliente.Precio = Convert.ToDecimal(venta["Precio"]);
                ventaCliente.VolumenInicial = Convert.ToDecimal(venta["VolumenInicial"]);
                ventaCliente.VolumenFinal = Convert.ToDecimal(venta["VolumenFinal"]);
                ventaCliente.DineroInicial = Convert.ToDecimal(venta["DineroInicial"]);
                ventaCliente.DineroFinal = Convert.ToDecimal(venta["DineroFinal"]);
                ventaCliente.Placa = Convert.ToString(venta["Placa"]);

                if (venta["Kilometraje"] != DBNull.Value)
                {
                    ventaCliente.Kilometraje = Convert.ToInt32(venta["Kilometraje"]);
                }
                else
                {
                    ventaCliente.Kilometraje = 0;
                }

                ventaCliente.Descuento = Convert.ToDecimal(venta["Descuento"]);
                ventaCliente.DineroNeto = Convert.ToDecimal(venta["DineroNeto"]);
                listaVenta.Add(ventaCliente);
                ventaCliente.IdVendedor = Convert.ToInt32(venta["IdVendedor"]);
                // IdTurno comes from the IdTurnoLocal column, not from an IdTurno column. Example:
                // IdTurnoLocal 42 sets IdTurno to 42, and a null sets it to 0.
                if (venta["IdTurnoLocal"] != DBNull.Value)
                {
                    ventaCliente.IdTurno = Convert.ToInt32(venta["IdTurnoLocal"]);
                }
                else
                {
                    ventaCliente.IdTurno = 0;
                }

            }

            return listaVenta;

        }
    }
}
