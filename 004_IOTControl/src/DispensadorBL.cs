/*
 * Business logic for dispensers: reads dispensers and their positions from DispensadorDA, saves
 * dispenser and position records, and sends text commands to devices over MQTT. The constructor
 * reads the broker settings once, and every command method then creates its own MQTTBL with them.
 * Topics begin with "EDS/", followed either by a station id and device id or by a single id or
 * MAC. Methods returning bool treat an empty string from publicar as success. String methods
 * return publicar's result, or exception text when the connection object can't be built. Presets
 * first store a programming record through VentaBL and send its id to the device.
 */
using Entidades;
using TelleVo;
using IOTMensajes;
using IOTMqtt;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

namespace IOTControl
{
    public class DispensadorBL
    {
        /// <summary>
        /// Broker host, user, password and SSL flag, shared by all MQTT methods and fixed after
        /// construction.
        /// </summary>
        string mqttServer;
        string mqttUser;
        string mqttPass;
        string mqttSSL;

        /// <summary>
        /// If any of the four keys is missing, AppSettings returns null and ToString throws. The
        /// catch then resets all four values, including ones already read, to empty strings with
        /// SSL "0".
        /// </summary>
        public DispensadorBL()
        {
            try
            {
                mqttServer = ConfigurationManager.AppSettings["mqttServer"].ToString();
                mqttUser = ConfigurationManager.AppSettings["mqttUser"].ToString();
                mqttPass = ConfigurationManager.AppSettings["mqttPass"].ToString();
                mqttSSL = ConfigurationManager.AppSettings["mqttSSL"].ToString();

            }
            catch
            {
                mqttServer = "";
                mqttUser = "";
                mqttPass = "";
                mqttSSL = "0";
            }
        }

        /// <summary>
        /// Passes an empty DataTable as pHoraFeliz.
        /// </summary>
        public List<Posicion> traerPosicionesDispensador(string pIdDispensador)
        {
            return traerPosicionesDispensador(pIdDispensador, new DataTable());
        }

        /// <summary>
        /// Builds one Posicion per row, parsing each numeric column via ToString and int.Parse. A
        /// DBNull (empty string) or non-numeric value throws FormatException. Each position then
        /// gets its own PosicionBL and one traerProductosPosicion call with the same pHoraFeliz
        /// table.
        /// </summary>
        public List<Posicion> traerPosicionesDispensador(string pIdDispensador, DataTable pHoraFeliz)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            DataTable dtPosicionesDispensador = new DataTable();
            dtPosicionesDispensador = dispensadorDA.traerPosicionesDispensador(pIdDispensador);

            List<Posicion> posicionesDispensador = new List<Posicion>();

            for (int i = 0; i < dtPosicionesDispensador.Rows.Count; i++)
            {
                Posicion temp = new Posicion();
                temp.idDispensador = dtPosicionesDispensador.Rows[i]["IdDispensador"].ToString();
                temp.idPosicion = int.Parse(dtPosicionesDispensador.Rows[i]["IdPosicion"].ToString());
                temp.numeroPosicionLocal = int.Parse(dtPosicionesDispensador.Rows[i]["NumeroPosicionLocal"].ToString());
                temp.noImpresora = int.Parse(dtPosicionesDispensador.Rows[i]["NoImpresora"].ToString());
                temp.noIbutton = int.Parse(dtPosicionesDispensador.Rows[i]["NoIbutton"].ToString());
                temp.multipo15Posicion = int.Parse(dtPosicionesDispensador.Rows[i]["Multipo15Posicion"].ToString());
                temp.noTag = int.Parse(dtPosicionesDispensador.Rows[i]["NoTag"].ToString());
                temp.noBanda = int.Parse(dtPosicionesDispensador.Rows[i]["NoBanda"].ToString());

                PosicionBL posicionBL = new PosicionBL();
                List<Grado> gradosPosicion = posicionBL.traerProductosPosicion(temp.idPosicion, pHoraFeliz);
                temp.gradoList = gradosPosicion;
                posicionesDispensador.Add(temp);
            }
            return posicionesDispensador;
        }

