namespace RenteTra.Domain.Interfaces
{
    /// <summary>
    /// None comes first, so it is the value a failed parse leaves.
    /// </summary>
    public enum TransportEnum
    {
        None,
        LongPolling,
        ServerSentEvents,
        WebSockets
    }
}
