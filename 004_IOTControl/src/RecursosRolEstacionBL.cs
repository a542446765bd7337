using System;
using System.Collections.Generic;
using TelleVo;
using Entidades;
using System.Data;
using System.Data.SqlClient;

namespace IOTControl
{
    public class RecursosRolEstacionBL
    {
        private RecursosRolEstacionDA recursosRolEstacionDA = new RecursosRolEstacionDA();


        /// <summary>
        /// Metodo que inserta un nuevo recurso Rol Estacion
        /// </summary>
        /// <param name="recursosRolEstacion">Ojeto de tipo recursos Rol Estacion</param>
        /// <returns></returns>
        public int InsertarRecursoRolEstacion(RecursosRolEstacion recursosRolEstacion)
        {
            try
            {
                return recursosRolEstacionDA.InsertarRecursosRolEstacion(recursosRolEstacion);

            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Metodo que permite actualizar un recurso Rol Estacion
        /// </summary>
        /// <param name="recursosRolEstacion">Objeto tipo recurso rol estacion</param>
        /// <returns></returns>
        public int ActualizarRecursoRolEstacion(RecursosRolEstacion recursosRolEstacion)
        {
            try
            {
                return recursosRolEstacionDA.ActualizarRecursosRolEstacion(recursosRolEstacion);

            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Metodo que trae los recursos de rol de estacion
        /// </summary>
        /// <param name="idEstacion">Id de la estación</param>
        /// <param name="idRol">Id del rol</param>
        /// <returns></returns>
        public List<RecursosRolEstacion> TraerRecursosRol(int idEstacion,int idRol)
        {
            List<RecursosRolEstacion> lista = new List<RecursosRolEstacion>();

            foreach (DataRow row in recursosRolEstacionDA.TraerRecursosRol(idEstacion,idRol).Tables[0].Rows)
            {
                RecursosRolEstacion rr = new RecursosRolEstacion();
                rr.IdRecursoRol = Convert.ToInt32(row["IdRecursoRol"]);
                rr.IdEstacion = Convert.ToInt32(row["IdEstacion"]);
                rr.IdRecurso = Convert.ToInt32(row["IdRecurso"]);
                rr.IdRol = Convert.ToInt32(row["IdRol"]);
                rr.NombreRecurso = Convert.ToString(row["NombreRecurso"]);
                rr.Activo = Convert.ToBoolean(row["Activo"]);
                lista.Add(rr);
            }

            return lista;
        }

        /// <summary>
        /// Metodo que inserta un nuevo sub recurso rol estacion
        /// </summary>
        /// <param name="subRecursosRolEstacion">Objeto tipo subrecurso rol estacion</param>
        /// <returns></returns>
        public int InsertarSubRecursoRolEstacion(SubRecursosRolEstacion subRecursosRolEstacion)
        {
            try
            {
                return recursosRolEstacionDA.InsertarSubRecursosRolEstacion(subRecursosRolEstacion);

            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Metodo que permite actualizar un sub recurso rol estación
        /// </summary>
        /// <param name="subRecursosRolEstacion">Objeto tipo sub recurso rol estacion</param>
        /// <returns></returns>
        public int ActualizarSubRecursosRolEstacion(SubRecursosRolEstacion subRecursosRolEstacion)
        {
            try
            {
                return recursosRolEstacionDA.ActualizarSubRecursosRolEstacion(subRecursosRolEstacion);

            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
