/*
 * Holds a property address as separate text parts, from street number through to post code.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class PropertyAddress
    {
        public string StreetNumber { get; set; }
        public string StreetNumberTo { get; set; }
        public string StreetName { get; set; }
        public string StreetType { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        /// <summary>
        /// All seven parts start as empty strings, so a new address has no null fields.
        /// </summary>
        public PropertyAddress()
        {
            this.StreetNumber = string.Empty;
            this.StreetNumberTo = string.Empty;
            this.StreetName = string.Empty;
            this.StreetType = string.Empty;
            this.Suburb = string.Empty;
            this.State = string.Empty;
            this.PostCode = string.Empty;
        }
    }
}
