/*
 * Contract for reporting a mapping request's outcome, response text and status to a server.
 */
namespace RenteTra.Domain.Services.ApiClient
{
    public interface IITrackServerApiClient
    {
        void SendMappingResponse(int requestId, string response, string status, bool servesMultiple);
    }
}
