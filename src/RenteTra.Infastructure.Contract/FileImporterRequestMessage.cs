using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// Message to request Import core to return a specific type of order
    /// </summary>
    [DataContract]
    public class FileImporterRequestMessage : BaseMessage
    {
        /// <summary>
        /// Only the message id is set here. RequestType and the optional fields stay null, and
        /// ClientId stays 0, until the caller assigns them. The JSON names are single letters, so a
        /// new field needs a name not already used here or in BaseMessage, which uses "mi" and
        /// "lmi". With Newtonsoft.Json, ClientId is always written, so 0 is sent when no client is
        /// meant. Of the properties shown, only RequestType decides which of the optional fields
        /// the receiver is expected to read.
        /// </summary>
        public FileImporterRequestMessage(long messageId) : base(messageId)
        {
        }

        /// <summary>
        /// The type of request being made
        /// MR for matter request
        /// GO for file number order request    
        /// DO for delivery order
        /// </summary>
        [JsonProperty("t")]
        [DataMember]
        public string RequestType { get; set; }

        /// <summary>
        /// The request matter
        /// Optional depeding on the type of request
        /// </summary>
        [JsonProperty("m")]
        [DataMember]
        public string Matter { get; set; }

        /// <summary>
        /// The file indentifier of the matter to retrieve from Import core
        /// Optional depeding on the type of request
        /// </summary>
        [JsonProperty("i")]
        [DataMember]
        public string FileIdentifier { get; set; }

        /// <summary>
        /// The contact id of the client whose files you want to scan for on ImportCore matched to the file.global_event_code
        /// Optional field
        /// </summary>
        [JsonProperty("c")]
        [DataMember]
        public int ClientId { get; set; }

        /// <summary>
        /// The delivery system to import order from
        /// Some systems require the ability to split clients into differnt locations
        /// Depeding on the delivery core setup each delivery system would have a configuration for processing different file types
        /// The result should be returned in the same order as is stored in ImportCore, as is the case with any other supported order types
        /// </summary>
        [JsonProperty("d")]
        [DataMember]
        public string DeliverySystem { get; set; }

        /// <summary>
        /// The name of the delivery system configuration setup to process the matched file
        /// For Legal Suite external the default delivery setup name "ManualDelivery"
        /// </summary>
        [JsonProperty("f")]
        [DataMember]
        public string FileAttachmentType { get; set; }

        /// <summary>
        /// The information track user name that needs to be used for connecting to ImportCore to get orders
        /// Orders should only be returned from ImportCore for the user matching the information track user
        /// When delivering orders ImportCore will fail to mark the order as sent if it is not from the user correctly configured in ImportCore
        /// </summary>
        [JsonProperty("u")]
        [DataMember]
        public string PelvaNixUsername { get; set; }
    }
}
