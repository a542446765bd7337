/*
 * Connects station fuel sales to a loyalty service reached through FidelidadService. It can
 * validate a customer, redeem a sale, check a voucher and claim one. Each public method loads the
 * station and takes the EDS code from the first of its three system slots marked "SATE". It then
 * loads the station's "FIDTE" modules, reads a user, password and URL from the first module's
 * ParametrosConfig, and calls the service. Any failure before that call returns Confirm false with
 * a Spanish message. The redemption and voucher methods log each service call through
 * LogOperacionBL, and a successful redemption or claim also records a payment change.
 */
using Encripcion;
using Encripcion.KeyEncrypt;
using Entidades;
using TelleVo;
using IOTWebClient.Satelite;
using System;
using System.Collections.Generic;

namespace IOTControl
{
    /// <summary>
    /// Holds no state; every method builds its own EstacionBL, ProductoBL, VentaBL and
    /// FidelidadService instances, so calls do not depend on each other or on call order.
    /// </summary>
    public class FidelidadQuadatorBL
    {
        /// <summary>
        /// Confirm is true only when the service validates the customer. In that case the service's
        /// message becomes nombreCliente and mensajePer is empty; otherwise the message goes to
        /// mensajePer and nombreCliente is empty. errorComunicacion is only filled on the path that
        /// reaches the service.
        /// </summary>
        public RespuestaValidarClienteFidelidadQuadator validarCliente(int pIdEstacion, string pTipoDocumento, string pDocumento)
        {
            RijndaelSKY clsGr = new RijndaelSKY();
            // The document arrives encrypted and is decrypted with RijndaelSKY before it is sent
            // on, while pTipoDocumento is passed as received.
            pDocumento = clsGr.DesEncriptar(pDocumento);

            EstacionBL estacionBL = new EstacionBL();
            Estacion oEstacion = estacionBL.traerEstacion(pIdEstacion);
            int CodigoEds = 0;
            // Slots are checked in order 1, 2, 3 and the first of type "SATE" supplies the code.
            // For example, a slot 1 of another type and a slot 2 of "SATE" give CodigoEDSSistema2;
            // with no match the code stays 0.
            if(oEstacion.IdTipoSistema1 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema1;
            }else if(oEstacion.IdTipoSistema2 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema2;
            }else if(oEstacion.IdTipoSistema3 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema3;
            }

            // A code of 0, whether no slot matched or the matching slot holds 0, skips all
            // configuration and ends with the "no tiene fidelización quadator" response.
            if(CodigoEds != 0)
            {
                List<EstacionModuloSKY> ListaModulos = estacionBL.traerModulosEstacion(pIdEstacion, "FIDTE");
                // A SATE station without any FIDTE module is treated as not configured.
                if(ListaModulos.Count == 0)
                {
                    return new RespuestaValidarClienteFidelidadQuadator()
                    {
                        Confirm =false,
                        mensajePer = "Estacion no configurada",
                        nombreCliente = ""
                    };
                } 
                else
                {
                    // Only the first FIDTE module is read. Its string is key::value pairs joined
                    // by ";;", so
                    // "UsuarioSateliteMiles::u;;ClaveSateliteMiles::c;;UrlSateliteMiles::w" yields
                    // three pairs. Empty entries from doubled or trailing separators are dropped
                    // by RemoveEmptyEntries.
                    string ParametrosConfig = ListaModulos[0].ParametrosConfig;
                    string[] strParametros = ParametrosConfig.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                    string UsuarioSate = "";
                    string ClaveSate = "";
                    string UrlSate = "";
                    for (int t = 0; t < strParametros.Length; t++)
                    {
                        string[] strParametro = strParametros[t].Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        // Keys match exactly and case-sensitively. Unknown keys are ignored, and a
                        // repeated key keeps its last value.
                        if (strParametro[0] == "UsuarioSateliteMiles")
                        {
                            UsuarioSate = strParametro[1];
                        }
                        else if (strParametro[0] == "ClaveSateliteMiles")
                        {
                            ClaveSate = strParametro[1];
                        }
                        else if (strParametro[0] == "UrlSateliteMiles")
                        {
                            UrlSate = strParametro[1];
                        }
                    }
                    // All three values are required; missing any one gives the same response as
                    // having no module.
                    if(UsuarioSate == "" || ClaveSate == "" || UrlSate == "")
                    {
                        return new RespuestaValidarClienteFidelidadQuadator()
                        {
                            Confirm = false,
                            mensajePer = "Estacion no configurada",
                            nombreCliente = ""
                        };
                    }

                    string MensajePer;
                    bool errorComunicacion;
                    // The single out message carries either the customer name or an error text,
                    // depending on the returned flag.
                    bool ValidacionCliente = new FidelidadService().validarCliente(CodigoEds, pTipoDocumento, pDocumento, UsuarioSate, ClaveSate, UrlSate, out MensajePer, out errorComunicacion);
                    RespuestaValidarClienteFidelidadQuadator oRespuesta = new RespuestaValidarClienteFidelidadQuadator();
                    oRespuesta.Confirm = ValidacionCliente;
                    oRespuesta.errorComunicacion = errorComunicacion;
                    if (ValidacionCliente)
                    {
                        oRespuesta.mensajePer = "";
                        oRespuesta.nombreCliente = MensajePer;
                    }
                    else
                    {
                        oRespuesta.mensajePer = MensajePer;
                        oRespuesta.nombreCliente = "";
                    }
                    return oRespuesta;
                }
            }
            return new RespuestaValidarClienteFidelidadQuadator() 
            {
                Confirm = false,
                mensajePer = "La estación no tiene fidelización quadator",
                nombreCliente = ""
            };
        }
        /// <summary>
        /// Redeems a sale against the loyalty service, with both the document and the pin arriving
        /// encrypted. On the service path Confirm mirrors the pending-confirmation flag and
        /// mensajePer holds the service's mensajePerZn text.
        /// </summary>
        public RespuestaRedimirQuadator RedimirVentaLifeMiles(Venta pVenta, string pTipoDocumento, string pDocumento, string pin)
        {

            RijndaelSKY clsGr = new RijndaelSKY();
            pDocumento = clsGr.DesEncriptar(pDocumento);
            pin = clsGr.DesEncriptar(pin);
            EstacionBL estacionBL = new EstacionBL();
            Estacion oEstacion = estacionBL.traerEstacion(pVenta.idEstacion);

            ProductoBL oProductoBL = new ProductoBL();
            // The grade's product code under "SATE" is loaded before any station check, so it is
            // fetched even when the method returns early. Its codigoProductoSistema is only read
            // at the service call.
            ProductoTipoSistema oProductoTipoSistema = oProductoBL.traerProductoTipoSistema(pVenta.idGrado, "SATE");


            int CodigoEds = 0;
            if (oEstacion.IdTipoSistema1 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema1;
            }
            else if (oEstacion.IdTipoSistema2 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema2;
            }
            else if (oEstacion.IdTipoSistema3 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema3;
            }

            if (CodigoEds != 0)
            {
                List<EstacionModuloSKY> ListaModulos = estacionBL.traerModulosEstacion(pVenta.idEstacion, "FIDTE");
                if (ListaModulos.Count == 0)
                {
                    return new RespuestaRedimirQuadator()
                    {
                        Confirm = false,
                        mensajePer = "Estacion no configurada"
                    };
                }
                else
                {
                    string ParametrosConfig = ListaModulos[0].ParametrosConfig;
                    string[] strParametros = ParametrosConfig.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                    string UsuarioSate = "";
                    string ClaveSate = "";
                    string UrlSate = "";
                    // Stays 0 when no ValorMillaLifeMiles key is configured, and that 0 is passed
                    // to the service as is.
                    decimal ValorMillaLifeMiles = 0;
                    for (int t = 0; t < strParametros.Length; t++)
                    {
                        string[] strParametro = strParametros[t].Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        if (strParametro[0] == "UsuarioSateliteMiles")
                        {
                            UsuarioSate = strParametro[1];
                        }
                        else if (strParametro[0] == "ClaveSateliteMiles")
                        {
                            ClaveSate = strParametro[1];
                        }
                        else if (strParametro[0] == "UrlSateliteMiles")
                        {
                            UrlSate = strParametro[1];
                        }
                        else if(strParametro[0] == "ValorMillaLifeMiles")
                        {
                            // decimal.Parse uses the current culture, so the stored decimal
                            // separator must match it; a non-numeric value throws FormatException.
                            ValorMillaLifeMiles = decimal.Parse(strParametro[1]);
                        }
                    }
                    // ValorMillaLifeMiles is not part of this required-settings check.
                    if (UsuarioSate == "" || ClaveSate == "" || UrlSate == "")
                    {
                        return new RespuestaRedimirQuadator()
                        {
                            Confirm = false,
                            mensajePer = "Estacion no configurada"
                        };
                    }

                    string mensajePerZn;
                    string mensajePerMiles;
                    string MetodoUsado;
                    string Respuesta;
                    // The service decides whether the redemption is pending confirmation.
                    // MetodoUsado and mensajePerZn are kept for the log entry below.
                    bool esPendienteConfirmacion = new FidelidadService().RedimirVenta(CodigoEds, oProductoTipoSistema.codigoProductoSistema.ToString(), pTipoDocumento, pDocumento, UsuarioSate, ClaveSate, UrlSate, pVenta, pin, ValorMillaLifeMiles,out mensajePerZn, out mensajePerMiles, out MetodoUsado, out Respuesta);
                    RespuestaRedimirQuadator oRespuesta = new RespuestaRedimirQuadator();
                    oRespuesta.Confirm = esPendienteConfirmacion;
                    oRespuesta.mensajePer = mensajePerZn;
                    if (esPendienteConfirmacion)
                    {
                        // Only a pending-confirmation result records the redemption as a payment
                        // change. It uses form-of-payment id "31", the decrypted document, system
                        // "SATE", authorization "0" and 0 points. The bool it returns is not
                        // checked.
                        insertarCambioMedioDePagoRedencion(pVenta, "31", pDocumento, "SATE", "0", 0);
                    }
                    else
                    {
                        oRespuesta.mensajePer = mensajePerZn;
                    }
                    LogOperacionBL LogOperacionBL = new LogOperacionBL();
                    // A fixed offset five hours behind UTC with no daylight adjustment. The same
                    // value is stored as both request and response time.
                    DateTime dateTime = DateTime.UtcNow.AddHours(-5);
                    // Written after every service call, whatever its result, with MetodoUsado as
                    // the request, mensajePerZn as the response and type "REDLM". The early
                    // returns above write no log.
                    LogOperacionBL.insertarOperacionWeb(dateTime, dateTime, MetodoUsado, mensajePerZn, "REDLM", "SATE", pVenta.idEstacion, pVenta.idVenta);
                    return oRespuesta;
                }
            }
            return new RespuestaRedimirQuadator()
            {
                Confirm = false,
                mensajePer = "La estación no tiene fidelización quadator"
            };
        }
        /// <summary>
        /// Checks a voucher for a given value at a station without any sale, so its log entry uses
        /// sale id 0. User and password use the same keys as the other methods, but the URL comes
        /// from "UrlSateliteVoucher".
        /// </summary>
        public RespuestaRedimirQuadator ValidarVoucher(int pIdEstacion, string pDocumento, decimal pValorDocuemnto)
        {
            RijndaelSKY clsGr = new RijndaelSKY();
            pDocumento = clsGr.DesEncriptar(pDocumento);
            // Declared before the station checks because the service call comes after the if/else,
            // once every early return has been passed.
            string UsuarioSate = "";
            string ClaveSate = "";
            string UrlSate = ""; 
            EstacionBL estacionBL = new EstacionBL();
            Estacion oEstacion = estacionBL.traerEstacion(pIdEstacion);

            int CodigoEds = 0;
            if (oEstacion.IdTipoSistema1 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema1;
            }
            else if (oEstacion.IdTipoSistema2 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema2;
            }
            else if (oEstacion.IdTipoSistema3 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema3;
            }
            if (CodigoEds != 0)
            {
                List<EstacionModuloSKY> ListaModulos = estacionBL.traerModulosEstacion(pIdEstacion, "FIDTE");
                // A station with no FIDTE module returns here before any settings are parsed.
                if (ListaModulos.Count == 0)
                {
                    return new RespuestaRedimirQuadator()
                    {
                        Confirm = false,
                        mensajePer = "Estacion no tiene configurada fidelización"
                    };
                }
                else
                {
                    string ParametrosConfig = ListaModulos[0].ParametrosConfig;
                    string[] strParametros = ParametrosConfig.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                    
                    for (int t = 0; t < strParametros.Length; t++)
                    {
                        string[] strParametro = strParametros[t].Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        if (strParametro[0] == "UsuarioSateliteMiles")
                        {
                            UsuarioSate = strParametro[1];
                        }
                        else if (strParametro[0] == "ClaveSateliteMiles")
                        {
                            ClaveSate = strParametro[1];
                        }
                        else if (strParametro[0] == "UrlSateliteVoucher")
                        {
                            UrlSate = strParametro[1];
                        }                        
                    }
                    if (UsuarioSate == "" || ClaveSate == "" || UrlSate == "")
                    {
                        return new RespuestaRedimirQuadator()
                        {
                            Confirm = false,
                            mensajePer = "Estacion tiene configurados los parametros de fidelización"
                        };
                    }
                }
            }
            else
            {
                return new RespuestaRedimirQuadator()
                {
                    Confirm = false,
                    mensajePer = "Estacion no configurada"
                };
            }


            string MensajePerZn; string MensajePerMiles; string ElMetodoUsado; string LaRespuesta;
            // The voucher document and value go to the service together with the station code and
            // credentials. The outputs that are not used below are dropped.
            bool Validacion = new FidelidadService().ValidarVoucher(CodigoEds, pDocumento, pValorDocuemnto, UsuarioSate, ClaveSate, UrlSate, out MensajePerZn, out MensajePerMiles, out ElMetodoUsado, out LaRespuesta);
            RespuestaRedimirQuadator oRespuestaRedimirQuadator = new RespuestaRedimirQuadator();
            oRespuestaRedimirQuadator.Confirm = Validacion;
            oRespuestaRedimirQuadator.mensajePer = MensajePerZn;

            LogOperacionBL LogOperacionBL = new LogOperacionBL();

            DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
            // Logged with type "VOUCH" and sale id 0 for every voucher check that reaches the
            // service.
            LogOperacionBL.insertarOperacionWeb(fechaActual, fechaActual, ElMetodoUsado, MensajePerZn, "VOUCH", "SATE", pIdEstacion, 0);
            return oRespuestaRedimirQuadator;
        }

