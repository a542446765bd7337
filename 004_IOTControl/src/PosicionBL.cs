/*
 * Builds the grados of one position: each product row from PosicionDA becomes a Grado, and when
 * the happy-hour table carries the key columns, each grado also gets a JSON copy of only the
 * happy-hour rows that match it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using Newtonsoft.Json;
using TelleVo;

namespace IOTControl
{
    public class PosicionBL
    {
        PosicionDA posicionDA = new PosicionDA();

        /// <summary>
        /// Grados de una posicion (mismas columnas que GradoBL.TraerGrados). horaFelizJson lleva las horas felices
        /// de pHoraFeliz que aplican al precio del grado (misma familia de producto e IdNivelPrecio)
        /// </summary>
        public List<Grado> traerProductosPosicion(int idPosicion, DataTable pHoraFeliz)
        {
            List<Grado> lstGrados = new List<Grado>();
            foreach (DataRow row in posicionDA.traerProductosPosicion(idPosicion).Rows)
            {
                Grado grado = new Grado();
                grado.activo = Convert.ToBoolean(row["Activo"]);
                grado.familiaProducto = Convert.ToString(row["FamiliaProducto"]);
                grado.idDispensador = Convert.ToString(row["IdDispensador"]);
                grado.idEstacion = Convert.ToInt32(row["IdEstacion"]);
                grado.idGrado = Convert.ToInt32(row["IdGrado"]);
                grado.idNivelPrecio = Convert.ToInt32(row["IdNivelPrecio"]);
                grado.idPosicion = Convert.ToInt32(row["IdPosicion"]);
                grado.idTanque = Convert.ToInt32(row["IdTanque"]);
                grado.nivelPrecio = Convert.ToInt32(row["NivelPrecio"]);
                grado.numeroDispensadorLocal = Convert.ToInt32(row["NumeroDispensadorLocal"]);
                grado.numeroGradoLocal = Convert.ToInt32(row["NumeroGradoLocal"]);
                grado.numeroPosicionLocal = Convert.ToInt32(row["NumeroPosicionLocal"]);
                grado.numeroTanqueLocal = Convert.ToInt32(row["NumeroTanqueLocal"]);
                // A null price becomes 0; the integer and boolean columns above are converted
                // directly, so a null in one of them throws instead.
                grado.precio = !row["Precio"].Equals(DBNull.Value) ? Convert.ToDecimal(row["Precio"]) : 0;
                grado.ColorFondo = Convert.ToString(EstacionBL.Dato(row, "ColorFondo"));
                grado.ColorEtiqueta = Convert.ToString(EstacionBL.Dato(row, "ColorEtiqueta"));
                // If either key column is missing, horaFelizJson is left unassigned rather than
                // set to an empty list.
                if (pHoraFeliz.Columns.Contains("IdFamiliaProducto") && pHoraFeliz.Columns.Contains("IdNivelPrecio"))
                {
                    // Clone copies only the schema, so a grado with no matching rows serializes to
                    // an empty JSON array.
                    DataTable horasGrado = pHoraFeliz.Clone();
                    foreach (DataRow hora in pHoraFeliz.Rows)
                    {
                        // Family is compared as text and price level as an integer: a row with
                        // IdFamiliaProducto 3 and IdNivelPrecio 1 is kept for a grado with
                        // familiaProducto "3" and idNivelPrecio 1.
                        if (Convert.ToString(hora["IdFamiliaProducto"]) == grado.familiaProducto && Convert.ToInt32(hora["IdNivelPrecio"]) == grado.idNivelPrecio)
                        {
                            horasGrado.ImportRow(hora);
                        }
                    }
                    grado.horaFelizJson = JsonConvert.SerializeObject(horasGrado);
                }
                lstGrados.Add(grado);
            }
            return lstGrados;
        }
    }
}
