using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// Message to deliver to import core
    /// </summary>
    [DataContract]
    public class OrderUpdateMessage:BaseMessage
    {
        /// <summary>
        /// Only the message id is set here. OrderId stays 0 and the string fields stay null until
        /// the caller assigns them.
        /// </summary>
        public OrderUpdateMessage(long messageId) : base(messageId)
        {
        }

        /// <summary>
        /// The order id that needs to be marked as sent in the Import Core system
        /// </summary>
        [JsonProperty("oi")]
        [DataMember]
        public int OrderId { get; set; }

        /// <summary>
        /// File extension 
        /// Text for text 
        /// HTML for html
        /// PDF for pdf (content should contain the base64 encode binary data)
        /// </summary>
        [JsonProperty("fe")]
        [DataMember]
        public string FileExtension { get; set; }

        /// <summary>
        /// The content sent to be posted to the Import Core system
        /// </summary>
        [JsonProperty("c")]
        [DataMember]
        public string Content{ get; set; }

        /// <summary>
        /// Depending on the delivery system configuration being used the file name needs to be added as by the order update so that
        /// the delivery systems can associate the file name attribute with the outcome
        /// </summary>
        [DataMember]
        [JsonProperty("fn")]
        public string FileName { get; set; }

    }
}
