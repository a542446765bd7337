/*
 * Maps grade (Grado) records between entities and GradoDA. Writes pass entity fields to the data
 * layer, and reads turn the first table of the returned DataSet into Grado objects column by
 * column. One GradoDA instance is created per GradoBL and shared by all its methods.
 */
using System;
using System.Collections.Generic;
using Entidades;
using TelleVo;
namespace IOTControl
{
    public class GradoBL
    {
        GradoDA gradoDA = new GradoDA();
        /// <summary>
        /// Any exception from the data layer is swallowed and reported as 0, so a caller cannot
        /// tell a failure from a data-layer result of 0.
        /// </summary>
        public int ActualizarGrado(Entidades.Grado grado)
        {
            try
            {
                return gradoDA.ActualizarGrado(grado.idGrado, grado.numeroGradoLocal, grado.idTanque, grado.idNivelPrecio, grado.idPosicion, grado.activo);
            }
            catch (Exception)
            {

                return 0;
            }
        }


        /// <summary>
        /// Sends no idGrado, unlike ActualizarGrado, and also reports failures as 0.
        /// </summary>
        public int InsertarGrado(Entidades.Grado grado)
        {
            try
            {
                return gradoDA.InsertarGrado(grado.numeroGradoLocal, grado.idTanque, grado.idNivelPrecio, grado.idPosicion, grado.activo);
            }
            catch (Exception)
            {

                return 0;
            }
        }
        public List<Grado> TraerGrados(int idEstacion)
        {
            var data = gradoDA.TraerGrados(idEstacion);
            List<Grado> lstGrados = new List<Grado>();
            // Every listed column must be present. Convert.ToInt32 and Convert.ToBoolean throw on
            // DBNull, so only Precio and the string columns, which Convert.ToString turns into
            // empty strings, tolerate nulls.
            foreach(System.Data.DataRow row in data.Tables[0].Rows)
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
                // A null price maps to 0, so a price of 0 cannot be told apart from a missing one.
                grado.precio = !row["Precio"].Equals(DBNull.Value)? Convert.ToDecimal(row["Precio"]) : 0;
                lstGrados.Add(grado);
            }

            return lstGrados;
        }

        public Entidades.Grado TraerGrado(int idGrado)
        {
            var data = gradoDA.TraerGrado(idGrado);
            // Reads only the first row, so an empty result throws IndexOutOfRangeException instead
            // of returning null.
            var row = data.Tables[0].Rows[0];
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
            grado.precio = !row["Precio"].Equals(DBNull.Value) ? Convert.ToDecimal(row["Precio"]) : 0;
            return grado;
        }

    }
}
