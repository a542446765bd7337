// Listener of the packets the stations publish over MQTT: each one goes to MensajeBL.insertarPaquete.
using System;
using System.Configuration;
using System.Threading;
using EventManager.Argumentos;
using EventManager.Interfaces;
using IOTControl;
using IOTMqtt;

namespace IOTListener
{
    /// <summary>
    /// Implementing IObserver lets the MQTT client deliver each received message to Update.
    /// </summary>
    class Program : IObserver
    {
        static string Ajuste(string clave) => ConfigurationManager.AppSettings[clave];

        public void Update(object sender, EventArgs e)
        {
            // The cast expects a MensajeMqtt. Any other EventArgs throws here, outside the try.
            MensajeMqtt mensaje = (MensajeMqtt)e;
            try
            {
                // A new MensajeBL is built per message from its body and topic, and pLogMsg is
                // re-read from config each time.
                new MensajeBL(mensaje.mensaje, mensaje.topic).insertarPaquete(Ajuste("pLogMsg"));
            }
            catch (Exception ex)
            {
                // Errors are printed with their topic, so a bad packet doesn't stop listening.
                Console.WriteLine(mensaje.topic + " " + ex.Message);
            }
        }

        static void Main(string[] args)
        {
            // A first command-line argument overrides the configured topic.
            string topic = args.Length > 0 ? args[0] : Ajuste("mqttTopic");
            MQTTBL mqtt = new MQTTBL(Ajuste("mqttServer"), Ajuste("mqttUser"), Ajuste("mqttPass"), Ajuste("mqttSSL"));
            // Retries every 5 seconds with a fresh MQTTBL until Conectado reports true.
            while (!mqtt.Conectado())
            {
                Thread.Sleep(5000);
                mqtt = new MQTTBL(Ajuste("mqttServer"), Ajuste("mqttUser"), Ajuste("mqttPass"), Ajuste("mqttSSL"));
            }
            mqtt.AttachMensajeMqtt(new Program());
            mqtt.iniciarEscuchaMensajes(topic);
            Console.WriteLine("Escuchando " + topic);
            // Keeps the process alive while messages arrive through Update.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
