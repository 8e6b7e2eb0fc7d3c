namespace RenteTra.Domain.Interfaces
{
    /// <summary>
    /// Answers the server's matter list and matter mapping requests.
    /// </summary>
    public interface IMatterService
    {
        MatterContainer GetMatterList();
        MatterContainer GetMapping(string matter);
    }
}