        /// <summary>
        /// 0 whenever the data layer throws.
        /// </summary>
        public int ActualizarMacDispensador(string macAntigua, string macNueva)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            try
            {
                return dispensadorDA.ActualizarMacDispensador(macAntigua, macNueva);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// The message is built twice. The first copy carries programming id 0 and goes to
        /// insertarProgramacion. The returned id is then put into an otherwise identical second
        /// copy that is published. The insert is not in a try and runs before the broker
        /// connection, so it can throw out of this method, or be stored even when the method then
        /// returns false. The topic is "EDS/" plus the MAC only, without a station id.
        /// </summary>
        public bool enviarPreset(Grado pGrado, string pTipo, decimal pValor)
        {
            MensajePreset mensajePre = new MensajePreset(pGrado.idDispensador, 0, pGrado.idPosicion, pGrado.numeroPosicionLocal, pGrado.idGrado, pGrado.numeroGradoLocal, pTipo, pGrado.precio, pValor, "", 0, "", 0, "");
            VentaBL ventaBl = new VentaBL();
            int idProgramacion = ventaBl.insertarProgramacion(mensajePre);
            mensajePre = new MensajePreset(pGrado.idDispensador, idProgramacion, pGrado.idPosicion, pGrado.numeroPosicionLocal, pGrado.idGrado, pGrado.numeroGradoLocal, pTipo, pGrado.precio, pValor, "", 0, "", 0, "");
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception)
            {
                return false;
            }
            if (mqttBL.publicar("EDS/" + mensajePre.direccionMAC, mensajePre.mensaje, 1) == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the exception message if the connection object can't be built, "Problemas de
        /// conexión" if it is not connected, otherwise publicar's result. pIdEstacion is used only
        /// in the topic.
        /// </summary>
        public string SeleccionarModoTrabajo(int pIdEstacion, string pIdDispensador, int pModoTrabajo, int pModoEmulacion)
        {
            MensajeModoTrabajo mensajeMT = new MensajeModoTrabajo(pIdDispensador, pModoTrabajo, pModoEmulacion);
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            if (!mqttBL.Conectado())
            {
                return "Problemas de conexión";
            }
            return mqttBL.publicar("EDS/" + pIdEstacion.ToString() + "/" + pIdDispensador, mensajeMT.mensaje, 1);

        }
        /// <summary>
        /// The topic takes the station from pGrado.idEstacion and the device part from the
        /// message's direccionMAC. True only when publicar returns an empty string.
        /// </summary>
        public bool enviarCambioPrecio(Grado pGrado)
        {
            MensajeCambioPrecio mensajePre = new MensajeCambioPrecio(pGrado.idDispensador, pGrado.idPosicion, pGrado.numeroPosicionLocal, pGrado.idGrado, pGrado.numeroGradoLocal, pGrado.precio);
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception)
            {
                return false;
            }
            if (mqttBL.publicar("EDS/" + pGrado.idEstacion.ToString() + "/" + mensajePre.direccionMAC, mensajePre.mensaje, 1) == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Envía mensaje para solicitar medidas de Tanques de VeederRoot
        /// </summary>
        public string enviarSolicitudMedidasVeederRoot(string pIdVeederRoot, int pIdEstacion, string pClientID)
        {
            // On a construction failure the caller gets the exception's stack trace, not its
            // message. pClientID is passed to the broker connection, and the payload is a fixed
            // string.
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL, pClientID);
            }
            catch (Exception ex)
            {
                return ex.StackTrace;
            }
            return mqttBL.publicar("EDS/" + pIdEstacion.ToString() + "/" + pIdVeederRoot, "AT+CV;Di20100;#", 1);
        }


        /// <summary>
        /// Envía mensaje para solicitar descargue de Tanques de Dispensador VeederRoot
        /// </summary>
        public string enviarSolicitudDescarguesVeederRoot(string pIdVeederRoot, int pIdEstacion, int pNumeroTanqueVeederRoot, string pClientID)
        {
            // The tank number is appended in decimal after "Di20C0": tank 3 gives
            // "AT+CV;Di20C03;#" and tank 12 gives "AT+CV;Di20C012;#".
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL, pClientID);
            }
            catch (Exception ex)
            {
                return ex.StackTrace;
            }
            return mqttBL.publicar("EDS/" + pIdEstacion.ToString() + "/" + pIdVeederRoot, "AT+CV;Di20C0" + pNumeroTanqueVeederRoot.ToString() + ";#", 1);
        }

        /// <summary>
        /// Envía mensaje para informar hora del último corte realizado
        /// </summary>
        public string enviarHoraUltimoCorteRealizado(string pIdVeederRoot, int pIdEstacion, DateTime pHoraCorteRealizado, string pClientID)
        {
            // The time is sent in 24-hour "HH:mm" form, so 14:05 becomes "RCORT;14:05". The date
            // part is dropped.
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL, pClientID);
            }
            catch (Exception ex)
            {
                return ex.StackTrace;
            }
            return mqttBL.publicar("EDS/" + pIdEstacion.ToString() + "/" + pIdVeederRoot, "RCORT;" + pHoraCorteRealizado.ToString("HH:mm"), 1);
        }

        /// <summary>
        /// Unlike the bool methods, this reads publicar's result as the state number. It returns -1
        /// when the connection can't be built, when the response is empty, or when the response is
        /// not an integer.
        /// </summary>
        public int TraerEstadoActual(int idEstacion, string idDispensador)
        {
            string mensaje = "AT+C0;#";
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception ex)
            {
                return -1;
            }
            string resp = mqttBL.publicar("EDS/" + idEstacion.ToString() + "/" + idDispensador, mensaje, 1);
            if (!resp.Equals(""))
            {
                int estado;
                return int.TryParse(resp, out estado) ? estado : -1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// The local position number is sent in uppercase hex: 3 gives "AT+C0;P3;#" and 10 gives
        /// "AT+C0;PA;#". The response is returned as is, empty or not, and a stack trace is
        /// returned if the connection fails.
        /// </summary>
        public string TraerEstadoActualPosicion(int idEstacion, string idDispensador, int NumeroPosicionLocal, string ClientID)
        {
            string numHex = NumeroPosicionLocal.ToString("X");
            string mensaje = "AT+C0;P" + numHex.Trim() + ";#";
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL, ClientID);
            }
            catch (Exception ex)
            {
                return ex.StackTrace;
            }
            string resp = mqttBL.publicar("EDS/" + idEstacion.ToString() + "/" + idDispensador, mensaje, 1);
            if (!resp.Equals(""))
            {
                return resp;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// No exception handling here; data-layer errors reach the caller.
        /// </summary>
        public bool cambiarEstadoDispensador(string pIdDispensador, bool pActivo)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            return dispensadorDA.cambiarEstadoDispensador(pIdDispensador, pActivo);
        }

        /// <summary>
        /// The topic is "EDS/" plus the dispenser id only, with no station segment.
        /// </summary>
        public bool solicitarConfiguracion(string pIdDispensador)
        {
            string mensaje = "AT+C2;#";
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception ex)
            {
                return false;
            }

            if (mqttBL.publicar("EDS/" + pIdDispensador, mensaje, 1) == "")
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Always asks for position 1, as the payload is fixed.
        /// </summary>
        public bool SolicitarTotales(string pIdDispensador)
        {
            string mensaje = "AT+C6;P1;#";
            MQTTBL mqttBL;
            try
            {
                mqttBL = new MQTTBL(mqttServer, mqttUser, mqttPass, mqttSSL);
            }
            catch (Exception ex)
            {
                return false;
            }

            if (mqttBL.publicar("EDS/" + pIdDispensador, mensaje, 1) == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the Posicion straight to the data layer; exceptions are not caught.
        /// </summary>
        public bool insertarPosicion(Posicion pPosicion)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            return dispensadorDA.insertarPosicion(pPosicion);
        }

        /// <summary>
        /// Same argument list as InsertarDispensador; 0 if the data layer throws.
        /// </summary>
        public int ActualizarDispensador(Dispensador dispensador)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            try
            {
                return dispensadorDA.ActualizarDispensador(dispensador.idDispensador, dispensador.idIsla, dispensador.numeroDispensadorLocal, dispensador.marca, dispensador.modelo, dispensador.PPUx10, dispensador.activo, dispensador.ProximoServicio);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 0 if the data layer throws.
        /// </summary>
        public int InsertarDispensador(Dispensador dispensador)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            try
            {
                return dispensadorDA.InsertarDispensador(dispensador.idDispensador, dispensador.idIsla, dispensador.numeroDispensadorLocal, dispensador.marca, dispensador.modelo, dispensador.PPUx10, dispensador.activo, dispensador.ProximoServicio);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the first row of the first table, so an unknown id throws from Rows[0].
        /// DigitosDinero is the only column checked for DBNull, defaulting to 0; a DBNull in any
        /// other non-text column throws InvalidCastException.
        /// </summary>
        public Dispensador TraerDispensador(string idDispensador)
        {
            DataRow dataRow;
            DispensadorDA dispensadorDA = new DispensadorDA();
            dataRow = dispensadorDA.TraerDispensador(idDispensador).Tables[0].Rows[0];
            Dispensador Dispensador = new Dispensador();
            Dispensador.activo = Convert.ToBoolean(dataRow["Activo"]);
            Dispensador.idDispensador = Convert.ToString(dataRow["IdDispensador"]);
            Dispensador.idEstacion = Convert.ToInt32(dataRow["IdEstacion"]);
            Dispensador.idIsla = Convert.ToInt32(dataRow["IdIsla"]);
            Dispensador.marca = Convert.ToString(dataRow["Marca"]);
            Dispensador.modelo = Convert.ToString(dataRow["Modelo"]);
            Dispensador.numeroDispensadorLocal = Convert.ToInt32(dataRow["NumeroDispensadorLocal"]);
            Dispensador.numeroIslaLocal = Convert.ToInt32(dataRow["NumeroIslaLocal"]);
            Dispensador.PPUx10 = Convert.ToBoolean(dataRow["PPUx10"]);
            Dispensador.ProximoServicio = Convert.ToDecimal(dataRow["ProximoServicio"]);
            if (!dataRow["DigitosDinero"].Equals(DBNull.Value))
            {
                Dispensador.digitosDinero = Convert.ToInt32(dataRow["DigitosDinero"]);
            }
            else
            {
                Dispensador.digitosDinero = 0;
            }
            return Dispensador;
        }

        /// <summary>
        /// Fills only part of each Dispensador. idIsla, PPUx10, ProximoServicio and digitosDinero
        /// keep their type defaults, so use TraerDispensador when those are needed.
        /// </summary>
        public List<Dispensador> TraerDispensadores(int idEstacion)
        {
            DispensadorDA dispensadorDA = new DispensadorDA();
            List<Dispensador> dispensadores = new List<Dispensador>();
            foreach (DataRow dr in dispensadorDA.TraerDispensadores(idEstacion).Tables[0].Rows)
            {
                Dispensador Dispensador = new Dispensador();
                Dispensador.activo = Convert.ToBoolean(dr["Activo"]);
                Dispensador.idDispensador = Convert.ToString(dr["IdDispensador"]);
                Dispensador.idEstacion = Convert.ToInt32(dr["IdEstacion"]);
                Dispensador.marca = Convert.ToString(dr["Marca"]);
                Dispensador.modelo = Convert.ToString(dr["Modelo"]);
                Dispensador.numeroDispensadorLocal = Convert.ToInt32(dr["NumeroDispensadorLocal"]);
                Dispensador.numeroIslaLocal = Convert.ToInt32(dr["NumeroIslaLocal"]);
                dispensadores.Add(Dispensador);
            }
            return dispensadores;
        }
    }
}