        /// <summary>
        /// Claims a voucher for a sale. The customer identity is not a parameter: it is read from
        /// the sale's ProgramacionVenta, so that record must exist. Nothing is decrypted here.
        /// </summary>
        public RespuestaRedimirQuadator ReclamarVoucher(Venta pVenta)
        {
            string UsuarioSate = "";
            string ClaveSate = "";
            string UrlSate = "";
            EstacionBL estacionBL = new EstacionBL();
            Estacion oEstacion = estacionBL.traerEstacion(pVenta.idEstacion);
            ProductoBL oProductoBL = new ProductoBL();
            ProductoTipoSistema oProductoTipoSistema = oProductoBL.traerProductoTipoSistema(pVenta.idGrado, "SATE");

            VentaBL ventaBL = new VentaBL();
            // Loaded before the station checks. Its IdTipoIdentificacionFidelidad and
            // IdentificacionFidelidad go where the other methods pass document type and document.
            ProgramacionVenta programacionVenta = ventaBL.traerProgramacionVenta(pVenta.idVenta);
            int CodigoEds = 0;
            if (oEstacion.IdTipoSistema1 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema1;
            }
            else if (oEstacion.IdTipoSistema2 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema2;
            }
            else if (oEstacion.IdTipoSistema3 == "SATE")
            {
                CodigoEds = oEstacion.CodigoEDSSistema3;
            }
            if (CodigoEds != 0)
            {
                List<EstacionModuloSKY> ListaModulos = estacionBL.traerModulosEstacion(pVenta.idEstacion, "FIDTE");
                if (ListaModulos.Count == 0)
                {
                    return new RespuestaRedimirQuadator()
                    {
                        Confirm = false,
                        mensajePer = "Estacion no tiene configurada fidelización"
                    };
                }
                else
                {
                    string ParametrosConfig = ListaModulos[0].ParametrosConfig;
                    string[] strParametros = ParametrosConfig.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);

                    for (int t = 0; t < strParametros.Length; t++)
                    {
                        string[] strParametro = strParametros[t].Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        if (strParametro[0] == "UsuarioSateliteMiles")
                        {
                            UsuarioSate = strParametro[1];
                        }
                        else if (strParametro[0] == "ClaveSateliteMiles")
                        {
                            ClaveSate = strParametro[1];
                        }
                        else if (strParametro[0] == "UrlSateliteMiles")
                        {
                            // Uses the UrlSateliteMiles key, not the voucher key that
                            // ValidarVoucher reads.
                            UrlSate = strParametro[1];
                        }
                    }
                    if (UsuarioSate == "" || ClaveSate == "" || UrlSate == "")
                    {
                        return new RespuestaRedimirQuadator()
                        {
                            Confirm = false,
                            mensajePer = "Estacion tiene configurados los parametros de fidelización"
                        };
                    }
                }
            }
            else
            {
                return new RespuestaRedimirQuadator()
                {
                    Confirm = false,
                    mensajePer = "Estacion no configurada"
                };
            }


