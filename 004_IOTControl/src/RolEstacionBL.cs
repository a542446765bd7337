/*
 * Turns DataSets from RolEstacionDA and RecursosDA into role objects for a station, and passes
 * inserts and updates straight through to RolEstacionDA. Every read uses only the first table of
 * its DataSet and converts columns by name. TraerRolEstacion makes two queries: first one row per
 * role and resource, then sub-resources attached to each of those rows by IdRecurso. If the
 * station role has no sub-resources assigned, it falls back to the full sub-resource catalog. The
 * write methods turn any exception into a fixed return value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelleVo;
using System.Data;
using Entidades;

namespace IOTControl
{
    public class RolEstacionBL
    {
        /// <summary>
        /// Each instance creates its own data-access objects, and every method of that instance
        /// shares them.
        /// </summary>
        RolEstacionDA rolEstacionDA = new RolEstacionDA();
        RecursosDA recursosDA = new RecursosDA();

        public List<RolEstacion> TraerRolesEstacion(int idEstacion)
        {
            List<RolEstacion> ListRolEstacion = new List<RolEstacion>();
            DataSet ds = rolEstacionDA.TraerRolesEstacion(idEstacion);
            // Only Tables[0] is read, so a DataSet with no tables throws. A DBNull in an Int32 or
            // Boolean column makes Convert throw, while a DBNull NombreRol becomes an empty
            // string.
            foreach (DataRow rolestacion in ds.Tables[0].Rows)
            {
                RolEstacion rol = new RolEstacion();
                rol.IdRol = Convert.ToInt32(rolestacion["IdRol"]);
                rol.IdEstacion = Convert.ToInt32(rolestacion["IdEstacion"]);
                rol.NombreRol = Convert.ToString(rolestacion["NombreRol"]);               
                rol.Activo = Convert.ToBoolean(rolestacion["Activo"]);
                ListRolEstacion.Add(rol);
            }
            return ListRolEstacion;
        }

        public int InsertarRolEstacion(RolEstacion rolEstacion)
        {
            try
            {
                return rolEstacionDA.InsertarRolEstacion(rolEstacion);
            }
            catch (Exception e)
            {
                // Any exception from the data layer is discarded and reported as -1, so callers
                // must treat -1 as failure and cannot tell what went wrong.
                return -1;
            }
        }

        /// <summary>
        /// Builds one model per row of the role query, with its resource data, then fills each
        /// model's sub-resource list from a second query.
        /// </summary>
        public List<RolEstacionModel> TraerRolEstacion(int idEstacion, int idRolEstacion)
        {
            List<RolEstacionModel> ListRolEstacion = new List<RolEstacionModel>();
            DataSet ds = rolEstacionDA.TraerRolEstacion(idEstacion, idRolEstacion);
            foreach (DataRow rolestacion in ds.Tables[0].Rows)
            {
                RolEstacionModel rolEstacionModel = new RolEstacionModel();
                rolEstacionModel.IdEstacion = Convert.ToInt32(rolestacion["IdEstacion"]);
                rolEstacionModel.IdRol = Convert.ToInt32(rolestacion["IdRol"]);
                rolEstacionModel.NombreRol = Convert.ToString(rolestacion["NombreRol"]);
                rolEstacionModel.RolEstacionActivo = Convert.ToBoolean(rolestacion["RolEstacionActivo"]);
                rolEstacionModel.IdRecursoRol = Convert.ToInt32(rolestacion["IdRecursoRol"]);
                rolEstacionModel.IdRecurso = Convert.ToInt32(rolestacion["IdRecurso"]);
                rolEstacionModel.NombreRecurso = Convert.ToString(rolestacion["NombreRecurso"]);
                rolEstacionModel.RecursoRolEstacionActivo = Convert.ToBoolean(rolestacion["RecursoRolEstacionActivo"]);
                // Starts with an empty list so later Add calls work and a resource with no
                // matching sub-resources comes back with an empty list rather than null.
                rolEstacionModel.listSubRecursoRolEstacionModel = new List<SubRecursosRolEstacionModel>();
                ListRolEstacion.Add(rolEstacionModel);
            }

            DataSet subrecursoRolEstacion = rolEstacionDA.TraerSubRecursosRolEstacion(idEstacion, idRolEstacion);

            // With zero assigned sub-resource rows, the else branch loads the general catalog
            // instead, so the caller still sees which sub-resources exist for each resource.
            if (subrecursoRolEstacion.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow rc in subrecursoRolEstacion.Tables[0].Rows)
                {
                    if (ListRolEstacion.Count > 0)
                    {
                        // Each sub-resource row is matched against every model, so the work is
                        // rows times models. For example, if the models have IdRecurso 3 and 7 and
                        // a row has IdRecurso 7, only the 7 model gets a new object. If two models
                        // share 7, each gets its own copy.
                        foreach (RolEstacionModel re in ListRolEstacion)
                        {
                            // IdRecurso is converted without a column or null check, unlike the
                            // fields below, so a DBNull here throws.
                            if (re.IdRecurso == Convert.ToInt32(rc["IdRecurso"]))
                            {
                                SubRecursosRolEstacionModel subRecurRol = new SubRecursosRolEstacionModel();
                                // Each field is set only when its column exists and is not null,
                                // otherwise the property keeps its default value, so differing
                                // result shapes do not throw.
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("IdEstacion") && !rc.IsNull("IdEstacion"))
                                {
                                    subRecurRol.IdEstacion = Convert.ToInt32(rc["IdEstacion"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("IdRol") && !rc.IsNull("IdRol"))
                                {
                                    subRecurRol.IdRol = Convert.ToInt32(rc["IdRol"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("NombreRol") && !rc.IsNull("NombreRol"))
                                {
                                    subRecurRol.NombreRol = Convert.ToString(rc["NombreRol"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("RolEstacionActivo") && !rc.IsNull("RolEstacionActivo"))
                                {
                                    subRecurRol.RolEstacionActivo = Convert.ToBoolean(rc["RolEstacionActivo"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("IdSubRecursoRolEstacion") && !rc.IsNull("IdSubRecursoRolEstacion"))
                                {
                                    subRecurRol.IdSubRecursoRolEstacion = Convert.ToInt32(rc["IdSubRecursoRolEstacion"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("IdSubRecurso") && !rc.IsNull("IdSubRecurso"))
                                {
                                    subRecurRol.IdSubRecurso = Convert.ToInt32(rc["IdSubRecurso"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("NombreSubRecurso") && !rc.IsNull("NombreSubRecurso"))
                                {
                                    subRecurRol.NombreSubRecurso = Convert.ToString(rc["NombreSubRecurso"]);
                                }
                                if (subrecursoRolEstacion.Tables[0].Columns.Contains("SubRecursoRolEstacionActivo") && !rc.IsNull("SubRecursoRolEstacionActivo"))
                                {
                                    subRecurRol.SubRecursoRolEstacionActivo = Convert.ToBoolean(rc["SubRecursoRolEstacionActivo"]);
                                }
                                re.listSubRecursoRolEstacionModel.Add(subRecurRol);
                            }
                        }
                    }
                }
            }
            else
            {
                // Only IdSubRecurso, IdRecurso and NombreSubRecurso are filled from the catalog.
                // The role fields and SubRecursoRolEstacionActivo stay at their defaults, which
                // marks these entries as not assigned to the role.
                DataSet subRecursoEstacion = recursosDA.TraerSubRecursos();

                foreach (DataRow rc in subRecursoEstacion.Tables[0].Rows)
                {
                    if (ListRolEstacion.Count > 0)
                    {
                        foreach (RolEstacionModel re in ListRolEstacion)
                        {
                            // Same matching rule as the assigned branch: a catalog row is copied
                            // into every model whose IdRecurso equals its own.
                            if (re.IdRecurso == Convert.ToInt32(rc["IdRecurso"]))
                            {
                                SubRecursosRolEstacionModel subRecurRol = new SubRecursosRolEstacionModel();
                                if (subRecursoEstacion.Tables[0].Columns.Contains("IdSubRecurso") && !rc.IsNull("IdSubRecurso"))
                                {
                                    subRecurRol.IdSubRecurso = Convert.ToInt32(rc["IdSubRecurso"]);
                                }                               
                                if (subRecursoEstacion.Tables[0].Columns.Contains("IdRecurso") && !rc.IsNull("IdRecurso"))
                                {
                                    subRecurRol.IdRecurso = Convert.ToInt32(rc["IdRecurso"]);
                                }
                                if (subRecursoEstacion.Tables[0].Columns.Contains("NombreSubRecurso") && !rc.IsNull("NombreSubRecurso"))
                                {
                                    subRecurRol.NombreSubRecurso = Convert.ToString(rc["NombreSubRecurso"]);
                                }
                                re.listSubRecursoRolEstacionModel.Add(subRecurRol);
                            }
                        }
                    }                  
                }
            }
            return ListRolEstacion;
        }


        /// <summary>
        /// Reads only the first row, so extra rows are ignored and an empty result throws when
        /// Rows[0] is accessed.
        /// </summary>
        public RolEstacion TraerRol(int idEstacion, int idRolEstacion)
        {
            DataSet ds = rolEstacionDA.TraerRol(idEstacion, idRolEstacion);
            DataRow rolestacion = ds.Tables[0].Rows[0];
            RolEstacion rol = new RolEstacion();
            rol.IdEstacion = Convert.ToInt32(rolestacion["IdEstacion"]);
            rol.IdRol = Convert.ToInt32(rolestacion["IdRol"]);
            rol.NombreRol = Convert.ToString(rolestacion["NombreRol"]);
            rol.Activo = Convert.ToBoolean(rolestacion["Activo"]);
            return rol;
        }

        public int ActualizarRolEstacion(RolEstacion rolEstacion)
        {
            try
            {
                // The data layer's result is returned unchanged on success.
                return rolEstacionDA.ActualizarRolEstacion(rolEstacion);
            }
            catch (Exception e)
            {
                // On exception this returns 0, whereas InsertarRolEstacion returns -1, so callers
                // of the two methods must check for different failure values.
                return 0;
            }
        }
       
    }
}
