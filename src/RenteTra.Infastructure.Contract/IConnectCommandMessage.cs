/*
 * Holds a named command plus string parameters for the IConnect process, serialized to JSON under
 * the short keys "n" and "p".
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// IConnect process messages
    /// </summary>
    [DataContract]
    public class IConnectCommandMessage
    {
        public const string COMMAND_UPDATE = "Update";

        public IConnectCommandMessage()
        {
            // Starts with an empty dictionary so parameters can be added without a null check.
            Parameters = new Dictionary<string, string>();
        }

        [DataMember]
        [JsonProperty("n")]
        public string CommandName { get; set; }

        [DataMember]
        [JsonProperty("p")]
        public IDictionary<string, string> Parameters { get; set; }
    }
}
