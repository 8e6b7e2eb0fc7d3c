/*
 * Declares stopping a service by name, given a timeout in milliseconds.
 */
namespace RenteTra.Domain.Interfaces
{
    public interface IServiceController
    {
        void StopService(string serviceName, int timeoutMilliseconds);
    }
}
