/*
 * Turns role rows from RolUsuarioDA into RolUsuario objects. Both methods read the first table of
 * the returned DataSet and copy the IdRolUsuario and RolUsuario columns as strings, making one
 * object per row in row order. One overload asks for every role; the other passes an idEstacion
 * through to the data layer.
 */
using System;
using System.Collections.Generic;
using TelleVo;
using System.Data;
using Entidades;

namespace IOTControl
{ 
    public class RolUsuarioBL
    {
        /// <summary>
        /// One data-access instance per RolUsuarioBL, reused by both overloads.
        /// </summary>
        RolUsuarioDA rolUsuarioDA = new RolUsuarioDA();
        public List<RolUsuario> TraerRolesUsuario()
        {
            List<RolUsuario> ListRolUsuario = new List<RolUsuario>();
            DataSet ds = rolUsuarioDA.TraerRolesUsuario();
            foreach (DataRow rolUsuario in ds.Tables[0].Rows)
            {
                RolUsuario rol = new RolUsuario();
                rol.IdRolUsuario = Convert.ToString(rolUsuario["IdRolUsuario"]);
                rol.rolUsuario = Convert.ToString(rolUsuario["RolUsuario"]);
                ListRolUsuario.Add(rol);
            }
            return ListRolUsuario;
        }

        /// <summary>
        /// Same row mapping as the overload above; only the data-access query differs.
        /// </summary>
        public List<RolUsuario> TraerRolesUsuario(int idEstacion)
        {
            List<RolUsuario> ListRolUsuario = new List<RolUsuario>();
            DataSet ds = rolUsuarioDA.TraerRolesUsuario(idEstacion);
            foreach (DataRow rolUsuario in ds.Tables[0].Rows)
            {
                RolUsuario rol = new RolUsuario();
                rol.IdRolUsuario = Convert.ToString(rolUsuario["IdRolUsuario"]);
                rol.rolUsuario = Convert.ToString(rolUsuario["RolUsuario"]);
                ListRolUsuario.Add(rol);
            }
            return ListRolUsuario;
        }
    }
}
