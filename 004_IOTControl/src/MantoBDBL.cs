/*
 * Maintenance calls for the database, each forwarded to a new MantoBDDA. The Eliminar methods pass
 * their arguments through unchanged, table and column names included. The traer methods read the
 * first table of the returned DataSet and collect one integer column into a list. The order of
 * deletions between related tables is left to the callers.
 */
using System;
using System.Collections.Generic;
using TelleVo;

namespace IOTControl
{
    public class MantoBDBL
    {
        public void EliminarGrado(int idGrado)
        {
            new MantoBDDA().EliminarGrado(idGrado);
        }
        public void EliminarPosicion(int idPosicion)
        {
            new MantoBDDA().EliminarPosicion(idPosicion);
        }
        public void EliminarDispensador(string idDispensador)
        {
            new MantoBDDA().EliminarDispensador(idDispensador);
        }
        /// <summary>
        /// The table name is passed through unchanged and is deleted by station id.
        /// </summary>
        public void EliminarByIdEstacion(string nombreTable, int idEstacion)
        {
            new MantoBDDA().EliminarByIdEstacion(nombreTable, idEstacion);
        }
        public void EliminarByIdVenta(string nombreTable, int idVenta)
        {
            new MantoBDDA().EliminarByIdVenta(nombreTable, idVenta);
        }
        public void EliminarByIdVentaCanastilla(string nombreTable, int idVenta)
        {
            new MantoBDDA().EliminarByIdVentaCanastilla(nombreTable, idVenta);
        }

        public void EliminarAlturaTanque(int idTanque)
        {
            new MantoBDDA().EliminarAlturaTanque(idTanque);
        }
        public void EliminarAforoTanque(int idTanque)
        {
            new MantoBDDA().EliminarAforoTanque(idTanque);
        }
        /// <summary>
        /// Collects IdTurno values. An empty result gives an empty list, and a DBNull value throws
        /// in Convert.ToInt32.
        /// </summary>
        public System.Collections.Generic.List<int> traerTurnosByIdIslero(int idIslero)
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Data.DataSet dataSet = new MantoBDDA().traerTurnosByIdIslero(idIslero);
            foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int item = Convert.ToInt32(dataRow["IdTurno"]);
                list.Add(item);
            }
            return list;
        }
        public void EliminarConsignacionByTurno(int idTurno)
        {
            new MantoBDDA().EliminarConsignacionByTurno(idTurno);
        }
        /// <summary>
        /// Returns the IdVenta values that the data layer selects for the given maintenance date.
        /// </summary>
        public System.Collections.Generic.List<int> TraerVentasxEliminiar(DateTime fechaManto)
        {
            MantoBDDA mantoBDDA = new MantoBDDA();
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Data.DataSet dataSet = mantoBDDA.TraerVentasxEliminiar(fechaManto);
            foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int item = Convert.ToInt32(dataRow["IdVenta"]);
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// The table name and the date column name are both passed through unchanged, together with
        /// the cutoff date.
        /// </summary>
        public void EliminarByFecha(string nombreTable, string nombreCampo, DateTime fechaManto)
        {
            new MantoBDDA().EliminarByFecha(nombreTable, nombreCampo, fechaManto);
        }
        public void EliminarTurnoTotalesByTurno(int idTurno)
        {
            new MantoBDDA().EliminarTurnoTotalesByTurno(idTurno);
        }
        public void EliminarTurnoByIslero(int idIslero)
        {
            new MantoBDDA().EliminarTurnoByIslero(idIslero);
        }

        public void EliminarPaquete(int idEstacion)
        {
            new MantoBDDA().EliminarPaquete(idEstacion);
        }
        /// <summary>
        /// Collects the IdVentaCanastilla values for a station from the first table.
        /// </summary>
        public System.Collections.Generic.List<int> traerVentasCanastillaByIdEstacion(int idEstacion)
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Data.DataSet dataSet = new MantoBDDA().traerVentasCanastillaByIdEstacion(idEstacion);
            foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int item = Convert.ToInt32(dataRow["IdVentaCanastilla"]);
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Collects the IdVenta values for a station from the first table.
        /// </summary>
        public System.Collections.Generic.List<int> traerVentasByIdEstacion(int idEstacion)
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Data.DataSet dataSet = new MantoBDDA().traerVentasByIdEstacion(idEstacion);
            foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int item = Convert.ToInt32(dataRow["IdVenta"]);
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Canastilla counterpart of TraerVentasxEliminiar; it reads the IdVentaCanastilla column.
        /// </summary>
        public System.Collections.Generic.List<int> TraerVentasCanastillaxEliminiar(DateTime fechaManto)
        {
            MantoBDDA mantoBDDA = new MantoBDDA();
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            System.Data.DataSet dataSet = mantoBDDA.TraerVentasCanastillaxEliminiar(fechaManto);
            foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
            {
                int item = Convert.ToInt32(dataRow["IdVentaCanastilla"]);
                list.Add(item);
            }
            return list;
        }
    }
}
