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
            e.OnError = exception =>
            {
                NotifyIconHelper.Stop();
                Environment.Exit(0);
            };
            e.OnClose = () =>
            {
                Console.WriteLine("Close!");
            };
            e.OnMessage = message =>
            {
                ProcessMessage(message, e);
            };
        }
    }
}
