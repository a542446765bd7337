/*
 * Passes a station, cut date and cut id straight to CortesProgramadosDA and returns its result,
 * with no checks of its own.
 */
using System;
using TelleVo;

namespace IOTControl
{
    public class CortesProgramadosBL
    {
        public bool ReportarCorte(int pIdEstacion, DateTime pFechaCorte, int pIdCorte)
        {
            return new CortesProgramadosDA().ReportarCorte(pIdEstacion, pFechaCorte, pIdCorte);
        }
    }
}
