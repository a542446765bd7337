/*
 * Sends fueling requests to a remote service client (ServiceAutogas.ServiceSkyClient) as JSON text
 * and turns its replies into results. Each public method fills a request model, serializes it with
 * JsonService, passes that string to one client operation, and returns both the request and the
 * raw reply through out parameters so the caller can record the exchange. The user and password
 * fields set in the constructor go into every request, either inside the request model or in a
 * separate CredencialModel sent as a second string. The sale and release methods return true only
 * for the reply code "00" (the cash upload also accepts "0") and turn exceptions raised while
 * building, sending or reading into false, while the authorization method returns a
 * RespuestaModel.
 */
using Entidades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace IOTWebClient.Autogas
{
    public class AutogasOnlineService
    {
        #region Propiedades

        /// <summary>
        /// Both credential fields are written only by the constructor and read by every request
        /// builder below, so one instance always sends the same user and password.
        /// </summary>
        private string _PasswordBd;
        private string _UsuarioBd;
        #endregion
        /// <summary>
        /// The constructor is the only place the credentials are set; no method or parameter can
        /// replace them for a single call.
        /// </summary>
        public AutogasOnlineService()
        {
            _PasswordBd = "<PASSWORD>";
            _UsuarioBd = "<USER>";
        }

        /// <summary>
        /// Asks the service to authorize a fueling for the identifier pIdentificadorWeb at the
        /// given station and product, with odometer reading and local unit price. The remote call
        /// runs before the try block, so a failure of the call itself reaches the caller as an
        /// exception. Only a reply that cannot be deserialized becomes an error RespuestaModel with
        /// code "100". The out parameters are set to empty strings first because every return path
        /// must assign them.
        /// </summary>
        public RespuestaModel AutorizacionMeldeZa(int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje, string pIdentificadorWeb, decimal pPrecioLocal, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            TramaModel trama = new TramaModel();
            trama.Codigoproducto = pCodProductoSistema.ToString();
            trama.IdEstacion = pCodEstacionSistema.ToString();
            trama.Kilometraje = pKilometraje.ToString();
            trama.PasswordBd = _PasswordBd;
            trama.Serial = pIdentificadorWeb;
            // TipoSistema is always sent as an empty string from here.
            trama.TipoSistema = "";
            trama.UsuarioBd = _UsuarioBd;
            // Numbers travel as text, and decimal.ToString uses the current culture, so a price of
            // 9500.5 is sent as "9500,5" on a machine whose culture uses a decimal comma.
            trama.Ppu = pPrecioLocal.ToString();
            // The request text is stored in jsonSolicitud before the call, so the caller still has
            // it when the reply cannot be parsed.
            jsonSolicitud = JsonService.SerializeJSon<TramaModel>(trama);
            ServiceAutogas.ServiceSkyClient servicio = new ServiceAutogas.ServiceSkyClient();
            jsonRespuesta = servicio.AutorizacionSuministroMO(jsonSolicitud);

            RespuestaModel respuesta;

            try
            {

                respuesta = JsonService.DeserializeJSon<RespuestaModel>(jsonRespuesta);

            }
            catch (Exception e)
            {
                //ERROR GENERAL
                respuesta = new RespuestaModel();
                // Fallback result for an unreadable reply: code "100", every numeric field zeroed,
                // IdReferenciaventa set to Guid.Empty and DescError holding the exception message
                // after the prefix "Error Autogas: ". Callers can tell this case apart from a code
                // the service sent without catching anything.
                respuesta.CodRespuesta = "100";
                respuesta.IdReferenciaventa = Guid.Empty;
                respuesta.SaldoEstimado = 0;
                respuesta.Idvehiculo = 0;
                respuesta.Nombre = "";
                respuesta.Placa = "";
                respuesta.ValorAutorizado = 0;
                respuesta.ValorReservado = 0;
                respuesta.ModoControl = 0;
                respuesta.TipoTransaccion = 0;
                respuesta.Nivel = 0;
                respuesta.Ppu = 0;
                respuesta.IdPrecioEstacion = 0;
                respuesta.VisitaDia = 0;
                respuesta.VisitaSem = 0;
                respuesta.VisitaMes = 0;
                respuesta.VolDia = 0;
                respuesta.VolSem = 0;
                respuesta.VolMes = 0;
                respuesta.DinDia = 0;
                respuesta.DinSem = 0;
                respuesta.DinMes = 0;
                respuesta.ModoControl = 0;
                respuesta.DescError = "Error Autogas: " + e.Message;
            }

            return respuesta;
        }
        /// <summary>
        /// Turns a '|'-separated list of numeric codes into a comma-separated list of
        /// CodigoRespuestaEnum names. Example: "3|7|" splits into "3", "7" and "", the trailing
        /// empty piece is dropped, and the names for 3 and 7 are joined with a comma. A piece that
        /// is empty or not numeric, such as the middle of "3||", makes int.Parse throw, and null
        /// input throws at Split.
        /// </summary>
        public string RetornarRespuestaAutorizacion(string pCodigoRespuesta)
        {
            //Desorganizar el codigo de respuesta.
            string a = pCodigoRespuesta;
            string[] delimitador = a.Split('|');
            List<string> listadoRespuesta = delimitador.ToList<string>();
            // Input with no '|' gives one piece and is returned unchanged, so "5" stays "5" while
            // "5|" becomes the enum name for 5.
            if (listadoRespuesta.Count > 1)
            {
                // Precondition: the input ends with '|'. The final piece is removed whatever it
                // holds, so "3|7" yields only the name for 3.
                listadoRespuesta.RemoveAt(listadoRespuesta.Count - 1);
                List<string> listadoRespuestaMostrar = new List<string>();
                foreach (string en in listadoRespuesta)
                {
                    //Convertir int en enumerador
                    CodigoRespuestaEnum myWinning = (CodigoRespuestaEnum)int.Parse(en);
                    // Enum ToString gives the member name, or just the digits when the value has
                    // no named member.
                    listadoRespuestaMostrar.Add(myWinning.ToString());
                }
                return String.Join(",", listadoRespuestaMostrar.ToArray());

            }
            else
            {
                return pCodigoRespuesta;
            }


        }

        /// <summary>
        /// Maps a CodigoRespuestaEnum member to a Spanish message for display; a member without a
        /// case here, or any undefined value, yields an empty string rather than an exception.
        /// </summary>
        private string ConvertirMensaje(CodigoRespuestaEnum result)
        {
            string resultado = "";
            switch (result)
            {
                case CodigoRespuestaEnum.VehiculoSerial:
                    resultado = "El serial del vehiculo no existe";
                    break;
                case CodigoRespuestaEnum.EstacionExiste:
                    resultado = "Vehiculo no puede tanquear en esta estacion";
                    break;
                case CodigoRespuestaEnum.EmpresaExiste:
                    resultado = "La empresa no se encuentra asociada a la estacion";
                    break;
                case CodigoRespuestaEnum.CuentaExiste:
                    resultado = "La cuenta del vehiculo no puede tanquear en esta estacion";
                    break;
                case CodigoRespuestaEnum.CuentaBloqueo:
                    resultado = "La cuenta se encuentra en estado bloqueado";
                    break;
                case CodigoRespuestaEnum.CuentaFechaVigencia:
                    resultado = "La cuenta se encuentra en una fecha vencida";
                    break;
                case CodigoRespuestaEnum.VehiculoExiste:
                    resultado = "Vehiculo no existe";
                    break;
                case CodigoRespuestaEnum.VehiculoBloqueo:
                    resultado = "Vehiculo se encuentra en estado bloqueado";
                    break;
                case CodigoRespuestaEnum.VehiculoMapa:
                    resultado = "Vehiculo no puede tanquera a esta hora";
                    break;
                case CodigoRespuestaEnum.VehiculoKm:
                    resultado = "Kilometraje ingresado es inferior al ultimo almacenado";
                    break;
                case CodigoRespuestaEnum.VehiculoRangoKm:
                    resultado = "Kilometraje ingresado no se encuentra dentro del rango";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaDia:
                    resultado = "Vehiculo no tiene visitas al dia";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaSem:
                    resultado = "Vehiculo no tiene visitas a la semana";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaMes:
                    resultado = "Vehiculo no tiene visitas al mes";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlDia:
                    resultado = "Vehiculo no tiene volumen al dia";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlSem:
                    resultado = "Vehiculo no tiene volumen a la semana";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlMes:
                    resultado = "Vehiculo no tiene volumen al mes";
                    break;
                case CodigoRespuestaEnum.VehiculoProducto:
                    resultado = "Vehiculo no puede tanquear el producto seleccionado";
                    break;
                case CodigoRespuestaEnum.VehiculoCupo:
                    resultado = "Cuenta sin cupo";
                    break;
                case CodigoRespuestaEnum.VehiculoTanqueando:
                    resultado = "El vehiculo se encuentra en la EDS consumiendo";
                    break;
                case CodigoRespuestaEnum.DineroDia:
                    resultado = "El vehiculo no tiene dinero al dia";
                    break;
                case CodigoRespuestaEnum.DineroSem:
                    resultado = "El vehiculo no tiene dinero a la semana";
                    break;
                case CodigoRespuestaEnum.DineroMes:
                    resultado = "El vehiculo no tiene dinero al mes";
                    break;
            }
            return resultado;

        }

        /// <summary>
        /// Registers a completed authorized sale. The sale and the credentials go to
        /// RegistrarVentasGasMO as two separate JSON strings. pVenta.numeroAutorizacionOnLine must
        /// parse as a Guid; otherwise Guid.Parse throws, the catch returns false and jsonSolicitud
        /// is still empty because it is assigned only after the model is built.
        /// </summary>
        public bool InsertarVenta(Venta pVenta, int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            CredencialModel cred = new CredencialModel();
            cred.UsuarioBd = _UsuarioBd;
            cred.PasswordBd = _PasswordBd;
            cred.IdEstacion = pCodEstacionSistema.ToString();
            string jsonTrama = string.Empty;
            try
            {
                VentaMeldeZaModel trama = new VentaMeldeZaModel();
                trama.IdVentaEstacion = pVenta.idVentaLocal;
                // SpecifyKind only relabels the value as UTC and does not shift the clock, so a
                // local start of 10:00 is sent as 10:00 UTC. The same holds for the end time.
                DateTime utcIni = DateTime.SpecifyKind(pVenta.fechaInicial, DateTimeKind.Utc);
                trama.FechaIni = utcIni;
                DateTime utcFin = DateTime.SpecifyKind(pVenta.fechaFinal, DateTimeKind.Utc);
                trama.FechaFin = utcFin;
                trama.IdEstacion = pCodEstacionSistema;
                trama.Posicion = pVenta.numeroPosicionLocal;
                trama.Manguera = pVenta.numeroGradoLocal;
                trama.SerialIdentificador = pVenta.identificadorWeb;
                trama.ReferenciaVenta = Guid.Parse(pVenta.numeroAutorizacionOnLine);
                trama.DetalleVentaVentaMeldeZa.IdDetalle = pVenta.idVentaLocal;
                // Each amount goes through its text form and back with double.Parse. Both steps
                // use the current culture, so a value such as 12.345 arrives unchanged on any
                // culture.
                trama.DetalleVentaVentaMeldeZa.Cantidad = double.Parse(pVenta.volumen.ToString());
                trama.DetalleVentaVentaMeldeZa.Ppu = double.Parse(pVenta.precio.ToString());
                trama.DetalleVentaVentaMeldeZa.Kilometraje = pKilometraje;
                trama.DetalleVentaVentaMeldeZa.ValorTotal = double.Parse(pVenta.dinero.ToString());
                trama.DetalleVentaVentaMeldeZa.VolIni = double.Parse(pVenta.volumenInicial.ToString());
                trama.DetalleVentaVentaMeldeZa.VolFin = double.Parse(pVenta.volumenFinal.ToString());
                trama.DetalleVentaVentaMeldeZa.IdProducto = pCodProductoSistema;
                // The request is serialized only after every field is filled, so any parse failure
                // above leaves jsonSolicitud empty.
                jsonSolicitud = JsonService.SerializeJSon<VentaMeldeZaModel>(trama);
                string jsonCred = JsonService.SerializeJSon<CredencialModel>(cred);
                ServiceAutogas.ServiceSkyClient client = new ServiceAutogas.ServiceSkyClient();
                string result = client.RegistrarVentasGasMO(jsonSolicitud, jsonCred);
                jsonRespuesta = result;
                // Only the exact reply "00" means success. A null reply makes ToUpper throw, and
                // the catch turns that into false, with jsonRespuesta left null.
                if (result.ToUpper() == "00")
                {
                    return true;

                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Cancels a pending authorization identified by pNumeroAutorizacionOnLine, which must
        /// parse as a Guid or the method returns false before anything is sent. Unlike the sale
        /// methods, the credentials travel inside the single request model. The reply is
        /// deserialized into RespuestaLiberarModel, and only a CodRespuesta of "00" gives true; a
        /// reply without that field makes ToUpper throw, which also ends in false.
        /// </summary>
        public bool LiberarAutorizacion(string pNumeroAutorizacionOnLine, int pCodEstacionSistema, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            int pIdEstacion = pCodEstacionSistema;
            string usuario = _UsuarioBd;
            string password = _PasswordBd;
            string trama = string.Empty;
            try
            {
                TramaLiberarModel nueva = new TramaLiberarModel();
                nueva.NumeroAutorizacion = Guid.Parse(pNumeroAutorizacionOnLine);
                nueva.IdEstacion = pCodEstacionSistema.ToString();
                nueva.UsuarioBd = usuario;
                nueva.PasswordBd = password;

                trama = JsonService.SerializeJSon<TramaLiberarModel>(nueva);
                jsonSolicitud = trama;


                // The using block disposes the client on every way out, including the returns
                // inside it.
                using (ServiceAutogas.ServiceSkyClient client = new ServiceAutogas.ServiceSkyClient())
                {
                    var result = client.LiberarAutorizacionesMO(trama);
                    jsonRespuesta = result;
                    RespuestaLiberarModel respuesta = JsonService.DeserializeJSon<RespuestaLiberarModel>(result);
                    if (respuesta.CodRespuesta.ToUpper() == "00")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }


                }

            }
            catch (Exception e)
            {
                return false;
            }

        }


        /// <summary>
        /// Uploads a cash sale. It carries no authorization reference or identifier, so no Guid
        /// parsing happens, and Kilometraje is fixed at 0. IdDetalle, ConsecVenta and
        /// IdVentaEstacion all reuse idVentaLocal. The reply is compared as raw text without
        /// ToUpper or deserialization, so a null reply simply gives false.
        /// </summary>
        public bool subirVentaEfectivo(Venta venta, int pCodProductoSistema, int pCodEstacionSistema, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";

            try
            {
                CredencialModel cred = new CredencialModel();
                cred.UsuarioBd = _UsuarioBd;
                cred.PasswordBd = _PasswordBd;
                cred.IdEstacion = pCodEstacionSistema.ToString();

                // This detail type takes IdProducto as text, so the product code is converted with
                // ToString here, while InsertarVenta passes it as an int.
                DetalleVentaMOLModel parDetalle = new DetalleVentaMOLModel
                {
                    IdDetalle = venta.idVentaLocal,
                    Cantidad = double.Parse(venta.volumen.ToString()),
                    Ppu = double.Parse(venta.precio.ToString()),
                    Kilometraje = 0,
                    ValorTotal = double.Parse(venta.dinero.ToString()),
                    VolIni = double.Parse(venta.volumenInicial.ToString()),
                    VolFin = double.Parse(venta.volumenFinal.ToString()),
                    ConsecVenta = venta.idVentaLocal,
                    IdProducto = pCodProductoSistema.ToString()
                };
                DateTime utcIni = DateTime.SpecifyKind(venta.fechaInicial, DateTimeKind.Utc);
                DateTime utcFin = DateTime.SpecifyKind(venta.fechaFinal, DateTimeKind.Utc);
                VentaMOLModel parVenta = new VentaMOLModel
                {
                    ConsecVenta = venta.idVentaLocal,
                    IdVentaEstacion = venta.idVentaLocal,
                    FechaIni = utcIni,
                    FechaFin = utcFin,
                    Posicion = venta.numeroPosicionLocal,
                    Manguera = venta.numeroGradoLocal,
                    IdEstacion = pCodEstacionSistema.ToString(),
                    DetalleVentaVentaMeldeZa = parDetalle
                };
                jsonSolicitud = JsonService.SerializeJSon<VentaMOLModel>(parVenta);
                string jsonCred = JsonService.SerializeJSon<CredencialModel>(cred);


                ServiceAutogas.ServiceSkyClient client = new ServiceAutogas.ServiceSkyClient();
                jsonRespuesta = client.RegistrarVentasEfectivoMO(jsonSolicitud, jsonCred);
                // Both "00" and "0" count as success here, while InsertarVenta accepts only "00".
                if (jsonRespuesta == "00" || jsonRespuesta == "0")
                {
                    return true;
                }
                else
                {
                    return false;
                }


            }
            catch (Exception e)
            {
                return false;
            }

        }
    }



    #region Entidades WS

    /// <summary>
    /// Credentials plus station id, serialized on their own and passed as the second string
    /// argument of both sale registration calls.
    /// </summary>
    [DataContract]
    public class CredencialModel
    {
        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }
    }

    /// <summary>
    /// Sale detail with nullable volume readings and a numeric product id. DetalleVentaMOLModel has
    /// the same members but non-nullable volumes and a text IdProducto, so the two serialize the
    /// product id differently.
    /// </summary>
    [DataContract]
    public class DetalleVentaMeldeZaModel
    {
        [DataMember]
        public int IdDetalle { get; set; }

        [DataMember]
        public double Cantidad { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public double Kilometraje { get; set; }

        [DataMember]
        public double ValorTotal { get; set; }

        [DataMember]
        public double? VolIni { get; set; }

        [DataMember]
        public double? VolFin { get; set; }

        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public int IdProducto { get; set; }
    }

    /// <summary>
    /// Detail part of the cash-sale request built in subirVentaEfectivo; IdProducto holds the
    /// product code as text.
    /// </summary>
    [DataContract]
    public class DetalleVentaMOLModel
    {
        [DataMember]
        public int IdDetalle { get; set; }

        [DataMember]
        public double Cantidad { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public double Kilometraje { get; set; }

        [DataMember]
        public double ValorTotal { get; set; }

        [DataMember]
        public double VolIni { get; set; }

        [DataMember]
        public double VolFin { get; set; }

        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public string IdProducto { get; set; }
    }

    /// <summary>
    /// Reply to an authorization release; LiberarAutorizacion reads only CodRespuesta and ignores
    /// IdReferenciaventa.
    /// </summary>
    [DataContract]
    public class RespuestaLiberarModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }

        [DataMember]
        public Guid IdReferenciaventa { get; set; }



    }

    /// <summary>
    /// Authorization reply handed to callers of AutorizacionMeldeZa. It is either deserialized from
    /// the service or, when that fails, filled with code "100", zeros and DescError.
    /// </summary>
    [DataContract]
    public class RespuestaModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }

        [DataMember]
        public Guid IdReferenciaventa { get; set; }

        [DataMember]
        public double SaldoEstimado { get; set; }

        [DataMember]
        public int? Idvehiculo { get; set; }

        [DataMember]
        public string Nombre { get; set; }

        [DataMember]
        public string Placa { get; set; }

        [DataMember]
        public double ValorAutorizado { get; set; }

        [DataMember]
        public double ValorReservado { get; set; }

        [DataMember]
        public int ModoControl { get; set; }

        [DataMember]
        public int TipoTransaccion { get; set; }

        [DataMember]
        public int Nivel { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public int IdPrecioEstacion { get; set; }

        [DataMember]
        public int VisitaDia { get; set; }

        [DataMember]
        public int VisitaSem { get; set; }

        [DataMember]
        public int VisitaMes { get; set; }

        [DataMember]
        public float VolDia { get; set; }

        [DataMember]
        public float VolSem { get; set; }

        [DataMember]
        public float VolMes { get; set; }

        [DataMember]
        public float DinDia { get; set; }

        [DataMember]
        public float DinSem { get; set; }

        [DataMember]
        public float DinMes { get; set; }

        [DataMember]
        public string DescError { get; set; }


    }



    /// <summary>
    /// Release request that carries the credentials itself. NumeroAutorizacion is a Guid, so the
    /// caller's text is parsed before anything is serialized.
    /// </summary>
    [DataContract]
    public class TramaLiberarModel
    {
        [DataMember]
        public Guid NumeroAutorizacion { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }


    }

    #endregion
}
