/*
 * Wraps DatafonoDA calls for datafono records through one shared instance. Inserts and state
 * changes pass the Datafono fields as separate arguments, and listings map the rows of the first
 * table of the returned DataSet into Datafono objects.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    public class DatafonoBL
    {
        DatafonoDA da = new DatafonoDA();

        /// <summary>
        /// Returns whatever the data layer returns, and turns any exception into 0, so callers
        /// cannot tell a thrown error from a 0 result of the data layer.
        /// </summary>
        public int insertarDatafono(Datafono datafono)
        {
            try
            {
                return da.insertarDatafono(datafono.idDatafono, datafono.idCorto, datafono.idEstacion, datafono.activo);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public List<Datafono> traerDatafonos(int idEstacion)
        {
            try
            {
                List<Datafono> result = new List<Datafono>();
                // Reads Tables[0] only. A DBNull in idEstacion or Activo makes Convert throw, and
                // the catch then returns null instead of a partial list.
                foreach (DataRow dr in da.traerDatafonos(idEstacion).Tables[0].Rows)
                {
                    Datafono temp = new Datafono();

                    temp.idDatafono = dr["idDatafono"].ToString();
                    temp.idCorto = dr["idCorto"].ToString();
                    temp.idEstacion = Convert.ToInt32(dr["idEstacion"]);
                    temp.activo = Convert.ToBoolean(dr["Activo"]);
                    result.Add(temp);
                }
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Has no try/catch, so any exception from the data layer reaches the caller.
        /// </summary>
        public int desactivarDatafono(string idDatafono, bool estado)
        {
            return da.desactivarDatafono(idDatafono, estado);
        }
    }
}
