/*
 * Serves station devices over ASMX SOAP, including terminals, dispensers, tank gauges and payment
 * and loyalty front-ends. Each web method checks its arguments, usually calls validarToken on the
 * Credentials header, and passes the call to a business class such as EstacionBL, VentaBL,
 * TurnoBL, CreditoBL, CredibancoBL or FidelidadLealBL. That result is returned as is or lightly
 * reshaped. Bad arguments and failed tokens both raise a SOAP client fault with the same
 * Unauthorized text, so a caller cannot tell them apart by message. Methods returning DataSet or
 * DataTable retag local DateTime columns first. Two payment flows read the MPAGO module settings,
 * mark the stored order synchronized, then delete it remotely through EliminarOrden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Security.Cryptography;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Configuration;

using Entidades;
using IOTControl;
using System.Net;

namespace IOTWebService
{
    /// <summary>
    /// The Namespace value becomes the XML namespace of every request, response and the generated
    /// WSDL, so clients whose proxies were built against it stop matching if it changes.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class EllaLix : System.Web.Services.WebService
    {
        /// <summary>
        /// The framework fills this field from the incoming SOAP header for each method carrying
        /// SoapHeader("Credentials"). ASMX builds a new service instance per call, so nothing here
        /// carries over between requests. validarToken reads UserName, Password and dato1 from it.
        /// </summary>
        public AuthHeader Credentials;

        /// <summary>
        /// Runs only the token check before passing the whole message to TurnoBL.autenticarIslero
        /// and returning its RespuestaAutenticaIslero unchanged. The message object itself has no
        /// guard in this method.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaAutenticaIslero autenticarIslero(MensajeAutenticaIslero mensajeAutenticaIslero)
        {
            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            TurnoBL turnoBL = new TurnoBL();
            return turnoBL.autenticarIslero(mensajeAutenticaIslero);
        }

        /// <summary>
        /// Station id 0 is rejected before the token is looked at, so a zero id faults even with a
        /// valid header. pImei goes on unchecked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Entidades.Dispensador> traerDispensadoresEstacion(int pIdEstacion, string pImei)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The happy-hour table is read first because the dispenser query takes it as an input.
            // Both calls share this one EstacionBL instance.
            EstacionBL estacionBL = new EstacionBL();
            DataTable dtHorasFelices = estacionBL.traerHoraFelizEstacion(pIdEstacion);
            return estacionBL.traerDispensadoresEstacion(pIdEstacion, pImei, dtHorasFelices);
        }

        /// <summary>
        /// Returns the attendants of one station, with the usual zero-id and token guards in that
        /// order.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Islero> traerIslerosEstacion(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerIslerosEstacion(pIdEstacion);
        }

        /// <summary>
        /// Returns the station's tanks from EstacionBL.traerTanques after the zero-id and token
        /// guards.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Tanque> traerTanquesEstacion(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerTanques(pIdEstacion);
        }

        /// <summary>
        /// pPosicionesTurno is not checked here, so the format of the position list is whatever
        /// EstacionBL.traerIslasTurno expects.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Isla> traerIslasTurnoAbierto(int pIdEstacion, string pPosicionesTurno)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerIslasTurno(pIdEstacion, pPosicionesTurno);
        }

        /// <summary>
        /// Both ids must be nonzero. Either one at 0 faults before the token check.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool RegistrarVentaAutorizacionCanastilla(int idAutorizacionCreditoCanasta, int idVentaCanastilla)
        {
            if (idAutorizacionCreditoCanasta == 0 || idVentaCanastilla == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().RegistrarVentaAutorizacionCanastilla(idAutorizacionCreditoCanasta, idVentaCanastilla);
        }


        /// <summary>
        /// Only pIdTanque is guarded. The measurement date, heights, user id and user type reach
        /// EstacionBL.insertarAlturaTanque exactly as received.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarAlturaTanque(int pIdTanque, DateTime pFechaMedicion, decimal pAltura, decimal pAlturaAgua, int pIdIUauario, string pTipoUsuario)
        {
            if (pIdTanque == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().insertarAlturaTanque(pIdTanque, pFechaMedicion, pAltura, pAlturaAgua, pIdIUauario, pTipoUsuario);
        }


        /// <summary>
        /// Accepts a tank reading as an Entidades.AlturaTanque and converts it to the IOTMensajes
        /// message type before storing it. Only IdTanque is checked, and validarToken is not called
        /// in this method.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarAlturaTanqueVeederRoot(int pIdEstacion, Entidades.AlturaTanque pAlturaTanque)
        {
            if (pAlturaTanque.IdTanque == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // Copies thirteen fields one by one. A field added to either type is not carried over
            // unless it is also assigned here.
            IOTMensajes.MensajeAlturaTanque mAlturaTanque = new IOTMensajes.MensajeAlturaTanque();

            mAlturaTanque.Activo = pAlturaTanque.Activo;
            mAlturaTanque.SincronizadoStorage = pAlturaTanque.SincronizadoStorage;
            mAlturaTanque.FechaMedicion = pAlturaTanque.FechaMedicion;
            mAlturaTanque.Altura = pAlturaTanque.Altura;
            mAlturaTanque.AlturaAgua = pAlturaTanque.AlturaAgua;
            mAlturaTanque.CapacidadTotal = pAlturaTanque.CapacidadTotal;
            mAlturaTanque.Temperatura = pAlturaTanque.Temperatura;
            mAlturaTanque.VolumenAgua = pAlturaTanque.VolumenAgua;
            mAlturaTanque.VolumenCalculado = pAlturaTanque.VolumenCalculado;
            mAlturaTanque.IdTanque = pAlturaTanque.IdTanque;
            mAlturaTanque.IdUsuario = pAlturaTanque.IdUsuario;
            mAlturaTanque.NombreUsuario = pAlturaTanque.NombreUsuario;
            mAlturaTanque.TipoUsuario = pAlturaTanque.TipoUsuario;

            // The station id travels beside the message rather than inside it, because
            // MensajeAlturaTanque gets no station field in the copy above.
            return new EstacionBL().insertarAlturaTanqueVeederRoot(pIdEstacion,mAlturaTanque);
        }


        /// <summary>
        /// Passes the unloading message through unchanged once its requested tank id is nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarDescargueTanqueVeederRoot(IOTMensajes.MensajeVeederRootDescargueTanque vlMensajeDescargue)
        {
            if (vlMensajeDescargue.idTanqueSolicitado == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().insertarDescargueTanqueVeederRoot(vlMensajeDescargue);
        }


        /// <summary>
        /// Returns the string EstacionBL.traerMacSkyVeederRoot produces for a nonzero station id.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string traerMacSkyVeederRoot(int idEstacion)
        {
            if (idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerMacSkyVeederRoot(idEstacion);
        }

        /// <summary>
        /// Same guard order as the other station queries: zero id first, then the token.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Terminal> traerTerminalesEstacion(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerTerminalesEstacion(pIdEstacion);
        }

        /// <summary>
        /// Returns the payment methods configured for the station after the zero-id and token
        /// guards.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<FormaPago> traerFormasPago(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerFormasPago(pIdEstacion);
        }


        /// <summary>
        /// pImei is compared with null only, so an empty string passes to EstacionBL.traerTerminal.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Terminal> traerTerminal(string pImei)
        {
            if (pImei == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerTerminal(pImei);
        }


        /// <summary>
        /// Loads one station by id after the zero-id and token guards.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public Estacion traerEstacion(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerEstacion(pIdEstacion);
        }


        /// <summary>
        /// Looks a station up by the MAC address a device reports, in two steps: MAC to station id,
        /// then id to the full Estacion record.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public Estacion traerEstacionBeagle(string MacBeagle)
        {
            if (MacBeagle == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // Both lookups reuse this one EstacionBL instance.
            EstacionBL estacionBL = new EstacionBL();
            int vlIdEstacion = estacionBL.traerIdEstacion(MacBeagle);

            Estacion estacion = new Estacion();

            // An id of -1 is the not-found case. The caller then gets an otherwise empty Estacion
            // whose HorasCorte holds the text Mac no Existe, not a fault.
            if (vlIdEstacion == -1)
            {
                estacion.HorasCorte = "Mac no Existe";
            }
            else
            {
                estacion = estacionBL.traerEstacion(vlIdEstacion);
            }

            return estacion;
        }


        /// <summary>
        /// Returns the new sale id as text, or the literal ERROR when the business layer returns 0.
        /// For example, an id of 57 comes back as "57".
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string insertarVentaBeagle(Entidades.VentaBeagleModel ventaModel)
        {
            if (ventaModel.MacDispensador == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            VentaBL ventaBL = new VentaBL();
            int vlId = ventaBL.insertarVentaBeagle(ventaModel);

            if (vlId != 0)
                return vlId.ToString();
            else
                return "ERROR";
        }


        /// <summary>
        /// Unlike most guards here, this one also rejects negative Venta values, since it uses
        /// &lt;= 0.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string insertarFacturaBeagle(Entidades.FacturaBeagleModel facturaModel)
        {
            if (facturaModel.Venta <= 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The variable is named ventaBL but holds a ResolucionFacturacionBL. Its
            // insertarFacturaBeagle result follows the same convention as the sale method above: 0
            // becomes ERROR.
            ResolucionFacturacionBL ventaBL = new ResolucionFacturacionBL();
            int vlId = ventaBL.insertarFacturaBeagle(facturaModel);

            if (vlId != 0)
                return vlId.ToString();
            else
                return "ERROR";
        }


        /// <summary>
        /// Returns the dispenser mapping for the station behind a MAC as a JSON string rather than
        /// a typed list.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string traerMapeoBeagle(string MacBeagle)
        {
            if (MacBeagle == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            EstacionBL estacionBL = new EstacionBL();
            int vlIdEstacion = estacionBL.traerIdEstacion(MacBeagle);

            List<MapeoBeagleModel> vlMapeo = new List<MapeoBeagleModel>();

            // For an unknown MAC (id -1), the JSON still holds one entry: IdDispensador set to Mac
            // no Existe and both numeric ids 0. Callers detect the miss by that text, not by an
            // empty list.
            if (vlIdEstacion == -1) {
                MapeoBeagleModel mapeo = new MapeoBeagleModel();
                mapeo.IdDispensador = "Mac no Existe";
                mapeo.IdEstacion = 0;
                mapeo.IdPosicion = 0;
                vlMapeo.Add(mapeo);
            }
            else
            {
                vlMapeo = estacionBL.traerMapeoBeagle(vlIdEstacion);
            }

            // JsonService.SerializeJSon turns either list into the string the SOAP response
            // carries.
            return JsonService.SerializeJSon(vlMapeo);
        }

        /// <summary>
        /// Same lookup pattern as traerMapeoBeagle, but returns billing-resolution ranges for the
        /// station.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string traerMapeoBeagleResolucion(string MacBeagle)
        {
            if (MacBeagle == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            EstacionBL estacionBL = new EstacionBL();
            int vlIdEstacion = estacionBL.traerIdEstacion(MacBeagle);

            List<MapeoBeagleResolucionModel> vlMapeo = new List<MapeoBeagleResolucionModel>();

            // For an unknown MAC, the single entry has every numeric field 0 and ResolucionComun
            // false. A zero IdResolucion therefore marks the miss.
            if (vlIdEstacion == -1)
            {
                MapeoBeagleResolucionModel mapeo = new MapeoBeagleResolucionModel();
                mapeo.IdResolucion = 0;
                mapeo.NumPosLocal = 0;
                mapeo.RangoInicial = 0;
                mapeo.RangoFinal = 0;
                mapeo.ResolucionComun = false;
                vlMapeo.Add(mapeo);
            }
            else
            {
                vlMapeo = estacionBL.traerMapeoBeagleResolucion(vlIdEstacion);
            }

            return JsonService.SerializeJSon(vlMapeo);
        }


        /// <summary>
        /// Returns the id from EstacionBL.traerIdVenta, serialized through JsonService rather than
        /// returned as an int.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string traerIdVentaLocal(int idEstacion)
        {
            if (idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            int vlRetorno = new EstacionBL().traerIdVenta(idEstacion);

            return JsonService.SerializeJSon(vlRetorno);  
        }


        /// <summary>
        /// Returns the card terminals registered for the station, with a zero-id guard only.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<Datafono> traerDatafonos(int pIdEstacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerDatafonos(pIdEstacion);
        }


        /// <summary>
        /// Both the local sale id and the station id must be nonzero. nit, nombre and direccion go
        /// to ResolucionFacturacionBL.InsertarDatosFactura unchecked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool InsertarDatosFacturaVentaLocal(int idVentaLocal, string nit, string nombre, string direccion, int idEstacion)
        {
            if (idVentaLocal == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new ResolucionFacturacionBL().InsertarDatosFactura(idVentaLocal, nit, nombre, direccion, idEstacion);
        }


        /// <summary>
        /// Returns the station's users from EstacionBL.traerUsuariosCredibanco once the id is
        /// nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<UsuarioCredibanco> traerUsuariosCredibanco(int idEstacion)
        {
            if (idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().traerUsuariosCredibanco(idEstacion);
        }


        /// <summary>
        /// Fetches the station's module rows and, for each FIDTE module, rewrites ParametrosConfig
        /// so it keeps only two of its settings.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<EstacionModuloSKY> traerModulosEstacion(int pIdEstacion, string pIdModulo)
        {
            if (pIdEstacion == 0 || pIdModulo == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            List<EstacionModuloSKY> ESKY = new EstacionBL().traerModulosEstacion(pIdEstacion, pIdModulo);
            
            //Ordenar info adicional para que los datos sirvan
            String retorno = "";
            // ParametrosConfig is a list of key::value entries separated by ;;. Only modules whose
            // IdModuloSKY is exactly FIDTE are rewritten; all others are returned untouched.
            for (int i=0; i<ESKY.Count; i++) {
                if (ESKY[i].IdModuloSKY=="FIDTE")
                {
                    string Param = ESKY[i].ParametrosConfig;
                    // RemoveEmptyEntries drops the gaps left by a doubled or trailing ;; so each
                    // element is one key::value pair.
                    string[] parametros = Param.Split(new String[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < parametros.Length; j++)
                    {
                        // Each recognized key must have a value after ::, because dato[1] is read
                        // without a length check. Unrecognized keys are skipped without reading
                        // dato[1].
                        string[] dato = parametros[j].Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        // The user, password and URL values are read into locals that are never
                        // used. Those entries are therefore left out of the rebuilt string.
                        if (dato[0] == "UsuarioSateliteMiles")
                        {
                            string UsuarioSatelite = dato[1];
                        }else if (dato[0] == "ClaveSateliteMiles")
                        {
                            string ClaveSatelite = dato[1];
                        }
                        else if (dato[0] == "UrlSateliteMiles")
                        {
                            string UrlSatelite = dato[1];
                        }
                        else if (dato[0] == "ValorMillaLifeMiles")
                        {
                            // The value must parse as a decimal under the server culture, or
                            // Decimal.Parse throws FormatException and the whole call fails. Only
                            // then is the entry kept.
                            Decimal ValorDecimal = Decimal.Parse(dato[1]);
                            retorno = retorno + parametros[j] + ";;";
                        }
                        else if (dato[0] == "MinutosPosVenta")
                        {
                            // Same rule with int.Parse. A non-numeric minute count fails the call
                            // before its entry is appended.
                            int ValorEntero = int.Parse(dato[1]);
                            retorno = retorno + parametros[j] + ";;";
                        }
                    }
                    // Removes the trailing ;; of the last kept entry. For example,
                    // UsuarioSateliteMiles::u;;MinutosPosVenta::30 rebuilds as
                    // MinutosPosVenta::30;; and is trimmed to MinutosPosVenta::30. Any kept entry
                    // is longer than 10 characters, so the trim runs whenever something was kept.
                    if (retorno.Length > 10) {
                        retorno = retorno.Substring(0, retorno.Length - 2);
                    }
                    // If neither numeric key was present, retorno is empty and the module's config
                    // is replaced by the empty string.
                    ESKY[i].ParametrosConfig = retorno;
                }
            }
            return ESKY;
        }

        /// <summary>
        /// Stores a fuel sale and returns the int from VentaBL.insertarVenta. Only a null sale is
        /// rejected before the token check.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int insertarVenta(Entidades.Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            if (pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarVenta(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal);
        }


        /// <summary>
        /// Same guards as insertarVenta. The loyalty variant also passes the ambiente application
        /// setting.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaInsertarVenta insertarVentaFidelizadaPuntosColombia(Entidades.Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            if (pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // Uses the older ConfigurationSettings.AppSettings reader. A missing ambiente key
            // yields null, which is passed on as is.
            string vlAmbiente = System.Configuration.ConfigurationSettings.AppSettings["ambiente"];
            return new VentaBL().insertarVentaFidelizadaPuntosColombia(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal, vlAmbiente);
        }

        /// <summary>
        /// Takes the IOTMensajes.MensajeVenta form of a sale and calls the single-argument
        /// insertarVenta overload, which returns bool instead of an id.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarVentaTercero(IOTMensajes.MensajeVenta pVenta)
        {
            if (pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarVenta(pVenta);
        }

        /// <summary>
        /// Records a scheduled cut. The station id and cut number must be nonzero; validarToken is
        /// not called.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool ReportarCorte(reporteCorteModel corteModel)
        {
            
            if (corteModel.IdEstacion == 0 || corteModel.NumCorte == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);
   
            // Fecha arrives as text and is parsed with DateTime.Parse under the server culture. A
            // string it cannot read throws FormatException before CortesProgramadosBL is reached.
            return new CortesProgramadosBL().ReportarCorte(corteModel.IdEstacion,DateTime.Parse(corteModel.Fecha), corteModel.NumCorte);
        }

        /// <summary>
        /// Returns the sale for a receipt number at a station as a DataSet.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public DataSet traerVenta(int pRecibo, int idEstacion)
        {
            if (pRecibo == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The empty DataSet is replaced right away by the one VentaBL returns.
            DataSet dsVenta = new DataSet();
            dsVenta = new VentaBL().traerVenta(pRecibo,idEstacion);

            // DateTime columns in UnspecifiedLocal mode are serialized with the server's UTC
            // offset, and clients shift them to their own zone. Unspecified writes the value
            // without an offset, so the client sees the stored clock time. The framework allows
            // switching between these two modes even when the table already has rows.
            foreach (DataTable table in dsVenta.Tables) {
                foreach (DataColumn column in table.Columns) {
                    if (column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.UnspecifiedLocal) { column.DateTimeMode = DataSetDateTime.Unspecified; }
                }
            }

            return dsVenta;
        }

        /// <summary>
        /// Same DataSet handling as traerVenta, but selects by dispenser position instead of
        /// receipt.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public DataSet traerVentaporPosicion(int idPosicion, int idEstacion)
        {
            if (idPosicion == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            DataSet dsVenta = new DataSet();
            dsVenta = new VentaBL().traerVentaporPosicion(idPosicion, idEstacion);

            // Same date-mode retagging as traerVenta, applied to every table and column of the
            // result.
            foreach (DataTable table in dsVenta.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.UnspecifiedLocal) { column.DateTimeMode = DataSetDateTime.Unspecified; }
                }
            }

            return dsVenta;
        }

        /// <summary>
        /// Returns a DataTable of recent sales for one attendant since pFechaInicioTurno.
        /// pFechaInicioTurno is not checked, so a default DateTime goes through.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public DataTable traerUltimasVentasPorPosicion(int pIdEstacion, DateTime pFechaInicioTurno, int pIdIslero)
        {
            if (pIdEstacion == 0 || pIdIslero == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            DataTable ventasporPosicion = new DataTable();
            ventasporPosicion = new VentaBL().traerUltimasVentasPorPosicion(pIdEstacion, pFechaInicioTurno, pIdIslero);

            // Only one table to walk here, so the date-mode switch runs over its columns directly.
            foreach (DataColumn column in ventasporPosicion.Columns)
            {
                if (column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.UnspecifiedLocal) { column.DateTimeMode = DataSetDateTime.Unspecified; }
            }

            return ventasporPosicion;
        }


        /// <summary>
        /// Returns nothing. Success is the absence of a SOAP fault, and all four arguments must be
        /// nonzero or non-null.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public void ConvertirVentaEfectivoACredito(int pRecibo, int pIdEstacion, string pIdentificador, string pIdTipoIdentificador)
        {          
            if (pRecibo == 0 || pIdEstacion == 0 || pIdentificador == null || pIdTipoIdentificador == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            new VentaBL().ConvertirVentaEfectivoACredito(pRecibo, pIdEstacion, pIdentificador, pIdTipoIdentificador);
        }

        /// <summary>
        /// Opens a shift and returns VentaBL's int result. A zero local terminal number is treated
        /// as a bad argument, like a null shift or position list.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int insertarTurno(Entidades.Turno pTurno, string pPosiciones, int pNumeroTerminalLocal)
        {
            if (pTurno==null || pPosiciones==null || pNumeroTerminalLocal==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new TurnoBL().insertarTurno(pTurno, pPosiciones, pNumeroTerminalLocal);
        }


        /// <summary>
        /// Forwards to CreditoBL.AutorizacionOnLineMultiple. A zero local price is rejected along
        /// with zero station or grade ids and a null web identifier. The other eight arguments,
        /// including kilometraje and placa, are not checked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaAutorizacionOnLine AutorizacionOnLine(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, string pIdDispensador, decimal pPrecioLocal, string pPlaca)
        {
            if (pIdEstacion == 0 || pIdGrado == 0 || pIdentificadorWeb == null || pPrecioLocal == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CreditoBL().AutorizacionOnLineMultiple(pIdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pClaveIdentificador, pIdDispensador, pPrecioLocal, pPlaca);
        }


        /// <summary>
        /// Requests credit for a convenience-store purchase. pValorSolictado, pIdIslero and
        /// pClaveIdentificador are passed unchecked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaAutorizacionCreditoCanastaModel SolicitarAutorizacionCanastillaOnLine(int pIdEstacion, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, decimal pValorSolictado)
        {
            if (pIdEstacion == 0 || pIdentificadorWeb == null || pIdTipoIdentificador == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CreditoBL().SolicitarAutorizacionCanastillaOnLine(pIdEstacion, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pClaveIdentificador, pValorSolictado);
        }

        /// <summary>
        /// All four arguments must be present, including the key, before CreditoBL.SolicitaSaldo is
        /// called.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaSaldoOnLine SolicitaSaldo(int pIdEstacion, string pIdentificadorWeb, string pIdTipoIdentificador, string pClaveIdentificador)
        {
            if (pIdEstacion == 0 || pIdentificadorWeb == null || pIdTipoIdentificador == null || pClaveIdentificador == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CreditoBL().SolicitaSaldo(pIdEstacion, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador);
        }

        /// <summary>
        /// Looks up a store product by station and barcode. A null barcode faults, while an empty
        /// one passes.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public ProductoCanastilla traerProductoCanastilla(int pIdEstacion, string pcodigoBarras)
        {
            if (pIdEstacion == 0 || pcodigoBarras == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().traerProductoCanastilla(pIdEstacion, pcodigoBarras);
        }

        /// <summary>
        /// Stores a shift deposit and returns VentaBL's int result.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int insertarConsignacion(ConsignacionTurno pConsignacion)
        {
            if (pConsignacion == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarConsignacion(pConsignacion);
        }

        /// <summary>
        /// Shift summary as a DataSet. Its DateTime columns are retagged below like the other
        /// DataSet methods.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public DataSet traerResumenTurno(int pIdIslero, DateTime FechaInicioTurno, int pIdEstacion)
        {
            if (pIdIslero == 0 || pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            DataSet turno = new VentaBL().traerResumenTurno(pIdIslero, FechaInicioTurno, pIdEstacion);

            // Switches any UnspecifiedLocal DateTime column to Unspecified before the summary is
            // serialized.
            foreach (DataTable table in turno.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.UnspecifiedLocal) { column.DateTimeMode = DataSetDateTime.Unspecified; }
                }
            }

            return turno;
        }

        /// <summary>
        /// Returns the contingency credit data changed since pFechaUltimaActualizacion. The date
        /// goes through unchecked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public DataSet traerCreditosContingencia(int pIdEstacion,DateTime pFechaUltimaActualizacion)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            DataSet resultado = new VentaBL().traerCreditosContingencia(pIdEstacion,pFechaUltimaActualizacion);

            // Same date-mode retagging as the other DataSet methods, so the timestamps reach the
            // terminal unshifted.
            foreach (DataTable table in resultado.Tables) {
                foreach (DataColumn column in table.Columns) {
                    if (column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.UnspecifiedLocal) { column.DateTimeMode = DataSetDateTime.Unspecified; }
                }
            }

            return resultado; 
        }

        /// <summary>
        /// Saves a terminal record and returns EstacionBL's bool.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool actualizarTerminal(Terminal pTerminal)
        {
            if (pTerminal == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new EstacionBL().actualizarTerminal(pTerminal);
        } 


        /// <summary>
        /// Returns the VentaCanastilla object VentaBL hands back after storing the sale, rather
        /// than a flag or id.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public VentaCanastilla insertarVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            if (pVentaCanastilla == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarVentaCanastilla(pVentaCanastilla);
        }

        /// <summary>
        /// Has no argument guard. An IdTurno of 0 reaches TurnoBL.TraerTotalesTurno.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<TotalesTurnoModel> TraerTotalesTurno(int IdTurno)
        {
            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            TurnoBL turnobl = new TurnoBL();
            // The new list is discarded as soon as TurnoBL's list is assigned.
            List<TotalesTurnoModel> totalesTurnoModels = new List<TotalesTurnoModel>();
            totalesTurnoModels = turnobl.TraerTotalesTurno(IdTurno);

            return totalesTurnoModels;
        }        

        /// <summary>
        /// Stores the payments of a store sale through VentaBL.insertarPagosVentaCanastilla.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarPagosVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            if (pVentaCanastilla == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarPagosVentaCanastilla(pVentaCanastilla);
        }

        /// <summary>
        /// Returns the store sales for the station tied to pFechaTurnoCerrada, which is passed
        /// unchecked.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<VentaCanastilla> traerUltimasVentasCanastilla(int pIdEstacion, DateTime pFechaTurnoCerrada)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().traerUltimasVentasCanastilla(pIdEstacion, pFechaTurnoCerrada);
        }

        /// <summary>
        /// Records a fuel-sale payment. If the station has an MPAGO module, the matching remote
        /// order is first marked synchronized and deleted.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool sincronizarPagoVentaCombustible(int pIdEstacion, Entidades.PagoVentaCombustible pagoVentaCombustible)
        {
            if (pIdEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The MPAGO module's ParametrosConfig holds AccessToken and IdCollector as key::value
            // entries separated by ;;. Both start empty and stay empty if their key is absent.
            List <EstacionModuloSKY> ESKYPAGO = new EstacionBL().traerModulosEstacion(pIdEstacion, "MPAGO");
            String accessToken = "";
            String idCollector = "";

            // With no MPAGO module the block is skipped, and only the payment update below runs.
            if (ESKYPAGO.Count > 0)
            {
                string Param = ESKYPAGO[0].ParametrosConfig;
                // Only the first MPAGO row is read. As in traerModulosEstacion, each matched key
                // must carry a value after ::.
                string[] parametros = Param.Split(new String[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < parametros.Length; j++)
                {
                    string[] dato = parametros[j].Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (dato[0] == "AccessToken")
                    {
                        accessToken = dato[1];
                    }
                    else if (dato[0] == "IdCollector")
                    {
                        idCollector = dato[1];
                    }
                }
                // The order is found by the sale's local id converted to text.
                OrdenMercadoPagoModel ordenMercadoPago = new EstacionBL().ObtenerOrdenMercadoPagoByIdVentaLocal(pIdEstacion, pagoVentaCombustible.IdVentaLocal.ToString());
                OrdenMercadoPagoBL ordenMercadoPagoBL = new OrdenMercadoPagoBL();
                // The order is saved as synchronized before the remote delete is attempted. A
                // failed delete therefore leaves the stored flag already set.
                ordenMercadoPago.Sincronizada = true;
                ordenMercadoPagoBL.ActualizarOrdenMercadoPago(ordenMercadoPago);

                // The bool returned by EliminarOrden is not used, so a non-success HTTP status
                // does not stop the flow. An exception does, and the payment update below is then
                // skipped.
                EliminarOrden(ordenMercadoPago, accessToken, idCollector);
            }            
            // Runs for every call that reaches it, whether or not an MPAGO module exists.
            new VentaBL().ActualizarPagoVentaCombustible(pIdEstacion, pagoVentaCombustible);

            // Returns true whenever no exception occurred. Failure shows up only as a SOAP fault.
            return true;
        }

        /// <summary>
        /// Loads one store sale by its id after the zero-id and token guards.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public VentaCanastilla traerVentaCanastilla(int pIdVentaCanastilla)
        {
            if (pIdVentaCanastilla == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().traerVentaCanastilla(pIdVentaCanastilla);
        }
        /// <summary>
        /// Stores a sale schedule and returns VentaBL's bool.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarProgramacionVenta(ProgramacionVenta pProgramacionVenta)
        {
            if (pProgramacionVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarProgramacionVenta(pProgramacionVenta);
        }


        /// <summary>
        /// Adds extra sale details through VentaBL.insertarInformacionAdicionalVenta.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarInformacionAdicionalVenta(Venta pVenta)
        {
            if (pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new VentaBL().insertarInformacionAdicionalVenta(pVenta);
        }

        /// <summary>
        /// Only infoAdicional is guarded. idAutorizacionOnline reaches CreditoBL unchecked, even
        /// when 0.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarInformacionAdicionalQuadator(String infoAdicional, int idAutorizacionOnline)
        {
            if (infoAdicional == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CreditoBL().insertarInformacionAdicionalQuadator(infoAdicional, idAutorizacionOnline);
        }

        /// <summary>
        /// Links an identifier to a plate. The type code decides acceptance before any token check.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public string insertarIdentificadorPlaca(string pIdTipoIdentificador, string pIdentificador, bool pActivo, int pIdEstacion, string pPlaca, int pIdUsuario)
        {
            // Only the exact codes TAG, IBUTT and RF-ID are accepted, compared case-sensitively,
            // so tag in lowercase faults.
            if (pIdTipoIdentificador != "TAG" && pIdTipoIdentificador != "IBUTT" && pIdTipoIdentificador != "RF-ID")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new IdentificadorBL().InsertarIdentificadorPlaca(pIdTipoIdentificador, pIdentificador, pActivo, pIdEstacion, pPlaca, pIdUsuario);
        }



        /// <summary>
        /// Checks a customer with FidelidadQuadatorBL. Station id, document type and document must
        /// all be present.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaValidarClienteFidelidadQuadator ValidarClienteFidelizacion(int pIdEstacion, string pIdTipoDocumento, string pDocumento)
        {
            if (pIdEstacion == 0 || pIdTipoDocumento == null || pDocumento == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadQuadatorBL().validarCliente(pIdEstacion, pIdTipoDocumento, pDocumento);
        }

        /// <summary>
        /// Same guards as the method above, routed to FidelidadPuntosColombiaBL.validarCliente.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaValidarClientePuntosColombia ValidarClienteFidelizacionPuntosColombia(int pIdEstacion, string pIdTipoDocumento, string pDocumento)
        {
            if (pIdEstacion == 0 || pIdTipoDocumento == null || pDocumento == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadPuntosColombiaBL().validarCliente(pIdEstacion, pIdTipoDocumento, pDocumento);
        }

        /// <summary>
        /// Same guards again, routed to FidelidadCampeonBL.validarCliente.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaValidarClienteCampeon ValidarClienteFidelizacionCampeon(int pIdEstacion, string pIdTipoDocumento, string pDocumento)
        {
            if (pIdEstacion == 0 || pIdTipoDocumento == null || pDocumento == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadCampeonBL().validarCliente(pIdEstacion, pIdTipoDocumento, pDocumento);
        }


        /// <summary>
        /// Redeems a sale with FidelidadQuadatorBL. The sale, both document fields and the pin are
        /// all required.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaRedimirQuadator RedimirVentaLifeMiles(Entidades.Venta pVenta, String pTipoDocumento, String pDocumento, String pin)
        {
            if (pVenta == null || pTipoDocumento == null || pDocumento == null || pin == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadQuadatorBL().RedimirVentaLifeMiles(pVenta, pTipoDocumento, pDocumento, pin);
        }


        /// <summary>
        /// Same checks as RedimirVentaLifeMiles, passed to
        /// FidelidadPuntosColombiaBL.RedimirVentaPuntosColimbia under that name.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaRedimirPuntosColombia RedimirVentaPuntosColombia(Entidades.Venta pVenta, String pTipoDocumento, String pDocumento, String pin)
        {
            if (pVenta == null || pTipoDocumento == null || pDocumento == null || pin == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new FidelidadPuntosColombiaBL().RedimirVentaPuntosColimbia(pVenta, pTipoDocumento, pDocumento, pin);
        }

        /// <summary>
        /// pMetodo is not checked, so a null delivery method reaches
        /// FidelidadPuntosColombiaBL.SolicitarPIN.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool SolicitarPIN(String pTipoDocumento, String pDocumento, String pMetodo)
        {
            if (pTipoDocumento == null || pDocumento == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new FidelidadPuntosColombiaBL().SolicitarPIN(pTipoDocumento, pDocumento, pMetodo);
        }

        /// <summary>
        /// Returns the token string CredibancoBL.SolicitarToken produces for a nonzero station.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String SolicitarTokenCredibanco(int pEstacion)
        {
            if (pEstacion == 0 )
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().SolicitarToken(pEstacion);
        }


        /// <summary>
        /// Every string argument must be non-null and non-empty, and the sale must be present,
        /// before CredibancoBL.DatosCompra runs.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String DatosCompra(int pIdEstacion, string idTransaccion, string data, string token, string sobreescribir, Entidades.Venta pVenta)
        {
            if (pIdEstacion == 0 || idTransaccion == null || idTransaccion == "" || data == null || data == "" || token == null || token == "" || sobreescribir == null || sobreescribir == "" || pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().DatosCompra(pIdEstacion, idTransaccion, data, token, sobreescribir, pVenta);
        }

        /// <summary>
        /// Same guard as DatosCompra. The store sale goes to the DatosCompra overload that takes a
        /// VentaCanastilla.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String DatosCompraCanastilla(int pIdEstacion, string idTransaccion, string data, string token, string sobreescribir, VentaCanastilla pVentaCanastilla)
        {
            if (pIdEstacion == 0 || idTransaccion == null || idTransaccion == "" || data == null || data == "" || token == null || token == "" || sobreescribir == null || sobreescribir == "" || pVentaCanastilla == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().DatosCompra(pIdEstacion, idTransaccion, data, token, sobreescribir, pVentaCanastilla);
        }

        /// <summary>
        /// Returns the string result of CredibancoBL.DatosAnulacion once all four strings are
        /// non-empty and the station is nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String DatosAnulacion(int pIdEstacion, string idTransaccion, string data, string token, string numFactura)
        {
            if (pIdEstacion == 0 || idTransaccion == null || idTransaccion == "" || data == null || data == "" || token == null || token == "" || numFactura == null || numFactura == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The out value retorno is required by the business method but is not sent back to the
            // SOAP caller.
            string retorno;
            return new CredibancoBL().DatosAnulacion(pIdEstacion, idTransaccion, data, token, numFactura, out retorno);
        }

        /// <summary>
        /// The station id is not guarded here, only the transaction id and token strings.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public Boolean BorrarTransaccionCredibanco(int idEstacion, string idTransaccion, string token)
        {
            if (idTransaccion == null || idTransaccion == "" || token == null || token == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().BorrarTransaccion(idEstacion, idTransaccion, token);
        }


        /// <summary>
        /// Polls for the result of a transaction. Station, token and transaction id must all be
        /// present.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String SolicitarRepuestaCredibanco(int pIdEstacion, string token, string idTransaccion)
        {
            if (pIdEstacion ==0 || idTransaccion == null || idTransaccion == "" || token == null || token == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().Respuesta(pIdEstacion, token, idTransaccion);
        }

        /// <summary>
        /// pDataRespuesta is not checked, so a null or empty response payload is passed to
        /// CredibancoBL.insertarPagoVenta.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarVentaCredibanco(Entidades.Venta pVenta, String pIdTransaccion, String pIdRespuestaTransaccion, String pDataRespuesta)
        {
            if (pVenta == null || pIdTransaccion == null || pIdTransaccion == "" || pIdRespuestaTransaccion == null || pIdRespuestaTransaccion == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().insertarPagoVenta(pVenta, pIdTransaccion, pIdRespuestaTransaccion, pDataRespuesta);
        }

        /// <summary>
        /// All four arguments arrive as strings, the station and sale ids included, and none may be
        /// null or empty.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarOperacionWeb(String pIdtransaccion, String pDataRespuesta, String pIdEstacion, String pIdVentaCanastilla)
        {
            if (pDataRespuesta == null || pDataRespuesta == "" || pIdtransaccion == null || pIdtransaccion == "" || pIdEstacion == null || pIdEstacion == "" || pIdVentaCanastilla == null || pIdVentaCanastilla == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().insertarOperacionWeb(pIdtransaccion, pDataRespuesta, pIdEstacion, pIdVentaCanastilla);
        }


        /// <summary>
        /// Logs a transaction's request and response. The station must be nonzero and all three
        /// strings non-empty.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool insertarLogTransaccion(int pIdEstacion, String pIdTransaccion, String pData, String pResp)
        {
            if (pIdTransaccion == null || pIdTransaccion == "" || pData == null || pData == "" || pIdEstacion == 0 || pResp == null || pResp == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CredibancoBL().insertarLogTransaccion(pIdEstacion, pIdTransaccion, pData, pResp);
        }



        /// <summary>
        /// A zero voucher value is rejected along with a zero station or null document.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaRedimirQuadator ValidarVoucherLM(int pIdEstacion, string pDocumento, decimal pValorDocuemnto)
        {
            if (pIdEstacion == 0 || pDocumento == null || pValorDocuemnto == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadQuadatorBL().ValidarVoucher(pIdEstacion, pDocumento, pValorDocuemnto);
        }

        /// <summary>
        /// Claims a voucher against a sale through FidelidadQuadatorBL.ReclamarVoucher.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public RespuestaRedimirQuadator ReclamarVoucher(Entidades.Venta pVenta)
        {
            if (pVenta == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadQuadatorBL().ReclamarVoucher(pVenta);
        }
        /// <summary>
        /// Lets a client test its header. It returns true when validarToken passes and faults
        /// otherwise, so it never returns false.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public Boolean echoT()
        {
            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);
            else
                return true;
        }


        /// <summary>
        /// Returns whether the attendant has pending transactions at the station. Both ids must be
        /// nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public Boolean transaccionesPendientesCredibanco(int idIslero, int idEstacion)
        {
            if (idIslero == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new LogTransaccionCredibancoBL().transaccionesPendientesCredibanco(idIslero, idEstacion);
        }

        /// <summary>
        /// Returns the pending transaction list for the same attendant and station pair.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public List<String> traerTransaccionesPendientesCredibanco(int idIslero, int idEstacion)
        {
            if (idIslero == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // The DataTable out value ruta is filled by the business method but not returned to
            // the caller.
            DataTable ruta;
            return new LogTransaccionCredibancoBL().traerTransaccionesPendientesCredibanco(idIslero, idEstacion, out ruta);
        }


        /// <summary>
        /// Closes the pending transactions for the attendant and station and returns the bool
        /// result.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool acabarTransaccionesPendientes(int idIslero, int idEstacion)
        {
            if (idIslero == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new LogTransaccionCredibancoBL().acabarTransaccionesPendientes(idIslero, idEstacion);
        }

        /// <summary>
        /// ASMX sends out parameters back as extra elements of the SOAP response, so obj reaches
        /// the client beside the bool.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool loginPuntosLeal(int idEstacion, out Object obj)
        {
            if(idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            // codigoError is discarded. The caller sees only the bool and obj.
            int codigoError;
            return new FidelidadLealBL().loginPuntosLeal(idEstacion, out obj, out codigoError);
        }

        /// <summary>
        /// The bearer string must be non-empty. It is forwarded as received to
        /// FidelidadLealBL.infoUsuariosMePuntosLeal.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool infoUsuariosMePuntosLeal(string bearer, out Object obj)
        {
            if(bearer == "" || bearer == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().infoUsuariosMePuntosLeal(bearer, out obj);
        }

        /// <summary>
        /// Needs a nonzero commerce id and a bearer string, and returns the branch data through
        /// obj.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool infoSucursalPuntosLeal(int idComercio, string bearer, out Object obj)
        {
            if(idComercio == 0 || bearer == "" || bearer==null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().infoSucursalPuntosLeal(idComercio, bearer, out obj);
        }

        /// <summary>
        /// All of commerce id, cedula, country and bearer must be present before the lookup.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool infoUsuarioClientePuntosLeal(int idComercio, string cedula, string pais, string bearer, out Object obj)
        {
            if (idComercio == 0 || bearer == "" || bearer == null || cedula=="" || cedula==null || pais==null || pais=="")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if(!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().infoUsuarioClientePuntosLeal(idComercio, cedula, pais, bearer, out obj);
        }

        /// <summary>
        /// Lists the prizes available to a user. obj carries the answer back as an out element.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool consultaPremiosPuntosLeal(int idComercio, string idUsuario, string bearer, out Object obj)
        {
            if (idComercio == 0 || bearer == "" || bearer == null || idUsuario=="" || idUsuario==null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().consultaPremiosPuntosLeal(idComercio, idUsuario, bearer, out obj);
        }

        /// <summary>
        /// idCajero is not checked, while the commerce, branch and prize ids must be nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool generarOTPPuntosLeal(int idComercio, int idSucursal, string idCajero, string idUsuario, int idPremio, string bearer, out Object obj)
        {
            if (idComercio == 0 || bearer == "" || bearer == null || idUsuario == "" || idUsuario == null || idSucursal==0 || idPremio==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().generarOTPPuntosLeal(idComercio, idSucursal, idCajero, idUsuario, idPremio, bearer, out obj);
        }

        /// <summary>
        /// Starts a prize redemption and returns three out values: the prize list, a data string
        /// and an error message.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool iniciarRedencionPuntosPuntosLeal(int idEstacion, string cedula, out string[] premios, out string data, out string msgError)
        {
            if(cedula=="" || cedula==null || idEstacion==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if(!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // Both follow-up methods take a non-empty data string, and this method hands one back
            // in its out value data.
            return new FidelidadLealBL().iniciarRedencionPuntosPuntosLeal(idEstacion, cedula, out premios, out data, out msgError);
        }

        /// <summary>
        /// The business method takes idPremio before idEstacion, the reverse of this signature's
        /// order.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool continuarRedencionPremioSeleccionado(int idEstacion, string idPremio, string data, out string msgError, out string dataDespues)
        {
            if(idPremio == "" || idPremio == null || idEstacion==0 || data==null || data=="")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if(!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().continuarRedencionPremioSeleccionado(idPremio, idEstacion, data, out msgError, out dataDespues);
        }

        /// <summary>
        /// The OTP, data string and sale are all required. The business call again takes otp before
        /// idEstacion.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool terminarRedencionConOTP(int idEstacion, string otp, string data, Entidades.Venta pVenta, out string msgError)
        {
            if(otp=="" || otp==null || idEstacion==0 || data==null || data=="" || pVenta==null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if(!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().terminarRedencionConOTP(otp, idEstacion, data, pVenta, out msgError);
        }

        /// <summary>
        /// Same guard as generarOTPPuntosLeal. The otp itself is not checked here.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool redimirPuntosPuntosLeal(int idComercio, int idSucursal, string idCajero, string idUsuario, int idPremio, string otp, string bearer, out Object obj)
        {
            if (idComercio == 0 || bearer == "" || bearer == null || idUsuario == "" || idUsuario == null || idSucursal == 0 || idPremio == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().redimirPuntosPuntosLeal(idComercio, idSucursal, idCajero, idUsuario, idPremio, otp, bearer, out obj);
        }


        /// <summary>
        /// valor is a double compared to exactly 0, so any nonzero amount, negative included,
        /// passes the guard.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool iniciarRedencionLealCoins(int idEstacion, string cedula, double valor, out string data, out string msgError)
        {
            if (idEstacion == 0 || cedula==null || cedula=="" || valor==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().iniciarRedencionLealCoins(idEstacion, cedula, valor, out data, out msgError);
        }

        /// <summary>
        /// Completes a coin redemption. The OTP, data string and sale must all be present.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool redimirVentaLealCoins(int idEstacion, string otp, string data, Entidades.Venta pVenta, out string msgError)
        {
            if (idEstacion==0 || otp=="" || otp == null || pVenta==null || data=="" || data == null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().redimirVentaLealCoins(idEstacion, otp, data, pVenta, out msgError);
        }

        /// <summary>
        /// Returns the bool plus an error message, error code and data string as out elements of
        /// the response.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool ValidarClienteFidelizacionLeal(int idEstacion, string cedula, out string msgError, out int codigoError, out string data)
        {
            if (idEstacion == 0 || cedula==null || cedula=="")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().ValidarClienteFidelizacionLeal(idEstacion, cedula, out msgError, out codigoError, out data);
        }

        /// <summary>
        /// Same guard and same business call as ValidarClienteFidelizacionLeal, so the two methods
        /// return identical results for identical input.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public bool ValidarClienteLeal(int idEstacion, string cedula, out string msgError, out int codigoError, out string data)
        {

            if (idEstacion == 0 || cedula == null || cedula == "")
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("unauthorized", SoapException.ClientFaultCode);

            return new FidelidadLealBL().ValidarClienteFidelizacionLeal(idEstacion, cedula, out msgError, out codigoError, out data);
        }

        /// <summary>
        /// Passes the encrypted JSON text to CreditoBL.EnvioVentaFSSL and returns its string. Only
        /// null is rejected, and validarToken is not called.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public String EnvioVentaFSSL(String encryptedJson)
        {

            if (encryptedJson==null)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            return new CreditoBL().EnvioVentaFSSL(encryptedJson);
            
        }


        /// <summary>
        /// Returns a product's quantity for one island. InvGlobal comes back as an out element
        /// beside the count.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int TraerInventarioProducto(int idProducto, int idEstacion, int idIsla,out bool InvGlobal)
        {
            if (idProducto == 0 || idEstacion==0 || idIsla==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new BodegaBL().TraerInventarioProducto(idProducto,idEstacion, idIsla,out InvGlobal);
        }

        /// <summary>
        /// Returns the product's general stock for the station.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int TraerInvGeneralProducto(int idProducto, int idEstacion)
        {
            if (idProducto == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new BodegaBL().TraerInvGeneralProducto(idProducto, idEstacion);
        }


        /// <summary>
        /// cantidad is passed unchecked to BodegaBL, while the product, station and position ids
        /// must be nonzero.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public int TraerInventarioProductoPorPosicion(int idProducto, int idEstacion, int idPosicion,int cantidad )
        {
            if (idProducto == 0 || idEstacion == 0 || idPosicion==0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new BodegaBL().TraerInventarioProductoPorPosicion(idProducto, idEstacion, idPosicion, cantidad);
        }

        /// <summary>
        /// Returns the grade's inventory as a float from TanqueBL.TraerInventarioGrado.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public float TraerInventarioGrado(int idEstacion, int idGrado)
        {
            if (idGrado == 0 || idEstacion == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);


            return new TanqueBL().TraerInventarioGrado(idEstacion, idGrado);
        }


        /// <summary>
        /// Only idVentaLocal is guarded, so a zero idEstacion passes. The MPAGO order cleanup below
        /// runs before the billing resolution is read.
        /// </summary>
        [SoapHeader("Credentials")]
        [WebMethod]
        public ResolucionPOSModel traerFacturacionEstacion(int idEstacion, int idVentaLocal)
        {
            if (idVentaLocal == 0)
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            if (!validarToken())
                throw new SoapException("Unauthorized", SoapException.ClientFaultCode);

            // Same config parsing as in sincronizarPagoVentaCombustible: AccessToken and
            // IdCollector come from the first MPAGO module's key::value entries.
            List <EstacionModuloSKY> ESKYPAGO = new EstacionBL().traerModulosEstacion(idEstacion, "MPAGO");
            String accessToken = "";
            String idCollector = "";

            if (ESKYPAGO.Count > 0)
            {
                string Param = ESKYPAGO[0].ParametrosConfig;
                string[] parametros = Param.Split(new String[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < parametros.Length; j++)
                {
                    string[] dato = parametros[j].Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (dato[0] == "AccessToken")
                    {
                        accessToken = dato[1];
                    }
                    else if (dato[0] == "IdCollector")
                    {
                        idCollector = dato[1];
                    }
                }
                // The order is marked synchronized and saved before the remote delete. An
                // exception from EliminarOrden ends the call without returning a resolution.
                OrdenMercadoPagoModel ordenMercadoPago = new EstacionBL().ObtenerOrdenMercadoPagoByIdVentaLocal(idEstacion, idVentaLocal.ToString());
                OrdenMercadoPagoBL ordenMercadoPagoBL = new OrdenMercadoPagoBL();
                ordenMercadoPago.Sincronizada = true;
                ordenMercadoPagoBL.ActualizarOrdenMercadoPago(ordenMercadoPago);
                EliminarOrden(ordenMercadoPago, accessToken, idCollector);
            }


            // Reached with or without an MPAGO module. This is the method's actual result.
            return new ResolucionFacturacionBL().traerResolucionEstacion(idEstacion, idVentaLocal);
        }


        //FUNCIONES ADICIONALES
        private bool validarToken()
        {
            // Validation runs in three steps, and any failing step returns false. First the header
            // timestamp must be recent. Then Password must equal Encriptar of UserName, dato1 and
            // a fixed suffix. Finally the HTTP user agent must contain one of two marker
            // substrings.
            AuthHeader datosLogin = Credentials;

            // dato1 must match yyyyMMddHHmmss exactly, for example 14 digits like 20xx0101101500.
            // Any other shape makes ParseExact throw FormatException, which reaches the caller as
            // a fault rather than a false result.
            DateTime tiempoBase = DateTime.ParseExact(datosLogin.dato1, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            // The server's clock is moved to a fixed UTC-5 offset, with no daylight rule, so
            // clients must stamp dato1 in that same offset.
            DateTime tiempoActual = System.DateTime.UtcNow.AddHours(-5);

            // Stamps more than two minutes old fail. With the shifted clock at 10:05:00, a stamp
            // of 10:03:00 passes and 10:02:59 fails.
            if (tiempoBase < tiempoActual.AddMinutes(-2))
                return false;

            // Encriptar is deterministic (ECB mode, no IV), so the client can build Password from
            // the same three strings and the comparison is an exact string match. Because dato1 is
            // part of the input, each timestamp gives a different Password.
            if (Encriptar(datosLogin.UserName + datosLogin.dato1 + "<TOKEN_SALT>") != datosLogin.Password) {
                return false;                
            }

            string usrAg = "";
            try
            {
                // Reads the User-Agent header from the current HTTP request.
                usrAg = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"];
            }
            catch
            {
                // If reading the header throws, this fallback contains neither marker, so the
                // check below fails.
                usrAg = "USERAGENTCATCH";
            }

            // IndexOf here is a culture-sensitive, case-sensitive substring search. The request
            // passes if either marker appears anywhere in the user agent.
            if (usrAg.IndexOf("UserAgentINS") < 0 && usrAg.IndexOf("Mono Web Services") < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of texto with TripleDES and returns them as Base64. The same
        /// input always gives the same output, which is what lets validarToken compare strings.
        /// </summary>
        public static string Encriptar(string texto)
        {
            try
            {
                string key = "<ENCRYPTION_KEY>";
                byte[] bKey;
                byte[] bTexto = System.Text.Encoding.UTF8.GetBytes(texto);

                //hashing the key using md5
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                // MD5 gives a 16-byte digest, which TripleDES accepts as a two-part key. The same
                // fixed key string therefore always yields the same cipher key.
                bKey = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = bKey;
                // ECB mode uses no IV, and PKCS7 always adds 1 to 8 bytes of padding to reach a
                // multiple of 8. A 30-byte input becomes 32 bytes, or 44 Base64 characters. A
                // 32-byte input gains a full block and becomes 40 bytes, or 56 characters.
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                byte[] resultado = tdes.CreateEncryptor().TransformFinalBlock(bTexto, 0, bTexto.Length);
                tdes.Clear();
                // Only on success is texto replaced by the Base64 ciphertext.
                texto = Convert.ToBase64String(resultado, 0, resultado.Length);
            }
            catch (Exception)
            {
            }
            // If any step above throws, the empty catch leaves texto as passed in, so the input
            // string itself is returned.
            return texto;
        }

        /// <summary>
        /// Sends an HTTP DELETE for one stored order and returns true only for a 2xx status.
        /// Transport errors are rethrown to the caller.
        /// </summary>
        public bool EliminarOrden(OrdenMercadoPagoModel ordenMercadoPagoModel, string pAccessToken, string pIdCollector)
        {
            Boolean  vlResult = false;

            // A new client is created on every call, so the BaseAddress branch below always runs.
            HttpClient clientMercadopago = new HttpClient();

            try
            {
                if (clientMercadopago.BaseAddress == null)
                {
                    // baseUrlMercadoPago must be an absolute URI. If the key is missing, new
                    // Uri(null) throws before any request is sent.
                    string _baseAddresMercadoPago = System.Configuration.ConfigurationManager.AppSettings["baseUrlMercadoPago"];

                    clientMercadopago.BaseAddress = new Uri(_baseAddresMercadoPago);
                    clientMercadopago.DefaultRequestHeaders.Accept.Clear();
                    clientMercadopago.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                }

                string UrlOrden = System.Configuration.ConfigurationManager.AppSettings["UrlOrdenMercadoPago"];
                // Relative path built from the order URL setting, collector id, order
                // Identificador and access token as a query string. With UrlOrdenMercadoPago a/,
                // collector 7 and identifier X, it reads a/7/X?access_token= followed by the
                // token, resolved against BaseAddress.
                String PathMercadoPago = UrlOrden + pIdCollector + "/" + ordenMercadoPagoModel.Identificador + "?access_token=" + pAccessToken;


                // Sets TLS 1.2 on ServicePointManager, which is process-wide and affects every
                // later outgoing connection in this application domain.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                // Blocks the request thread until the DELETE finishes. GetAwaiter().GetResult()
                // rethrows the original exception instead of wrapping it in an AggregateException.
                HttpResponseMessage responseMercadoPago = clientMercadopago.DeleteAsync(PathMercadoPago).GetAwaiter().GetResult();
                // Any non-2xx status, such as 404 for an order that no longer exists remotely,
                // leaves the result false without throwing.
                if (responseMercadoPago.IsSuccessStatusCode)
                {
                    vlResult = true;
                }


            }
            catch (Exception)
            {

                // The bare throw keeps the original stack trace. The callers in this class let it
                // surface as a SOAP fault.
                throw;
            }

            // False means the server answered with a non-success status. Network and configuration
            // errors never get here because they throw.
            return vlResult;
        }



    }
}
