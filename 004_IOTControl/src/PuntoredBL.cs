/*
 * Handles station balance accounts. It forwards reports, account creation and balance top-ups to
 * one shared PuntoredDA instance and turns the DataSets that come back into entity objects. Read
 * methods cast typed columns directly but parse money and date columns with TryParse, so an
 * unreadable amount quietly becomes 0 and an unreadable date becomes DateTime.MinValue. Write
 * methods pass their parameters straight through and turn any exception into a sentinel: the
 * exception message for the string-returning ones, 0 for ActualizarCuentaPuntored. On failure the
 * detail reader returns null and the account list returns empty, while the report and the
 * stations-without-account reader let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class PuntoredBL
    {
        /// <summary>
        /// Single data-access instance shared by every method of this object.
        /// </summary>
        private PuntoredDA puntoredDA = new PuntoredDA();
        
        /// <summary>
        /// Returns the data-access DataSet unchanged, with whatever table layout the data layer
        /// produces. Exceptions are not caught.
        /// </summary>
        public DataSet TraerReportePuntoredAdministrador(DateTime pFechaInicial, DateTime pFechaFinal)
        {
            return puntoredDA.TraerReportePuntoredAdministrador(pFechaInicial, pFechaFinal);
        }

        public PuntoredDetalleCuentaEDS TraerDetalleCuentaPuntoredEDS(int pIdEstacion)
        {
            try
            {
                PuntoredDetalleCuentaEDS retorno = new PuntoredDetalleCuentaEDS();
                DataSet ds = puntoredDA.TraerDetalleCuentaPuntoredEDS(pIdEstacion);
                // Expects exactly three tables in this order: the account row, the balance
                // history, and sales per transaction type. Any other table count returns an empty
                // PuntoredDetalleCuentaEDS, with CuentaEDS, HistorialSaldo and ConsolidadoVentas
                // never filled.
                if (ds.Tables.Count == 3)
                {
                    //Se crea la cuenta
                        decimal saldoActual;
                        // Table 0 needs at least one row, because Rows[0] on an empty table throws
                        // IndexOutOfRangeException, which the catch turns into null. The direct
                        // casts such as (int) and (DateTime) also throw on DBNull, while TryParse
                        // leaves 0 for an unreadable amount.
                        decimal.TryParse(ds.Tables[0].Rows[0]["SaldoActual"].ToString(), out saldoActual);
                        decimal porcentajeGanancia;
                        decimal.TryParse(ds.Tables[0].Rows[0]["PorcentajeGananciaPritalio"].ToString(), out porcentajeGanancia);
                        retorno.CuentaEDS = new PuntoredCuentaEDS
                        {
                            IdPuntoredCuentaEDS = (int)ds.Tables[0].Rows[0]["IdPuntoredCuentaEDS"],
                            IdEstacion = (int)ds.Tables[0].Rows[0]["IdEstacion"],
                            NombreEstacion = Convert.ToString(ds.Tables[0].Rows[0]["NombreEstacion"]),
                            SaldoActual = saldoActual,
                            PorcentajeGananciaPritalio = porcentajeGanancia,
                            Activo = (bool)ds.Tables[0].Rows[0]["Activo"],
                            FechaCreacion = (DateTime)ds.Tables[0].Rows[0]["FechaCreacion"],
                            FechaUltimaActualizacion = (DateTime)ds.Tables[0].Rows[0]["FechaUltimaActualizacion"],
                            Clave = (String)ds.Tables[0].Rows[0]["Clave"]
                        };
                    
                    //Se crea el listado de RecargaSaldoCuenta
                    retorno.HistorialSaldo = new List<PuntoredRecargaSaldoCuenta>();
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        PuntoredRecargaSaldoCuenta ob = new PuntoredRecargaSaldoCuenta {
                            IdHistorialSaldo = (int)row["IdHistorialSaldo"],
                            IdEstacion = (int)row["IdEstacion"]
                        };
                        // A history amount that fails to parse, including DBNull with its empty
                        // ToString, is stored as 0.
                        decimal saldoAnterior;
                        decimal.TryParse(row["SaldoAnteriorEDS"].ToString(), out saldoAnterior);
                        ob.SaldoAnteriorEDS = saldoAnterior;
                        decimal saldoRecargado;
                        decimal.TryParse(row["SaldoRecargadoEDS"].ToString(), out saldoRecargado);
                        ob.SaldoRecargadoEDS = saldoRecargado;
                        decimal saldoNuevo;
                        decimal.TryParse(row["SaldoNuevoEDS"].ToString(), out saldoNuevo);
                        ob.SaldoNuevoEDS = saldoNuevo;
                        ob.FechaRecargaSaldo = (DateTime)row["FechaRecargaSaldo"];
                        DateTime fechaVencimiento;
                        // A null or unreadable expiry date becomes DateTime.MinValue.
                        // FechaRecargaSaldo, in contrast, is cast directly and must be present.
                        DateTime.TryParse(row["FechaVencimientoSaldo"].ToString(), out fechaVencimiento);
                        ob.FechaVencimientoSaldo = fechaVencimiento;
                        // A DBNull note is replaced by a fixed placeholder text, so Observaciones
                        // is never empty from a null cell.
                        if (row["Observaciones"].Equals(DBNull.Value))
                        {
                            ob.Observaciones="Sin observaciones";
                        }
                        else {
                            ob.Observaciones = row["Observaciones"].ToString();
                        }
                        
                        
                        retorno.HistorialSaldo.Add(ob);
                    }
                    
                    //Se crea el listado de PuntoredConsolidadoVentasEDS
                    int totalTransacciones = 0;
                    decimal totalDinero = 0;
                    retorno.ConsolidadoVentas = new List<PuntoredConsolidadoVentasEDS>();
                    // Each row is one transaction type, and its money and count are added to the
                    // running totals.
                    foreach (DataRow row in ds.Tables[2].Rows)
                    {
                        decimal dinero;
                        decimal.TryParse(row["TotalDinero"].ToString(), out dinero);
                        int transacciones;
                        int.TryParse(row["TotalTransacciones"].ToString(), out transacciones);
                        PuntoredConsolidadoVentasEDS ob = new PuntoredConsolidadoVentasEDS {
                            TotalDinero=dinero,
                            TotalTransacciones=transacciones,
                            TipoTransaccion=(string)row["TipoTransaccion"],
                        };
                        totalDinero += ob.TotalDinero;
                        totalTransacciones += ob.TotalTransacciones;
                        retorno.ConsolidadoVentas.Add(ob);
                    }
                    // A synthetic row labelled TOTAL is appended last, so the list holds one more
                    // entry than table 2. For example, rows of 100.50 with 3 transactions and
                    // 49.50 with 2 give a TOTAL row of 150.00 with 5.
                    PuntoredConsolidadoVentasEDS obt = new PuntoredConsolidadoVentasEDS { 
                             TotalDinero=totalDinero ,
                            TotalTransacciones=totalTransacciones, 
                            TipoTransaccion="TOTAL",
                    };
                    retorno.ConsolidadoVentas.Add(obt);
                }
                return retorno;
            }
            catch (Exception)
            {
                // Every failure, such as a missing row, a DBNull in a cast column or a column of
                // the wrong type, comes back as null, so callers must check for it.
                return null;
            }


            
        }

        public List<PuntoredCuentaEDS> TraerCuentasPuntoredEDS()
        {
            try
            {
                List<PuntoredCuentaEDS> List = new List<PuntoredCuentaEDS>();
                DataSet ds = puntoredDA.TraerCuentasPuntoredEDS();
                // Only table 0 is read, and a DataSet with no tables gives an empty list.
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        decimal saldoActual;
                        decimal.TryParse(row["SaldoActual"].ToString(), out saldoActual);
                        decimal porcentajeGanancia;
                        decimal.TryParse(row["PorcentajeGananciaPritalio"].ToString(), out porcentajeGanancia);
                        // Unlike the detail method, this mapping does not copy Clave.
                        PuntoredCuentaEDS ob = new PuntoredCuentaEDS
                        {
                            IdPuntoredCuentaEDS= (int)row["IdPuntoredCuentaEDS"],
                            IdEstacion= (int)row["IdEstacion"],
                            NombreEstacion= Convert.ToString(row["NombreEstacion"]),
                            SaldoActual= saldoActual,
                            PorcentajeGananciaPritalio= porcentajeGanancia,
                            Activo= (bool)row["Activo"],
                            FechaCreacion= (DateTime)row["FechaCreacion"],
                            FechaUltimaActualizacion= (DateTime)row["FechaUltimaActualizacion"]
                        };
                        List.Add(ob);
                    }
               }
                return List;
            }
            catch (Exception)
            {
                // A failure comes back as an empty list, which looks the same as having no
                // accounts.
                return new List<PuntoredCuentaEDS>();
            }
        }

        /// <summary>
        /// Metodo para traet las estaciones que no tienen cuenta puntored creada
        /// </summary>
        /// <returns>Lista de estaciones sin cuenta puntored</returns>
        public List<Estacion> TraerEstacionesSinCuentaPuntored()
        {
            List<Estacion> retorno = new List<Estacion>();
            DataSet ds = puntoredDA.TraerEstacionesSinCuentaPuntored();
            // There is no try block here, so a DBNull in IdEstacion, IdPropietarioEDS or Activo
            // makes Convert throw, and that exception reaches the caller.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Estacion estacion = new Estacion();

                    estacion.Activo = Convert.ToBoolean(row["Activo"]);
                    Int32 value;
                    // Each of the three system codes falls back to -1 when the cell is empty,
                    // DBNull or not numeric. For example, "12" gives 12 and "" gives -1. The same
                    // value variable is reused for all three checks.
                    if (Int32.TryParse(row["CodigoEDSSistema1"].ToString(), out value))
                    {
                        estacion.CodigoEDSSistema1 = value;
                    }
                    else
                    {
                        estacion.CodigoEDSSistema1 = -1;
                    }
                    if (Int32.TryParse(row["CodigoEDSSistema2"].ToString(), out value))
                    {
                        estacion.CodigoEDSSistema2 = value;
                    }
                    else
                    {
                        estacion.CodigoEDSSistema2 = -1;
                    }
                    if (Int32.TryParse(row["CodigoEDSSistema3"].ToString(), out value))
                    {
                        estacion.CodigoEDSSistema3 = value;
                    }
                    else
                    {
                        estacion.CodigoEDSSistema3 = -1;
                    }
                    estacion.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                    estacion.CodigoRedeban = Convert.ToString(row["CodigoRedeban"]);
                    estacion.Direccion = Convert.ToString(row["Direccion"]);
                    estacion.IdBandera = Convert.ToString(row["IdBandera"]);
                    estacion.IdPropietarioEDS = Convert.ToInt32(row["IdPropietarioEDS"]);
                    estacion.IdTipoSistema1 = Convert.ToString(row["IdTipoSistema1"]);
                    estacion.IdTipoSistema2 = Convert.ToString(row["IdTipoSistema2"]);
                    estacion.IdTipoSistema3 = Convert.ToString(row["IdTipoSistema3"]);
                    estacion.mqttPass = Convert.ToString(row["mqttPass"]);
                    estacion.mqttURL = Convert.ToString(row["mqttURL"]);
                    estacion.mqttUser = Convert.ToString(row["mqttUser"]);
                    estacion.Nit = Convert.ToString(row["Nit"]);
                    estacion.NombreBandera = Convert.ToString(row["NombreBandera"]);
                    estacion.NombreEstacion = Convert.ToString(row["NombreEstacion"]);
                    estacion.NombrePropietario = Convert.ToString(row["NombrePropietario"]);
                    estacion.Telefono = Convert.ToString(row["Telefono"]);


                    retorno.Add(estacion);
                }
            }
            return retorno;
        }
        
        public PuntoredCuentaEDS TraerSaldoActualPritalio()
        {
            PuntoredCuentaEDS retorno = null;
            try
            {
                DataSet ds = puntoredDA.TraerSaldoActualPritalio();
                // Exactly one row is required, so zero rows or several rows return null instead of
                // picking one.
                if (ds.Tables.Count>0 && ds.Tables[0].Rows.Count==1)
                {
                    retorno = new PuntoredCuentaEDS();
                    // Only three fields are filled, and FechaRecargaSaldo is stored in
                    // FechaUltimaActualizacion.
                    retorno.SaldoActual = Convert.ToDecimal(ds.Tables[0].Rows[0]["SaldoActual"]);
                    retorno.FechaUltimaActualizacion = Convert.ToDateTime(ds.Tables[0].Rows[0]["FechaRecargaSaldo"]);
                    DateTime fechaVencimiento;
                    DateTime.TryParse(ds.Tables[0].Rows[0]["FechaVencimientoSaldo"].ToString(), out fechaVencimiento);
                    retorno.FechaVencimientoSaldo = fechaVencimiento;
                }
                return retorno;
            }
            catch (Exception e)
            {
                // The error is only written to the console. If the exception comes after retorno
                // was created, the partly filled object is returned. Otherwise the result is null.
                Console.WriteLine(e.Message);
            }
            return retorno;
        }

        public String CrearCuentaPuntoredEDS(PuntoredCuentaEDS cuentaEDS,String pObservaciones, DateTime pFechaVencimientoSaldo)
        {
            try
            {
                // Returns whatever string the data layer produces. On an exception the caller gets
                // the exception message instead, so success and failure share the same string
                // result.
                return puntoredDA.CrearCuentaPuntoredEDS(cuentaEDS, pObservaciones, pFechaVencimientoSaldo);
            }
            catch (Exception e)
            {
                return e.Message;
            }
         }

        public String ActualizarSaldoPuntoredPritalio(decimal pSaldoRecargado, String pObservaciones, DateTime pFechaVencimientoSaldo, int pIdUsuarioSky)
        {
            try
            {
                // Same pass-through pattern as CrearCuentaPuntoredEDS, with pIdUsuarioSky
                // forwarded unchanged.
                return puntoredDA.ActualizarSaldoPuntoredPritalio(pSaldoRecargado,pObservaciones,pFechaVencimientoSaldo,pIdUsuarioSky);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public String ActualizarSaldoEDS(int pIdEstacion, decimal pSaldoRecargado, String pObservaciones, DateTime pFechaVencimientoSaldo, int pIdUsuarioSky)
        {
            try
            {
                // Same as the method above but for a single station, which pIdEstacion selects.
                return puntoredDA.ActualizarSaldoEDS(pIdEstacion, pSaldoRecargado, pObservaciones, pFechaVencimientoSaldo, pIdUsuarioSky);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public int ActualizarCuentaPuntored(int pIdEstacion, String pClave, decimal? pPorcentajeGananciaPritalio, bool? pActivo)
        {
            try
            {
                // The nullable percentage and active flag are passed unchanged to the data layer,
                // and any exception becomes 0.
                return puntoredDA.ActualizarCuentaPuntored(pIdEstacion, pClave, pPorcentajeGananciaPritalio, pActivo);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
