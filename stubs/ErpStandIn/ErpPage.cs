// Stand-in for the ERP web page: sends one message to the extension's socket, prints every reply
// for a while, then closes the connection with the closing handshake.
using System;
using System.Threading;
using WebSocketSharp;

namespace ErpStandIn
{
    public static class ErpPage
    {
        public static void Send(string socketUrl, string message, int seconds, Action<string> onReply)
        {
            using (var socket = new WebSocket(socketUrl))
            {
                socket.OnMessage += (sender, e) => onReply(e.Data);
                socket.Connect();
                socket.Send(message);
                Thread.Sleep(seconds * 1000);
                socket.Close();
            }
        }
    }
}
