namespace RenteTra.Domain.Interfaces
{
    /// <summary>
    /// Serialises as {"Error": message}, the shape of the services' own error responses.
    /// </summary>
    public class MatterError
    {
        public MatterError(string message)
        {
            Error = message;
        }

        public string Error { get; set; }
    }
}
