/*
 * Moves owner records between PropietarioEDS objects and TelleVo.PropietarioEDSDA, and every
 * method creates its own data-access object. Insert and update unpack the entity into separate
 * arguments and swallow any exception by returning 0, so a caller cannot tell a failure from a
 * zero result of the data layer. The two read methods take the first table of the returned DataSet
 * and copy five columns per row with Convert. Convert turns DBNull into an empty string for the
 * text fields but throws for IdPropietarioEDS, and neither read method catches that.
 */
using System;
using System.Collections.Generic;
using Entidades;
using System.Data;

namespace IOTControl
{
    public class PropietarioEDSBL
    {
        public int InsertarPropietarioEDS(PropietarioEDS propietarioEDS)
        {
            TelleVo.PropietarioEDSDA propietarioEDSDA = new TelleVo.PropietarioEDSDA();

            try
            {
                // The arguments go in the order NombrePropietario, NIT, Direccion, Telefono, and
                // this order must match the data-access signature.
                return propietarioEDSDA.InsertarPropietarioEDS(propietarioEDS.NombrePropietario, propietarioEDS.NIT, propietarioEDS.Direccion, propietarioEDS.Telefono);

            }
            catch (Exception)
            {
                // Any failure ends here as 0, including a null propietarioEDS, which throws inside
                // the try.
                return 0;
            }
        }

        /// <summary>
        /// Metodo que trae todos los propietarios de las EDS
        /// </summary>
        /// <returns></returns>
        public List<PropietarioEDS> TraerPropietariosEDS()
        {
            TelleVo.PropietarioEDSDA propietariosEDSDA = new TelleVo.PropietarioEDSDA();
            List<PropietarioEDS> listaPropietariosEDS = new List<PropietarioEDS>();


            foreach (DataRow dr in propietariosEDSDA.TraerPropietariosEDS().Tables[0].Rows)
            {
                PropietarioEDS propietariosEDS = new PropietarioEDS();

                propietariosEDS.Direccion = Convert.ToString(dr["Direccion"]);
                propietariosEDS.IdPropietarioEDS = Convert.ToInt32(dr["IdPropietarioEDS"]);
                propietariosEDS.NIT = Convert.ToString(dr["NIT"]);
                propietariosEDS.NombrePropietario = Convert.ToString(dr["NombrePropietario"]);
                propietariosEDS.Telefono = Convert.ToString(dr["Telefono"]);

                listaPropietariosEDS.Add(propietariosEDS);
            }

            return listaPropietariosEDS;
        }

        /// <summary>
        /// Metodo que trae un propietario de una EDS por su id
        /// </summary>
        /// <param name="idPropietario"></param>
        /// <returns></returns>
        public PropietarioEDS TraerPropietarioEDSById(int idPropietario)
        {
            TelleVo.PropietarioEDSDA propietariosEDSDA = new TelleVo.PropietarioEDSDA();
            // Returned even when no row matches, so an unknown id gives an object with default
            // values instead of null. If several rows come back, the last one overwrites the
            // earlier ones.
            PropietarioEDS propietariosEDS = new PropietarioEDS ();


            foreach (DataRow dr in propietariosEDSDA.TraerPropietarioEDSById(idPropietario).Tables[0].Rows)
            {
                propietariosEDS.Direccion = Convert.ToString(dr["Direccion"]);
                propietariosEDS.IdPropietarioEDS = Convert.ToInt32(dr["IdPropietarioEDS"]);
                propietariosEDS.NIT = Convert.ToString(dr["NIT"]);
                propietariosEDS.NombrePropietario = Convert.ToString(dr["NombrePropietario"]);
                propietariosEDS.Telefono = Convert.ToString(dr["Telefono"]);

            }

            return propietariosEDS;
        }

        public int ActualizarPropietarioEDS(PropietarioEDS propietarioEDS)
        {
            TelleVo.PropietarioEDSDA propietarioEDSDA = new TelleVo.PropietarioEDSDA();
            try
            {
                // IdPropietarioEDS is passed last, after the four text fields. Any exception
                // becomes 0, as in the insert.
                return propietarioEDSDA.ActualizarPropietarioEDS(propietarioEDS.NombrePropietario, propietarioEDS.NIT, propietarioEDS.Direccion, propietarioEDS.Telefono, propietarioEDS.IdPropietarioEDS);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
