/*
 * Wraps a remote SOAP service that authorizes and records credit fuel sales. Each public method of
 * ObtevikService builds a Credencial from the station code and key it is given, creates a new
 * ProcesosFleetStarSoapClient, makes one remote call and turns the reply into either an
 * AutorizacionObtevikModel or a bool. RegistrarVentaCombustible and LiberarCupo both send back an
 * authorization number as an integer, the same kind of value AutorizacionObtevik returns in
 * NumeroAutorizacionObtevik. No method changes the instance's fields. Each remote call sits in a
 * try block that catches any exception and reports its message through the out strings, which also
 * carry request and response text for logging.
 */
using System;
using IOTWebClient.ServiceObtevik;
using IOTWebClient.Data;
using Entidades;


namespace IOTWebClient.Obtevik
{
    /// <summary>
    /// Result of an authorization request that callers receive. VentaZero set to true marks a
    /// refusal or failure, where every amount is 0 and the reason is in Mensaje. On success
    /// VentaZero is false and the customer data comes from the service.
    /// </summary>
    public class AutorizacionObtevikModel
    {
        public int IdAutorizacionObtevik { get; set; }
        public DateTime FechaIngreso { get; set; }
        public int NumeroAutorizacionObtevik { get; set; }
        public double ValorAutorizacion { get; set; }
        /// <summary>
        /// Nullable, but AutorizacionObtevik always sets it to true or false.
        /// </summary>
        public bool? VentaZero { get; set; }
        public int ContadorSincronizacion { get; set; }
        public string IdentificadorVehiculo { get; set; }
        public int IdPosicion { get; set; }
        /// <summary>
        /// Failure results set this to 0, while a successful authorization leaves it null.
        /// </summary>
        public int? IdVenta { get; set; }
        public int IdEstado { get; set; }
        public int IdDispPosProgramacion { get; set; }
        public string CodigoCliente { get; set; }
        public string NombreCliente { get; set; }
        public string Placa { get; set; }
        public double Saldo { get; set; }
        public decimal PPUObtevik { get; set; }
        public string Mensaje { get; set; }
    }
    /// <summary>
    /// Describes one request/response exchange with the service, with both timestamps, the payloads
    /// and a success flag.
    /// </summary>
    public class OperacionObtevikModel
    {
        public int IdOperacionObtevik { get; set; }
        public DateTime FechaPeticion { get; set; }
        public DateTime FechaRespuesta { get; set; }
        public string PeticionJson { get; set; }
        public string Respuesta { get; set; }
        public string IdTipoOperacion { get; set; }
        /// <summary>
        /// Unlike the other members, this is a public field and not a property.
        /// </summary>
        public bool Exitosa;
    }

    /// <summary>
    /// Mirrors the SolicitudVentaCredito sent in AutorizacionObtevik. It is serialized only to
    /// produce the logged request text, and TipoIdentificador holds the enum's name as a string.
    /// </summary>
    public class SolicitudObtevikModel
    {
        public string CodigoEDS { get; set; }
        public string CodigoMaterial { get; set; }
        public double Kilometraje { get; set; }
        public string Placa { get; set; }
        public string NumeroIdentificador { get; set; }
        public string TipoIdentificador { get; set; }
    }

    public class ObtevikService
    {
        private string _urlWS;
        /// <summary>
        /// Offset in hours added to UTC to build FechaPeticion in AutorizacionObtevik.
        /// </summary>
        private int _zonaHoraria;
        private string _codigoEDS;
        private string _usuarioEDS;
        private string _claveEDS;

        public ObtevikService()
        {
            _urlWS = "http://203.0.113.10:9997/ObtevikServices/Tercero/ProcesosFleetStar.asmx";
            _zonaHoraria = -5;
            _codigoEDS = "";
            _usuarioEDS = "";
            _claveEDS = "";
        }

