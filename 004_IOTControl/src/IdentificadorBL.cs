/*
 * Moves vehicle identifier records between Identificador entities and IdentificadorDA, and lists
 * identifier types. The write methods report failure differently: update returns false, insert
 * returns -1 and the plate insert returns the exception message. Callers must therefore check each
 * result on its own terms. The read methods build entities from the first table of the returned
 * DataSet.
 */
using System;
using System.Collections.Generic;
using Entidades;
using TelleVo;
namespace IOTControl
{
    public class IdentificadorBL
    {
        /// <summary>
        /// Used by the plate insert and the read methods, while ActualizarIdentificador and
        /// InsertarIdentificador each create their own instance.
        /// </summary>
        IdentificadorDA identificadorDA = new IdentificadorDA();
        public bool ActualizarIdentificador(Identificador Identificador)
        {
            IdentificadorDA AreaDA = new IdentificadorDA();
            try
            {
                return AreaDA.ActualizarIdentificador(Identificador.IdIdentificador, Identificador.IdTipoIdentificador, Identificador._Identificador, Identificador.Activo, Identificador.IdPropietarioEDS, Identificador.Placa);
            }
            catch (Exception)
            {

                return false;
            }
        }


        /// <summary>
        /// -1 marks an exception, keeping it apart from any value the data layer returns.
        /// </summary>
        public int InsertarIdentificador(Identificador Identificador)
        {
            IdentificadorDA AreaDA = new IdentificadorDA();
            try
            {
                return AreaDA.InsertarIdentificador(Identificador.IdTipoIdentificador, Identificador._Identificador, Identificador.Activo, Identificador.IdPropietarioEDS, Identificador.Placa);
            }
            catch (Exception)
            {

                return -1;
            }
        }
        /// <summary>
        /// Returns the data layer's string on success and the exception's Message on failure, both
        /// as plain strings, so callers must know which strings mean success.
        /// </summary>
        public string InsertarIdentificadorPlaca(string pIdTipoIdentificador, string pIdentificador, bool pActivo, int pIdEstacion, string pPlaca, int pIdUsuario)
        {
            try
            {
                return identificadorDA.InsertarIdentificadorPlaca(pIdTipoIdentificador, pIdentificador, pActivo, pIdEstacion, pPlaca, pIdUsuario);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        public List<Entidades.Identificador> TraerIdentificadoresVehiculo(int idPropietarioEDS, string placa)
        {
            var data = identificadorDA.TraerIdentificadoresVehiculo(idPropietarioEDS, placa);
            List<Entidades.Identificador> lstIdentificador = new List<Entidades.Identificador>();
            // Columns read with ToInt32, ToBoolean or ToDateTime must be non-null or the
            // conversion throws, while string columns turn DBNull into empty strings. An owner and
            // plate with no rows yields an empty list.
            foreach (System.Data.DataRow row in data.Tables[0].Rows)
            {
                Entidades.Identificador identificador = new Entidades.Identificador();
                identificador._Identificador = Convert.ToString(row["Identificador"]);
                identificador.Activo = Convert.ToBoolean(row["Activo"]);
                identificador.FechaActualizacion = Convert.ToDateTime(row["FechaActualizacion"]);
                identificador.IdIdentificador = Convert.ToInt32(row["IdIdentificador"]);
                identificador.IdPropietarioEDS = Convert.ToInt32(row["IdPropietarioEDS"]);
                identificador.IdTipoIdentificador = Convert.ToString(row["IdTipoIdentificador"]);
                identificador.NombreIdentificador = Convert.ToString(row["NombreIdentificador"]);
                identificador.Placa = Convert.ToString(row["Placa"]);
                lstIdentificador.Add(identificador);
            }
            return lstIdentificador;
        }

        public List<TipoIdentificador> TraerTiposIdentificador()
        {
            var data = identificadorDA.TraerTiposIdentificador();
            List<TipoIdentificador> lstTipoIdentificador = new List<TipoIdentificador>();

            // Each row becomes one TipoIdentificador, in the order the data layer returns them.
            foreach (System.Data.DataRow row in data.Tables[0].Rows)
            {
                TipoIdentificador tipoIdentificador = new Entidades.TipoIdentificador();
                tipoIdentificador.Descripcion = Convert.ToString(row["Descripcion"]);
                tipoIdentificador.IdTipoIdentificador = Convert.ToString(row["IdTipoIdentificador"]);
                tipoIdentificador.Nombre = Convert.ToString(row["Nombre"]);
                lstTipoIdentificador.Add(tipoIdentificador);
            }
            return lstTipoIdentificador;
        }
    }
}
