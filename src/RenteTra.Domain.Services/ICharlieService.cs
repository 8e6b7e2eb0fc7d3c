/*
 * Declares one parameterless operation, ServePelvaNix, that returns nothing.
 */
namespace RenteTra.Domain.Services
{
    public interface ICharlieService
    {
        void ServePelvaNix();
    }
}
