/*
 * Holds a person's given name, second given name and surname, each defaulting to an empty string.
 */
namespace RenteTra.Domain.Services.Mapping
{
    public class Individual
    {
        public string GivenName { get; set; }
        public string GivenName2 { get; set; }
        public string Surname { get; set; }
        public Individual()
        {
            this.GivenName = string.Empty;
            this.GivenName2 = string.Empty;
            this.Surname = string.Empty;
        }
    }
}
