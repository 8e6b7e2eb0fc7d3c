/*
 * Pairs a response string with a status; IMatterService returns it for both requests.
 */
namespace RenteTra.Domain.Interfaces
{
    public class MatterContainer
    {
        public string Response { get; set; }
        public MatterStatusEnum Status { get; set; }
    }
}
