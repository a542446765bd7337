/*
 * Business layer between the sale flow and CredibancoService. Station-based methods first look up
 * the station's user through traerUsuario and call the service with its unique code. Overloads
 * that take credentials skip that lookup. Replies stay raw strings and are read by
 * codigoRespuesta, where code 00 means success; a successful purchase is logged with the user's
 * credentials joined by semicolons. Most methods catch every exception and return "" or false, so
 * callers see a failure only through those values.
 */
using System;
using System.Collections.Generic;
using Entidades;
using IOTWebClient.Credibanco;
using TelleVo;

namespace IOTControl
{
    public class CredibancoBL
    {
        /// <summary>
        /// Trae el usuario Credibanco de la estación (codigo unico, usuario, clave). null si no tiene.
        /// </summary>
        private UsuarioCredibanco traerUsuario(int pIdEstacion)
        {
            // When several users are returned, only the first is used. Callers that dereference
            // the result without a null check end up in their catch when the station has none.
            List<UsuarioCredibanco> usuarios = new EstacionBL().traerUsuariosCredibanco(pIdEstacion);
            return (usuarios == null || usuarios.Count == 0) ? null : usuarios[0];
        }

        private string credenciales(UsuarioCredibanco pUsuario)
        {
            // Joins unique code, user and password with semicolons, so C1, U1 and K1 give
            // C1;U1;K1. A null user throws a NullReferenceException here.
            return pUsuario.CodigoUnico + ";" + pUsuario.Usuario + ";" + pUsuario.Clave;
        }

        /// <summary>
        /// Codigo de una respuesta de TEF Cloud "codigo:NN,..." -> "NN".
        /// </summary>
        private string codigoRespuesta(string pRespuesta)
        {
            // Only the text before the first comma is split on colons, so codigo:00,msg:ok gives
            // 00. A null reply, an empty reply or text without a colon gives "".
            string[] codigo = (pRespuesta ?? "").Split(',')[0].Split(':');
            return codigo.Length > 1 ? codigo[1] : "";
        }

