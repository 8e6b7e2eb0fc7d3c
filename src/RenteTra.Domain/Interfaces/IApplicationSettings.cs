/*
 * Declares no members at all; ApplicationSettings implements it with an empty class.
 */
namespace RenteTra.Domain.Interfaces
{
    public interface IApplicationSettings
    {
    }
}
