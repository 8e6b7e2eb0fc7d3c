/*
 * Holds a value string paired with its description string.
 */
namespace RenteTra.Domain.Interfaces
{
    public class MatterItem
    {
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
