/*
 * Starts a coin redemption for the customer with the given cedula by chaining five remote steps:
 * station login, the logged-in user's commerce id, a customer search under country "CO", a balance
 * check and code generation. Each step overwrites the same dynamic response, so fields are read
 * only after that step's success check. On success, data packs uid, amount, commerce id and brand
 * id separated by semicolons.
 */
using System;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.Sockets;
using System.Xml.Serialization;
using Microsoft.CSharp;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool iniciarRedencionLealCoins(int idEstacion, string cedula, double valor, out string data, out string msgError)
        {
            try
            {
                msgError = "";
                dynamic resLogin = null;
                Boolean exitoso = false;
                resLogin = null;
                data = "";

                int idMarca = 0;
                exitoso = loginPuntosLeal(idEstacion, out resLogin, out idMarca);
                if (!exitoso)
                {
                    msgError = resLogin.message;
                    return exitoso;
                }

                string token = resLogin.token;
                exitoso = infoUsuariosMePuntosLeal(token, out resLogin);
                if (!exitoso)
                {
                    msgError = resLogin.message;
                    return exitoso;
                }

                string uidUsuarioMe = resLogin.user.uid_cms;
                int idComercio = resLogin.user.id_comercio;

                string idMarcaString = idMarca.ToString();
                exitoso = infoUsuarioClientePuntosLeal(idComercio, cedula, "CO", token, out resLogin);
                if (!exitoso)
                {
                    msgError = resLogin.message;
                    return exitoso;
                }

                resLogin = resLogin.data;
                // The cedula must match exactly one customer; no match or several return false
                // with msgError left empty.
                if (resLogin.Length != 1)
                {
                    return false;
                }

                string uid = resLogin[0].uid;

                exitoso = validarSaldoLealCoins(uid, idComercio, valor, token, out resLogin);
                if (!exitoso)
                {
                    msgError = "Error validando usuario, verifique número de cédula e intente de nuevo";
                    return exitoso;
                }

                // Here data is a boolean; false means insufficient balance and also leaves
                // msgError empty.
                if (!resLogin.data)
                {
                    return false; // no tiene saldo suficiente 
                }

                exitoso = generarCodigoLealCoins(uid, valor, idComercio, idMarcaString, token, out resLogin);
                if (!exitoso)
                {
                    msgError = "Error generando codigo, verifique número de cédula e intente de nuevo";
                    return exitoso;
                }

                // Success depends on this exact message text; any other message becomes msgError.
                if (resLogin.data.message == "Codigo enviado correctamente")
                {
                    // For uid "u1", valor 2500, idComercio 7 and idMarca 3 this yields
                    // "u1;2500;7;3".
                    data = uid + ";" + valor.ToString() + ";" + idComercio.ToString() + ";" + idMarcaString;
                    return exitoso;
                }
                else
                {
                    msgError = resLogin.data.message;
                    return false;

                }

            }
            catch (Exception ex)
            {
                // Exceptions, including a missing member on a dynamic response, end here with data
                // cleared and the exception message in msgError.
                new picoExep<int, string>(500, ex.Message);
                data = "";
                msgError = ex.Message;
                return false;
            }
        }
    }
}
