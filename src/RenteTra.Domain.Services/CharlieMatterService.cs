using RenteTra.Domain.ExtensionMethods;

namespace RenteTra.Domain.Services
{
    using RenteTra.Domain.Services.Properties;

    /// <summary>
    /// Serves the server's requests through one order client, kept for the life of the service.
    /// </summary>
    public class CharlieMatterService : ICharlieService
    {
        private OrderClient _orderClient;

        public void ServePelvaNix()
        {
            this.Log().InfoFormat("Connecting to {0}", Settings.Default.Server);
            _orderClient = new OrderClient(new ClientArguments { IntegrationKey = Settings.Default.IntegrationKey });
            _orderClient.Start();
        }
    }
}
