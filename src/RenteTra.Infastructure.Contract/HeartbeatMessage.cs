using Newtonsoft.Json;
using System;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// Describes the format of the message that is AZERO uses to monitor the listener.
    /// </summary>
    public class HeartbeatMessage
    {
        /// <summary>
        /// This class has no DataContract attribute, so only the JSON name "d" applies on the wire.
        /// </summary>
        [JsonProperty("d")]
        public DateTime MessageDateTime { get; set; }
    }
}
