/*
 * Starts a loyalty-points redemption for a station and a customer's ID number by chaining four
 * service calls: log in, read the merchant user's info, find the customer, then list the available
 * prizes. The login token authenticates every later call, and the merchant id scopes the customer
 * and prize lookups. If any step fails, the method returns false with that step's message in
 * msgError. On success, premios holds one display text per prize and data packs the ids needed to
 * continue the redemption.
 */
using Entidades;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlClient;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool iniciarRedencionPuntosPuntosLeal(int idEstacion, string cedula, out string[] premios, out string data, out string msgError)
        {
            try
            {
                msgError = "";
                bool v = false;
                premios = null;
                dynamic resultado = null;
                data = "";
                int idUsuario = 0;
                //iniciar sesión
                v = (loginPuntosLeal(idEstacion, out resultado, out idUsuario));
                if (!v)
                {
                    // On failure, resultado is expected to carry a message field.
                    msgError = resultado.message;
                    return v;
                }

                string sessionTokenGeneral = resultado.token;
                //Obtener información del usuario de ME Puntos Leal
                v = (infoUsuariosMePuntosLeal(sessionTokenGeneral, out resultado));
                if (!v)
                {
                    msgError = resultado.message;
                    return v;
                }
                string uid_comercio = resultado.user.uid_cms;
                int idComercio = resultado.user.id_comercio;
                //Obtener información de un cliente de ME Puntos Leal
                v = (infoUsuarioClientePuntosLeal(idComercio, cedula, "CO", sessionTokenGeneral, out resultado));
                if (!v)
                {
                    msgError = resultado.message;
                    return v;
                }
                // Exactly one match is required; zero or several clients both fail, so no client
                // uid is picked by guess.
                if (resultado.data.Length != 1)
                {
                    msgError = "No se encontró ningún cliente o se encontró mas de un cliente";
                    return false;
                }
                string uid_cliente = resultado.data[0].uid;

                //Obtener la lista de premios posibles para el cliente
                v = (consultaPremiosPuntosLealGeneral(idComercio, sessionTokenGeneral, out resultado));
                if (!v)
                {
                    msgError = resultado.message;
                    return v;
                }
                if (resultado.data.Length < 1)
                {
                    msgError = "No hay ningun premio disponible para el usuario";
                    return false;
                }
                // resultado now points at the prize array itself, so the array size and the loop
                // use the same list.
                resultado = resultado.data;
                premios = new string[resultado.Length];
                int i = 0;
                foreach (var item in resultado)
                {
                    premios[i] = "Nombre: " + item.premio + "\n Puntos: "+item.puntos + "\n Valor: $" + item.precio+ "\n Identificador: "+item.id_premio;
                    i++;
                }
                // The result is semicolon-joined, for example merchant 12, user 5 and uids a and b
                // give "12;5;a;b".
                data = idComercio.ToString() + ";" + idUsuario.ToString() + ";" + uid_comercio + ";" + uid_cliente;
                return v;
            }
            catch(Exception ex)
            {
                // Any exception, including a field missing from a dynamic result, clears every
                // output and returns false.
                msgError = ex.Message;
                data = "";
                premios = null;
                return false;
            }
        }
    }
}
