// Stand-in for the RenteTra server, which is not here. It speaks the classic SignalR long-polling protocol for
// the hub "order" as the order client uses it, queues hub messages that a user pushes (POST /push/{method}),
// and records what the client sends back (hub invocations, /api/mapping and /api/log posts), listed at
// GET /received. Every pushed message goes to every connected client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace RenteTraServer
{
    public static class Program
    {
        public const string Url = "http://localhost:52205";

        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls(Url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var hub = new HubState(app.Lifetime.ApplicationStopping);

            app.Use(async (context, next) =>
            {
                Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString}");
                await next();
            });

            app.MapGet("/signalr/negotiate", (HttpContext context) =>
            {
                hub.Record(context, null);
                if (!Guid.TryParse(context.Request.Headers["integrationkey"], out Guid key) || key == Guid.Empty)
                {
                    return Results.StatusCode(StatusCodes.Status401Unauthorized);
                }
                return Results.Json(new
                {
                    Url = "/signalr",
                    ConnectionToken = Guid.NewGuid().ToString(),
                    ConnectionId = Guid.NewGuid().ToString(),
                    KeepAliveTimeout = (double?)null,
                    DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0,
                    TryWebSockets = false,
                    ProtocolVersion = "2.1",
                    TransportConnectTimeout = 5.0,
                    LongPollDelay = 0.0
                });
            });
            // A reconnect is answered as a new connection, so a client whose server came back carries on.
            app.MapMethods("/signalr/{verb:regex(^(connect|reconnect)$)}", new[] { "GET", "POST" }, (HttpContext context) =>
            {
                hub.Record(context, null);
                return Results.Json(new { C = hub.Cursor.ToString(), S = 1, M = new JsonArray() });
            });
            app.MapGet("/signalr/start", (HttpContext context) =>
            {
                hub.Record(context, null);
                return Results.Json(new { Response = "started" });
            });
            app.MapPost("/signalr/poll", async (HttpContext context) =>
            {
                int.TryParse(context.Request.Query["messageId"], out int cursor);
                (int next, JsonArray messages) = await hub.WaitForMessages(cursor, context.Request.Query["connectionToken"], context.RequestAborted);
                return Results.Json(new { C = next.ToString(), M = messages });
            });
            app.MapPost("/signalr/send", async (HttpContext context) =>
            {
                // The client sends the form without a content type, so the body is parsed here.
                var form = QueryHelpers.ParseQuery(await new StreamReader(context.Request.Body).ReadToEndAsync());
                var invocation = JsonNode.Parse(form["data"].ToString());
                hub.Record(context, invocation);
                // Every invocation is answered as a void hub method that succeeded. Only its id
                // comes back, with no result or error, whatever method was called, unlike a
                // SignalR hub, which runs the method and returns its result.
                return Results.Json(new { I = invocation["I"]?.ToString() });
            });
            app.MapPost("/signalr/abort", (HttpContext context) =>
            {
                hub.Record(context, null);
                hub.Abort(context.Request.Query["connectionToken"]);
                return Results.Ok();
            });
            app.MapPost("/push/{method}", async (HttpContext context, string method) =>
            {
                hub.Push(method, JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync()));
                return Results.Ok();
            });
            app.MapPost("/api/{kind:regex(^(mapping|log)$)}", async (HttpContext context) =>
            {
                hub.Record(context, JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync()));
                return Results.Ok();
            });
            app.MapGet("/received", () => Results.Text(hub.ReceivedJson(), "application/json"));

            return app;
        }

        private class HubState
        {
            /// <summary>
            /// A poll is answered empty after 20 seconds. A SignalR server holds a long poll for
            /// the ConnectionTimeout, and negotiate here announces 110 seconds for it.
            /// </summary>
            private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);
            private readonly object _sync = new object();
            private readonly List<JsonNode> _messages = new List<JsonNode>();
            private readonly JsonArray _received = new JsonArray();
            private readonly HashSet<string> _aborted = new HashSet<string>();
            private readonly CancellationToken _stopping;
            private TaskCompletionSource _pushed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

            public HubState(CancellationToken stopping)
            {
                _stopping = stopping;
            }

            public int Cursor
            {
                get { lock (_sync) { return _messages.Count; } }
            }

            public void Push(string method, JsonNode message)
            {
                lock (_sync)
                {
                    _messages.Add(new JsonObject { ["H"] = "order", ["M"] = method, ["A"] = new JsonArray(message) });
                    WakePolls();
                }
            }

            /// <summary>
            /// Ends the aborted connection's pending poll, as the client waits for it before it closes.
            /// </summary>
            public void Abort(string connectionToken)
            {
                lock (_sync)
                {
                    _aborted.Add(connectionToken);
                    WakePolls();
                }
            }

            private void WakePolls()
            {
                _pushed.TrySetResult();
                _pushed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            /// <summary>
            /// Answers the messages after the cursor, waiting for one until the poll times out or the connection
            /// is aborted. A cursor from before a restart of the stand-in counts as the current one.
            /// </summary>
            public async Task<(int, JsonArray)> WaitForMessages(int cursor, string connectionToken, CancellationToken aborted)
            {
                using var wait = CancellationTokenSource.CreateLinkedTokenSource(aborted, _stopping);
                wait.CancelAfter(PollTimeout);
                while (true)
                {
                    Task pushed;
                    lock (_sync)
                    {
                        if (cursor < 0 || cursor > _messages.Count)
                        {
                            cursor = _messages.Count;
                        }
                        if (cursor < _messages.Count || wait.IsCancellationRequested || _aborted.Contains(connectionToken))
                        {
                            return (_messages.Count, new JsonArray(_messages.Skip(cursor).Select(m => m.DeepClone()).ToArray()));
                        }
                        pushed = _pushed.Task;
                    }
                    await Task.WhenAny(pushed, Task.Delay(Timeout.Infinite, wait.Token));
                }
            }

            public void Record(HttpContext context, JsonNode body)
            {
                var headers = new JsonObject();
                foreach (var header in context.Request.Headers)
                {
                    headers[header.Key] = header.Value.ToString();
                }
                lock (_sync)
                {
                    _received.Add(new JsonObject
                    {
                        ["path"] = context.Request.Path + context.Request.QueryString.ToString(),
                        ["headers"] = headers,
                        ["body"] = body
                    });
                }
            }

            public string ReceivedJson()
            {
                lock (_sync)
                {
                    return _received.ToJsonString();
                }
            }
        }
    }
}
