/*
 * Keeps a list of subscribed observers and, when Notify is called, passes the MQTT message to
 * every one of them with itself as sender.
 */
using System;
using EventManager.Argumentos;
using EventManager.Interfaces;

namespace EventManager.Eventos
{
    public class EventoMensajeMqtt:ISubject
    {
        private delegate void EventHandler<T>(T sender, MensajeMqtt e);
        private event EventHandler<EventoMensajeMqtt> eventHandler;

        public void Attach(IObserver observer)
        {
            // Update takes (object, EventArgs), and contravariance lets it bind to this narrower
            // delegate.
            this.eventHandler += new EventoMensajeMqtt.EventHandler<EventoMensajeMqtt>(observer.Update);
        }

        public void Detach(IObserver observer)
        {
            // A new delegate still removes the match, because delegate equality compares target
            // and method.
            this.eventHandler -= new EventoMensajeMqtt.EventHandler<EventoMensajeMqtt>(observer.Update);
        }

        public void Notify(EventArgs args)
        {
            // Arguments of any other type become null but are still delivered.
            MensajeMqtt  args1 = args as MensajeMqtt;
            EventHandler<EventoMensajeMqtt> handler = eventHandler;
            if (handler != null)
                handler(this, args1);
        }

    }
}
