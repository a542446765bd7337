/*
 * Business layer for fuel and canastilla sales: most methods hand their arguments to a fresh
 * VentaDA and return its result, while others map the returned rows into models. Canastilla sales
 * are read back through CanastillaBL after insertion, so the caller receives the recibo, prefijo
 * and resolution of the stored sale. insertarPagoRedeban answers "00" when a record was stored,
 * and both Redeban entry points answer "99,Error: ..." on failure rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using IOTMensajes;
using TelleVo;

namespace IOTControl
{
    public class VentaBL
    {
        //Varios metodos de VentaDA cierran la conexion con using, por eso cada metodo crea su VentaDA

        public int insertarVenta(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            // Returns the recibo number from the data layer; insertarVentaFidelizadaPuntosColombia
            // treats 0 from this same call as a failed insert.
            return new VentaDA().insertarVenta(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal);
        }

        /// <summary>
        /// Overload for a sale that arrives as a MensajeVenta; it reports success as a boolean
        /// rather than a recibo number.
        /// </summary>
        public bool insertarVenta(MensajeVenta mensajeVenta)
        {
            return new VentaDA().insertarVenta(mensajeVenta);
        }

        public int insertarVentaBeagle(VentaBeagleModel ventaModel)
        {
            return new VentaDA().insertarVentaBeagle(ventaModel);
        }

        /// <summary>
        /// Guarda la venta y revisa si quedo una acumulacion de Puntos Colombia por enviar.
        /// No hay cliente de Puntos Colombia en el proyecto: la acumulacion queda sin sincronizar.
        /// </summary>
        public RespuestaInsertarVenta insertarVentaFidelizadaPuntosColombia(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal, string vlAmbiente)
        {
            RespuestaInsertarVenta respuesta = new RespuestaInsertarVenta();
            // The recibo doubles as the success flag: any non-zero value counts as stored.
            respuesta.recibo = new VentaDA().insertarVenta(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal);
            respuesta.procesado = respuesta.recibo != 0;
            respuesta.errorFidelidad = respuesta.procesado ? "" : "Error al insertar la venta";
            // The pending-accrual check runs only after a successful insert, on a new VentaDA, and
            // finds the sale by its recibo. For example, recibo 1523 with one unsynced row leaves
            // procesado true but sets errorFidelidad, so a non-empty errorFidelidad alone does not
            // mean the sale failed.
            if (respuesta.procesado && new VentaDA().TraerFidelizacionVentasNoSincronizadasPuntosColombia(vlAmbiente, pVenta.idEstacion, respuesta.recibo).Rows.Count > 0)
            {
                respuesta.errorFidelidad = "Acumulacion Puntos Colombia pendiente de envio";
            }
            return respuesta;
        }

        public DataSet traerVenta(int pRecibo, int idEstacion)
        {
            // traerVenta and the other DataSet or DataTable readers below hand back the raw
            // result, leaving column reading to the caller.
            return new VentaDA().traerVenta(pRecibo, idEstacion);
        }

        public DataSet traerVentaporPosicion(int idPosicion, int idEstacion)
        {
            return new VentaDA().traerVentaporPosicion(idPosicion, idEstacion);
        }

        public DataTable traerUltimasVentasPorPosicion(int pIdEstacion, DateTime pFechaInicioTurno, int pIdIslero)
        {
            return new VentaDA().traerUltimasVentasPorPosicion(pIdEstacion, pFechaInicioTurno, pIdIslero);
        }

        public void ConvertirVentaEfectivoACredito(int pRecibo, int pIdEstacion, string pIdentificador, string pIdTipoIdentificador)
        {
            new VentaDA().ConvertirVentaEfectivoACredito(pRecibo, pIdEstacion, pIdentificador, pIdTipoIdentificador);
        }

        /// <summary>
        /// Producto por codigo de barras (mismas columnas que CanastillaBL.TraerProductoCanastilla)
        /// </summary>
        public ProductoCanastilla traerProductoCanastilla(int pIdEstacion, string pcodigoBarras)
        {
            ProductoCanastilla producto = new ProductoCanastilla();
            DataTable dt = new VentaDA().traerProductoCanastilla(pIdEstacion, pcodigoBarras);
            // An unknown barcode yields a product with default fields rather than null.
            if (dt.Rows.Count > 0)
            {
                DataRow drProducto = dt.Rows[0];
                producto.ControlInventario = Convert.ToBoolean(EstacionBL.Dato(drProducto, "ControlInventario"));
                producto.Activo = Convert.ToBoolean(drProducto["Activo"]);
                // Quantity starts at 1 and the image is blank; neither comes from the query row.
                producto.Cantidad = 1;
                producto.CodigoBarras = Convert.ToString(drProducto["CodigoBarras"]);
                producto.CodigoSistema = Convert.ToString(drProducto["CodigoSistema"]);
                producto.Descripcion = Convert.ToString(drProducto["DescripcionProducto"]);
                producto.IdCategoriaProducto = Convert.ToInt32(drProducto["IdCategoriaProducto"]);
                // Some properties read differently named columns: IdProducto from
                // IdProductoCanastilla, Descripcion from DescripcionProducto, Nombre from
                // NombreProducto.
                producto.IdProducto = Convert.ToInt32(drProducto["IdProductoCanastilla"]);
                producto.IdPropietarioEDS = Convert.ToInt32(drProducto["IdPropietarioEDS"]);
                producto.Imagen = "";
                producto.Impuesto = Convert.ToDecimal(drProducto["Impuesto"]);
                producto.Nombre = Convert.ToString(drProducto["NombreProducto"]);
                producto.NombreCategoriaProducto = Convert.ToString(drProducto["NombreCategoriaProducto"]);
                producto.Precio = Convert.ToDecimal(drProducto["PrecioUnitario"]);
            }
            return producto;
        }

        public int insertarConsignacion(ConsignacionTurno pConsignacion)
        {
            return new VentaDA().insertarConsignacion(pConsignacion);
        }

        public DataSet traerResumenTurno(int pIdIslero, DateTime FechaInicioTurno, int pIdEstacion)
        {
            return new VentaDA().traerResumenTurno(pIdIslero, FechaInicioTurno, pIdEstacion);
        }

        public DataSet traerCreditosContingencia(int pIdEstacion, DateTime pFechaUltimaActualizacion)
        {
            return new VentaDA().traerCreditosContingencia(pIdEstacion, pFechaUltimaActualizacion);
        }

        /// <summary>
        /// Guarda la venta de canastilla y le devuelve al POS su id, recibo, prefijo y resolucion
        /// </summary>
        public VentaCanastilla insertarVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            // The incoming object is updated in place and returned, so the caller's reference and
            // the return value are the same instance.
            pVentaCanastilla.idVentaCanastilla = new VentaDA().insertarVentaCanastilla(pVentaCanastilla);
            // A positive id means the sale was stored; only then is it read back through
            // CanastillaBL to copy the recibo, prefijo and resolution number of the stored sale.
            // Otherwise those fields keep whatever the caller sent.
            if (pVentaCanastilla.idVentaCanastilla > 0)
            {
                VentaCanastilla guardada = new CanastillaBL().TraerVentaCanastilla(pVentaCanastilla.idVentaCanastilla);
                pVentaCanastilla.recibo = guardada.recibo;
                pVentaCanastilla.prefijo = guardada.prefijo;
                pVentaCanastilla.NumeroResolucion = guardada.NumeroResolucion;
            }
            return pVentaCanastilla;
        }

        public bool insertarPagosVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            return new VentaDA().insertarPagosVentaCanastilla(pVentaCanastilla);
        }

        /// <summary>
        /// Encabezados de las ventas de canastilla del turno (columnas como CanastillaBL.TraerVentasCanastillaPorFecha)
        /// </summary>
        public List<VentaCanastilla> traerUltimasVentasCanastilla(int pIdEstacion, DateTime pFechaTurnoCerrada)
        {
            List<VentaCanastilla> listaVentasCanastilla = new List<VentaCanastilla>();
            foreach (DataRow drVenta in new VentaDA().traerUltimasVentasCanastilla(pIdEstacion, pFechaTurnoCerrada).Rows)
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
                // The resolution number is taken from the NumeroDocumento column.
                ventaCanastilla.NumeroResolucion = Convert.ToString(drVenta["NumeroDocumento"]);
                ventaCanastilla.prefijo = Convert.ToString(drVenta["Prefijo"]);
                ventaCanastilla.recibo = Convert.ToInt32(drVenta["Recibo"]);
                ventaCanastilla.valorBruto = Convert.ToDecimal(drVenta["ValorBruto"]);
                ventaCanastilla.valorNeto = Convert.ToDecimal(drVenta["ValorNeto"]);
                // Only the island number goes through EstacionBL.Dato; every other column is
                // converted directly.
                ventaCanastilla.numeroIslaLocal = Convert.ToInt32(EstacionBL.Dato(drVenta, "NumeroIslaLocal"));
                listaVentasCanastilla.Add(ventaCanastilla);
            }
            return listaVentasCanastilla;
        }

        public bool ActualizarPagoVentaCombustible(int pIdEstacion, PagoVentaCombustible pagoVentaCombustible)
        {
            return new VentaDA().ActualizarPagoVentaCombustible(pIdEstacion, pagoVentaCombustible);
        }

        public VentaCanastilla traerVentaCanastilla(int pIdVentaCanastilla)
        {
            // Delegates to CanastillaBL, the same reader insertarVentaCanastilla uses to fill in
            // the recibo after saving.
            return new CanastillaBL().TraerVentaCanastilla(pIdVentaCanastilla);
        }

        public bool insertarProgramacionVenta(ProgramacionVenta pProgramacionVenta)
        {
            return new VentaDA().insertarProgramacionVenta(pProgramacionVenta);
        }

        public bool insertarInformacionAdicionalVenta(Venta pVenta)
        {
            return new VentaDA().insertarInformacionAdicionalVenta(pVenta);
        }

        /// <summary>
        /// Venta pendiente de una posicion para el datafono Redeban. pDatosDispensador = "codigoRedeban,numeroPosicionLocal".
        /// Operacion 2 = anulacion, cualquier otra = pago (el codigo no esta en el proyecto).
        /// </summary>
        public string traerVentaPendienteOperacionRedeban(int pOperacion, string pDatosDispensador)
        {
            try
            {
                // MensajeSolicitudRedeban splits the dispensador text into the estacion's Redeban
                // code and the local position number used by both queries.
                MensajeSolicitudRedeban solicitud = new MensajeSolicitudRedeban(pOperacion, pDatosDispensador);
                VentaDA ventaDA = new VentaDA();
                // Operation 2 reads the sale pending annulment; any other value, including 0,
                // reads the sale pending payment.
                DataTable dt = pOperacion == 2 ? ventaDA.traerVentaPendienteAnulacionRedeban(solicitud.codigoEstacionRedeban, solicitud.numeroPosicionLocal)
                    : ventaDA.traerVentaPendientePagoRedeban(solicitud.codigoEstacionRedeban, solicitud.numeroPosicionLocal);
                // An empty result is answered with a 99 error that names the position, not with an
                // exception.
                if (dt.Rows.Count == 0)
                {
                    return "99,Error: No hay venta pendiente en la posicion " + solicitud.numeroPosicionLocal;
                }
                // Only the first pending row is used; it is reduced to the fields ventaRedeban
                // maps and then formatted by the request object.
                return solicitud.RespuestaSolicitud(ventaRedeban(dt.Rows[0]));
            }
            catch (Exception e)
            {
                // Any exception becomes a 99 error carrying its message.
                return "99,Error: " + e.Message;
            }
        }

        /// <summary>
        /// Maps only the fields a Redeban exchange needs; payment status and islero go through
        /// EstacionBL.Dato, while id, amount and transaction type are converted directly.
        /// </summary>
        Venta ventaRedeban(DataRow dr)
        {
            Venta venta = new Venta();
            venta.idVenta = Convert.ToInt32(dr["IdVenta"]);
            venta.dinero = Convert.ToDecimal(dr["Dinero"]);
            venta.idTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
            venta.idEstadoTransaccionPago = Convert.ToString(EstacionBL.Dato(dr, "IdEstadoTransaccionPago"));
            venta.idIslero = Convert.ToInt32(EstacionBL.Dato(dr, "IdIslero"));
            return venta;
        }

        /// <summary>
        /// Respuesta del datafono Redeban para la venta pendiente de la posicion (pDatosDispensador como en traerVentaPendienteOperacionRedeban).
        /// data = "codigoRespuesta,idAprobacion,tipoCuenta" ("00" = aprobada): la trama no esta en el proyecto.
        /// </summary>
        public string insertarPagoRedeban(string pDatosDispensador, string data)
        {
            try
            {
                // The raw request is logged under "RDB" before anything is validated, so attempts
                // that fail afterwards are recorded too.
                new VentaDA().insertarLOGDatafono("RDB", pDatosDispensador + ";" + data);
                // Only the parsed estacion code and position are used here, and only the
                // pending-payment query is run, never the annulment one.
                MensajeSolicitudRedeban solicitud = new MensajeSolicitudRedeban(0, pDatosDispensador);
                DataTable dt = new VentaDA().traerVentaPendientePagoRedeban(solicitud.codigoEstacionRedeban, solicitud.numeroPosicionLocal);
                if (dt.Rows.Count == 0)
                {
                    return "99,Error: No hay venta pendiente en la posicion " + solicitud.numeroPosicionLocal;
                }
                // data is split on commas; an approval with fewer than three fields makes the
                // indexing below throw, and the catch turns that into a 99 error.
                string[] campos = data.Split(',');
                Venta venta = ventaRedeban(dt.Rows[0]);
                MensajeRespuestaRedeban respuesta = new MensajeRespuestaRedeban();
                respuesta.idVenta = venta.idVenta;
                respuesta.dinero = venta.dinero;
                // Any response code other than "00" stores a rejection; a "00" returned in that
                // case means the rejection was recorded, not that the payment was approved.
                if (campos[0] != "00")
                {
                    return new VentaDA().insertarRechazoPagoRedeban(respuesta) != 0 ? "00" : "99,Error: No se registro el rechazo";
                }
                // For data "00,123456,X" the approval id becomes 123456 and the account type "X";
                // a non-numeric approval id makes int.Parse throw into the catch.
                respuesta.idAprobacion = int.Parse(campos[1]);
                respuesta.tipoCuenta = campos[2];
                return new VentaDA().insertarPagoRedeban(respuesta) != 0 ? "00" : "99,Error: No se registro el pago";
            }
            catch (Exception e)
            {
                return "99,Error: " + e.Message;
            }
        }

        /// <summary>
        /// Guarda la programacion de un preset manual; "EFEC" es el tipo de transaccion de un preset de contado
        /// </summary>
        public int insertarProgramacion(MensajePreset mensajePreset)
        {
            return new VentaDA().insertarProgramacion(mensajePreset, "EFEC");
        }

        /// <summary>
        /// Programacion de una venta; vacia si no existe (el llamador la usa sin validar)
        /// </summary>
        public ProgramacionVenta traerProgramacionVenta(int idVenta)
        {
            ProgramacionVenta programacion = new ProgramacionVenta();
            DataTable dt = new VentaDA().traerProgramacionVenta(idVenta);
            // Every column here goes through EstacionBL.Dato, unlike the direct conversions
            // elsewhere in this class.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                programacion.IdEstacion = Convert.ToInt32(EstacionBL.Dato(dr, "IdEstacion"));
                programacion.IdTipoIdentificacionFidelidad = Convert.ToString(EstacionBL.Dato(dr, "IdTipoIdentificacionFidelidad"));
                programacion.IdentificacionFidelidad = Convert.ToString(EstacionBL.Dato(dr, "IdentificacionFidelidad"));
                programacion.IdTipoSistemaFedelidad = Convert.ToString(EstacionBL.Dato(dr, "IdTipoSistemaFidelidad"));
            }
            return programacion;
        }

        public bool insertarRedencionVenta(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada, string pDocumento, string pIdTipoSistema, string pNumeroAutorizacionOnLine, int pMainPointsBurned)
        {
            // Both redemption methods pass their arguments to VentaDA unchanged: this one with
            // document, system type, online authorization number and points burned, the Leal one
            // with only a payment reference.
            return new VentaDA().insertarRedencionVenta(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPagoAutorizada, pDocumento, pIdTipoSistema, pNumeroAutorizacionOnLine, pMainPointsBurned);
        }

        public bool insertarRedencionVentaLeal(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada, string pReferenciaPago)
        {
            return new VentaDA().insertarRedencionVentaLeal(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPagoAutorizada, pReferenciaPago);
        }
    }
}
