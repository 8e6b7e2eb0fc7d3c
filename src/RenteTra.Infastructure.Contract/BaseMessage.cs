using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    ///  Describes basic elements of all messages
    /// </summary>
    [DataContract]
    public class BaseMessage
    {
        /// <summary>
        /// Every message derived from this class must pass a message id to this constructor.
        /// </summary>
        public BaseMessage(long messageId) 
        {
            // LogMessageId is not set here and stays 0 unless a derived constructor or caller
            // assigns it.
            MessageId = messageId;
        }

        /// <summary>
        /// Incrementing number identifying the current message
        /// </summary>
        [JsonProperty("mi")]
        [DataMember]
        public long MessageId { get; set; }

        /// <summary>
        /// Incrementing number identifying the log message, the log message is loaded into realvue after each execution.
        /// </summary>
        [JsonProperty("lmi")]
        [DataMember]
        public long LogMessageId { get; set; }
    }
}
