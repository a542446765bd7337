/*
 * Wraps one M2Mqtt client that connects to a broker, subscribes to a single topic, hands each
 * received message to attached observers and publishes UTF-8 text. A constructor builds the client
 * and tries to connect once, and only the keep-alive constructor retries on failure. Callers then
 * attach observers and call iniciarEscuchaMensajes, which hooks the receive, close and unsubscribe
 * events and subscribes. When the connection closes, reconectar loops until connected,
 * resubscribing to the stored topic. desconectarse removes the close handler before disconnecting,
 * so a deliberate disconnect does not start that endless reconnection.
 */
using System;
using uPLibrary.Networking.M2Mqtt;
using System.Text;
using uPLibrary.Networking.M2Mqtt.Messages;
using System.Threading;
using EventManager.Eventos;
using EventManager.Interfaces;
using EventManager.Argumentos;

namespace IOTMqtt
{
    public class MQTTBL
    {
        private string _servidor;
        private string _usuario;
        private string _clave;
        private readonly string _idCliente;
        private MqttClient clientSub;
        /// <summary>
        /// Client identifier reused by every reconnect, so the broker sees the same client each
        /// time.
        /// </summary>
        private string vlGUID;
        /// <summary>
        /// Set only by iniciarEscuchaMensajes, so before that call reconectar has no topic to
        /// resubscribe to.
        /// </summary>
        private string vlTopic;
        private readonly EventoMensajeMqtt _eventoMensajeMqtt;

        /// <summary>
        /// An empty pIdCliente gets a random GUID as client id. pKeepAlivePeriod applies only to
        /// this first connection.
        /// </summary>
        public MQTTBL(string urlServidor, string pUsuario, string pClave, string pIdCliente, UInt16 pKeepAlivePeriod)
        {
            _servidor = urlServidor; _usuario = pUsuario; _clave = pClave; _idCliente = pIdCliente;
            clientSub = new MqttClient(_servidor);
            if (_idCliente == "")
            {
                vlGUID = Guid.NewGuid().ToString();
            }
            else {
                vlGUID = _idCliente;
            }

            _eventoMensajeMqtt = new EventoMensajeMqtt();
            
            try{ 
                // Connects with no will message and a clean session, so the broker keeps no
                // subscriptions across connections; this is why reconectar resubscribes after each
                // connect.
                clientSub.Connect(vlGUID, _usuario, _clave, false, 1, false, "","",true,pKeepAlivePeriod);
            }
            catch(Exception){
                // With 2 the loop runs for i = 1, 2, 3 and sleeps 5 s after each pass. The
                // constructor can therefore block for about 15 s, and then it returns even if
                // still disconnected.
                reconectar (2);
            }
        }

        /// <summary>
        /// A pEsSSL of "1" selects TLS 1.2 on port 8883 with no certificates passed. Any other
        /// value uses the plain client. Connect failures are swallowed without retry, so callers
        /// should check Conectado.
        /// </summary>
        public MQTTBL(string urlServidor, string pUsuario, string pClave, string pEsSSL)
        {
            _servidor = urlServidor; _usuario = pUsuario; _clave = pClave;
            if (pEsSSL == "1")
            {
                clientSub = new MqttClient(_servidor, 8883, true, null, null, MqttSslProtocols.TLSv1_2);
                vlGUID = Guid.NewGuid().ToString();

                _eventoMensajeMqtt = new EventoMensajeMqtt();
                
                try{ 
                    clientSub.Connect(vlGUID, _usuario, _clave);
                }
                catch(Exception){
                }
            }
            else {
                clientSub = new MqttClient(_servidor);
                vlGUID = Guid.NewGuid().ToString();

                _eventoMensajeMqtt = new EventoMensajeMqtt();
                
                try{ 
                    clientSub.Connect(vlGUID, _usuario, _clave);
                }
                catch(Exception){
                }
            }
        }

        /// <summary>
        /// Same as the previous constructor, but the caller supplies the client id.
        /// </summary>
        public MQTTBL(string urlServidor, string pUsuario, string pClave, string pEsSSL, string ClientID)
        {
            _servidor = urlServidor; _usuario = pUsuario; _clave = pClave;
            if (pEsSSL == "1")
            {
                clientSub = new MqttClient(_servidor, 8883, true, null, null, MqttSslProtocols.TLSv1_2);
                vlGUID = ClientID;

                _eventoMensajeMqtt = new EventoMensajeMqtt();
                
                try{ 
                    clientSub.Connect(vlGUID, _usuario, _clave);
                }
                catch(Exception){
                }
            }
            else {
                clientSub = new MqttClient(_servidor);
                vlGUID = ClientID;

                _eventoMensajeMqtt = new EventoMensajeMqtt();
                
                try
                {
                    clientSub.Connect(vlGUID, _usuario, _clave);
                }
                catch (Exception)
                {
                }
            }
        }

        public Boolean Conectado()
        {
            return clientSub.IsConnected;
        }

        /// <summary>
        /// Attach errors are swallowed, so a failed attach is silent.
        /// </summary>
        public void AttachMensajeMqtt(IObserver obs)
        {
            try{ 
                _eventoMensajeMqtt.Attach(obs);
            }
            catch(Exception){
            }            
        }

        public void DetachMensajeMqtt(IObserver obs)
        {
            try{ 
                _eventoMensajeMqtt.Detach(obs);
            }
            catch(Exception){
            }            
        }

