/*
 * Wraps one property reference string, which is empty by default.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class PropertyReference
    {
        public string Reference { get; set; }

        public PropertyReference()
        {
            this.Reference = string.Empty;
        }
    }
}
