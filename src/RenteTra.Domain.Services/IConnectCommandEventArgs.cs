/*
 * Wraps an IConnectCommandMessage in EventArgs for event handlers; Message returns the same
 * reference passed to the constructor.
 */
using System;
using RenteTra.Infastructure.Contract;

namespace RenteTra.Domain.Services
{
    public class IConnectCommandEventArgs : EventArgs
    {
        public readonly IConnectCommandMessage _message;

        public IConnectCommandEventArgs(IConnectCommandMessage message)
        {
            _message = message;
        }

        public IConnectCommandMessage Message
        {
            get { return _message; }
        }
    }
}
