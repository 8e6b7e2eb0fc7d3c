/*
 * Chooses the SignalR client transport named by the SignalrTransport setting and returns it as
 * object through ITransportSetting, or null when the setting names none of the three supported
 * transports.
 */
using RenteTra.Domain.ExtensionMethods;
using RenteTra.Domain.Interfaces;
using Microsoft.AspNet.SignalR.Client.Transports;
using System;

namespace RenteTra.Domain.Services
{
    using RenteTra.Domain.Services.Properties;

    public class TransportSetting : ITransportSetting
    {
        #region Methods
        public object GetTransport()
        {
            IClientTransport transport;
            TransportEnum transportEnum = TransportEnum.None;

            // Matching ignores case, so "websockets" and "WEBSOCKETS" both select
            // WebSocketTransport.
            ConverToTransportEnum(Settings.Default.SignalrTransport, out transportEnum);
            switch (transportEnum)
            {
                case TransportEnum.LongPolling:
                    transport = new LongPollingTransport();
                    break;
                case TransportEnum.ServerSentEvents:
                    transport = new ServerSentEventsTransport();
                    break;
                case TransportEnum.WebSockets:
                    transport = new WebSocketTransport();
                    break;
                // Any other parsed value lands here and returns null.
                default:
                    transport = null;
                    break;
            }
            return transport;
        }

        private void ConverToTransportEnum(string transport, out TransportEnum preferedTransport)
        {
            try
            {
                // TryParse reports an unparsable name by returning false instead of throwing, and
                // that result is ignored, leaving preferedTransport at the enum's default value.
                Enum.TryParse(transport, true, out preferedTransport);
            }
            catch (Exception ex)
            {
                this.Log().Fatal("Could not parse the Signalr Transport", ex);
                throw;
            }
        }
        #endregion
    }
}
