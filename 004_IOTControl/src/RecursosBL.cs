/*
 * Builds a two-level list of resources with their sub-resources from two separate data-access
 * calls. First it creates one Recursos for each TraerRecursos row, each with an empty
 * ListaSubRecurso. Then it appends each TraerSubRecursos row to every resource whose IdRecurso
 * matches. The join is a nested scan in memory, so it costs sub-resource rows times resources
 * comparisons. A sub-resource row with no matching resource is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelleVo;
using Entidades;
using System.Data;

namespace IOTControl
{
    public class RecursosBL
    {

        /// <summary>
        /// Data-access instance used by both queries.
        /// </summary>
        private RecursosDA recursosDA = new RecursosDA();

        /// <summary>
        /// Metodo que trae todos los recursos y sus sub-recursos
        /// </summary>
        /// <returns>Retorn una lista con la informacion</returns>
        public List<Recursos> TraerRecursos()
        {
            List<Recursos> lista = new List<Recursos>();

            foreach (DataRow row in recursosDA.TraerRecursos().Tables[0].Rows)
            {
                Recursos r = new Recursos();
                r.IdRecurso = Convert.ToInt32(row["IdRecurso"]);
                r.NombreRecurso = Convert.ToString(row["NombreRecurso"]);
                r.Descripcion = Convert.ToString(row["Descripcion"]);
                
                // Set here so every resource has a non-null list even without sub-resources, and
                // so the later loop can Add without checking.
                r.ListaSubRecurso = new List<SubRecurso>();

                lista.Add(r);
            }

            DataSet ds = recursosDA.TraerSubRecursos();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (lista.Count > 0)
                {
                    foreach (Recursos r in lista)
                    {
                        // Convert.ToInt32 on a DBNull IdRecurso throws here, before the null
                        // checks below get to run.
                        if (r.IdRecurso == Convert.ToInt32(row["IdRecurso"]))
                        {
                            SubRecurso sr = new SubRecurso();

                            // Each field is set only when its column exists and its cell is not
                            // null, and keeps its default otherwise. The description comes from
                            // the DescripcionSubRecurso column.
                            if (ds.Tables[0].Columns.Contains("IdSubRecurso")){
                                if(!row.IsNull("IdSubRecurso")){
                                    sr.IdSubRecurso = Convert.ToInt32(row["IdSubRecurso"]);
                                }                                    
                            }
                            if(ds.Tables[0].Columns.Contains("IdRecurso")){
                                if(!row.IsNull("IdRecurso")){
                                    sr.IdRecurso = Convert.ToInt32(row["IdRecurso"]);
                                }                                    
                            }
                            if(ds.Tables[0].Columns.Contains("NombreSubRecurso")){
                                if(!row.IsNull("NombreSubRecurso")){
                                    sr.NombreSubRecurso = Convert.ToString(row["NombreSubRecurso"]);
                                }                                    
                            }
                            if(ds.Tables[0].Columns.Contains("DescripcionSubRecurso")){
                                if(!row.IsNull("DescripcionSubRecurso")){
                                    sr.Descripcion = Convert.ToString(row["DescripcionSubRecurso"]);
                                }                                    
                            }

                            r.ListaSubRecurso.Add(sr);
                        }
                    }
                }
            }
            return lista;
        }
    }
}
