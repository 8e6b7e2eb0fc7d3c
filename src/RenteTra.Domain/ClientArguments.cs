using System;

namespace RenteTra.Domain
{
    /// <summary>
    /// What the order client tells the server about itself when it connects.
    /// </summary>
    public class ClientArguments
    {
        public Guid IntegrationKey { get; set; }
        public string AccessToken { get; set; }
        public string WindowsClientVersion { get; set; }
        public string ClientType { get; set; }
    }
}
