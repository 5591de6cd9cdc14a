// Stand-in for the Fleck WebSocket server library, which no registry here serves: the members the
// extension calls, handing the protocol work on to the served package WebSocketSharp-netstandard.
using System;
using System.IO;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Fleck
{
    public enum LogLevel
    {
        Debug,
        Info
    }

    public static class FleckLog
    {
        public static LogLevel Level = LogLevel.Info;
    }

    public interface IWebSocketConnection
    {
        Action<string> OnMessage { get; set; }
        Action OnClose { get; set; }
        Action<Exception> OnError { get; set; }
        void Send(string message);
    }

    /// <summary>
    /// Serves one location, such as ws://127.0.0.1:8181; every client that connects is handed to the
    /// start action as a connection of its own.
    /// </summary>
    public class WebSocketServer
    {
        private readonly WebSocketSharp.Server.WebSocketServer server;
        private readonly string path;

        public WebSocketServer(string location, bool supportDualStack = true)
        {
            var uri = new Uri(location);
            path = uri.AbsolutePath;
            server = new WebSocketSharp.Server.WebSocketServer(uri.GetLeftPart(UriPartial.Authority));
            server.Log.Level = FleckLog.Level == LogLevel.Debug ? WebSocketSharp.LogLevel.Debug : WebSocketSharp.LogLevel.Fatal;
        }

        public void Start(Action<IWebSocketConnection> config)
        {
            server.AddWebSocketService(path, () => new Behavior(config));
            server.Start();
        }

        private class Connection : IWebSocketConnection
        {
            private readonly Behavior behavior;

            public Connection(Behavior behavior)
            {
                this.behavior = behavior;
            }

            public Action<string> OnMessage { get; set; } = message => { };
            public Action OnClose { get; set; } = () => { };
            public Action<Exception> OnError { get; set; } = exception => { };

            public void Send(string message)
            {
                behavior.SendText(message);
            }
        }

        private class Behavior : WebSocketBehavior
        {
            private readonly Connection connection;

            public Behavior(Action<IWebSocketConnection> config)
            {
                connection = new Connection(this);
                config(connection);
            }

            public void SendText(string message)
            {
                Send(message);
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                if (e.IsText)
                    connection.OnMessage(e.Data);
            }

            protected override void OnClose(CloseEventArgs e)
            {
                // A client that drops the connection without the closing handshake is reported as
                // an error, as Fleck does.
                if (e.WasClean)
                    connection.OnClose();
                else
                    connection.OnError(new IOException(e.Reason));
            }

            protected override void OnError(WebSocketSharp.ErrorEventArgs e)
            {
                connection.OnError(e.Exception ?? new IOException(e.Message));
            }
        }
    }
}
