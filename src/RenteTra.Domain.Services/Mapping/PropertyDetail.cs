/*
 * Describes one property within a matter: its address, location details, title references,
 * parties, settlement figures and agent details. It nests PropertyAddress, PropertyReference,
 * CrownAllotment, Vendor and Purchaser, and the constructor builds all of them, so a new detail
 * can be filled in directly.
 */
using System.Collections.Generic;

namespace RenteTra.Domain.Services.Mapping
{
    public class PropertyDetail
    {
        public PropertyAddress PropertyAddress { get; set; }
        public string Council { get; set; }
        public string County { get; set; }
        public string Parish { get; set; }
        public string NatureOfProperty { get; set; }
        public List<PropertyReference> PropertyReferences { get; set; }
        public List<string> LotPlans { get; set; }
        public List<string> VolumeFolios { get; set; }
        public CrownAllotment CrownAllotment { get; set; }
        public List<string> Proprietors { get; set; }
        public List<Vendor> Vendors { get; set; }
        public List<Purchaser> Purchasers { get; set; }
        /// <summary>
        /// Settlement date, time, area and purchase price are kept as plain text, so no parsing or
        /// format check happens here.
        /// </summary>
        public string SettlementDate { get; set; }
        public string SettlementTime { get; set; }
        public string Area { get; set; }
        public string Reason { get; set; }
        public string PurchasePrice { get; set; }
        public List<string> MapReferences { get; set; }
        public List<string> AgentDetails { get; set; }
        
        /// <summary>
        /// Every nested object and list is created up front, so no member of a new detail is null.
        /// </summary>
        public PropertyDetail()
        {
            this.PropertyAddress = new PropertyAddress();
            this.Council = string.Empty;
            this.County = string.Empty;
            this.Parish = string.Empty;
            this.NatureOfProperty = string.Empty;
            this.PropertyReferences = new List<PropertyReference>(0);
            this.LotPlans = new List<string>(0);
            this.VolumeFolios = new List<string>(0);
            // Only Section is set here; any other CrownAllotment members keep their own defaults.
            this.CrownAllotment = new CrownAllotment() { Section = string.Empty };
            this.Proprietors = new List<string>(0);
            this.Vendors = new List<Vendor>(0);
            this.Purchasers = new List<Purchaser>(0);
            this.SettlementDate = string.Empty;
            this.SettlementTime = string.Empty;
            this.Area = string.Empty;
            this.Reason = string.Empty;
            this.PurchasePrice = string.Empty;
            this.MapReferences = new List<string>(0);
            this.AgentDetails = new List<string>(0);
        }
    }
}
