/*
 * Lists the log levels; the JSON converter writes each as its name, such as "Warn", rather than as
 * a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// Log levels to send performance log messages.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LogLevel
    {
        /// <summary>
        /// Numeric values follow declaration order, Debug 0 through Warn 5.
        /// </summary>
        [EnumMember]
        Debug,
        [EnumMember]
        Error,
        [EnumMember]
        Fatal,
        [EnumMember]
        Info,
        [EnumMember]
        Trace,
        [EnumMember]
        Warn
    }
}
