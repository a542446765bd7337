/*
 * Handles an islero's session: authentication encrypts the incoming password and looks it up
 * through TurnoDA, shift creation is passed to TurnoDA, and the shift's opening and closing totals
 * are mapped into one TotalesTurnoModel per grado row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Encripcion.Encrypter;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class TurnoBL
    {
        /// <summary>
        /// Autentica un islero por cedula y clave. La clave se cifra como IsleroBL la guarda.
        /// </summary>
        public RespuestaAutenticaIslero autenticarIslero(MensajeAutenticaIslero mensajeAutenticaIslero)
        {
            RespuestaAutenticaIslero respuesta = new RespuestaAutenticaIslero();
            try
            {
                // The password is overwritten on the caller's message object, so after this call
                // it holds the encrypted value, and passing the same object again would encrypt it
                // twice.
                mensajeAutenticaIslero.claveIsero = new EncriptionHelper().Encrypt(mensajeAutenticaIslero.claveIsero);
                DataTable dt = new TurnoDA().autenticarIslero(mensajeAutenticaIslero);
                // Only the first matching row is used; no row at all is reported as a wrong cedula
                // or password.
                if (dt.Rows.Count > 0)
                {
                    respuesta.autenticado = true;
                    respuesta.idIslero = Convert.ToInt32(dt.Rows[0]["IdIslero"]);
                    respuesta.idEstacion = Convert.ToInt32(dt.Rows[0]["IdEstacion"]);
                    respuesta.esAdmin = Convert.ToBoolean(EstacionBL.Dato(dt.Rows[0], "EsAdmin"));
                    respuesta.msg = "Islero autenticado";
                }
                else
                {
                    respuesta.autenticado = false;
                    respuesta.msg = "Cedula o clave incorrecta";
                }
            }
            catch (Exception e)
            {
                // Any failure, from the encryption or the query, is reported as not authenticated
                // with the exception text as the message, instead of being thrown.
                respuesta.autenticado = false;
                respuesta.msg = e.Message;
            }
            return respuesta;
        }

        public int insertarTurno(Turno pTurno, string pPosiciones, int pNumeroTerminalLocal)
        {
            return new TurnoDA().insertarTurno(pTurno, pPosiciones, pNumeroTerminalLocal);
        }

        /// <summary>
        /// Totales de los grados al abrir y cerrar el turno (columnas que imprime MensajeResumenTurno)
        /// </summary>
        public List<TotalesTurnoModel> TraerTotalesTurno(int IdTurno)
        {
            List<TotalesTurnoModel> totales = new List<TotalesTurnoModel>();
            // Each row returned for the shift becomes one model, in the order the data layer
            // returns them; an empty result gives an empty list.
            foreach (DataRow dr in new TurnoDA().TraerTotalesTurno(IdTurno).Rows)
            {
                TotalesTurnoModel temp = new TotalesTurnoModel();
                temp.Posicion = Convert.ToInt32(dr["Posicion"]);
                temp.Grado = Convert.ToInt32(dr["Grado"]);
                temp.Producto = Convert.ToString(dr["Producto"]);
                temp.TotalesIniVolumen = Convert.ToDecimal(EstacionBL.Dato(dr, "TotalesIniVolumen"));
                temp.TotalesFinVolumen = Convert.ToDecimal(EstacionBL.Dato(dr, "TotalesFinVolumen"));
                temp.DiferenciaTotalesVolumen = Convert.ToDecimal(EstacionBL.Dato(dr, "DiferenciaTotalesVolumen"));
                totales.Add(temp);
            }
            return totales;
        }
    }
}
