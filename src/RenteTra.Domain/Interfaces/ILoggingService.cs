/*
 * Declares the logger that LoggingExtensions.Log gets from ILogManager. It has two sets of enabled
 * flags, one flag per level in each set, and context operations that LoggingExtensions uses in
 * pairs. It offers plain, with-exception and format message methods for every level, and a
 * reconfiguration that takes a list of levels and an activate flag.
 */
using System;
using System.Collections.Generic;

namespace RenteTra.Domain.Interfaces
{
    public interface ILoggingService
    {
        bool IsDebugEnabledToSendToServer { get; }
        bool IsInfoEnabledToSendToServer { get; }
        bool IsWarnEnabledToSendToServer { get; }
        bool IsErrorEnabledToSendToServer { get; }
        bool IsFatalEnabledToSendToServer { get; }
        bool IsTraceEnabledToSendToServer { get; }

        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        bool IsTraceEnabled { get; }

        /// <summary>
        /// LoggingExtensions.ConnectionContext sets the item "ConnectionId" here, then calls
        /// RemoveDiagnosticsContext with the same item when its scope is disposed.
        /// </summary>
        void SetDiagnosticsContext(string item, string value);
        void RemoveDiagnosticsContext(string item);
        /// <summary>
        /// LoggingExtensions.MessageActivity pushes the message id as text. On dispose it pops with
        /// the item "MessageId" and that same text.
        /// </summary>
        void PopNestedDiagnosticsContext(string item, string value);
        void PushNestedDiagnosticsContext(string item);

        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
        void Fatal(object message);
        void Fatal(object message, Exception exception);
        void FatalFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void WarnFormat(string format, params object[] args);
        void Trace(object message);
        void Trace(object message, Exception exception);
        void TraceFormat(string format, params object[] args);

        void Reconfigure(List<RenteTra.Infastructure.Contract.LogLevel> loglevels, bool activate);
    }
}
