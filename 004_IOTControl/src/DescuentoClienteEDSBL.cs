/*
 * Maps client-station discounts between DescuentoClienteEDS objects and DescuentoClienteEDSDA
 * calls through one shared data-access field. The two writes pass the object's fields as separate
 * arguments and hide exceptions behind sentinel results. The two reads copy the same seven columns
 * out of Tables[0] with Convert and let any exception reach the caller.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    public class DescuentoClienteEDSBL
    {
        DescuentoClienteEDSDA descuentoClienteEDSDA = new DescuentoClienteEDSDA();

        /// <summary>
        /// Returns false both when the data layer reports no update and when it throws, so callers
        /// cannot tell the two apart. IdClienteEDS and FechaCreacion are not sent.
        /// </summary>
        public bool ActualizarDescuentoClienteEDS(DescuentoClienteEDS descuentoClienteEDS)
        {
            try
            {
                return descuentoClienteEDSDA.ActualizarDescuentoClienteEDS(descuentoClienteEDS.IdDescuentoClienteEDS, descuentoClienteEDS.Valor, descuentoClienteEDS.EsPorcentaje, descuentoClienteEDS.FechaFinalizacion, descuentoClienteEDS.Activo);
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// FechaCreacion is not sent, while IdDescuentoClienteEDS is passed along with the other
        /// fields. Any exception yields -1.
        /// </summary>
        public int InsertarDescuentoClienteEDS(DescuentoClienteEDS descuentoClienteEDS)
        {
            try
            {
                return descuentoClienteEDSDA.InsertarDescuentoClienteEDS(descuentoClienteEDS.IdDescuentoClienteEDS, descuentoClienteEDS.IdClienteEDS, descuentoClienteEDS.Valor, descuentoClienteEDS.EsPorcentaje, descuentoClienteEDS.FechaFinalizacion, descuentoClienteEDS.Activo);
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public DescuentoClienteEDS TraerDescuentoClienteEDS(int idDescuentoClienteEDS)
        {
            // Reads only the first row. An empty result throws IndexOutOfRangeException, and a
            // DBNull in any of the seven columns makes Convert throw InvalidCastException. Neither
            // is caught here.
            DataRow dr = descuentoClienteEDSDA.TraerDescuentoClienteEDS(idDescuentoClienteEDS).Tables[0].Rows[0];
            DescuentoClienteEDS  descuentoClienteEDS = new DescuentoClienteEDS();
            descuentoClienteEDS.IdDescuentoClienteEDS = Convert.ToInt32(dr["IdDescuentoClienteEDS"]);
            descuentoClienteEDS.IdClienteEDS = Convert.ToInt32(dr["IdClienteEDS"]);
            descuentoClienteEDS.Valor = Convert.ToDecimal(dr["Valor"]);
            descuentoClienteEDS.EsPorcentaje = Convert.ToBoolean(dr["EsPorcentaje"]);
            descuentoClienteEDS.FechaCreacion = Convert.ToDateTime(dr["FechaCreacion"]);
            descuentoClienteEDS.FechaFinalizacion = Convert.ToDateTime(dr["FechaFinalizacion"]);
            descuentoClienteEDS.Activo = Convert.ToBoolean(dr["Activo"]);
            return descuentoClienteEDS;
        }

        public List<DescuentoClienteEDS> TraerDescuentosClienteEDS(int idClienteEDS)
        {
            // An empty result set gives an empty list, never null. The column mapping repeats the
            // one in TraerDescuentoClienteEDS, so a column change has to be made in both places.
            List<DescuentoClienteEDS> descuentosClienteEDS = new List<DescuentoClienteEDS>();
            foreach (DataRow dr in descuentoClienteEDSDA.TraerDescuentosClienteEDS(idClienteEDS).Tables[0].Rows)
            {
                DescuentoClienteEDS descuentoClienteEDS = new DescuentoClienteEDS();
                descuentoClienteEDS.IdDescuentoClienteEDS = Convert.ToInt32(dr["IdDescuentoClienteEDS"]);
                descuentoClienteEDS.IdClienteEDS = Convert.ToInt32(dr["IdClienteEDS"]);
                descuentoClienteEDS.Valor = Convert.ToDecimal(dr["Valor"]);
                descuentoClienteEDS.EsPorcentaje = Convert.ToBoolean(dr["EsPorcentaje"]);
                descuentoClienteEDS.FechaCreacion = Convert.ToDateTime(dr["FechaCreacion"]);
                descuentoClienteEDS.FechaFinalizacion = Convert.ToDateTime(dr["FechaFinalizacion"]);
                descuentoClienteEDS.Activo = Convert.ToBoolean(dr["Activo"]);
                descuentosClienteEDS.Add(descuentoClienteEDS);
            }
            return descuentosClienteEDS;
        }
    }
}
