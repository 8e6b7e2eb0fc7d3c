using System;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenteTra.Domain;
using RenteTra.Domain.Services;
using RenteTra.Domain.Services.Properties;

namespace RenteTra.Tests
{
    /// <summary>
    /// The RenteTra server stand-in on its loopback address, and one order client connected to it.
    /// </summary>
    public class StandInFixture : IDisposable
    {
        public const string AccessToken = "test-token";
        private readonly HttpClient _http = new HttpClient { BaseAddress = new Uri(RenteTraServer.Program.Url) };
        private WebApplication _server;

        public StandInFixture()
        {
            TestSetup.Register();
            StartServer();
            Client = Connect(new ClientArguments
            {
                IntegrationKey = Settings.Default.IntegrationKey,
                AccessToken = AccessToken,
                WindowsClientVersion = "9.9.9",
                ClientType = "RenteTra.Tests"
            });
        }

        public OrderClient Client { get; }

        public void StartServer()
        {
            _server = RenteTraServer.Program.Create(new string[0]);
            _server.StartAsync().Wait();
        }

        public void StopServer()
        {
            _server.StopAsync().Wait();
            _server.DisposeAsync().AsTask().Wait();
        }

        public OrderClient Connect(ClientArguments arguments)
        {
            var client = new OrderClient(arguments);
            client.Start();
            TestSetup.WaitFor(() => client.HubConnection.State == ConnectionState.Connected, "the client to connect");
            return client;
        }

        public void Push(string method, object message)
        {
            _http.PostAsync("/push/" + method, new StringContent(JsonConvert.SerializeObject(message))).Result.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// The requests to the path that the stand-in has recorded.
        /// </summary>
        public JObject[] Received(string path)
        {
            return JArray.Parse(_http.GetStringAsync("/received").Result).Cast<JObject>()
                .Where(r => ((string)r["path"]).StartsWith(path)).ToArray();
        }

        /// <summary>
        /// Waits until the stand-in has recorded a request to the path that matches, and returns it.
        /// </summary>
        public JObject WaitForReceived(string path, Func<JObject, bool> match)
        {
            JObject found = null;
            TestSetup.WaitFor(() => (found = Received(path).FirstOrDefault(match)) != null, path);
            return found;
        }

        /// <summary>
        /// Waits until the client has acknowledged the message on the hub.
        /// </summary>
        public void WaitForMessageReceived(long messageId, long logMessageId)
        {
            WaitForReceived("/signalr/send", r => (string)r["body"]["M"] == "MessageReceived"
                && r["body"]["A"].ToObject<long[]>().SequenceEqual(new[] { messageId, logMessageId }));
        }

        public void Dispose()
        {
            Client.Dispose();
            StopServer();
        }
    }
}
