/*
 * Resolves an instance by type; Program.Main and LoggingExtensions.Log reach one through
 * Locator.Current.
 */
namespace RenteTra.Domain.Interfaces
{
    public interface IServiceLocator
    {
        T GetInstance<T>();
    }
}
