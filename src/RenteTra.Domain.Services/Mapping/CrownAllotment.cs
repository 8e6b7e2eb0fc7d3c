/*
 * Holds a crown allotment section, which starts empty rather than null.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class CrownAllotment
    {
        public string Section { get; set; }

        public CrownAllotment()
        {
            this.Section = string.Empty;
        }
    }
}
