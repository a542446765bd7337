/*
 * Wraps calls to a loyalty web service behind methods that return success as a bool and hand back
 * the service's payload through an out object. The two login methods look up a station's module
 * configuration, parse credentials from its text, and only then call the service login. The other
 * methods pass a bearer token and identifiers straight to the matching service call. Each method
 * creates its own FidelizacionLealService, so no state is shared between calls. Any exception is
 * caught and turned into an anonymous object with Codigo 500 and the exception message, alongside
 * a false result.
 */
using System;
using System.Collections.Generic;
using Entidades;
using IOTWebClient;
using IOTWebClient.Leal;
using Entidades.Leal;
using IOTWebClient.Leal.Models;
using TelleVo;
using IOTWebClient.Awards.Models;

namespace IOTControl
{
    public partial class FidelidadLealBL
    {
        #region Logica plataforma leal
        /// <summary>
        /// Uses the station's "LEALP" module to get the username, password and branch id, and logs
        /// in only when all three are found. id_sucursal keeps whatever branch id was parsed, even
        /// when the method later returns false.
        /// </summary>
        public bool loginPuntosLeal(int idEstacion, out object obj, out int id_sucursal)
        {
            bool blnRespuesta = false;
            obj = null;
            id_sucursal = 0;
            try
            {
                EstacionBL estacionReglaBL = new EstacionBL();
                estacionReglaBL.traerEstacion(idEstacion);
                List<EstacionModuloSKY> moduloLeal = estacionReglaBL.traerModulosEstacion(idEstacion, "LEALP");

                // With no module configured, the method returns false and obj stays null, without
                // calling the service.
                if (moduloLeal.Count == 0)
                {
                    obj = null;
                    return false;
                }
                // Only the first matching module is read; any others are ignored.
                string config = moduloLeal[0].ParametrosConfig;
                // Entries are separated by ";;" and each holds a key and value joined by "::". For
                // example, "Usuario::u1;;Contrasena::p1;;sucursal::12;;" splits into three
                // entries, because RemoveEmptyEntries drops the empty piece after the trailing
                // separator.
                string[] configuraciones = config.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                string user = "";
                string pass = "";
                for (int j = 0; j < configuraciones.Length; j++)
                {
                    // Keys are matched case-sensitively, and a repeated key overwrites the earlier
                    // value. An entry with no value after "::" splits into a single element, so
                    // reading campovalor[1] throws and the catch block reports it as a 500.
                    string[] campovalor = configuraciones[j].Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (campovalor[0] == "Usuario")
                    {
                        user = campovalor[1];
                    }
                    else if (campovalor[0] == "Contrasena")
                    {
                        pass = campovalor[1];
                    }
                    else if (campovalor[0] == "sucursal")
                    {
                        // A non-numeric branch id makes int.Parse throw, and the catch block
                        // handles it.
                        id_sucursal = int.Parse(campovalor[1]);
                    }
                }

                // A branch id of 0 counts as missing, just like an empty username or password.
                if (user == "" || pass == "" || id_sucursal == 0)
                {
                    obj = null;
                    return false;
                }
                FidelizacionLealService ws = new FidelizacionLealService();
                // The service's bool result and payload are returned unchanged.
                blnRespuesta = ws.Login(user, pass, out obj);
                return blnRespuesta;

            }
            catch (Exception exc)
            {
                // Errors are reported in obj rather than rethrown, so callers must check the bool
                // and read Codigo and Mensaje.
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Same lookup-and-login flow as loginPuntosLeal, but it reads the "LEALC" module, needs
        /// only Usuario and Contrasena, and calls LoginLealCoins. Any "sucursal" entry is ignored
        /// here.
        /// </summary>
        public bool loginLealCoins(int idEstacion, out object obj)
        {
            bool blnRespuesta = false;
            obj = null;
            try
            {
                EstacionBL estacionReglaBL = new EstacionBL();
                estacionReglaBL.traerEstacion(idEstacion);
                List<EstacionModuloSKY> moduloLeal = estacionReglaBL.traerModulosEstacion(idEstacion, "LEALC");

                if (moduloLeal.Count == 0)
                {
                    obj = null;
                    return false;
                }
                string config = moduloLeal[0].ParametrosConfig;
                string[] configuraciones = config.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                string user = "";
                string pass = "";
                for (int j = 0; j < configuraciones.Length; j++)
                {
                    string[] campovalor = configuraciones[j].Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (campovalor[0] == "Usuario")
                    {
                        user = campovalor[1];
                    }
                    else if (campovalor[0] == "Contrasena")
                    {
                        pass = campovalor[1];
                    }
                }

                // Missing credentials return false with a null obj, so this case can be told apart
                // from an exception, which sets obj to the 500 object.
                if (user == "" || pass == "")
                {
                    obj = null;
                    return false;
                }
                FidelizacionLealService ws = new FidelizacionLealService();
                blnRespuesta = ws.LoginLealCoins(user, pass, out obj);
                return blnRespuesta;

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Passes the bearer token to InfoUsuarioMe and returns that call's result and payload.
        /// </summary>
        public bool infoUsuariosMePuntosLeal(string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.InfoUsuarioMe(bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Passes the commerce id and bearer token to InfoSucursal.
        /// </summary>
        public bool infoSucursalPuntosLeal(int idComercio, string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.InfoSucursal(idComercio, bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Looks up a customer by commerce, cedula and country through InfoUsuarioCliente.
        /// </summary>
        public bool infoUsuarioClientePuntosLeal(int idComercio, string cedula, string pais, string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.InfoUsuarioCliente(idComercio, cedula, pais, bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Same lookup as infoUsuarioClientePuntosLeal without the country argument, using
        /// InfoUsuarioClienteSinPais.
        /// </summary>
        public bool infoUsuarioClientePuntosLealSinPais(int idComercio, string cedula, string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.InfoUsuarioClienteSinPais(idComercio, cedula, bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Gets the prizes for one user in a commerce through ConsultaPremios.
        /// </summary>
        public bool consultaPremiosPuntosLeal(int idComercio, string idUsuario, string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.ConsultaPremios(idComercio, idUsuario, bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        public bool consultaPremiosPuntosLealGeneral(int idComercio, string bearer, out object obj)
        {
            // obj is not set before the try. It is assigned either by the service call's out
            // parameter or in the catch block, and Respuesta stays false when the call throws.
            bool Respuesta = false;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                Respuesta =  ws.ConsultaPremiosGeneral(idComercio, bearer, out obj);
                return Respuesta;
            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return Respuesta;
            }
        }

        /// <summary>
        /// Asks the service for a one-time password to redeem prize idPremio, passing the commerce,
        /// branch, cashier and user ids.
        /// </summary>
        public bool generarOTPPuntosLeal(int idComercio, int idSucursal, string idCajero, string idUsuario, int idPremio, string bearer,
            out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.GenerarOTPPoints(idComercio, idSucursal, idCajero, idUsuario, idPremio, bearer, out obj);
            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Redeems points for a prize using the OTP obtained from generarOTPPuntosLeal.
        /// </summary>
        public bool redimirPuntosPuntosLeal(int idComercio, int idSucursal, string idCajero, string idUsuario, int idPremio, string otp,
            string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                // The service takes bearer before otp, which is the reverse of this method's
                // parameter order, so the arguments are reordered here.
                return ws.RedimirPuntos(idComercio, idSucursal, idCajero, idUsuario, idPremio, bearer, otp, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Loads points worth valor onto the user's account through CargarPuntos. It is private, so
        /// only code inside this partial class can call it.
        /// </summary>
        private bool cargarPuntosLeal(int idComercio, int idSucursal, string idCajero, string idUsuario, decimal valor, string bearer,
            out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.CargarPuntos(idComercio, idSucursal, idCajero, idUsuario, valor, bearer, out obj);

            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }

        /// <summary>
        /// Sends an invoice detail model for a transaction to DetalleFactura. It is internal, so it
        /// is visible only within this assembly.
        /// </summary>
        internal bool detalleFacturaPuntos(int idcomercio, string idTransaccion, string idCajero, int idSucursal, DetalleFacturaLealModel factura,
            string bearer, out object obj)
        {
            obj = null;
            try
            {
                FidelizacionLealService ws = new FidelizacionLealService();
                return ws.DetalleFactura(idcomercio, idTransaccion, idCajero, idSucursal, factura, bearer, out obj);
            }
            catch (Exception exc)
            {
                obj = new { Codigo = 500, Mensaje = exc.Message };
                return false;
            }
        }
        #endregion
    }

}
