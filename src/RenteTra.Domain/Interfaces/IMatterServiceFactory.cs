namespace RenteTra.Domain.Interfaces
{
    /// <summary>
    /// Hands the matter service registered under the given name.
    /// </summary>
    public interface IMatterServiceFactory
    {
        IMatterService CreateMatterService(string name);
    }
}