        /// <summary>
        /// Token de la estación: "token;fechaExpiracion", "81;fecha" si la estación no tiene usuario Credibanco, "" si hay error.
        /// </summary>
        public string SolicitarToken(int pIdEstacion)
        {
            // Any exception from the lookup or the service call is turned into an empty string.
            // The date in the fallback uses the current culture's default format.
            try
            {
                UsuarioCredibanco usuario = traerUsuario(pIdEstacion);
                if (usuario == null) { return "81;" + DateTime.Now.ToString(); }
                return new CredibancoService().solicitarToken(usuario.CodigoUnico, usuario.Usuario, usuario.Clave);
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Overload that takes the credentials directly and skips the station lookup.
        /// BorrarTransaccion by credentials relies on it.
        /// </summary>
        public string SolicitarToken(string codigoUnico, string usuario, string clave)
        {
            try
            {
                return new CredibancoService().solicitarToken(codigoUnico, usuario, clave);
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Sends the purchase data and, only when the reply code is 00, logs the transaction for
        /// the fuel sale with state 0, the current time and the joined credentials. If the station
        /// has no user, the dereference of usuario throws and the method returns "".
        /// </summary>
        public String DatosCompra(int pIdEstacion, string idTransaccion, string data, string token, string sobreescribir, Venta pVenta)
        {
            try
            {
                UsuarioCredibanco usuario = traerUsuario(pIdEstacion);
                string respuesta = new CredibancoService().datosCompra(usuario.CodigoUnico, idTransaccion, data, token, sobreescribir);
                if (codigoRespuesta(respuesta) == "00")
                {
                    new LogTransaccionCredibancoBL().insertarTransaccionEstado(idTransaccion, token, data, usuario.CodigoUnico, 0, DateTime.Now, pIdEstacion, pVenta, credenciales(usuario));
                }
                return respuesta;
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Same flow as the Venta overload, but the log entry is tied to a shop sale.
        /// </summary>
        public String DatosCompra(int pIdEstacion, string idTransaccion, string data, string token, string sobreescribir, VentaCanastilla pVentaCanastilla)
        {
            try
            {
                UsuarioCredibanco usuario = traerUsuario(pIdEstacion);
                string respuesta = new CredibancoService().datosCompra(usuario.CodigoUnico, idTransaccion, data, token, sobreescribir);
                if (codigoRespuesta(respuesta) == "00")
                {
                    new LogTransaccionCredibancoBL().insertarTransaccionEstado(idTransaccion, token, data, usuario.CodigoUnico, 0, DateTime.Now, pIdEstacion, pVentaCanastilla, credenciales(usuario));
                }
                return respuesta;
            }
            catch (Exception) { return ""; }
        }

        public String DatosAnulacion(int pIdEstacion, string idTransaccion, string data, string token, string numFactura, out string pCredenciales)
        {
            // Set first so the out parameter has a value even when the lookup throws. It is filled
            // before the service call, so a failing service call still hands back the credentials
            // along with an empty reply.
            pCredenciales = "";
            try
            {
                UsuarioCredibanco usuario = traerUsuario(pIdEstacion);
                pCredenciales = credenciales(usuario);
                return new CredibancoService().datosAnulacion(usuario.CodigoUnico, idTransaccion, data, token, numFactura);
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// This overload takes the token before idTransaccion, while the credential overload takes
        /// idTransaccion before token. Both reach the service in the order code, transaction,
        /// token. A missing user or any failure yields "".
        /// </summary>
        public String Respuesta(int pIdEstacion, string token, string idTransaccion)
        {
            try
            {
                return new CredibancoService().respuesta(traerUsuario(pIdEstacion).CodigoUnico, idTransaccion, token);
            }
            catch (Exception) { return ""; }
        }

        public String Respuesta(string codigoUnico, string idTransaccion, string token)
        {
            try
            {
                return new CredibancoService().respuesta(codigoUnico, idTransaccion, token);
            }
            catch (Exception) { return ""; }
        }

        public bool BorrarTransaccion(int idEstacion, string idTransaccion, string token)
        {
            try
            {
                // Returns true only when the delete reply code is 00. A missing station user or
                // any exception gives false.
                return codigoRespuesta(new CredibancoService().borrarTransaccion(traerUsuario(idEstacion).CodigoUnico, idTransaccion, token)) == "00";
            }
            catch (Exception) { return false; }
        }

        public bool BorrarTransaccion(string codigoUnico, string usuario, string clave, string idTransaccion)
        {
            try
            {
                // Requests a new token first and keeps the part before the first semicolon. If the
                // token request fails it returns "", so the delete is sent with an empty token and
                // its reply decides the result.
                string token = SolicitarToken(codigoUnico, usuario, clave).Split(';')[0];
                return codigoRespuesta(new CredibancoService().borrarTransaccion(codigoUnico, idTransaccion, token)) == "00";
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Registra los pagos de la venta (con la referencia del pago con tarjeta) como los envia el POS.
        /// </summary>
        public bool insertarPagoVenta(Venta pVenta, string idTransaccion, string idRespuestaTransaccion, string dataRespuesta)
        {
            try
            {
                // Stores the sale's payments through VentaDA.insertarRedencionVentaLeal under the
                // fixed code CRBA, with the response id as reference.
                return new VentaDA().insertarRedencionVentaLeal(pVenta.idVentaLocal, pVenta.idEstacion, pVenta.pagosVenta, "CRBA", idRespuestaTransaccion);
            }
            catch (Exception) { return false; }
        }

        public bool insertarPagoVentaCanastilla(VentaCanastilla pVentaCanastilla, string idTransaccion, string idRespuestaTransaccion, string dataRespuesta)
        {
            try
            {
                // Passes CRBA twice, the transaction id, the response id and a final 0 to the
                // shop-sale insert. The role of each argument is set by
                // insertarRedencionVentaCanastilla.
                return new VentaDA().insertarRedencionVentaCanastilla(pVentaCanastilla.idVentaCanastilla, pVentaCanastilla.idEstacion, pVentaCanastilla.pagoVentaCanastilla, "CRBA", idTransaccion, "CRBA", idRespuestaTransaccion, 0);
            }
            catch (Exception) { return false; }
        }

        public bool anularVenta(int idVenta, int idEstacion)
        {
            // There is no catch here, so a failure in VentaDA reaches the caller as an exception
            // rather than as false.
            return new VentaDA().anularPagoVentaPorIdPago(idVenta, idEstacion, "CRBA");
        }

        public bool anularVentaCanastilla(int idVenta, int idEstacion)
        {
            // Same as anularVenta for shop sales, also without a catch.
            return new VentaDA().anularPagoVentaCanastillaPorIdPago(idVenta, idEstacion, "CRBA");
        }

        public bool insertarOperacionWeb(String pIdtransaccion, String pDataRespuesta, String pIdEstacion, String pIdVentaCanastilla)
        {
            try
            {
                // Both dates are the same moment, and the ids are parsed with int.Parse, so a
                // non-numeric station or sale id throws inside the try and returns false. RESCR
                // and CRBA are fixed codes.
                return new LogOperacionBL().insertarOperacionWeb(DateTime.Now, DateTime.Now, pIdtransaccion, pDataRespuesta, "RESCR", "CRBA", int.Parse(pIdEstacion), int.Parse(pIdVentaCanastilla));
            }
            catch (Exception) { return false; }
        }

        public bool insertarLogTransaccion(int pIdEstacion, String pIdTransaccion, String pData, String pResp)
        {
            // There is no catch here either, and the data and response strings go straight to the
            // log.
            return new LogTransaccionCredibancoBL().insertarLogTransaccionCredibanco(pIdEstacion, pIdTransaccion, pData, pResp);
        }
    }
}
