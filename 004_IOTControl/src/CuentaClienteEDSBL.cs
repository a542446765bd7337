/*
 * Maps CuentaClienteEDS objects to and from the CuentaClienteEDSDA data layer. Writes unpack the
 * object into the data layer's positional arguments and turn any exception into 0 or false. Reads
 * turn the first table of the returned DataSet into objects column by column and let exceptions
 * reach the caller. A DBNull in a date, numeric or boolean column throws InvalidCastException,
 * while text columns become empty strings.
 */
using Entidades;
using TelleVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    public class CuentaClienteEDSBL
    {
        /// <summary>
        /// One data-access instance per business object, shared by every method here.
        /// </summary>
        CuentaClienteEDSDA cuentaClienteEDSDA = new CuentaClienteEDSDA();

        /// <summary>
        /// Returns whatever the data layer returns, or 0 if it throws, so callers get 0 both on an
        /// exception and whenever the data layer itself returns 0.
        /// </summary>
        public int ActualizarCuentaClienteEDS(CuentaClienteEDS cuentaClienteEDS)
        {
            try
            {
                // IdCuentaCliente goes first; the remaining arguments are in the same order as the
                // insert call.
                return cuentaClienteEDSDA.ActualizarCuentaClienteEDS(cuentaClienteEDS.IdCuentaCliente, cuentaClienteEDS.IdClienteEDS, cuentaClienteEDS.CupoApertura, cuentaClienteEDS.IdTipoCuentaCliente, cuentaClienteEDS.SaldoActual, cuentaClienteEDS.FechaCreacion, cuentaClienteEDS.FechaFinalizacion, cuentaClienteEDS.Activo, cuentaClienteEDS.Nombre, cuentaClienteEDS.CentroCosto, cuentaClienteEDS.IdNivelPrecio);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Same argument list as the update without IdCuentaCliente; 0 if the data layer throws.
        /// </summary>
        public int InsertarCuentaClienteEDS(CuentaClienteEDS cuentaClienteEDS)
        {
            try
            {
                return cuentaClienteEDSDA.InsertarCuentaClienteEDS(cuentaClienteEDS.IdClienteEDS, cuentaClienteEDS.CupoApertura, cuentaClienteEDS.IdTipoCuentaCliente, cuentaClienteEDS.SaldoActual, cuentaClienteEDS.FechaCreacion, cuentaClienteEDS.FechaFinalizacion, cuentaClienteEDS.Activo, cuentaClienteEDS.Nombre, cuentaClienteEDS.CentroCosto, cuentaClienteEDS.IdNivelPrecio);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Passes the balance addition, note and user straight through; false if the call throws.
        /// </summary>
        public bool InsertarSaldoCuentaClienteEDS(int idCuentaClienteEDS, decimal adicionSaldo, string observacion, int idUsuario)
        {
            try
            {
                return cuentaClienteEDSDA.InsertarSaldoCuentaClienteEDS(idCuentaClienteEDS, adicionSaldo, observacion, idUsuario);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads only the first row of the first table, so an id with no row throws from Rows[0]
        /// instead of returning null. FechaActualizacion and TipoCuentaCliente are read here but
        /// never sent by the insert or update above.
        /// </summary>
        public CuentaClienteEDS TraerCuentaClienteEDS(int idCuentaCliente)
        {
            DataRow dr = cuentaClienteEDSDA.TraerCuentaClienteEDS(idCuentaCliente).Tables[0].Rows[0];
            CuentaClienteEDS cuentaClienteEDS = new CuentaClienteEDS();
            cuentaClienteEDS.Activo = Convert.ToBoolean(dr["Activo"]);
            cuentaClienteEDS.CentroCosto = Convert.ToString(dr["CentroCosto"]);
            cuentaClienteEDS.CupoApertura = Convert.ToDecimal(dr["CupoApertura"]);
            cuentaClienteEDS.FechaActualizacion = Convert.ToDateTime(dr["FechaActualizacion"]);
            cuentaClienteEDS.FechaCreacion = Convert.ToDateTime(dr["FechaCreacion"]);
            cuentaClienteEDS.FechaFinalizacion = Convert.ToDateTime(dr["FechaFinalizacion"]);
            cuentaClienteEDS.IdClienteEDS = Convert.ToInt32(dr["IdClienteEDS"]); ;
            cuentaClienteEDS.IdCuentaCliente = Convert.ToInt32(dr["IdCuentaCliente"]);
            cuentaClienteEDS.IdNivelPrecio = Convert.ToInt32(dr["IdNivelPrecio"]);
            cuentaClienteEDS.IdTipoCuentaCliente = Convert.ToString(dr["IdTipoCuentaCliente"]);
            cuentaClienteEDS.Nombre = Convert.ToString(dr["Nombre"]);
            cuentaClienteEDS.SaldoActual = Convert.ToDecimal(dr["SaldoActual"]);
            cuentaClienteEDS.TipoCuentaCliente = Convert.ToString(dr["TipoCuentaCliente"]);
            return cuentaClienteEDS;
        }

        /// <summary>
        /// Builds one object per row with the same column mapping as TraerCuentaClienteEDS; an
        /// empty result gives an empty list, not null.
        /// </summary>
        public List<CuentaClienteEDS> TraerCuentasClienteEDS(int idClienteEDS)
        {
            List<CuentaClienteEDS> cuentasClienteEDS = new List<CuentaClienteEDS>();
            foreach (DataRow dr in cuentaClienteEDSDA.TraerCuentasClienteEDS(idClienteEDS).Tables[0].Rows)
            {
                CuentaClienteEDS  cuentaClienteEDS = new CuentaClienteEDS();
                cuentaClienteEDS.Activo = Convert.ToBoolean(dr["Activo"]);
                cuentaClienteEDS.CentroCosto = Convert.ToString(dr["CentroCosto"]);
                cuentaClienteEDS.CupoApertura = Convert.ToDecimal(dr["CupoApertura"]);
                cuentaClienteEDS.FechaActualizacion = Convert.ToDateTime(dr["FechaActualizacion"]);
                cuentaClienteEDS.FechaCreacion = Convert.ToDateTime(dr["FechaCreacion"]);
                cuentaClienteEDS.FechaFinalizacion = Convert.ToDateTime(dr["FechaFinalizacion"]);
                cuentaClienteEDS.IdClienteEDS = Convert.ToInt32(dr["IdClienteEDS"]); ;
                cuentaClienteEDS.IdCuentaCliente = Convert.ToInt32(dr["IdCuentaCliente"]);
                cuentaClienteEDS.IdTipoCuentaCliente = Convert.ToString(dr["IdTipoCuentaCliente"]);
                cuentaClienteEDS.Nombre = Convert.ToString(dr["Nombre"]);
                cuentaClienteEDS.SaldoActual = Convert.ToDecimal(dr["SaldoActual"]);
                cuentaClienteEDS.IdNivelPrecio = Convert.ToInt32(dr["IdNivelPrecio"]);
                cuentaClienteEDS.TipoCuentaCliente = Convert.ToString(dr["TipoCuentaCliente"]);
                cuentasClienteEDS.Add(cuentaClienteEDS);
            }
            return cuentasClienteEDS;
        }

    }
}
