/*
 * Drives an OrderClient by pushing hub messages through the fixture's server, then polling the
 * requests that server recorded. The tests assert on the HTTP posts, hub acknowledgements, raised
 * events and log lines that each message produces. The class fixture shares one started server and
 * one connected client across these tests. Tests that change AppSettings, Settings or the
 * server-bound log levels reset them in finally blocks, so later tests see the shipped
 * configuration. Pushed messages use numeric ids that differ between tests, so each search of the
 * recorded requests picks out only its own test's traffic.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using RenteTra.Domain;
using RenteTra.Domain.ExtensionMethods;
using RenteTra.Domain.Services;
using RenteTra.Domain.Services.Properties;
using RenteTra.Infastructure.Contract;
using Xunit;

namespace RenteTra.Tests
{
    /// <summary>
    /// What the order client does with each server message, run against the RenteTra server stand-in.
    /// </summary>
    public class OrderClientTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// xUnit's IClassFixture hands every test in this class the same instance, so its client
        /// and server persist between tests.
        /// </summary>
        private readonly StandInFixture _standIn;

        public OrderClientTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes as Base64, e.g. "ab" becomes "YWI=". Authorization values and
        /// pushed XML content are compared in this form.
        /// </summary>
        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The explicit string cast yields null when the header is absent, which the Authorization
        /// check on the start request relies on.
        /// </summary>
        private static string Header(JObject request, string name)
        {
            return (string)request["headers"][name];
        }

        [Fact]
        public void StartConnectsWithTheConfiguredKeyAndAnswersWithTokenAuthorization()
        {
            // The start request must carry this key verbatim, and the later mapping post must
            // carry its Base64 form.
            string key = Settings.Default.IntegrationKey.ToString();

            // Starts a second OrderClient, separate from the fixture's; its headers are checked
            // below.
            var charlie = Locator.Current.GetInstance<ICharlieService>();
            charlie.ServePelvaNix();

            // ICharlieService cannot stop the client it starts, so the test disposes it lest it answer the later tests' messages.
            using var client = (OrderClient)typeof(CharlieMatterService).GetField("_orderClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(charlie);
            // Once the state is Connected, ConnectionToken is set, so the start request can be
            // told apart from the fixture client's by its path.
            TestSetup.WaitFor(() => client.HubConnection.State == ConnectionState.Connected, "the started client to connect");
            JObject start = _standIn.WaitForReceived("/signalr/start", r => ((string)r["path"]).Contains(client.HubConnection.ConnectionToken));
            // This client's start request carries no Authorization header; it identifies itself by
            // integration key, machine name and client version.
            Assert.Null(Header(start, "Authorization"));
            Assert.Equal(key, Header(start, "integrationkey"));
            Assert.Equal(Environment.MachineName, Header(start, "machinename"));
            Assert.Equal("1.0.0.0", Header(start, "clientversion"));
            // The answer to request 101 must carry "Token " plus the Base64 key, unlike the
            // fixture's client, which answers with Bearer.
            _standIn.Push("MatterRequest", new MatterRequestMessage(101) { Type = "client" });
            _standIn.WaitForReceived("/api/mapping", r => (int)r["body"]["requestId"] == 101 && Header(r, "Authorization") == "Token " + Base64(key));
        }

        [Fact]
        public void ConnectionHeadersCarryTheClientArgumentsAndTheAccessToken()
        {
            // Picks the fixture's connection by the clientType header that its ClientArguments
            // set.
            JObject request = _standIn.WaitForReceived("/signalr/", r => Header(r, "clientType") == "RenteTra.Tests");

            // On the hub connection the token follows "Bearer " unencoded, whereas the mapping
            // posts carry its Base64 form.
            Assert.Equal("Bearer " + StandInFixture.AccessToken, Header(request, "Authorization"));
            Assert.Equal("9.9.9", Header(request, "clientversion"));
            Assert.Equal(_standIn.Client.LocalIPAddress(), Header(request, "ip"));
        }

        [Fact]
        public void AnEmptyIntegrationKeyIsRefusedAsInvalidCredentials()
        {
            // The layout is level|message|exception, so a Fatal entry without an exception ends in
            // a bare bar.
            var log = TestSetup.CaptureLog();
            // A ClientArguments with nothing set is expected to produce a Fatal "Invalid
            // credentials" log within 40 seconds and never reach Connected.
            using (var client = new OrderClient(new ClientArguments()))
            {
                client.Start();
                TestSetup.WaitFor(() => log.Logs.Contains("Fatal|Invalid credentials|"), "Invalid credentials", 40);
                Assert.NotEqual(ConnectionState.Connected, client.HubConnection.State);
            }
        }

        [Fact]
        public void ClientConnectsAgainAfterTheServerComesBack()
        {
            // The test waits for the client to drop before restarting the server, so the later
            // Connected state shows a real reconnect.
            _standIn.StopServer();
            TestSetup.WaitFor(() => _standIn.Client.HubConnection.State != ConnectionState.Connected, "the client to lose the server");
            _standIn.StartServer();

            // Allows 40 seconds instead of the default 20 for the reconnect.
            TestSetup.WaitFor(() => _standIn.Client.HubConnection.State == ConnectionState.Connected, "the client to connect again", 40);
            // An answer to request 111 shows that the new connection carries messages, not just
            // that State reads Connected.
            _standIn.Push("MatterRequest", new MatterRequestMessage(111) { Type = "client" });
            _standIn.WaitForReceived("/api/mapping", r => (int)r["body"]["requestId"] == 111);
        }

        [Fact]
        public void MatterRequestsArePostedWithTheirStatusAndBearerAuthorization()
        {
            // The three requests cover a client list, a known matter's mapping, and an unknown
            // matter.
            _standIn.Push("MatterRequest", new MatterRequestMessage(201) { Type = "client", ServesMultiple = true });
            _standIn.Push("MatterRequest", new MatterRequestMessage(202) { Type = "MATTER", Matter = "2016-0002 - QLD" });
            _standIn.Push("MatterRequest", new MatterRequestMessage(203) { Type = "MATTER", Matter = "2099-0001 - NONE", ServesMultiple = true });

            // Finds each answer by its requestId and requires Bearer plus the Base64 access token.
            // The body's response field is itself a JSON string, so it is parsed a second time.
            Func<int, JToken> answer = id => _standIn.WaitForReceived("/api/mapping",
                r => (int)r["body"]["requestId"] == id && Header(r, "Authorization") == "Bearer " + Base64(StandInFixture.AccessToken))["body"];
            JToken list = answer(201);
            Assert.Equal("RequestOK", (string)list["status"]);
            Assert.True((bool)list["servesMultiple"]);
            Assert.Equal(5, JObject.Parse((string)list["response"])["MatterList"].Count());
            JToken mapping = answer(202);
            Assert.Equal("RequestOK", (string)mapping["status"]);
            Assert.Equal("2016-0002 - QLD", (string)JObject.Parse((string)mapping["response"])["ClientReference"]);
            // The failed answer reports servesMultiple as false even though the request was pushed
            // with true, and its response holds an Error text.
            JToken failed = answer(203);
            Assert.Equal("FAILED", (string)failed["status"]);
            Assert.False((bool)failed["servesMultiple"]);
            Assert.NotEmpty((string)JObject.Parse((string)failed["response"])["Error"]);
        }

        [Fact]
        public void UpdateOrderSavesTheXmlUnlessDownloadIsOffAndAcknowledges()
        {
            // Both files are deleted first, so a file left by an earlier run can neither satisfy
            // nor break the assertions.
            string saved = Path.Combine(TestSetup.DropFolder, "order-301.xml");
            string notSaved = Path.Combine(TestSetup.DropFolder, "order-302.xml");
            Directory.CreateDirectory(TestSetup.DropFolder);
            File.Delete(saved);
            File.Delete(notSaved);

            // The XML travels Base64 encoded. The test reads the file only after the client's
            // MessageReceived(301, 3) acknowledgement arrives on the hub.
            _standIn.Push("UpdateOrder", new OrderUpdateMessage(301) { LogMessageId = 3, FileName = "order-301.xml", Content = Base64("<order id=\"301\" />") });
            _standIn.WaitForMessageReceived(301, 3);
            Assert.Equal("301", (string)System.Xml.Linq.XElement.Load(saved).Attribute("id"));

            // With DownloadXML false the update is still acknowledged, but no file is written; the
            // finally block restores true.
            ConfigurationManager.AppSettings["DownloadXML"] = "false";
            try
            {
                _standIn.Push("UpdateOrder", new OrderUpdateMessage(302) { LogMessageId = 4, FileName = "order-302.xml", Content = Base64("<order id=\"302\" />") });
                _standIn.WaitForMessageReceived(302, 4);
                Assert.False(File.Exists(notSaved));
            }
            finally
            {
                ConfigurationManager.AppSettings["DownloadXML"] = "true";
            }
        }

        [Fact]
        public void HeartbeatAndIConnectCommandRaiseTheirEvents()
        {
            DateTime? heartbeat = null;
            IConnectCommandMessage command = null;
            // Each handler only records the last value its event passed.
            _standIn.Client.OnHeartbeat += time => heartbeat = time;
            _standIn.Client.OnIConnectCommand += message => command = message;

            _standIn.Push("UpdateHeartbeat", new HeartbeatMessage { MessageDateTime = DateTime.UtcNow });
            var update = new IConnectCommandMessage { CommandName = IConnectCommandMessage.COMMAND_UPDATE };
            update.Parameters.Add("version", "2.0");
            _standIn.Push("ProcessIConnectCommand", update);

            // Waits on both values together, so the order in which the two events fire does not
            // matter.
            TestSetup.WaitFor(() => heartbeat != null && command != null, "both events");
            Assert.Equal(IConnectCommandMessage.COMMAND_UPDATE, command.CommandName);
            Assert.Equal("2.0", command.Parameters["version"]);
        }

        [Fact]
        public void RemoteDebuggingSendsLogEventsOfTheListedLevelsUntilSwitchedOff()
        {
            // Builds a matcher for /api/log posts whose message equals the given text.
            Func<string, Func<JObject, bool>> logged = text => r => (string)r["body"]["message"] == text;
            try
            {
                // ActivateLevels true turns on sending of Info and Warn events to the server. The
                // ids 401 and 4 identify the acknowledgement awaited next.
                _standIn.Push("ConfigureRemoteDebugging", new ConfigureRemoteDebuggingMessage(401, 4, new List<LogLevel> { LogLevel.Info, LogLevel.Warn }) { ActivateLevels = true });
                _standIn.WaitForMessageReceived(401, 4);
                this.Log().Info("remote debugging on");
                JObject sent = _standIn.WaitForReceived("/api/log", logged("remote debugging on"));
                Assert.Equal("Info", (string)sent["body"]["level"]);

                // Without ActivateLevels, the listed Info level is switched off and Warn stays on,
                // as the assertions below show.
                _standIn.Push("ConfigureRemoteDebugging", new ConfigureRemoteDebuggingMessage(402, 5, new List<LogLevel> { LogLevel.Info }));
                _standIn.WaitForMessageReceived(402, 5);
                this.Log().Info("remote debugging off");
                this.Log().Warn("remote debugging still on for warnings");
                // The warning was logged after the Info line. Awaiting the warning and then
                // another half second makes sure the missing Info post is absent, not just late.
                _standIn.WaitForReceived("/api/log", logged("remote debugging still on for warnings"));
                System.Threading.Thread.Sleep(500);
                Assert.False(_standIn.Received("/api/log").Any(logged("remote debugging off")));
            }
            finally
            {
                // Switches both levels off for the server whatever point the test reached, so
                // later tests post no log events.
                this.Log().Reconfigure(new List<LogLevel> { LogLevel.Info, LogLevel.Warn }, false);
            }
        }

        [Fact]
        public void FileImporterRunsTheToolWithEscapedArgumentsAndLogsItsOutput()
        {
            // The middle field is the NDC, which is expected to hold the request id while the
            // tool's output is logged.
            var log = TestSetup.CaptureLog("${level}|${ndc}|${message}");

            // The matter holds quotes and a trailing backslash; the expected output repeats them
            // unchanged.
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(501) { RequestType = "LIST", Matter = "He said \"hi\" C:\\dir\\" });
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(502) { RequestType = "FILE", Matter = "M 1", FileIdentifier = "F9" });

            // The expected line includes Environment.NewLine as part of the logged message.
            TestSetup.WaitFor(() => log.Logs.Contains("Info|501|send-list 501 He said \"hi\" C:\\dir\\" + Environment.NewLine), "the list request's output");
            TestSetup.WaitFor(() => log.Logs.Contains("Info|502|send-file 502 M 1 F9" + Environment.NewLine), "the file request's output");
        }

        [Fact]
        public void InvalidFileImporterRequestsAndAMissingToolAreLoggedAsErrorsAndRunNothing()
        {
            var log = TestSetup.CaptureLog("${level}|${ndc}|${message}");
            // Each invalid request is expected to log this text at Error, with its id as the NDC.
            const string invalid = "|File importer request message handled, but provided arguments were not valid.";

            // The four cases are FILE without a FileIdentifier, LIST without a Matter, request id
            // 0, and the unknown type GO.
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(503) { RequestType = "FILE", Matter = "M1" });
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(504) { RequestType = "LIST" });
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(0) { RequestType = "LIST", Matter = "M1" });
            _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(505) { RequestType = "GO", Matter = "M1" });
            foreach (string id in new[] { "503", "504", "0", "505" })
            {
                TestSetup.WaitFor(() => log.Logs.Contains("Error|" + id + invalid), "the error for " + id);
            }

            // A blank FileImporterLocation gives a separate not-configured error; the original
            // value is put back in the finally block.
            string tool = ConfigurationManager.AppSettings["FileImporterLocation"];
            ConfigurationManager.AppSettings["FileImporterLocation"] = "";
            try
            {
                _standIn.Push("FileImporterRequest", new FileImporterRequestMessage(506) { RequestType = "LIST", Matter = "M1" });
                TestSetup.WaitFor(() => log.Logs.Contains("Error|506|File importer request message handled, but importer is not configured"), "the missing tool's error");
            }
            finally
            {
                ConfigurationManager.AppSettings["FileImporterLocation"] = tool;
            }
            // No captured line holds the tool's "send-" output, so none of these requests ran the
            // tool.
            Assert.DoesNotContain(log.Logs, line => line.Contains("send-"));
        }

        [Fact]
        public void DisposeStopsTheConnection()
        {
            // Uses its own client, so disposing it leaves the fixture's shared client connected.
            OrderClient client = _standIn.Connect(new ClientArguments { IntegrationKey = Settings.Default.IntegrationKey });
            // The token is read before Dispose because HubConnection is expected to be null
            // afterwards.
            string token = client.HubConnection.ConnectionToken;

            client.Dispose();

            // Dispose is expected to send the SignalR abort request that carries this connection's
            // token.
            _standIn.WaitForReceived("/signalr/abort", r => ((string)r["path"]).Contains(token));
            Assert.Null(client.HubConnection);
        }
    }
}
