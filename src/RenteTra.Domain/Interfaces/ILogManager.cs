/*
 * Gives out loggers by type, with an identity string; LoggingExtensions.Log passes
 * Environment.UserName.
 */
using System;

namespace RenteTra.Domain.Interfaces
{
    public interface ILogManager
    {
        ILoggingService GetLogger(Type type, string identity);
        ILoggingService GetLogger<T>(string identity);
    }
}
