/*
 * Passes billing inserts for an estacion to ResolucionFacturacionDA and turns the billing
 * resolution row used to print a sale into a ResolucionPOSModel.
 */
using System;
using System.Data;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class ResolucionFacturacionBL
    {
        public int insertarFacturaBeagle(FacturaBeagleModel facturaModel)
        {
            // Returns the integer the data layer gives back for the inserted invoice, unchanged.
            return new ResolucionFacturacionDA().InsertarFacturaBeagle(facturaModel);
        }

        public bool InsertarDatosFactura(int idVentaLocal, string nit, string nombre, string direccion, int idEstacion)
        {
            return new ResolucionFacturacionDA().InsertarDatosFactura(idVentaLocal, nit, nombre, direccion, idEstacion);
        }

        /// <summary>
        /// Resolucion de facturacion con que se imprime una venta (columnas como CanastillaBL.TraerResolucionFacturacion)
        /// </summary>
        public ResolucionPOSModel traerResolucionEstacion(int idEstacion, int idVentaLocal)
        {
            ResolucionPOSModel resolucion = new ResolucionPOSModel();
            DataSet ds = new ResolucionFacturacionDA().TraerResolucionEstacion(idEstacion, idVentaLocal);
            // When there is no table or no row, the model comes back with every property at its
            // default, so callers get an empty resolution rather than null.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read; any further rows the procedure returns are ignored.
                DataRow row = ds.Tables[0].Rows[0];
                resolucion.IdResolucionFacturacion = Convert.ToInt32(row["IdResolucionFacturacion"]);
                resolucion.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                resolucion.NumeroDocumento = Convert.ToString(row["NumeroDocumento"]);
                resolucion.Prefijo = Convert.ToString(row["Prefijo"]);
                resolucion.FechaInicio = Convert.ToDateTime(row["FechaInicio"]);
                resolucion.FechaFin = Convert.ToDateTime(row["FechaFin"]);
                resolucion.RangoInicial = Convert.ToInt32(row["RangoInicial"]);
                resolucion.RangoFinal = Convert.ToInt32(row["RangoFinal"]);
                resolucion.Activa = Convert.ToBoolean(row["Activa"]);
                // The two alert columns and the invoice number go through EstacionBL.Dato, while
                // the columns above are converted directly.
                resolucion.DiasAlerta = Convert.ToInt32(EstacionBL.Dato(row, "DiasAlerta"));
                resolucion.FacturasAlerta = Convert.ToInt32(EstacionBL.Dato(row, "FacturasAlerta"));
                resolucion.NumeroFactura = Convert.ToInt32(EstacionBL.Dato(row, "NumeroFactura"));
            }
            return resolucion;
        }
    }
}
