/*
 * Reads and writes island (Isla) records through a single IslaDA instance, and passes dispenser
 * inserts and island state changes straight through to it. Update and insert swallow exceptions
 * and return 0, while cambiarEstadoIsla and insertarDispensador let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using Entidades;
using TelleVo;
namespace IOTControl
{
    public class IslaBL
    {
        IslaDA islaDA = new IslaDA();
        /// <summary>
        /// 0 stands for both a data-layer result of 0 and any exception.
        /// </summary>
        public int ActualizarIsla(Entidades.Isla isla)
        {
            try
            {
                return islaDA.ActualizarIsla(isla.idIsla, isla.IdEstacion, isla.numeroLocal, isla.activo);
            }
            catch (Exception)
            {

                return 0;
            }
        }

        public bool cambiarEstadoIsla(int pIdIsla, bool pActivo)
        {
            return islaDA.cambiarEstadoIsla(pIdIsla, pActivo);
        }
        public bool insertarDispensador(Dispensador pDispensador)
        {
            return islaDA.insertarDispensador(pDispensador);
        }

        public int InsertarIsla(Entidades.Isla isla)
        {
            try
            {
                return islaDA.InsertarIsla(isla.IdEstacion, isla.numeroLocal, isla.activo);
            }
            catch (Exception)
            {

                return 0;
            }
        }

        public Entidades.Isla TraerIsla(int idIsla)
        {
            var data = islaDA.TraerIsla(idIsla);
            // Only the first row is read; no row makes Rows[0] throw IndexOutOfRangeException.
            var row = data.Tables[0].Rows[0];
            Entidades.Isla isla = new Entidades.Isla();
            isla.activo = Convert.ToBoolean(row["Activo"]);
            isla.FechaActualizacion = Convert.ToDateTime(row["FechaActualizacion"]);
            isla.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
            isla.idIsla = Convert.ToInt32(row["IdIsla"]);
            isla.numeroLocal = Convert.ToInt32(row["NumeroIslaLocal"]);
            return isla;
        }
        public List<Entidades.Isla> TraerIslas(int idEstacion)
        {
            var data = islaDA.TraerIslas(idEstacion);
            List<Entidades.Isla> lstIsla = new List<Entidades.Isla>();
            // All mapped columns must be non-null, since Convert.ToInt32, ToBoolean and ToDateTime
            // throw on DBNull. A station without islands yields an empty list.
            foreach (System.Data.DataRow row in data.Tables[0].Rows)
            {
                Entidades.Isla isla = new Entidades.Isla();
                isla.activo = Convert.ToBoolean(row["Activo"]);
                isla.FechaActualizacion = Convert.ToDateTime(row["FechaActualizacion"]);
                isla.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                isla.idIsla = Convert.ToInt32(row["IdIsla"]);
                isla.numeroLocal = Convert.ToInt32(row["NumeroIslaLocal"]);
                lstIsla.Add(isla);
            }
            return lstIsla;
        }
    }
}
