/*
 * Declares a single getter that returns a transport as an untyped object.
 */
namespace RenteTra.Domain.Interfaces
{
    public interface ITransportSetting
    {
        object GetTransport();
    }
}
