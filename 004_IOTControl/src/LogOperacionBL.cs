/*
 * Writes one web-operation log entry by handing every argument unchanged to a new LogOperacionDA
 * and returning its result.
 */
using System;
using TelleVo;
namespace IOTControl
{
    public class LogOperacionBL
    {
        public bool insertarOperacionWeb(DateTime pFechaPeticion,DateTime pFechaRespuesta,string pPeticion,string pRespuesta, string pTipoOperacionWeb, string pTipoSistema,
            int pIdEstacion, int pIdVenta)
        {

            LogOperacionDA oDa = new LogOperacionDA();
            return oDa.insertarOperacionWeb(pFechaPeticion, pFechaRespuesta, pPeticion, pRespuesta, pTipoOperacionWeb, pTipoSistema, pIdEstacion, pIdVenta);
        }
    }
}
