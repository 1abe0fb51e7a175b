// Stand-in for SuperSocket 1.6's SuperSocket.SocketBase (not served here), written from SocketManager's calls:
// a TCP server on ip:port that cuts each client's bytes at the terminator and raises one request per piece.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SuperSocket.SocketBase.Protocol;

namespace SuperSocket.SocketBase
{
    public enum CloseReason
    {
        ServerShutdown,
        ClientClosing,
        SocketError
    }

    public class AppSession
    {
        internal AppSession(TcpClient client)
        {
            Client = client;
            RemoteEndPoint = (IPEndPoint)client.Client.RemoteEndPoint;
            LocalEndPoint = (IPEndPoint)client.Client.LocalEndPoint;
        }

        internal TcpClient Client { get; }

        public IPEndPoint RemoteEndPoint { get; }

        public IPEndPoint LocalEndPoint { get; }
    }

    public class AppServer
    {
        private readonly TerminatorReceiveFilterFactory receiveFilterFactory;
        private readonly List<AppSession> sessions = new List<AppSession>();
        private IPEndPoint endPoint;
        private TcpListener listener;

        public event Action<AppSession> NewSessionConnected;
        public event Action<AppSession, StringRequestInfo> NewRequestReceived;
        public event Action<AppSession, CloseReason> SessionClosed;

        public AppServer(TerminatorReceiveFilterFactory receiveFilterFactory)
        {
            this.receiveFilterFactory = receiveFilterFactory;
        }

        /// <summary>
        /// Only the address and port are used; the other parts of the setup are taken as their defaults.
        /// </summary>
        public bool Setup(string ip, int port, object socketServerFactory, object receiveFilterFactory,
            object logFactory, object connectionFilters, object commandLoaders)
        {
            if (!IPAddress.TryParse(ip, out var address) || port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
                return false;
            endPoint = new IPEndPoint(address, port);
            return true;
        }

        public bool Start()
        {
            if (endPoint == null || listener != null)
                return false;
            var started = new TcpListener(endPoint);
            try
            {
                started.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            listener = started;
            Task.Run(() => Accept(started));
            return true;
        }

        public void Stop()
        {
            listener?.Stop();
            listener = null;
            lock (sessions)
            {
                foreach (var session in sessions)
                    session.Client.Close();
            }
        }

        private async Task Accept(TcpListener server)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await server.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                var session = new AppSession(client);
                lock (sessions)
                    sessions.Add(session);
                NewSessionConnected?.Invoke(session);
                var receiving = Receive(session);
            }
        }

        private async Task Receive(AppSession session)
        {
            var terminator = receiveFilterFactory.Encoding.GetBytes(receiveFilterFactory.Terminator);
            var pending = new List<byte>();
            var buffer = new byte[4096];
            var reason = CloseReason.ClientClosing;
            try
            {
                var stream = session.Client.GetStream();
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    for (var i = 0; i < read; i++)
                        pending.Add(buffer[i]);
                    int end;
                    while ((end = IndexOf(pending, terminator)) >= 0)
                    {
                        var text = receiveFilterFactory.Encoding.GetString(pending.GetRange(0, end).ToArray());
                        pending.RemoveRange(0, end + terminator.Length);
                        NewRequestReceived?.Invoke(session, receiveFilterFactory.RequestInfoParser.ParseRequestInfo(text));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                reason = listener == null ? CloseReason.ServerShutdown : CloseReason.SocketError;
            }
            lock (sessions)
                sessions.Remove(session);
            session.Client.Close();
            SessionClosed?.Invoke(session, reason);
        }

        private static int IndexOf(List<byte> data, byte[] terminator)
        {
            for (var start = 0; start <= data.Count - terminator.Length; start++)
            {
                var match = true;
                for (var i = 0; i < terminator.Length && match; i++)
                    match = data[start + i] == terminator[i];
                if (match)
                    return start;
            }
            return -1;
        }
    }
}

namespace SuperSocket.SocketBase.Protocol
{
    public class TerminatorReceiveFilterFactory
    {
        /// <summary>
        /// Without a parser of its own, each request is cut at its first space.
        /// </summary>
        public TerminatorReceiveFilterFactory(string terminator, System.Text.Encoding encoding)
            : this(terminator, encoding, new BasicRequestInfoParser(" ", " "))
        {
        }

        public TerminatorReceiveFilterFactory(string terminator, System.Text.Encoding encoding, BasicRequestInfoParser requestInfoParser)
        {
            Terminator = terminator;
            Encoding = encoding;
            RequestInfoParser = requestInfoParser;
        }

        internal string Terminator { get; }

        internal System.Text.Encoding Encoding { get; }

        internal BasicRequestInfoParser RequestInfoParser { get; }
    }

    /// <summary>
    /// Cuts the text between two terminators at its first spliter: Key is the text before it (the
    /// rest, the request's body, is not called here). Text that holds no spliter, or starts with
    /// it, is all Key.
    /// </summary>
    public class BasicRequestInfoParser
    {
        private readonly string spliter;

        /// <summary>
        /// SuperSocket's parser also splits the body into Parameters at parameterSpliter, but this
        /// stub ignores that argument, and its StringRequestInfo carries only Key.
        /// </summary>
        public BasicRequestInfoParser(string spliter, string parameterSpliter)
        {
            this.spliter = spliter;
        }

        internal StringRequestInfo ParseRequestInfo(string source)
        {
            var position = source.IndexOf(spliter, StringComparison.Ordinal);
            return new StringRequestInfo(position <= 0 ? source : source.Substring(0, position));
        }
    }

    /// <summary>
    /// One request: Key is what the parser cut from the text between two terminators.
    /// </summary>
    public class StringRequestInfo
    {
        public StringRequestInfo(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