        /// <summary>
        /// Call once per instance, because each call adds the three handlers again and a second
        /// call would deliver every message twice.
        /// </summary>
        public void iniciarEscuchaMensajes(string pTopic)
        {
            vlTopic = pTopic;
            clientSub.MqttMsgPublishReceived += EventPublished;
            clientSub.ConnectionClosed += EventClosed;
            clientSub.MqttMsgUnsubscribed += EventUnsubscribed;
            suscribirse(vlTopic);
        }

        /// <summary>
        /// Fires when the broker acknowledges an unsubscribe, including one requested by
        /// deSuscribirse, and reports it on the error topic at QoS 1.
        /// </summary>
        private void EventUnsubscribed(object sender, MqttMsgUnsubscribedEventArgs e)
        {
            publicar("EDS/ERR/POS", "Pierde suscripcion", 1);   
        }

        /// <summary>
        /// -1 makes reconectar retry until the connection is back.
        /// </summary>
        private void EventClosed(object sender, EventArgs e)
        {
            reconectar (-1);
        }

        /// <summary>
        /// Each pass tries Connect and then resubscribe, and always sleeps 5 s, even after a
        /// success. With intentos = -1 only IsConnected ends the loop. Otherwise it allows intentos
        /// + 1 attempts.
        /// </summary>
        private void reconectar(int intentos)
        {
            Int32 i = 0;
            while ((!clientSub.IsConnected && i <= intentos) || (!clientSub.IsConnected && intentos == -1))
            {
                i = i + 1;
                try
                {
                    Console.WriteLine("** Intento: " + i.ToString());
                    // Reconnects use a fixed 30 s keep-alive rather than the constructor's value.
                    clientSub.Connect(vlGUID, _usuario, _clave, false, 1, false, "", "", true, 30);
                    suscribirse(vlTopic);
                }
                catch (Exception)
                {
                }
                Thread.Sleep(5000);
            }            
        }

        /// <summary>
        /// Decodes the payload as UTF-8 and wraps topic and text in MensajeMqtt for Notify. An
        /// exception, including one from an observer, is published to the error topic with its
        /// message.
        /// </summary>
        private void EventPublished(object sender, MqttMsgPublishEventArgs e)
        {
            try
            {
                string pmensaje = Encoding.UTF8.GetString(e.Message);
                Console.WriteLine("*** Topic: " + e.Topic + " *** Mensaje: " + pmensaje);
                MensajeMqtt lvMensajeSuscripcion = new MensajeMqtt();
                lvMensajeSuscripcion.topic = e.Topic;
                lvMensajeSuscripcion.mensaje = pmensaje;
                _eventoMensajeMqtt.Notify(lvMensajeSuscripcion);
            }
            catch (Exception ex)
            {
                publicar("EDS/ERR/POS", ex.Message, 1);
                Console.WriteLine(ex.StackTrace);
            }
        }

        public void suscribirse(string topic) {
            try {
                Console.WriteLine("* ControladorEDS conectado"); 
                // Subscribes at QoS 1. Failures are only printed, so callers cannot tell that a
                // subscription failed.
                clientSub.Subscribe (new string[]{topic},new byte[]{1});
                Console.WriteLine ("** Suscrito a: " + topic);
            }
            catch (InvalidCastException  ex) {
                Console.WriteLine (ex.StackTrace);
            }
            catch (Exception  ex) {
                Console.WriteLine (ex.StackTrace);             
            }
        }

        /// <summary>
        /// Returns "" on success or the exception message on failure. A NivelServicio outside 0–2
        /// publishes nothing but still logs and returns "". Messages are never retained.
        /// </summary>
        public string publicar(String pTopic, string pMensaje,int NivelServicio) {
            try{
                if (NivelServicio == 0)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje),0,false);   
                }
                if (NivelServicio == 1)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje), 1, false);
                }
                if (NivelServicio == 2)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje), 2, false);
                }
                Console.WriteLine("*** publicando a : " + pTopic + "-->" + pMensaje);
                return "";
            }
            catch(Exception ex){
                return ex.Message;
            }
        }

        public string publicar(String pTopic, string pMensaje, int NivelServicio,string idEstacion,string idDispensador)
        {
            // Builds the topic as pTopic/idEstacion/idDispensador, for example "A", "7", "2" gives
            // "A/7/2".
            pTopic = pTopic + "/" + idEstacion + "/" + idDispensador;
            try
            {
                if (NivelServicio == 0)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje), 0, false);
                }
                if (NivelServicio == 1)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje), 1, false);
                }
                if (NivelServicio == 2)
                {
                    clientSub.Publish(pTopic, Encoding.UTF8.GetBytes(pMensaje), 2, false);
                }
                Console.WriteLine("*** publicando a : " + pTopic + "-->" + pMensaje);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public void deSuscribirse(string topic) {
            try {
                Console.WriteLine("* ControladorEDS conectado");
                // Removing the topic makes the broker's acknowledgement fire EventUnsubscribed
                // once listening has started.
                clientSub.Unsubscribe (new string[]{topic});
                Console.WriteLine ("** Suscrito a: " + topic);
            }
            catch (InvalidCastException  ex) {
                Console.WriteLine (ex.StackTrace);
            }
            catch (Exception  ex) {
                Console.WriteLine (ex.StackTrace);             
            }
        }


        /// <summary>
        /// Only InvalidCastException is caught, so other disconnect errors reach the caller. By
        /// then the close handler has already been removed.
        /// </summary>
        public void desconectarse() {         
            try {
                clientSub.ConnectionClosed -= EventClosed;
                clientSub.Disconnect ();
                Console.Write("* Client disconnected");
            }
            catch (InvalidCastException) {                
            }
        }
    }

}
