using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RenteTra.Infastructure.Contract
{
    /// <summary>
    /// The contract for requesting matter lookup from Import Core to be used for mapping
    /// </summary>
    [DataContract]
    public class MatterRequestMessage : BaseMessage
    {
        /// <summary>
        /// Only the message id is set here. Matter, Type and IntegrationKey stay null, and
        /// ServesMultiple stays false, until assigned.
        /// </summary>
        public MatterRequestMessage(long messageId) : base(messageId)
        {  }


        /// <summary>The matter that needs to be mapped in RealVue</summary>
        [JsonProperty("m")]
        [DataMember]
        public string Matter { get; set; }


        /// <summary>
        /// The lookup type to be used 'client' or 'attorney'
        /// </summary>
        [JsonProperty("t")]
        [DataMember]
        public string Type { get; set; }

        /// <summary>Used to locate the interface object in the SIS configuration for RealVue.</summary>
        [JsonProperty("i")]
        [DataMember]
        public string IntegrationKey { get; set; }

        /// <summary>
        /// Determines whether to load matters for multiple contacts if several are matched based on mapping configuration
        /// </summary>
        [JsonProperty("mt")]
        [DataMember]
        public bool ServesMultiple { get; set; }
    }
}
