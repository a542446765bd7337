/*
 * Receives notifications from a subject, with sender and event arguments.
 */
using System;


namespace EventManager.Interfaces
{
    public interface IObserver
    {
        void Update(object sender, EventArgs e);
    }
}
