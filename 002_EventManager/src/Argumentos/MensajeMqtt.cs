/*
 * Carries an MQTT topic and message text as event arguments.
 */
using System;


namespace EventManager.Argumentos
{
    public class MensajeMqtt : EventArgs
    {
        public string topic { get; set; }
        public string mensaje { get; set; }
    }
}
