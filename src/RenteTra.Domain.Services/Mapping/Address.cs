/*
 * Holds a postal address as six string parts whose names match the PropertyAddress and vendor
 * Address keys in the mock mapping JSON.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class Address
    {
        public string StreetNumber { get; set; }
        public string StreetName { get; set; }
        public string StreetType { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        /// <summary>
        /// Every part starts as an empty string, so an unset field reads as "" rather than null.
        /// </summary>
        public Address()
        {
            this.StreetNumber = string.Empty;
            this.StreetName = string.Empty;
            this.StreetType = string.Empty;
            this.Suburb = string.Empty;
            this.State = string.Empty;
            this.PostCode = string.Empty;
        }
    }
}
