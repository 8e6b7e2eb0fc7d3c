/*
 * Hands out logging services that wrap an NLog logger, named by the type's full name, in a
 * LoggerAdapter carrying the caller's identity.
 */
using RenteTra.Domain.Interfaces;
using System;
using NLog;

namespace RenteTra.Infrastructure.Logging
{
    public class LogManager : ILogManager
    {
        private static readonly ILogManager _logManager;
        static LogManager()
        {
            _logManager = new LogManager();
        }
        public ILoggingService GetLogger(Type type, string identity)
        {
            return new LoggerAdapter(NLog.LogManager.GetLogger(type.FullName), identity);
        }

        public ILoggingService GetLogger<T>(string identity)
        {
            // Delegates to the shared static instance built once in the static constructor.
            return _logManager.GetLogger(typeof(T), identity);
        }
    }
}
