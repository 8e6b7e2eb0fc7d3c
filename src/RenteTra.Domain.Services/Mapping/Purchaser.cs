/*
 * Pairs a purchaser's names with an address, and creates both new so that neither starts null.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class Purchaser
    {
        public Individual Individual { get; set; }
        public Address Address { get; set; }
        public Purchaser()
        {
            this.Individual = new Individual();
            this.Address = new Address();
        }
    }
}