        /// <summary>
        /// Asks the service for a credit authorization for a vehicle identified by chip and returns
        /// a model in every case instead of throwing. jsonEnvio receives the serialized request and
        /// jsonRespuesta the serialized returned model, including on refusals and errors.
        /// Kilometraje is an int here but is stored in a double on the request.
        /// </summary>
        public AutorizacionObtevikModel AutorizacionObtevik(string codigoEDS, string claveObtevik, int codigoProductoObtevik, int Kilometraje, string pIdentificadorWeb, string pTipoIdentificador, string placa, out string jsonEnvio, out string jsonRespuesta)
        {

            // The out parameters need a value before any return. Because the request is serialized
            // before the remote call, jsonEnvio already holds it if the call throws.
            jsonEnvio = "";
            jsonRespuesta = "";
            AutorizacionObtevikModel objAuthModel = new AutorizacionObtevikModel();

            // The station code is used both as the user name and as CodigoEDS.
            Credencial _credencialEDS = new Credencial
            {
                Usuario = codigoEDS,
                Clave = claveObtevik,
                CodigoEDS = codigoEDS
            };


            // Local station time at a fixed offset: with _zonaHoraria at -5, 15:00 UTC becomes
            // 10:00.
            OperacionObtevikModel operacion = new OperacionObtevikModel
            {
                FechaPeticion = DateTime.UtcNow.AddHours(_zonaHoraria)
            };
            try
            {
                SolicitudObtevikModel objSolicitud = new SolicitudObtevikModel();
                objSolicitud.CodigoEDS = _credencialEDS.CodigoEDS;
                objSolicitud.CodigoMaterial = codigoProductoObtevik.ToString();
                objSolicitud.Kilometraje = Kilometraje;
                objSolicitud.Placa = placa;
                // The chip code travels as NumeroIdentificador, and the type is fixed to Chip
                // below.
                objSolicitud.NumeroIdentificador = pIdentificadorWeb;   // Codigo Chip 
                objSolicitud.TipoIdentificador = "Chip";

                jsonEnvio = JsonService.SerializeJSon<SolicitudObtevikModel>(objSolicitud);

                ProcesosFleetStarSoapClient _client = new ProcesosFleetStarSoapClient();

                // Sends the same values as objSolicitud, but TipoIdentificador uses the service
                // enum here.
                ResultadoAutorizacion _autorizacion = _client.SolicitarAutorizacionCredito(_credencialEDS, new SolicitudVentaCredito
                {
                    CodigoEDS = _credencialEDS.CodigoEDS,
                    CodigoMaterial = codigoProductoObtevik.ToString(),
                    Kilometraje = Kilometraje,
                    Placa = placa,
                    NumeroIdentificador = pIdentificadorWeb,
                    TipoIdentificador = ServiceObtevik.TipoIdentificador.Chip
                });

                // -100 is tested before the general <= 0 check. If the order were swapped, this
                // case would get the generic refusal text instead of the offline message.
                if (_autorizacion.IdAutorizacion == -100)
                {
                    objAuthModel = new AutorizacionObtevikModel
                    {
                        NumeroAutorizacionObtevik = 0,
                        FechaIngreso = DateTime.Now,
                        ValorAutorizacion = 0,
                        VentaZero = true,
                        ContadorSincronizacion = 0,
                        IdentificadorVehiculo = "",
                        IdPosicion = 0,
                        IdVenta = 0,
                        IdEstado = 0,
                        IdDispPosProgramacion = 0,
                        CodigoCliente = "",
                        NombreCliente = "",
                        Placa = "",
                        Saldo = 0,
                        PPUObtevik = 0,
                        Mensaje = "Obtevik fuera de linea"
                    };
                    jsonRespuesta = JsonService.SerializeJSon<AutorizacionObtevikModel>(objAuthModel);
                    return objAuthModel;
                }
                // Any other non-positive id is a refusal. The service's own Mensaje is appended
                // after the chip code.
                if (_autorizacion.IdAutorizacion <= 0)
                {
                    objAuthModel = new AutorizacionObtevikModel
                    {
                        NumeroAutorizacionObtevik = 0,
                        FechaIngreso = DateTime.Now,
                        ValorAutorizacion = 0,
                        VentaZero = true,
                        ContadorSincronizacion = 0,
                        IdentificadorVehiculo = "",
                        IdPosicion = 0,
                        IdVenta = 0,
                        IdEstado = 0,
                        IdDispPosProgramacion = 0,
                        CodigoCliente = "",
                        NombreCliente = "",
                        Placa = "",
                        Saldo = 0,
                        PPUObtevik = 0,
                        Mensaje = "Obtevik Autorizacion: El vehiculo con Id Rom " + pIdentificadorWeb + " " + _autorizacion.Mensaje
                    };
                    jsonRespuesta = JsonService.SerializeJSon<AutorizacionObtevikModel>(objAuthModel);
                    return objAuthModel;
                }
                else if (Convert.ToDouble(_autorizacion.Cupo) <= (float)0 || Convert.ToDouble(_autorizacion.Cupo) == 1f)
                {
                    objAuthModel = new AutorizacionObtevikModel
                    {
                        NumeroAutorizacionObtevik = 0,
                        FechaIngreso = DateTime.Now,
                        ValorAutorizacion = 0,
                        VentaZero = true,
                        ContadorSincronizacion = 0,
                        IdentificadorVehiculo = "",
                        IdPosicion = 0,
                        IdVenta = 0,
                        IdEstado = 0,
                        IdDispPosProgramacion = 0,
                        CodigoCliente = "",
                        NombreCliente = "",
                        Placa = "",
                        Saldo = 0,
                        PPUObtevik = 0,
                        Mensaje = "Obtevik Cupo: El vehiculo con Id Rom " + pIdentificadorWeb + " posee cupo insuficiente"
                    };
                    jsonRespuesta = JsonService.SerializeJSon<AutorizacionObtevikModel>(objAuthModel);
                    return objAuthModel;
                }

                // Only this branch carries the service's authorization number and its authorized
                // amount (Cupo as ValorAutorizacion), balance and price per unit.
                // IdentificadorVehiculo takes the chip code that was sent.
                objAuthModel = new AutorizacionObtevikModel
                {
                    FechaIngreso = DateTime.Now,
                    NumeroAutorizacionObtevik = _autorizacion.IdAutorizacion,
                    ValorAutorizacion = _autorizacion.Cupo,
                    VentaZero = false,
                    ContadorSincronizacion = 0,
                    IdentificadorVehiculo = pIdentificadorWeb,
                    IdPosicion = 0,
                    IdVenta = null,
                    IdEstado = 0,
                    IdDispPosProgramacion = 0,
                    CodigoCliente = _autorizacion.CodigoCliente,
                    NombreCliente = _autorizacion.NombreCliente,
                    Placa = _autorizacion.Placa,
                    Saldo = (double)_autorizacion.Saldo,
                    PPUObtevik = (decimal)_autorizacion.PrecioVentaEDS,
                    Mensaje = _autorizacion.Mensaje
                };

                jsonRespuesta = JsonService.SerializeJSon<AutorizacionObtevikModel>(objAuthModel);
                return objAuthModel;

            }
            catch (Exception ex)
            {
                // Any exception, including from the SOAP client or serialization, becomes a
                // refused result whose Mensaje is the exception message.
                objAuthModel = new AutorizacionObtevikModel
                {
                    NumeroAutorizacionObtevik = 0,
                    FechaIngreso = DateTime.Now,
                    ValorAutorizacion = 0,
                    VentaZero = true,
                    ContadorSincronizacion = 0,
                    IdentificadorVehiculo = "",
                    IdPosicion = 0,
                    IdVenta = 0,
                    IdEstado = 0,
                    IdDispPosProgramacion = 0,
                    CodigoCliente = "",
                    NombreCliente = "",
                    Placa = "",
                    Saldo = 0,
                    PPUObtevik = 0,
                    Mensaje = ex.Message
                };

                jsonRespuesta = JsonService.SerializeJSon<AutorizacionObtevikModel>(objAuthModel);
                return objAuthModel;
            }

        }
        /// <summary>
        /// Reports a finished dispense to the service and returns true only when the reply state is
        /// Procesado. jsonSolicitud gets a readable summary (not JSON) and jsonRespuesta the
        /// service message or the error text.
        /// </summary>
        public bool RegistrarVentaCombustible(string codigoEDS, string claveObtevik, int codigoProductoSistema, Venta pVenta, int idTurno, string cedulaIslero, out string jsonSolicitud, out string jsonRespuesta)
        {

            jsonSolicitud = "";
            jsonRespuesta = "";
            Credencial _credencialEDS = new Credencial
            {
                Usuario = codigoEDS,
                Clave = claveObtevik,
                CodigoEDS = codigoEDS
            };

            try
            {
                ProcesosFleetStarSoapClient _clientVenta = new ProcesosFleetStarSoapClient();
                VentaCombustible _ventaObtevik;

                _ventaObtevik = new VentaCombustible
                {
                    CodigoPosicion = pVenta.numeroPosicionLocal.ToString() + pVenta.numeroGradoLocal.ToString(),
                    IdTurno = idTurno,
                    VentaManual = false,
                    FechaHoraInicio = pVenta.fechaInicial,
                    FechaHoraFin = pVenta.fechaFinal,
                    LecturaInicial = (double)pVenta.volumenInicial,
                    LecturaFinal = (double)pVenta.volumenFinal,
                    Placa = pVenta.placa,
                    Kilometraje = pVenta.kilometraje,
                    NumeroManifiesto = "",
                    ResponsableCredito = "",
                    CodigoEDS = _credencialEDS.CodigoEDS,
                    IdCorteTV = 1,
                    IdTurnoHorario = 1,
                    IdentificacionVendedor = cedulaIslero,
                    NumeroDocumento = pVenta.idVentaLocal.ToString(),
                    TotalVenta = (double)pVenta.dinero,
                    IdAutorizacion = Convert.ToInt32(pVenta.numeroAutorizacionOnLine)
                };

                // The whole sale goes out as a single payment line for the full amount, with
                // payment code 6 and the name Efectivo.
                _ventaObtevik.FormasPago = new Data.FormaPago[]
                {
                    new Data.FormaPago
                    {
                        CodigoSAP = 6,
                        Nombre = "Efectivo",
                        Valor = (double)pVenta.dinero,
                        NumeroAprobacion = "",
                        NumeroComprobante = "",
                        NumeroDocumento = ""
                    }
                };

                // Exactly one material line. Volume, amount and unit price come from the sale, and
                // the product code from codigoProductoSistema.
                _ventaObtevik.DetalleVentaMaterial = new DetalleVentaMaterial[]
                {
                    new DetalleVentaMaterial
                    {
                        Cantidad = (double)pVenta.volumen,
                        Total = (double)pVenta.dinero,
                        Precio = (double)pVenta.precio,
                        CodigoMaterial = codigoProductoSistema.ToString()
                    }

                };
                // The summary is built before the remote call, so it is available for logging even
                // if the call throws.
                jsonSolicitud = "Turno: " + _ventaObtevik.IdTurno + " - " + "Placa: " + _ventaObtevik.Placa + " - " + "KM: " + _ventaObtevik.Kilometraje.ToString() + 
                                " - "+"CodigoEDS: "+ _ventaObtevik.CodigoEDS +" - "+"Posicion: "+_ventaObtevik.CodigoPosicion + " - "+"ValorVenta : "+ _ventaObtevik.TotalVenta;

                ResultadoSolicitud _solicitudV = _clientVenta.RegistrarVentaCombustible(_credencialEDS, _ventaObtevik);

                // Any state other than Procesado is reported as a failure, with a prefix ahead of
                // the service's message.
                if (_solicitudV.Estado == EstadoSolicitud.Procesado)
                {
                    jsonRespuesta = _solicitudV.Mensaje.ToString();
                    return true;
                }
                else
                {
                    jsonRespuesta = "Error al almacenar la venta en Obtevik -> " + _solicitudV.Mensaje;
                    return false;
                }

            }
            catch (Exception ex)
            {
                jsonRespuesta = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Asks the service to release the amount reserved by an authorization number, and returns
        /// true only when the reply state is Procesado. The station code is sent both inside the
        /// credential and as its own argument.
        /// </summary>
        public bool LiberarCupo(string codigoEDS, string claveObtevik, string numeroAutorizacion, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            Credencial _credencialEDS = new Credencial
            {
                Usuario = codigoEDS,
                Clave = claveObtevik,
                CodigoEDS = codigoEDS
            };

            try
            {
                ProcesosFleetStarSoapClient _clientVenta = new ProcesosFleetStarSoapClient();
                // A null string converts to 0, while non-numeric text throws and lands in the
                // catch with jsonSolicitud still empty.
                int parsedValue = Convert.ToInt32(numeroAutorizacion);

                ResultadoSolicitud _autorizacion = _clientVenta.LiberarCupo(_credencialEDS, _credencialEDS.CodigoEDS, parsedValue);

                // This summary is assigned only after the remote call returns, so it stays empty
                // when the call throws.
                jsonSolicitud = "Codigo EDS: " + _credencialEDS.CodigoEDS + " - NumeroAutorizacionObtevik: " + numeroAutorizacion;

                // Both branches return the service message unchanged; only the return value shows
                // the outcome.
                if (_autorizacion.Estado == EstadoSolicitud.Procesado)
                {
                    jsonRespuesta = _autorizacion.Mensaje;
                    return true;
                }
                else
                {
                    jsonRespuesta = _autorizacion.Mensaje;
                    return false;
                }

            }
            catch (Exception ex)
            {
                jsonRespuesta = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends the given Turno object to the service as the start of a shift and returns true
        /// only when the reply state is Procesado. idTurno appears only in the logged summary, not
        /// in what is sent.
        /// </summary>
        public bool RegistrarInicioTurno(int idTurno, ServiceObtevik.Turno turnoObtevik, string pClaveObtevik, string pCodigoEds, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            try
            {
                ProcesosFleetStarSoapClient _clientVenta = new ProcesosFleetStarSoapClient();

                // Here the credential is built inside the try block, unlike in the other methods.
                Credencial _credencialEDS = new Credencial
                {
                    Usuario = pCodigoEds,
                    Clave = pClaveObtevik,
                    CodigoEDS = pCodigoEds
                };

                // The summary writes a fixed mask in place of the key.
                jsonSolicitud = "Inicio de Turno Obtevik: CodigoEDS: " + _credencialEDS.CodigoEDS + " ClaveObtevik: ****" + " IdTurno: " + idTurno.ToString();

                ResultadoSolicitud _turnoObtevikResult = _clientVenta.RegistrarInicioTurno(_credencialEDS, turnoObtevik);

                if (_turnoObtevikResult.Estado == EstadoSolicitud.Procesado)
                {
                    jsonRespuesta = _turnoObtevikResult.Mensaje;
                    return true;
                }
                else
                {
                    jsonRespuesta = _turnoObtevikResult.Mensaje;
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception gives false, with its message in jsonRespuesta. jsonSolicitud
                // keeps whatever had been assigned before the failure.
                jsonRespuesta = ex.Message;
                return false;
            }

        }
    }
}
