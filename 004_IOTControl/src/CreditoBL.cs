/*
 * Handles online credit for a station: SKY fuel authorization, credit authorization for
 * shop-basket (canastilla) sales, balance lookup and storing extra data for an authorization. Each
 * method creates its own CreditoDA for the database work. The two authorization methods share one
 * pattern. traerPropietariosRed lists the station's credit networks, each network gets its own
 * request, and llenar maps the first returned row into the response; the loop stops at the first
 * authorized answer. The authorization and balance methods catch every exception and return it as
 * a response message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Entidades;
using TelleVo;

namespace IOTControl
{
    public class CreditoBL
    {
        /// <summary>
        /// Llena las propiedades del objeto con las columnas de la fila que tienen el mismo nombre.
        /// </summary>
        private static T llenar<T>(DataRow pFila) where T : new()
        {
            // `new T()` supplies the defaults for every property that has no matching column or a
            // null cell. Missing data therefore gives a partly filled object, not an error.
            T objeto = new T();
            foreach (DataColumn columna in pFila.Table.Columns)
            {
                // The lookup ignores case, so a column "AUTORIZADO" fills the property autorizado.
                // Columns with no public instance property of that name are skipped.
                PropertyInfo propiedad = typeof(T).GetProperty(columna.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (propiedad != null && pFila[columna] != DBNull.Value)
                {
                    // Convert.ChangeType turns the database value into the property's type; for
                    // example, an int 1 becomes the bool true. It throws when the value can't be
                    // converted, and the public callers catch that and report it as the response
                    // message.
                    propiedad.SetValue(objeto, Convert.ChangeType(pFila[columna], propiedad.PropertyType));
                }
            }
            return objeto;
        }

        /// <summary>
        /// Redes de credito (propietarios red) de la estación; 0 si no tiene ninguna.
        /// </summary>
        private List<int> traerPropietariosRed(CreditoDA pCreditoDA, int pIdEstacion)
        {
            List<int> redes = new List<int>();
            foreach (DataRow dr in pCreditoDA.traerPropietariosRedEDS(pIdEstacion).Rows)
            {
                redes.Add(Convert.ToInt32(dr["IdPropietarioRed"]));
            }
            // The placeholder 0 makes the callers' loop run once even for a station with no
            // network rows, sending the request with network id 0.
            if (redes.Count == 0) { redes.Add(0); }
            return redes;
        }

        /// <summary>
        /// Solicita la autorización de credito SKY en cada red de la estación hasta que una la autorice.
        /// </summary>
        public RespuestaAutorizacionOnLine AutorizacionOnLineMultiple(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, string pIdDispensador, decimal pPrecioLocal, string pPlaca)
        {
            // This default is returned only when no network returns a row, for example when two
            // networks both answer with empty tables.
            RespuestaAutorizacionOnLine respuesta = new RespuestaAutorizacionOnLine() { autorizado = false, mensajeRespuesta = "Identificador no autorizado" };
            try
            {
                CreditoDA creditoDA = new CreditoDA();
                foreach (int idPropietarioRed in traerPropietariosRed(creditoDA, pIdEstacion))
                {
                    DataTable dt = creditoDA.insertarAutorizacionSKY(pIdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, "SKY", pIdTipoIdentificador, pClaveIdentificador, idPropietarioRed);
                    if (dt.Rows.Count > 0)
                    {
                        // Each non-empty answer replaces the previous one. With networks [3, 7],
                        // if 3 refuses and 7 returns no row, the caller gets network 3's refusal.
                        // If 7 authorizes, its row wins and the loop stops.
                        respuesta = llenar<RespuestaAutorizacionOnLine>(dt.Rows[0]);
                        if (respuesta.autorizado) { break; }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a conversion error inside llenar, becomes a refusal that
                // carries the exception text.
                respuesta = new RespuestaAutorizacionOnLine() { autorizado = false, mensajeRespuesta = e.Message };
            }
            return respuesta;
        }

        /// <summary>
        /// Uses the same per-network loop as AutorizacionOnLineMultiple for a basket purchase of
        /// pValorSolictado: the first authorized row wins, otherwise the last returned row or the
        /// default refusal is returned.
        /// </summary>
        public RespuestaAutorizacionCreditoCanastaModel SolicitarAutorizacionCanastillaOnLine(int pIdEstacion, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, decimal pValorSolictado)
        {
            RespuestaAutorizacionCreditoCanastaModel respuesta = new RespuestaAutorizacionCreditoCanastaModel() { autorizado = false, Mensaje = "Identificador no autorizado" };
            try
            {
                CreditoDA creditoDA = new CreditoDA();
                foreach (int idPropietarioRed in traerPropietariosRed(creditoDA, pIdEstacion))
                {
                    DataTable dt = creditoDA.insertarAutorizacionCanastillaCredito(pIdEstacion, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pClaveIdentificador, pValorSolictado, idPropietarioRed);
                    if (dt.Rows.Count > 0)
                    {
                        respuesta = llenar<RespuestaAutorizacionCreditoCanastaModel>(dt.Rows[0]);
                        if (respuesta.autorizado) { break; }
                    }
                }
            }
            catch (Exception e)
            {
                respuesta = new RespuestaAutorizacionCreditoCanastaModel() { autorizado = false, Mensaje = e.Message };
            }
            return respuesta;
        }

        public RespuestaSaldoOnLine SolicitaSaldo(int pIdEstacion, string pIdentificadorWeb, string pIdTipoIdentificador, string pClaveIdentificador)
        {
            try
            {
                // This is a single query with no per-network loop. Only the first row is mapped.
                DataTable dt = new CreditoDA().traerSaldoOnLine(pIdEstacion, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador);
                if (dt.Rows.Count > 0)
                {
                    return llenar<RespuestaSaldoOnLine>(dt.Rows[0]);
                }
                // An empty result is reported only through mensaje, and every other field keeps
                // its default.
                return new RespuestaSaldoOnLine() { mensaje = "Identificador no encontrado" };
            }
            catch (Exception e)
            {
                return new RespuestaSaldoOnLine() { mensaje = e.Message };
            }
        }

        /// <summary>
        /// This method has no try/catch, so database errors reach the caller, unlike in the methods
        /// above.
        /// </summary>
        public bool insertarInformacionAdicionalQuadator(String infoAdicional, int idAutorizacionOnline)
        {
            return new CreditoDA().insertarInformacionAdicionalQuadator(infoAdicional, idAutorizacionOnline);
        }

        /// <summary>
        /// Ni el codigo ni la base de datos dicen que contiene la venta FSSL ni a donde va: no se procesa.
        /// </summary>
        public String EnvioVentaFSSL(String encryptedJson)
        {
            throw new NotSupportedException("EnvioVentaFSSL: formato y destino de la venta FSSL no definidos");
        }
    }
}
