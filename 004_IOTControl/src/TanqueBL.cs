using System;
using System.Data;
using TelleVo;

namespace IOTControl
{
    public class TanqueBL
    {
        /// <summary>
        /// Inventario de combustible del tanque de un grado; 0 si no hay dato
        /// </summary>
        public float TraerInventarioGrado(int idEstacion, int idGrado)
        {
            DataSet ds = new TanqueDA().TraerInventarioGrado(idEstacion, idGrado);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return Convert.ToSingle(EstacionBL.Dato(ds.Tables[0].Rows[0], "Inventario"));
            }
            return 0;
        }
    }
}
