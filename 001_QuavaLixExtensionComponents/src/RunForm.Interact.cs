using System;
using Fleck;
namespace QuavaLix.ExtensionComponents
{
    public partial class RunForm
    {
        /// <summary>
        /// 接收web socket数据
        /// </summary>
        private void OnSocketOpen(IWebSocketConnection e)
        {
            // An error ends only this client's connection; the server goes on serving the others.
            e.OnError = exception =>
            {
            };
            e.OnClose = () =>
            {
                Console.WriteLine("Close!");
            };
            e.OnMessage = message =>
            {
                // Each message is passed on from the connection's callback; ProcessMessage uses
                // Invoke for all UI work.
                ProcessMessage(message, e);
            };
        }
    }
}
