/*
 * Turns the rejected online authorizations that the data layer returns for one station and date
 * range into a list of AutorizacionOnLine objects. The method asks AutorizacionOnlineDA for a
 * DataSet, walks the rows of its first table and copies each column into a new object, using fixed
 * defaults for blank or unreadable values. Any exception, whether from the query or from a row,
 * ends in an empty list, so a caller sees a failure and an empty result the same way.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    public class AutorizacionOnlineBL
    {
        /// <summary>
        /// Built when the instance is constructed and shared by every call on that instance.
        /// </summary>
        private AutorizacionOnlineDA autorizacionDA = new AutorizacionOnlineDA();

        /// <summary>
        /// Station id and dates go unchanged to the data layer, which does all the filtering; this
        /// method only maps the rows it gets back.
        /// </summary>
        public List<AutorizacionOnLine> TraerAutorizacionesOnlineRechazadas(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            try
            {
                List<AutorizacionOnLine> autorizaciones = new List<AutorizacionOnLine>();
                DataSet dataset = autorizacionDA.TraerAutorizacionesOnlineRechazadas(pIdEstacion, pFechaInicial, pFechaFinal);

                // A DataSet with no table, or whose first table has no rows, skips the mapping and
                // yields an empty list; only the first table is ever read.
                if (dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataset.Tables[0].Rows)
                    {
                        AutorizacionOnLine autorizacionOnLine = new AutorizacionOnLine();
                        // These columns are required: Convert.ToInt32 and Convert.ToDateTime throw
                        // on DBNull or unreadable text, and so does a column name absent from the
                        // table, so one bad row sends control to the catch and the rows already
                        // mapped are lost. Convert.ToString turns DBNull into an empty string
                        // instead of throwing.
                        autorizacionOnLine.IdAutorizacionOnLine = Convert.ToInt32(row["IdAutorizacionOnLine"]);
                        autorizacionOnLine.FechaSolicitud = Convert.ToDateTime(row["FechaSolicitud"]);
                        autorizacionOnLine.IdentificadorWeb = Convert.ToString(row["IdentificadorWeb"]);
                        autorizacionOnLine.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                        autorizacionOnLine.IdDispensador = Convert.ToString(row["IdDispensador"]);
                        autorizacionOnLine.NumeroPosionLocal = Convert.ToInt32(row["NumeroPosionLocal"]);
                        autorizacionOnLine.IdProducto = Convert.ToInt32(row["IdProducto"]);
                        autorizacionOnLine.IdEstadoAutorizacion = Convert.ToString(row["IdEstadoAutorizacion"]);
                        autorizacionOnLine.Kilometraje = Convert.ToInt32(row["Kilometraje"]);
                        autorizacionOnLine.IdIslero = Convert.ToInt32(row["IdIslero"]);
                        autorizacionOnLine.FechaInicioTurno = Convert.ToDateTime(row["FechaInicioTurno"]);

                        // Optional columns are formatted as text and parsed back. DBNull formats
                        // as an empty string, so the parse fails and the field keeps the type
                        // default: DateTime.MinValue here, and 0 or false for the fields that
                        // follow.
                        DateTime fechaAutorizacion;
                        DateTime.TryParse(row["FechaAutorizacion"].ToString(), out fechaAutorizacion);
                        autorizacionOnLine.FechaAutorizacion = fechaAutorizacion;

                        decimal saldo;
                        // Parsing and the cell's ToString both use the current culture, so a
                        // numeric column round-trips. A text cell holding "1,5" would read as 15
                        // under a culture that uses the comma as the group separator.
                        decimal.TryParse(row["Saldo"].ToString(), out saldo);
                        autorizacionOnLine.Saldo = saldo;

                        decimal dinero;
                        decimal.TryParse(row["Dinero"].ToString(), out dinero);
                        autorizacionOnLine.Dinero = dinero;

                        decimal volumen;
                        decimal.TryParse(row["Volumen"].ToString(), out volumen);
                        autorizacionOnLine.Volumen = volumen;

                        decimal precio;
                        decimal.TryParse(row["Precio"].ToString(), out precio);
                        autorizacionOnLine.Precio = precio;

                        int idVenta;
                        int.TryParse(row["IdVenta"].ToString(), out idVenta);
                        autorizacionOnLine.IdVenta = idVenta;

                        int idCuentaCliente;
                        int.TryParse(row["IdCuentaCliente"].ToString(), out idCuentaCliente);
                        autorizacionOnLine.IdCuentaCliente = idCuentaCliente;

                        bool ventaZero;
                        // bool.TryParse accepts only "True" or "False" in any case, which is how a
                        // boolean cell formats. A cell holding 1 or "1" gives false.
                        bool.TryParse(row["VentaZero"].ToString(), out ventaZero);
                        autorizacionOnLine.VentaZero = ventaZero;

                        bool EsDinero;
                        bool.TryParse(row["EsDinero"].ToString(), out EsDinero);
                        autorizacionOnLine.EsDinero = EsDinero;

                        // Text columns fall back to "N/A" when the cell is DBNull or empty.
                        // Whitespace-only text is kept as is, because IsNullOrEmpty does not trim.
                        if (row["Nombre"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["Nombre"].ToString()))
                        {
                            autorizacionOnLine.Nombre = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.Nombre = row["Nombre"].ToString();
                        }

                        if (row["NIT"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["NIT"].ToString()))
                        {
                            autorizacionOnLine.NIT = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.NIT = row["NIT"].ToString();
                        }

                        if (row["Placa"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["Placa"].ToString()))
                        {
                            autorizacionOnLine.Placa = "N/A";
                        }
                        else
                        {

                            autorizacionOnLine.Placa = row["Placa"].ToString();
                        }

                        if(row["IdFormaPago"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["IdFormaPago"].ToString()))
                        {
                            autorizacionOnLine.IdFormaPago = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.IdFormaPago = row["IdFormaPago"].ToString();
                        }

                        if (row["IdTipoSistema"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["IdTipoSistema"].ToString()))
                        {
                            autorizacionOnLine.IdTipoSistema = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.IdTipoSistema = row["IdTipoSistema"].ToString();
                        }

                        // Mensaje uses its own fallback text instead of "N/A".
                        if (row["Mensaje"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["Mensaje"].ToString()))
                        {
                            autorizacionOnLine.Mensaje = "Sin mensaje asociado";
                        }
                        else
                        {
                            autorizacionOnLine.Mensaje = row["Mensaje"].ToString();
                        }

                        if (row["NombreProducto"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["NombreProducto"].ToString()))
                        {
                            autorizacionOnLine.NombreProducto = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.NombreProducto = row["NombreProducto"].ToString();
                        }

                        if (row["TipoSistema"].Equals(DBNull.Value) || string.IsNullOrEmpty(row["TipoSistema"].ToString()))
                        {
                            autorizacionOnLine.TipoSistema = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.TipoSistema = row["TipoSistema"].ToString();
                        }

                        // First and last names are joined with a space even when one is missing:
                        // "Ana" and DBNull give "Ana ", and two nulls give a single space.
                        string nombreIslero = row["NombreIslero"].Equals(DBNull.Value) ? "" : row["NombreIslero"].ToString();
                        string apellidoIslero = row["ApellidoIslero"].Equals(DBNull.Value) ? "" : row["ApellidoIslero"].ToString();

                        autorizacionOnLine.NombreIslero = nombreIslero + " " + apellidoIslero;

                        // FormaPago becomes "N/A" when either it or IdFormaPago is DBNull. Unlike
                        // the other text fields, an empty FormaPago is kept as an empty string.
                        if (row["IdFormaPago"].Equals(DBNull.Value) || row["FormaPago"].Equals(DBNull.Value))
                        {
                            autorizacionOnLine.FormaPago = "N/A";
                        }
                        else
                        {
                            autorizacionOnLine.FormaPago = row["FormaPago"].ToString();
                        }

                        autorizaciones.Add(autorizacionOnLine);
                    }
                }
                return autorizaciones;
            }
            catch (Exception)
            {
                // Every exception is swallowed and a new empty list is returned, dropping any
                // partial results and the exception detail.
                List<AutorizacionOnLine> autorizaciones = new List<AutorizacionOnLine>();
                return autorizaciones;
            }
        }
    }
}
