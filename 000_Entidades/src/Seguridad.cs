/*
 * Access-control records linking stations, roles, resources and sub-resources. A resource owns a
 * list of sub-resources, and per-station rows turn a role's access to a resource or sub-resource
 * on or off through Activo. The Model classes flatten those joins and add names for display. No
 * logic lives here.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class Recursos
    {
        public string Descripcion { get; set; }
        public int IdRecurso { get; set; }
        /// <summary>
        /// Stays null until assigned. Each SubRecurso in the list repeats its parent IdRecurso, so
        /// the link is held on both sides.
        /// </summary>
        public List<SubRecurso> ListaSubRecurso { get; set; }
        public string NombreRecurso { get; set; }
    }

    public class SubRecurso
    {
        public string Descripcion { get; set; }
        public int IdRecurso { get; set; }
        public int IdSubRecurso { get; set; }
        public string NombreSubRecurso { get; set; }
    }

    public class RecursosRolEstacion
    {
        public bool Activo { get; set; }
        public int IdEstacion { get; set; }
        public int IdRecurso { get; set; }
        public int IdRecursoRol { get; set; }
        public int IdRol { get; set; }
        public string NombreRecurso { get; set; }
    }

    public class RolEstacion
    {
        public bool Activo { get; set; }
        public int IdEstacion { get; set; }
        public int IdRol { get; set; }
        public string NombreRol { get; set; }
    }

    /// <summary>
    /// Joins a role and a resource at one station with two separate active flags, one for the role
    /// and one for the role-resource link, and nests the matching sub-resource rows.
    /// </summary>
    public class RolEstacionModel
    {
        public int IdEstacion { get; set; }
        public int IdRecurso { get; set; }
        public int IdRecursoRol { get; set; }
        public int IdRol { get; set; }
        public string NombreRecurso { get; set; }
        public string NombreRol { get; set; }
        public bool RecursoRolEstacionActivo { get; set; }
        public bool RolEstacionActivo { get; set; }
        public List<SubRecursosRolEstacionModel> listSubRecursoRolEstacionModel { get; set; }
    }

    /// <summary>
    /// The role id is a string here, while RolEstacion uses an int IdRol.
    /// </summary>
    public class RolUsuario
    {
        public string IdRolUsuario { get; set; }
        public string rolUsuario { get; set; }
    }

    public class RolUsuarioPropietarioFlota
    {
        public bool Activo { get; set; }
        public string IdRol { get; set; }
        public string Rol { get; set; }
    }

    public class SubRecursosRolEstacion
    {
        public bool Activo { get; set; }
        public int IdEstacion { get; set; }
        public int IdRol { get; set; }
        public int IdSubRecurso { get; set; }
    }

    public class SubRecursosRolEstacionModel
    {
        public int IdEstacion { get; set; }
        public int IdRecurso { get; set; }
        public int IdRol { get; set; }
        public int IdSubRecurso { get; set; }
        public int IdSubRecursoRolEstacion { get; set; }
        public string NombreRol { get; set; }
        public string NombreSubRecurso { get; set; }
        public bool RolEstacionActivo { get; set; }
        public bool SubRecursoRolEstacionActivo { get; set; }
    }
}
