using System;
using RenteTra.Domain.Interfaces;

namespace RenteTra.Domain.ExtensionMethods
{
    public static class LoggingExtensions
    {
        private const string _connectionIdItem = "ConnectionId";
        private const string _messageIdItem = "MessageId";

        /// <summary>
        /// A logger named after the object's type, acting for the user the process runs as.
        /// </summary>
        public static ILoggingService Log(this object source)
        {
            return Locator.Current.GetInstance<ILogManager>().GetLogger(source.GetType(), Environment.UserName);
        }

        /// <summary>
        /// Puts the connection id into the mapped context until the scope is disposed.
        /// </summary>
        public static IDisposable ConnectionContext(this ILoggingService log, string connectionId)
        {
            log.SetDiagnosticsContext(_connectionIdItem, connectionId);
            return new Scope(() => log.RemoveDiagnosticsContext(_connectionIdItem));
        }

        /// <summary>
        /// Pushes the message id onto the nested context until the scope is disposed.
        /// </summary>
        public static IDisposable MessageActivity(this ILoggingService log, long messageId)
        {
            string value = messageId.ToString();
            log.PushNestedDiagnosticsContext(value);
            return new Scope(() => log.PopNestedDiagnosticsContext(_messageIdItem, value));
        }

        private class Scope : IDisposable
        {
            private readonly Action _end;

            public Scope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                _end();
            }
        }
    }
}
