/*
 * Reads user roles through RolUsuarioPropietarioFlotaDA and maps each row of the first table to a
 * RolUsuarioPropietarioFlota with Activo, IdRol and Rol. The data-access object is a field created
 * with each instance.
 */
using System;
using System.Collections.Generic;
using TelleVo;
using System.Data;
using Entidades;

namespace IOTControl
{
    public class RolUsuarioPropietarioFlotaBL
    {
        RolUsuarioPropietarioFlotaDA rolUsuarioDA = new RolUsuarioPropietarioFlotaDA();
        public List<RolUsuarioPropietarioFlota> TraerRolesUsuarioPropietarioFlota()
        {
            List<RolUsuarioPropietarioFlota> ListRolUsuario = new List<RolUsuarioPropietarioFlota>();
            DataSet ds = rolUsuarioDA.TraerRolesUsuarioPropietarioFlota();
            foreach (DataRow rolUsuario in ds.Tables[0].Rows)
            {
                RolUsuarioPropietarioFlota rol = new RolUsuarioPropietarioFlota();
                // Convert.ToBoolean throws on DBNull, so every returned row needs a filled Activo
                // column.
                rol.Activo = Convert.ToBoolean(rolUsuario["Activo"]);
                rol.IdRol = Convert.ToString(rolUsuario["IdRol"]);
                rol.Rol = Convert.ToString(rolUsuario["Rol"]);
                ListRolUsuario.Add(rol);
            }
            return ListRolUsuario;
        }

    }
}
