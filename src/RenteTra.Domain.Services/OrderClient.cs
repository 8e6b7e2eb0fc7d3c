/*
 * Keeps a SignalR connection open to the configured server's "order" hub and turns server pushes
 * into local work. The constructor sets identifying headers, creates the hub proxy and registers
 * one handler per server method, so all of this is in place before Start opens the connection.
 * Start connects over long polling. After that, each transition to Disconnected waits a random
 * number of seconds and connects again. Order updates are written to disk as XML, matter requests
 * are answered through the API client, file importer requests run an external tool, and heartbeats
 * and commands are raised as events. Dispose detaches the state handler before stopping, so
 * shutting down does not start another connection attempt.
 */
namespace RenteTra.Domain.Services
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using System.Dynamic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using ExtensionMethods;
    using Infastructure.Contract;
    using Interfaces;
    using Microsoft.AspNet.SignalR.Client;
    using Microsoft.AspNet.SignalR.Client.Hubs;
    using Microsoft.AspNet.SignalR.Client.Transports;
    using Newtonsoft.Json;
    using Domain.Services.ApiClient;

    using Newtonsoft.Json.Linq;



    public class OrderClient : IDisposable
    {
        #region Fields

        /// <summary>
        /// The false argument keeps the configured URL as given instead of appending the default
        /// /signalr path. Dispose sets this public field to null, so code that reads it after
        /// disposal must check for null, as TryGetConnectionId does.
        /// </summary>
        public HubConnection HubConnection =
                    new HubConnection(Properties.Settings.Default.Server, false);

        /// <summary>
        /// Source of the random reconnect delay, so that many clients dropped together do not all
        /// reconnect at the same moment.
        /// </summary>
        private readonly Random _randonReconnect = new Random();

        /// <summary>
        /// Created in the constructor for the "order" hub. It receives the server pushes below and
        /// carries the "MessageReceived" acknowledgements back to the server.
        /// </summary>
        private IHubProxy _hubProxy;

        /// <summary>
        /// Each handle returned by IHubProxy.On is kept so that Dispose can detach its handler.
        /// </summary>
        private IDisposable _matterRequest;

        private IDisposable _heartbeatSub;

        private IDisposable _messageSub;

        private IDisposable _iconnectCommandSub;
        
        private IDisposable _activateRemoteDebugging;

        private IDisposable _desactivateRemoteDebugging;

        private IDisposable _fileImporterRequestSub;
        
        /// <summary>
        /// Matter responses are sent through this client instead of the hub proxy.
        /// </summary>
        private IITrackServerApiClient _apiClient;

        private bool _disposed;
        #endregion

        /// <summary>
        /// Raised with the local UTC receive time of each heartbeat; the server's payload is
        /// ignored.
        /// </summary>
        public event Action<DateTime> OnHeartbeat;
        public event Action<Exception> OnError;
        public event Action<IConnectCommandMessage> OnIConnectCommand;

        #region Constructor

        /// <summary>
        /// Headers must be added before Start because they are sent with the connection requests.
        /// Handlers are registered here for the same reason: pushes that arrive before registration
        /// are not dispatched.
        /// </summary>
        public OrderClient(ClientArguments clientArgument)
        {
            // This is a static event, so it holds this instance until Dispose unsubscribes it.
            TaskScheduler.UnobservedTaskException += 
                new EventHandler<UnobservedTaskExceptionEventArgs>(TaskScheduler_UnobservedTaskException);

            this.HubConnection.TraceLevel = TraceLevels.All;
            this.HubConnection.TraceWriter = Console.Out;

            this.HubConnection.ConnectionSlow += this.HubConnectionOnConnectionSlow;
            this.HubConnection.StateChanged += this.HubConnectionOnStateChanged;
            this.HubConnection.Reconnected += this.HubConnectionOnReconnected;
            this.HubConnection.Reconnecting += this.HubConnectionOnReconnecting;
            this.HubConnection.Closed += this.HubConnectionOnClosed;
            this.HubConnection.Error += this.HubConnectionOnError;
            this.HubConnection.Headers.Add("integrationkey", clientArgument.IntegrationKey.ToString());
            _apiClient = new RenteTraServerApiClient(clientArgument);
            // The bearer header is added only when a token is present, which allows a connection
            // with just the integration key.
            if (!string.IsNullOrEmpty(clientArgument.AccessToken))
            {
                this.HubConnection.Headers.Add("Authorization", "Bearer " + clientArgument.AccessToken);
            }

           


            this.HubConnection.Headers.Add("machinename", Environment.MachineName);
            // LocalIPAddress returns an empty string when no IPv4 address is found, so this header
            // may be empty.
            this.HubConnection.Headers.Add("ip", this.LocalIPAddress());

            // If a header cannot be added, the error is logged and construction continues; a
            // failure on clientversion also skips clientType.
            try
            {
                if (!string.IsNullOrEmpty(clientArgument.WindowsClientVersion))
                {
                    this.HubConnection.Headers.Add("clientversion", clientArgument.WindowsClientVersion);
                }
                else
                {
                    // Falls back to the version of the executing assembly when the caller supplies
                    // none.
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    this.HubConnection.Headers.Add("clientversion", version.ToString());
                }

                this.HubConnection.Headers.Add("clientType", clientArgument.ClientType);
            }
            catch (Exception ex)
            {
                this.Log().Error(ex);
            }

            // The hub name must match the server hub, or none of the pushes below will arrive.
            this._hubProxy = this.HubConnection.CreateHubProxy("order");

            // Setup message handlers
            this._matterRequest = _hubProxy.On<MatterRequestMessage>("MatterRequest", MatterRequest);
            // Each string is the method name the server calls on clients, and the type parameter
            // is the shape its single argument is deserialized into.
            this._messageSub = this._hubProxy.On<OrderUpdateMessage>("UpdateOrder", this.UpdateOrder);
            this._heartbeatSub = this._hubProxy.On<HeartbeatMessage>("UpdateHeartbeat", this.OnHeartbeatMessage);
            this._iconnectCommandSub = this._hubProxy.On<IConnectCommandMessage>("ProcessIConnectCommand", this.ProcessIConnectCommand);
            this._activateRemoteDebugging = this._hubProxy.On<ConfigureRemoteDebuggingMessage>("ConfigureRemoteDebugging", this.ConfigureRemoteDebugging);
            this._fileImporterRequestSub = this._hubProxy.On<FileImporterRequestMessage>("FileImporterRequest", this.FileImporterRequest);

            this.Log().Debug("Connect: new client instanciated");
        }

        #endregion

        /// <summary>
        /// Logs the exception as fatal and marks it observed, so the runtime does not escalate it
        /// when the faulted task is collected.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            this.Log().Fatal(e.Exception);
            e.SetObserved();
        }

        #region HubConnection events
   
        /// <summary>
        /// Connects at once, with no delay; later reconnects go through the parameterless overload.
        /// </summary>
        public Task Start()
        {
            return ConnectRandomly(0);
        }

        /// <summary>
        /// Random.Next excludes its upper bound. A setting of 7 gives a delay of 1 to 6 seconds,
        /// and a setting below 1 makes Next throw ArgumentOutOfRangeException.
        /// </summary>
        private async Task ConnectRandomly()
        {
            int randomReconnecTime = _randonReconnect.Next(1, Properties.Settings.Default.ReconnectAfterMaximumSeconds); //Random time between 1 and 6 seconds
            await ConnectRandomly(randomReconnecTime);
        }

        /// <summary>
        /// Waits the given number of seconds and then starts the connection. Errors are logged and
        /// not rethrown, so the returned Task completes normally whether or not the connection was
        /// made.
        /// </summary>
        private async Task ConnectRandomly(int randomReconnecTime)
        {
           
            try
            {
                var settings = Locator.Current.GetInstance<ITransportSetting>();
                // The transport is fixed to long polling rather than negotiated.
                LongPollingTransport transport = new LongPollingTransport();

                this.Log().InfoFormat("Retrying to connect in {0} seconds", randomReconnecTime);

                // The delay is given in seconds and converted here; for example, 3 becomes 3000
                // ms.
                Thread.Sleep(randomReconnecTime * 1000);

                // HubConnection.Start runs on the thread pool, and this method awaits its
                // completion.
                await Task.Run(async () =>
                    {
                        this.Log().Debug("Starting SignalR Hub Connection");

                        if (transport != null)
                        {
                            this.Log().InfoFormat("Signalr is using the transport {0}", transport.Name);
                            await this.HubConnection.Start(transport).ConfigureAwait(false);
                        }
                        else
                            {
                            await this.HubConnection.Start().ConfigureAwait(false);
                            }

                        this.Log().Debug("Started SignalR Hub Connection");
                    });
            }
            catch (HttpClientException httpEx)
            {
                // Bad credentials are logged as fatal and this attempt ends quietly; other HTTP
                // failures are logged with their details.
                if (httpEx.Response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.Log().FatalFormat("Invalid credentials");
                    return;
                }

                this.Log().Fatal(httpEx);
            }
            catch (Exception ex)
            {
                this.Log().Error(ex);
            }
        }

        /// <summary>
        /// Passes SignalR errors to OnError subscribers. Exceptions thrown by a subscriber are
        /// caught and logged so they do not reach the connection's error path.
        /// </summary>
        private void HubConnectionOnError(Exception exception)
        {
            using (this.Log().ConnectionContext(this.TryGetConnectionId()))
            {
                try
                {
                    this.Log().Error("Error received from SignalR", exception);

                    if (this.OnError != null)
                    {
                        this.OnError(exception);
                    }
                }
                catch (Exception ex)
                {
                    this.Log().Error(nameof(OnError), ex);
                }
            }
        }

        private async void HubConnectionOnClosed()
        {
        }

        private void HubConnectionOnReceived(string s)
        {
        }

        private void HubConnectionOnReconnecting()
        {
        }

        private void HubConnectionOnReconnected()
        {
        }      

        /// <summary>
        /// This is the reconnect loop: every transition into Disconnected, including a failed
        /// start, waits a random delay and tries again. Dispose detaches this handler before
        /// stopping the connection.
        /// </summary>
        private async void HubConnectionOnStateChanged(StateChange stateChange)
        {
            this.Log().InfoFormat("Connection state has changed from {0} to {1} on Connection {2}", 
                stateChange.OldState, stateChange.NewState, this.TryGetConnectionId());

            

            switch (stateChange.NewState)
            {
                case ConnectionState.Connecting:
                    this.Log().Info("SignalRHubConnectionOnStateChanged:Connecting");
                    break;

                case ConnectionState.Connected:
                    this.Log().Info("SignalRHubConnectionOnStateChanged:Connected");
                    break;

                case ConnectionState.Reconnecting:
                    this.Log().Warn("SignalRHubConnectionOnStateChanged:Reconnecting");
                    break;

                case ConnectionState.Disconnected:
                    this.Log().Error("SignalRHubConnectionOnStateChanged:Disconnected");
                    // Runs the parameterless overload, which picks a random delay before
                    // connecting.
                    await this.ConnectRandomly();
                    break;
            }
        }

        /// <summary>
        /// The connection id is attached to the log context so the warning can be matched with
        /// server-side traces.
        /// </summary>
        private void HubConnectionOnConnectionSlow()
        {
            using (this.Log().ConnectionContext(TryGetConnectionId()))
            {
                this.Log().WarnFormat("Connection is slow");
            }
        }
        #endregion

        /// <summary>
        /// Uses the client's own UTC time, not a value from the message.
        /// </summary>
        private void OnHeartbeatMessage(HeartbeatMessage obj)
        {
            using (this.Log().ConnectionContext(this.TryGetConnectionId()))
            {
                try
                {
                    DateTime result = DateTime.UtcNow;
                    this.Log().DebugFormat("Heartbeat message received {0}", result);

                    if (this.OnHeartbeat != null)
                    {
                        this.OnHeartbeat(result);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by an OnHeartbeat subscriber end here and do not reach
                    // SignalR.
                    this.Log().Error("Error calling OnHeartbeat",ex);
                }
            }
        }

        #region Message methods

        /// <summary>
        /// Content holds base64-encoded UTF-8 XML. It is decoded and parsed, saved unless disabled,
        /// logged and then acknowledged. Any failure in decoding, parsing or saving goes to the
        /// catch, and no acknowledgement is sent.
        /// </summary>
        public void UpdateOrder(OrderUpdateMessage message)
        {
            using (this.Log().ConnectionContext(this.TryGetConnectionId()))
            using (this.Log().MessageActivity(message.MessageId))
            {
                try
                {
                    byte[] data = Convert.FromBase64String(message.Content);
                    string decodeXML = Encoding.UTF8.GetString(data);

                    // Save file to disk
                    XElement content = XElement.Parse(decodeXML);
                    // Parsing happens before the save, so malformed XML never reaches disk.
                    IFileHelper file = Locator.Current.GetInstance<IFileHelper>();

                    // Saving is on by default. A missing or empty DownloadXML keeps it on, and any
                    // other value than exactly "true" (for example "True") turns it off.
                    bool downloadXML = true;
                    string value = ConfigurationManager.AppSettings["DownloadXML"];
                    if (!string.IsNullOrEmpty(value))
                    {
                        downloadXML = value == "true";
                    }

                    if (downloadXML)
                    {
                        file.Save(content, message.FileName);
                    }

                    this.Log().InfoFormat(
                    "FileName: {0} XML: {1} on connection id {2}"
                    , message.FileName, message.Content, TryGetConnectionId());

                    // Echoes both ids back so the server can mark this message as delivered. The
                    // returned Task is not awaited here.
                    _hubProxy.Invoke("MessageReceived", message.MessageId, message.LogMessageId);
                }
                catch (Exception e)
                {
                    this.Log().Error(e);
                }
            }
        }

        /// <summary>
        /// Looks up a matter mapping or the full matter list and sends the result through the API
        /// client. On any exception it sends a FAILED response instead, with the error message
        /// serialized as JSON.
        /// </summary>
        public void MatterRequest(MatterRequestMessage message)
        {
            using (this.Log().ConnectionContext(this.TryGetConnectionId()))
            using (this.Log().MessageActivity(message.MessageId))
            {
                try
                {
                    this.Log().InfoFormat("Matter Request received - Type : {0}, Matter : {1} ", message.Type, message.Matter);

                    MatterContainer matterContainer = null;
                    var matterServiceFactory = Locator.Current.GetInstance<IMatterServiceFactory>();

                    // The comparison ignores case. A missing useMock setting compares unequal to
                    // "true" and selects the configured service.
                    bool useMock = (string.Compare(ConfigurationManager.AppSettings["useMock"], "true", ignoreCase: true) == 0);
                    var matterService = matterServiceFactory.CreateMatterService(useMock ? ServiceNames.TestMatterService : ConfigurationManager.AppSettings["MatterService"]);

                    // Only the exact, case-sensitive "MATTER" fetches one mapping; every other
                    // Type value fetches the whole list.
                    if (message.Type == "MATTER")
                    {
                        matterContainer = matterService.GetMapping(message.Matter);
                    }
                    else
                    {
                        matterContainer = matterService.GetMatterList();
                    }

                    _apiClient.SendMappingResponse(
                        (int)message.MessageId,
                        matterContainer.Response,
                        matterContainer.Status.ToString()
                        , message.ServesMultiple);
                }
                catch(Exception ex)
                {
                    this.Log().Error(ex);
                   // The failure response always sends false for ServesMultiple, whatever the
                   // request carried.
                   MatterError matterError = new MatterError(ex.Message);
                    string json = JsonConvert.SerializeObject(matterError);

                    _apiClient.SendMappingResponse(
                    (int)message.MessageId,
                    json,
                    MatterStatusEnum.FAILED.ToString(),false);
                }
               
            }
        }

        /// <summary>
        /// The tool path comes from FileImporterLocation on every request, so a changed setting
        /// takes effect without a restart.
        /// </summary>
        public void FileImporterRequest(FileImporterRequestMessage message)
        {
            using (this.Log().ConnectionContext(this.TryGetConnectionId()))
            using (this.Log().MessageActivity(message.MessageId))
            {
                try
                {
                    var externalFileImporterPath = ConfigurationManager.AppSettings["FileImporterLocation"];
                    HandleFileImporterRequest(message, externalFileImporterPath);

                }
                catch (Exception e)
                {
                    this.Log().Error(e);
                }
            }
        }

        /// <summary>
        /// Builds the command line first and starts the tool only when the request validates.
        /// Matter must be non-blank and MessageId nonzero. "LIST" needs nothing more, "FILE" also
        /// needs FileIdentifier, and any other RequestType is rejected. For example, FILE with id
        /// 42, Matter a"b and FileIdentifier x gives: send-file 42 "a\"b" "x".
        /// </summary>
        private void HandleFileImporterRequest(FileImporterRequestMessage message, string externalFileImporterToolLocation)
        {
            if (!string.IsNullOrWhiteSpace(externalFileImporterToolLocation))
            {
                this.Log().Info("File importer message request received: Starting external FileImporter tool");

                // All three streams are redirected and no window is shown, so the tool runs
                // silently and its output ends up in the log.
                var processStartInfo = new ProcessStartInfo(externalFileImporterToolLocation)
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    ErrorDialog = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                };

                var isMessageValid = !string.IsNullOrWhiteSpace(message.Matter) && message.MessageId != 0;

                switch (message.RequestType)
                {
                    case "LIST":
                        processStartInfo.Arguments = $"send-list {message.MessageId} \"{EscapeArgument(message.Matter)}\" ";
                        break;
                    case "FILE":
                        processStartInfo.Arguments = $"send-file {message.MessageId} \"{EscapeArgument(message.Matter)}\" \"{EscapeArgument(message.FileIdentifier)}\" ";
                        isMessageValid &= !string.IsNullOrWhiteSpace(message.FileIdentifier);
                        break;
                    default:
                        isMessageValid=false;
                        break;
                }

                if (isMessageValid)
                {
                    ExecuteExternalProcess(processStartInfo);
                }
                else
                {
                    this.Log().Error("File importer request message handled, but provided arguments were not valid.");
                }
            }
            else
            {
                this.Log().Error("File importer request message handled, but importer is not configured");
            }
        }

        /// <summary>
        /// Escapes a value for use inside double quotes on a Windows command line. Backslashes
        /// before a quote are doubled and the quote is escaped, so a\" becomes a\\\". Trailing
        /// backslashes are doubled so they do not escape the closing quote, so C:\dir\ becomes
        /// C:\dir\\. Null is returned unchanged.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
            {
                return value;
            }

            value = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(value, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// Runs the tool to completion and then logs what it wrote: stdout as info, stderr as
        /// error. The calling handler does not return until the process exits.
        /// </summary>
        private void ExecuteExternalProcess(ProcessStartInfo processStartInfo)
        {
            using (var process = new Process())
            {
                process.StartInfo = processStartInfo;

                var stdOut = new StringBuilder();
                var stdErr = new StringBuilder();

                process.OutputDataReceived += (object sender, DataReceivedEventArgs e) =>
                {
                    // A null Data value marks the end of the stream and is skipped.
                    if (e?.Data != null)
                    {
                        stdOut.AppendLine(e.Data);
                    }
                };
                process.ErrorDataReceived += (object sender, DataReceivedEventArgs e) =>
                {
                    if (e?.Data != null)
                    {
                        stdErr.AppendLine(e.Data);
                    }
                };

                process.Start();
                // Both streams are read asynchronously so the tool cannot stall on a full pipe
                // buffer. These calls are only valid after Start.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // WaitForExit without a timeout also waits for the asynchronous readers to reach
                // end of stream, so both builders are complete when it returns.
                process.WaitForExit();

                if (stdOut.Length > 0)
                {
                    this.Log().Info(stdOut.ToString());
                }

                if (stdErr.Length > 0)
                {
                    this.Log().Error(stdErr.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// Turns SignalR tracing up to All, reconfigures logging with the levels from the message,
        /// and then acknowledges the message.
        /// </summary>
        private void ConfigureRemoteDebugging(ConfigureRemoteDebuggingMessage message)
        {
            try
            {
                this.HubConnection.TraceLevel = TraceLevels.All;
                this.Log().Reconfigure(message.LogLevels, message.ActivateLevels);
                this._hubProxy.Invoke("MessageReceived", message.MessageId, message.LogMessageId);
            }
            catch (Exception ex)
            {
                this.Log().Error("Error configuring debugging level",ex);
            }
        }

        #region IDisposable implementation

        /// <summary>
        /// The _disposed flag makes repeated calls return at once. It is set only at the end, so if
        /// a step throws, the exception is logged and a later call runs the disposal again.
        /// </summary>
        public void Dispose(bool disposing)
        {
            try
            {
                if (this._disposed)
                {
                    return;
                }

                if (disposing)
                {
                    this.Log().Info("Disposing SignalRClient");

                    // The stop must neither start a reconnect nor find the field already cleared.
                    this.HubConnection.StateChanged -= this.HubConnectionOnStateChanged;
                    HubConnection hubConnection = this.HubConnection;
                    // The Stop call, with a 100 ms timeout, runs off the calling thread so Dispose
                    // does not wait for it; the captured local is used because the field is set to
                    // null below.
                    Task.Run(() =>
                    {
                        try
                        {
                            // Stop connection asynchronously
                            hubConnection.Stop(TimeSpan.FromMilliseconds(100));
                        }
                        catch(Exception ex)
                        {
                            this.Log().Error("Error stopping connection", ex);
                        }
                    });

                    // Unsubscribe events

                    TaskScheduler.UnobservedTaskException -= this.TaskScheduler_UnobservedTaskException;
                    // Disposing the handles detaches the hub handlers, so server pushes no longer
                    // reach this instance.
                    if (this._matterRequest != null)
                        this._matterRequest.Dispose();
                    if (this._messageSub != null)
                        this._messageSub.Dispose();
                    if (this._heartbeatSub != null)
                        this._heartbeatSub.Dispose();
                    if (this._activateRemoteDebugging != null)
                        this._activateRemoteDebugging.Dispose();
                    if (this._desactivateRemoteDebugging != null)
                        this._desactivateRemoteDebugging.Dispose();
                    if(this._iconnectCommandSub != null)
                        this._iconnectCommandSub.Dispose();
                    if(this._fileImporterRequestSub != null)
                        this._fileImporterRequestSub.Dispose();
                    if (this.HubConnection != null)
                    {
                        this.HubConnection.Error -= this.HubConnectionOnError;

                        this.HubConnection.Dispose();
                    }

                    this.Log().Debug("Disposed SignalRClient");
                }

                // The references are cleared even when disposing is false.
                this._matterRequest = null;
                this._heartbeatSub = null;
                this._messageSub = null;
                this._activateRemoteDebugging = null;
                this._desactivateRemoteDebugging = null;
                this._fileImporterRequestSub = null;
                this.HubConnection = null;

                this._disposed = true;
            }
            catch (Exception ex)
            {
                this.Log().Error("Exception in dispose",ex);
            }
        }

        /// <summary>
        /// Skips finalization, since the disposal has already run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Returns the first IPv4 address in the DNS entry for the local host name. Returns an
        /// empty string when there is no such address or the lookup throws.
        /// </summary>
        public string LocalIPAddress()
        {
            string localIP=string.Empty;
            try
            {
                IPHostEntry host;

                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        localIP = ip.ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                this.Log().Info("Could not retrieve IP address");
            }

            return localIP;
        }

        #region Helpers

        /// <summary>
        /// Returns an empty string once Dispose has cleared the connection, so log context calls
        /// made from late callbacks do not throw.
        /// </summary>
        private string TryGetConnectionId()
        {
            string connectionId = string.Empty;

            if (this.HubConnection != null)
            {
                connectionId = this.HubConnection.ConnectionId;
            }

            return connectionId;
        }
        #endregion

        /// <summary>
        /// Only forwards the message to subscribers. Unlike the other handlers, it sends no
        /// acknowledgement and has no exception handling of its own.
        /// </summary>
        public void ProcessIConnectCommand(IConnectCommandMessage message)
        {
            if(this.OnIConnectCommand != null)
            {
                this.OnIConnectCommand(message);
            }
        }
    }
}
