using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// This message is for managing remote debugging for more detailed logging purposes
    /// </summary>
    public class ConfigureRemoteDebuggingMessage:BaseMessage
    {
        /// <summary>
        /// ActivateLevels is not set here, so it keeps its default of false until the caller
        /// assigns it. The logMessageId is stored on the inherited LogMessageId property.
        /// </summary>
        public ConfigureRemoteDebuggingMessage(long messageId, long logMessageId, List<LogLevel> logLevels) : base(messageId)
        {
            // The list is stored as passed, and null is kept as null.
            this.LogLevels = logLevels;
            this.LogMessageId = logMessageId;
        }

        /// <summary>
        /// Log levels for log messages, when ActivateLevels is true the log messages to be sent to realvue
        ///</summary>
        [JsonProperty("lls")]
        [DataMember]
        public List<LogLevel> LogLevels { get; set; }

        /// <summary>
        /// Set the log level to be activated
        /// </summary>
        [JsonProperty("al")]
        [DataMember]
        public bool ActivateLevels { get; set; }
    }
}