            string MensajePerZn; string MensajePerMiles; string ElMetodoUsado; string LaRespuesta;
            bool Validacion = new FidelidadService().ReclamarVoucher(pVenta, CodigoEds, oProductoTipoSistema.codigoProductoSistema.ToString(), programacionVenta.IdTipoIdentificacionFidelidad, programacionVenta.IdentificacionFidelidad, UsuarioSate, ClaveSate, UrlSate, out MensajePerZn, out MensajePerMiles, out ElMetodoUsado, out LaRespuesta);
            RespuestaRedimirQuadator oRespuestaRedimirQuadator = new RespuestaRedimirQuadator();
            oRespuestaRedimirQuadator.Confirm = Validacion;
            oRespuestaRedimirQuadator.mensajePer = MensajePerZn;
            if (Validacion)
            {
                // A successful claim records a payment change with form-of-payment id "32", an
                // empty document, system "SATE", authorization "0" and 0 points.
                insertarCambioMedioDePagoRedencion(pVenta, "32", "", "SATE", "0", 0);
            }
            LogOperacionBL LogOperacionBL = new LogOperacionBL();
            DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
            // Shares the "VOUCH" log type with ValidarVoucher but carries the real sale id.
            LogOperacionBL.insertarOperacionWeb(fechaActual, fechaActual, ElMetodoUsado, MensajePerZn, "VOUCH", "SATE", pVenta.idEstacion, pVenta.idVenta);
            return oRespuestaRedimirQuadator;
        }
        /// <summary>
        /// Delegates to VentaBL.insertarRedencionVenta with the sale's idVentaLocal (not idVenta),
        /// its station and its existing pagosVenta, plus the redemption details given by the
        /// caller. Both callers ignore the bool it returns.
        /// </summary>
        public bool insertarCambioMedioDePagoRedencion(Venta pVenta, string pIdFormaPago, string pDocumento, string pIdTipoSistema, string pNumeroAutorizacionOnLine, int pMainPointsBurned)
        {
            VentaBL oBl = new VentaBL();
            return oBl.insertarRedencionVenta(pVenta.idVentaLocal, pVenta.idEstacion, pVenta.pagosVenta, pIdFormaPago, pDocumento, pIdTipoSistema, pNumeroAutorizacionOnLine, pMainPointsBurned);
        }
    }
}
