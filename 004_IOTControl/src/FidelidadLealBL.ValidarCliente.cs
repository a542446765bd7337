/*
 * Validates a customer's ID number with the loyalty service by chaining three calls: login yields
 * a token, the token yields the merchant id, and both look up the customer, whose full name goes
 * to data.
 */
using Newtonsoft.Json;
using System;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        public bool ValidarClienteFidelizacionLeal(int idEstacion, string cedula, out string msgError, out int codigoError, out string data)
        {
            data = "";
            dynamic result;
            bool isOk = false;
            result = null;
            msgError = "Error obteniendo el token";
            // Stays 503 on every failure; only a validated customer replaces it with the service's
            // code.
            codigoError = 503;
            int port;
            isOk = loginPuntosLeal(idEstacion, out result, out port);

            if(!isOk)
            {
                msgError = result.message;
                return isOk;
            }

            string token = result.token;
           
            msgError = "Error obteniendo la información del comercio";
            isOk = infoUsuariosMePuntosLeal(token, out result);

            if (!isOk)
            {
                msgError = result.message;
                return isOk;
            }

            string uid_cms = result.user.uid_cms;
            int id_comercio = result.user.id_comercio;

            msgError = "Error obteniendo la información del usuario";
            // On failure here msgError keeps the preset text, not the service message used by
            // earlier steps.
            isOk = infoUsuarioClientePuntosLeal(id_comercio, cedula, "CO", token, out result);

            if (!isOk)
                return isOk;
            
            // Zero or several matches both fail, keeping code 503.
            if (result.data.Length != 1)
                return false;

            string uid_legacy = result.data[0].uid;
            data = Convert.ToString(result.data[0].fullname);

            msgError = "Usuario validado correctamente";
            codigoError = result.code;

            return true;
        }
    }
}
