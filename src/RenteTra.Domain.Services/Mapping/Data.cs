/*
 * Root of the mapped matter data. It holds the client and retailer references, a description, the
 * matter type and a flag, along with lists of property details, individuals and organisation
 * names.
 */
using System.Collections.Generic;

namespace RenteTra.Domain.Services.Mapping
{
    public class Data
    {
        public string ClientReference { get; set; }
        public string RetailerReference { get; set; }
        public string MatterDetailDescription { get; set; }
        public List<PropertyDetail> PropertyDetails { get; set; }
        public List<Individual> Individuals { get; set; }
        public List<string> Organisations { get; set; }
        public string MatterType { get; set; }
        public bool IsIConnect { get; set; } 
        /// <summary>
        /// Every string starts empty and every list starts empty, so a new instance has no null
        /// members, and IsIConnect starts false.
        /// </summary>
        public Data()
        {
            this.IsIConnect = false;
            this.ClientReference = string.Empty;
            this.RetailerReference = string.Empty;
            this.MatterDetailDescription = string.Empty;
            this.PropertyDetails = new List<PropertyDetail>(0);
            this.Individuals = new List<Individual>(0);
            this.Organisations = new List<string>(0);
            this.MatterType = string.Empty;
        }
    }
}
