/*
 * Runs station reporting queries by handing each request to one ReporteDA instance that is created
 * with the object. Most methods pass their arguments through unchanged and return the DataSet the
 * data layer gives back, so filtering and shaping happen there. Three methods instead read the
 * first table of that DataSet and copy each row into a Turno or Cortes object, converting columns
 * with Convert. Two of those three skip a DBNull closing date rather than converting it. The
 * methods share no state besides the data-access object, so callers may use them in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelleVo;
using Entidades;
namespace IOTControl
{
    public class ReporteBL
    {

        /// <summary>
        /// The field initializer creates this once per ReporteBL, and every method below reuses it.
        /// Nothing in this class replaces or disposes it.
        /// </summary>
        ReporteDA reporteDA = new ReporteDA(); 
        /// <summary>
        /// Passes the station id, the date range and the bandera string through unchanged. This
        /// layer does not check that fechaInicial precedes fechaFinal and does not inspect bandera.
        /// </summary>
        public DataSet TraerKPIsDashboardEDS(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, string bandera)
        {
            return reporteDA.TraerKPIsDashboardEDS(idEstacion, fechaInicial, fechaFinal, bandera);
        }
        /// <summary>
        /// Takes a single date instead of a range. Otherwise it works like the other pass-through
        /// methods and returns whatever DataSet ReporteDA builds.
        /// </summary>
        public DataSet TraerKPIsDashboardDiario(int idEstacion, DateTime fecha)
        {
            return reporteDA.TraerKPIsDashboardDiario(idEstacion, fecha);
        }
        public DataSet TraerKPIsDashboardCanastillaDiario(int idEstacion, DateTime fecha)
        {
            return reporteDA.TraerKPIsDashboardCanastillaDiario(idEstacion, fecha);
        }
        /// <summary>
        /// Scoped by idClienteEDS rather than by a station id, so the caller chooses the client,
        /// not the station.
        /// </summary>
        public DataSet TraerKPIsDasboardPropietarioFlota(int idClienteEDS)
        {
            return reporteDA.TraerKPIsDasboardPropietarioFlota(idClienteEDS);
        }
        public DataSet TraerReporteCalibraciones(int idEstacion, DateTime fechaInicial, DateTime fechaFinal) 
        {
            return reporteDA.TraerReporteCalibraciones(idEstacion, fechaInicial, fechaFinal); 
        }
        public DataSet TraerReporteConciliacionInventarioCombustible(int idTanque, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteConciliacionInventarioCombustible(idTanque, fechaInicio, fechaFin);
        }
        /// <summary>
        /// horaCorte stays a string and is not parsed here. The argument order also differs from
        /// most methods in this class: the station id comes last.
        /// </summary>
        public DataSet TraerReporteCorte(string horaCorte, DateTime fechaDia, int idEstacion) 
        {
            return reporteDA.TraerReporteCorte(horaCorte, fechaDia, idEstacion);
        }

        public DataSet TraerReporteCorteDia(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return reporteDA.TraerReporteCorteDia(idEstacion, fechaInicial, fechaFinal);
        }
        /// <summary>
        /// The four arguments reach ReporteDA in the order they arrive here. idEstacion, idIslero
        /// and idTurno are all int, so swapping two of them still compiles.
        /// </summary>
        public DataSet TraerReporteConsolidadoTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno) 
        {
            return reporteDA.TraerReporteConsolidadoTurno(idEstacion, idIslero, fechaInicioTurno, idTurno); 
        }
        public DataSet TraerReporteConsignacionesPorTurno(int idTurno) 
        {
            return reporteDA.TraerReporteConsignacionesPorTurno(idTurno); 
        }
        /// <summary>
        /// Pairs with the next method, which takes the same two ids but calls a different ReporteDA
        /// query.
        /// </summary>
        public DataSet TraerReporteCopiaRecibo(int idEstacion,  int idVenta)
        {
            return reporteDA.TraerReporteCopiaRecibo(idEstacion, idVenta); 
        }

        public DataSet TraerReporteCopiaReciboCanastilla(int idEstacion, int idVenta)
        {
            return reporteDA.TraerReporteCopiaReciboCanastilla(idEstacion, idVenta); 
        }

        public DataSet TraerReporteDetalleMovimientoSaldoCuentaCliente(int idCuentaCliente, DateTime fechaInicial, DateTime fechaFinal) 
        {
            return reporteDA.TraerReporteDetalleMovimientoSaldoCuentaCliente(idCuentaCliente, fechaInicial, fechaFinal); 
        }
        public DataSet TraerReporteDetalleVentasCombustible(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return reporteDA.TraerReporteDetalleVentasCombustible(idEstacion, fechaInicial, fechaFinal);
        }
        public DataSet TraerReporteDetalleVentasCombustibleIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int IdIslero)
        {
            return reporteDA.TraerReporteDetalleVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, IdIslero);
            
        }
        public DataSet TraerReporteEficienciaPorFlujoCombustible(int idEstacion)
        {
            return reporteDA.TraerReporteEficienciaPorFlujoCombustible(idEstacion);
            
        }
        /// <summary>
        /// First of two overloads. This one filters by a date range and the next one by a single
        /// invoice number. The compiler picks the overload from the argument types, so a call with
        /// (int, int) reaches the number-based version.
        /// </summary>
        public DataSet TraerReporteFacturasAnuladas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteFacturasAnuladas(idEstacion, fechaInicio, fechaFin);
        }
        public DataSet  TraerReporteFacturasAnuladas(int idEstacion, int numFactura) 
        {
            return reporteDA.TraerReporteFacturasAnuladas(idEstacion, numFactura); 
        }
        /// <summary>
        /// Same overload pattern as above, with a date-range version and an invoice-number version.
        /// </summary>
        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteFacturasElectronicasAnuladas(idEstacion, fechaInicio, fechaFin);
        }
        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, int numFactura)
        {
            return reporteDA.TraerReporteFacturasElectronicasAnuladas(idEstacion, numFactura);
        }
        /// <summary>
        /// Same overload pattern again. A call with (idEstacion, numFactura) resolves to the
        /// version below.
        /// </summary>
        public DataSet TraerFacturasCombustible(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerFacturasCombustible(idEstacion, fechaInicio, fechaFin);
        }
        public DataSet TraerFacturasCombustible(int idEstacion, int numFactura)
        {
            return reporteDA.TraerFacturasCombustible(idEstacion, numFactura);
        }
        public DataSet TraerReporteVentasCombustibleIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int IdIslero)
        {
            return reporteDA.TraerReporteVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, IdIslero);

        }
        /// <summary>
        /// Year and month arrive as separate ints, and idEstacion comes last. All three are int, so
        /// swapping them compiles but queries a different period or station.
        /// </summary>
        public DataSet TraerReporteHistoricoFacturacionModulosSKY(int ano, int mes, int idEstacion) 
        {
            return reporteDA.TraerReporteHistoricoFacturacionModulosSKY(ano, mes, idEstacion); 
        }
        public DataSet TraerReporteLecturasElectronicas(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteLecturasElectronicas(idEstacion, fechaInicio, fechaFin);
        }
        public DataSet TraerReporteProximosServiciosDispensadores(int idEstacion)
        {
            return reporteDA.TraerReporteProximosServiciosDispensadores(idEstacion);
        }
        public DataSet TraerReporteResumenVentasEDS(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteResumenVentasEDS(idEstacion, fechaInicio, fechaFin);
        }
        public DataSet TraerReporteTablaAforo(int idTanque)
        {
            return reporteDA.TraerReporteTablaAforo(idTanque);
        }
        /// <summary>
        /// placa is passed as given, with no trimming or null check at this layer.
        /// </summary>
        public DataSet TraerReporteVentasCombustibleFlota(int idClienteEDS, string placa, 
                                DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteVentasCombustibleFlota(idClienteEDS, placa, 
                                fechaInicio, fechaFin);
        }
        public DataSet TraerReporteVentasDetalladasPorClienteEDS(int idClienteEDS, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteVentasDetalladasPorClienteEDS(idClienteEDS, fechaInicio, fechaFin);
        }
        public DataSet TraerReporteVentasPorTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno) 
        {
            return reporteDA.TraerReporteVentasPorTurno(idEstacion, idIslero, fechaInicioTurno); 
        }
        
        /// <summary>
        /// Reads only ds.Tables[0], so the returned DataSet must hold at least one table or the
        /// indexer throws. A table with zero rows yields an empty list, never null.
        /// </summary>
        public List<Turno> TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha) 
        {
            List<Turno> turnos = new List<Turno>();
            DataSet ds = new DataSet();

            ds = reporteDA.TraerTurnosPorEstacionYFecha(idEstacion, fecha);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Turno turno = new Turno();

                turno.apellidos = Convert.ToString(dr["Apellidos"]);
                turno.cedula = Convert.ToString(dr["Cedula"]);
                // FechaApertura and the integer columns below are converted without a null check,
                // so any DBNull in them throws and no list is returned.
                turno.fechaApertura = Convert.ToDateTime(dr["FechaApertura"]);

                // For a turn with no closing date, the assignment is skipped and fechaCierre keeps
                // its default on Turno. Without this check, Convert.ToDateTime would throw
                // InvalidCastException on DBNull.
                if (!DBNull.Value.Equals(dr["FechaCierre"]))
                {
                    turno.fechaCierre = Convert.ToDateTime(dr["FechaCierre"]);
                }

                // Taken from the parameter rather than from a column, so every Turno in the list
                // carries the requested station id.
                turno.idEstacion = idEstacion;

                turno.idIslero = Convert.ToInt32(dr["IdIslero"]);
                turno.idTurno = Convert.ToInt32(dr["IdTurno"]);
                turno.nombres = Convert.ToString(dr["Nombres"]);
                turno.idTurnoLocal = Convert.ToInt32(dr["IdTurnoLocal"]);
    
                turnos.Add(turno);
            }

            return turnos;


        }

        public DataSet TraerReporteDetalleVentasCombustibleCanastaIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            return reporteDA.TraerReporteDetalleVentasCombustibleCanastaIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
        }

        /// <summary>
        /// Same mapping pattern as the turn list: first table only, one Cortes per row, and an
        /// empty list when there are no rows.
        /// </summary>
        public List<Cortes> TraerCortesPorEstacionYFecha(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            List<Cortes> cortes = new List<Cortes>();
            DataSet ds = new DataSet();

            ds = reporteDA.TraerCortesPorEstacionYFecha(idEstacion, fechaInicial, fechaFinal);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Cortes corte = new Cortes();

                corte.IdCorte = Convert.ToInt32(dr["IdCorte"]);
                // IdEstacion is read from the row here, unlike the turn mapping, which copies the
                // parameter.
                corte.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                corte.FechaApertura = Convert.ToDateTime(dr["FechaApertura"]);
                // Unlike the per-day method below, this converts FechaCierre without a DBNull
                // check. Every row in the range must therefore carry a closing date, or the loop
                // throws.
                corte.FechaCierre = Convert.ToDateTime(dr["FechaCierre"]);
                corte.IdCorteLocal = Convert.ToInt32(dr["IdCorteLocal"]);
                // The column is named with the Fk_ prefix and the property without it. Among the
                // methods here, only this Cortes mapping fills IdCorteProgramado.
                corte.IdCorteProgramado = Convert.ToInt32(dr["Fk_IdCorteProgramado"]);

                cortes.Add(corte);
            }
            return cortes;
        }

        public DataSet TraerReporteDetalleVentasCanastaTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            return reporteDA.TraerReporteDetalleVentasCanastaTurno(idEstacion, idIslero, fechaInicioTurno, idTurno);
        }

        public DataSet TraerReporteComprobanteDiarioVentasCanasta(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteComprobanteDiarioVentasCanasta(idEstacion, fechaInicio, fechaFin);
        }

        /// <summary>
        /// Holding the DataSet in a local before returning it behaves the same as returning the
        /// call directly.
        /// </summary>
        public DataSet TraerReporteComprobanteDiarioVentasCombustible(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            DataSet ds = reporteDA.TraerReporteComprobanteDiarioVentasCombustible(idEstacion, fechaInicio, fechaFin);
            return ds;
        }

        public DataSet TraerReporteResumenVentasEDSPorDia(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteResumenVentasEDSPorDia(idEstacion, fechaInicio, fechaFin);
        }

        /// <summary>
        /// islas is a single string forwarded as is. Any splitting or format rule for it is not
        /// applied here.
        /// </summary>
        public DataSet TraerReporteVentasCanastillaTurnos(int idEstacion, DateTime fechaInicio, DateTime fechaFin, string islas)
        {
            return reporteDA.TraerReporteVentasCanastillaTurnos(idEstacion, fechaInicio, fechaFin, islas);
        }
        /// <summary>
        /// Combines a station id, an owner id and a plate filter in one call. The argument order
        /// matches the ReporteDA signature one to one.
        /// </summary>
        public DataSet TraerReporteVentasCombustibleFlotaTodosLosClientes(int idEstacion, int idPropietarioEDS, string placa, DateTime fechaInicio, DateTime fechaFin)
        {
            return reporteDA.TraerReporteVentasCombustibleFlotaTodosLosClientes(idEstacion, idPropietarioEDS, placa, fechaInicio, fechaFin);
        }

        /// <summary>
        /// Takes a date range and also a separate fechaInicioTurno with IdIslero. The two DateTime
        /// values and the int are easy to misplace, and the compiler only catches mismatched types.
        /// </summary>
        public DataSet TraerReporteConsolidadoPuntored(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int IdIslero, DateTime fechaInicioTurno)
        {
            return reporteDA.TraerReporteConsolidadoPuntored(idEstacion, fechaInicial, fechaFinal, IdIslero, fechaInicioTurno);

        }
        /// <summary>
        /// A single-day version of the Cortes list. It does not read Fk_IdCorteProgramado, so
        /// IdCorteProgramado keeps its default on these objects.
        /// </summary>
        public List<Cortes> TraerCortesPorEstacionYFechaDia(int idEstacion, DateTime fecha)
        {
            List<Cortes> cortes = new List<Cortes>();
            DataSet ds = new DataSet();

            ds = reporteDA.TraerCortesPorEstacionYFechaDia(idEstacion, fecha);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Cortes corte = new Cortes();

                corte.IdCorte = Convert.ToInt32(dr["IdCorte"]);
                corte.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                corte.FechaApertura = Convert.ToDateTime(dr["FechaApertura"]);

                // Cuts still open on the requested day can have a DBNull FechaCierre. The check
                // leaves the property at its default instead of throwing.
                if (!DBNull.Value.Equals(dr["FechaCierre"]))
                {
                    corte.FechaCierre = Convert.ToDateTime(dr["FechaCierre"]);
                }
                // IdCorteLocal must be non-null. A DBNull here throws from Convert.ToInt32.
                corte.IdCorteLocal = Convert.ToInt32(dr["IdCorteLocal"]);

                cortes.Add(corte);
            }
            return cortes;
        }
        public DataSet TraerReporteVentasMercadoPago(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return reporteDA.TraerReporteVentasMercadoPago(idEstacion, fechaInicial, fechaFinal);
        }
        
        /// <summary>
        /// Date-range version of the turn invoice report. The next method selects by a single
        /// invoice number through a separately named ReporteDA call rather than an overload.
        /// </summary>
        public DataSet TraerReporteFacturasTurno(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return reporteDA.TraerReporteFacturasTurno(idEstacion, fechaInicial, fechaFinal);
        }
        public DataSet TraerReporteFacturasTurnoNumFactura(int idEstacion, int numFactura)
        {
            return reporteDA.TraerReporteFacturasTurnoNumFactura(idEstacion, numFactura);
        }
    }
}
