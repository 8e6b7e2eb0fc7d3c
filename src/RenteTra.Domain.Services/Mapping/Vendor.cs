/*
 * Has the same shape and defaults as Purchaser: names plus an address, both created new.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class Vendor
    {
        public Individual Individual { get; set; }
        public Address Address { get; set; }
        public Vendor()
        {
            this.Individual = new Individual();
            this.Address = new Address();
        }
    }
}
