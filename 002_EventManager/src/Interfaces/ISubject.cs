/*
 * Lets observers subscribe and unsubscribe, and pushes event arguments to them.
 */
using EventManager.Argumentos;
using System;

namespace EventManager.Interfaces
{
   public interface ISubject
    {
        void Attach(IObserver observer);
        void Detach(IObserver observer);
        void Notify(EventArgs args);
       

    }
}
