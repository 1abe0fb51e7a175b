/*
 * Checks a QSSocketServer over a real loopback connection. The server must turn a two-line UTF-8
 * stream into one request per newline, keyed by the line's text without its terminator. Such a
 * line must then parse into a LedMessage with its non-ASCII text intact.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SyncScreenV3.Entity;
using SyncScreenV3.Utils;
using Xunit;

namespace SyncScreenV3.Tests
{
    public class SocketTests
    {
        [Fact]
        public void EachSentLineReachesTheServerWholeAndReadsAsALedMessage()
        {
            // Port 0 lets the system choose a free port, which is released at once so the server
            // can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var lines = new List<string>();
            // Counts down once per received line, matching the two lines sent.
            var received = new CountdownEvent(2);
            var server = new QSSocketServer();
            Assert.True(server.Setup("127.0.0.1", port, null, null, null, null, null));
            Assert.True(server.Start());
            server.NewRequestReceived += (session, request) =>
            {
                lock (lines)
                    lines.Add(request.Key);
                received.Signal();
            };
            try
            {
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var data = Encoding.UTF8.GetBytes("{\"Index\":1, \"StatusText\":\"请A001号 到1号窗口\"}\n{\"Index\":2,\"StatusText\":\"暂停服务\"}\n");
                    client.GetStream().Write(data, 0, data.Length);
                    // Waiting inside the using keeps the client connected until both lines have
                    // arrived, or fails after ten seconds.
                    Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                }
            }
            finally
            {
                server.Stop();
            }

            Assert.Equal(new[] { "{\"Index\":1, \"StatusText\":\"请A001号 到1号窗口\"}", "{\"Index\":2,\"StatusText\":\"暂停服务\"}" }, lines);
            var message = JsonUtils.JsonDeserialize<LedMessage>(lines[0]);
            Assert.Equal(1, message.Index);
            Assert.Equal("请A001号 到1号窗口", message.StatusText);
        }
    }
}
