/*
 * Manages attendant (Islero) records through IsleroDA and encrypts the password with
 * EncriptionHelper before every insert or update. Reads map rows back into Islero entities.
 * traerIslero receives a DataTable, while TraerIsleros receives a DataSet and uses its first
 * table. The EsAdmin column is optional on both read paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entidades;
using TelleVo;
using Encripcion.Encrypter;
namespace IOTControl
{
    public class IsleroBL
    {
        IsleroDA isleroDA = new IsleroDA();
        public int ActualizarIslero(Entidades.Islero islero)
        {
            try
            {
                // Encryption runs inside the try, so a failure to encrypt is also reported as 0.
                // The data layer receives the encrypted form, not islero.clave as given.
                EncriptionHelper en = new EncriptionHelper();
                string clave = en.Encrypt(islero.clave);
                return isleroDA.ActualizarIslero(islero.idIslero, islero.idEstacion, islero.cedula, islero.nombres, islero.apellidos,
                    clave, islero.Direccion, islero.Telefono, islero.activo,  islero.esAdmin);
            }
            catch (Exception)
            {

                return 0;
            }
        }


        public int InsertarIslero(Entidades.Islero islero)
        {
            try
            {
                EncriptionHelper en = new EncriptionHelper();
                string clave = en.Encrypt(islero.clave);
                return isleroDA.InsertarIslero(islero.idEstacion, islero.cedula, islero.nombres, islero.apellidos, clave, islero.Direccion, islero.Telefono, 
                    islero.activo,  islero.esAdmin);
            }
            catch (Exception)
            {

                return 0;
            }
        }

        public Entidades.Islero traerIslero(int pIdIslero)
        {
            var datos = isleroDA.traerIslero(pIdIslero);
            // Only the first row is used, so an empty table throws IndexOutOfRangeException.
            System.Data.DataRow row = datos.Rows[0];
            Entidades.Islero islero = new Entidades.Islero();
            islero.activo = Convert.ToBoolean(row["Activo"]);
            islero.apellidos = Convert.ToString(row["Apellidos"]);
            islero.cedula = Convert.ToString(row["Cedula"]);
            // The password is returned as stored, with no decryption step here.
            islero.clave = Convert.ToString(row["Clave"]);
            islero.Direccion = Convert.ToString(row["Direccion"]);
            islero.idEstacion = Convert.ToInt32(row["IdEstacion"]);
            islero.idIslero = Convert.ToInt32(row["IdIslero"]);
            islero.nombres = Convert.ToString(row["Nombres"]);
            islero.Telefono = Convert.ToString(row["Telefono"]);
            // EsAdmin is read only when the column exists and its value is not null; otherwise
            // esAdmin keeps whatever a new Islero holds.
            if (datos.Columns.Contains("EsAdmin") && !row.IsNull("EsAdmin"))
            {
                islero.esAdmin = Convert.ToBoolean(row["EsAdmin"]);
            }

            return islero;
        }
        public List<Entidades.Islero> TraerIsleros(int idEstacion)
        {
            List<Entidades.Islero> lstIslero = new List<Entidades.Islero>();
            var datos = isleroDA.TraerIsleros(idEstacion);            
            foreach (System.Data.DataRow row in datos.Tables[0].Rows)
            {
               
                Entidades.Islero islero = new Entidades.Islero();
                islero.activo = Convert.ToBoolean(row["Activo"]);
                islero.apellidos = Convert.ToString(row["Apellidos"]);
                islero.cedula = Convert.ToString(row["Cedula"]);
                islero.clave = Convert.ToString(row["Clave"]);
                islero.Direccion = Convert.ToString(row["Direccion"]);
                islero.idEstacion = Convert.ToInt32(row["IdEstacion"]);
                islero.idIslero = Convert.ToInt32(row["IdIslero"]);
                islero.nombres = Convert.ToString(row["Nombres"]);
                islero.Telefono = Convert.ToString(row["Telefono"]);
                // Same optional EsAdmin rule as traerIslero, checked against the first table's
                // columns for each row.
                if (datos.Tables[0].Columns.Contains("EsAdmin") && !row.IsNull("EsAdmin"))
                {
                    islero.esAdmin = Convert.ToBoolean(row["EsAdmin"]);
                }
                lstIslero.Add(islero);

            }
            return lstIslero;
        }
    }
}
