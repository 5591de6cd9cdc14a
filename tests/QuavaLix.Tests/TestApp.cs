using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ErpStandIn;
using Newtonsoft.Json.Linq;
using QuavaLix.ExtensionComponents;
using WebSocketSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuavaLix.Tests
{
    /// <summary>
    /// The program as its start joins it, in this process: the tray menu and a RunForm with its
    /// socket on a UI thread of their own, and the ERP server stand-in on port 18090. Every message
    /// box is answered with Answer and its text kept in MessageBoxes.
    /// </summary>
    internal static class TestApp
    {
        public const string ServerUrl = "http://127.0.0.1:18090/";
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "erp-" + Guid.NewGuid().ToString("N"));
        public static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly List<string> MessageBoxes = new List<string>();
        public static DialogResult Answer = DialogResult.OK;
        public static RunForm Program;

        static TestApp()
        {
            Directory.CreateDirectory(DataDir);
            File.WriteAllText(Path.Combine(DataDir, "reports.json"),
                "[{\"Auto_id\":1,\"Remark\":\"R1\",\"Rep_type\":\"AB\",\"Xf_logo\":\"T1\"},{\"Auto_id\":2,\"Remark\":\"R9\",\"Rep_type\":\"AB\",\"Xf_logo\":\"T9\"}]");
            SetUpdateVersion("1.0.0.0");
            new ErpServer(18090, DataDir).Start();
            StaticData.PrinterSettings = new List<PrinterSetting>();
            // The UI thread touches no static of this class before its initialiser ends.
            var ready = new ManualResetEventSlim();
            RunForm form = null;
            var thread = new Thread(() =>
            {
                NotifyIconHelper.Start();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) => AnswerMessageBoxes();
                timer.Start();
                form = new RunForm();
                form.Shown += (sender, e) => ready.Set();
                Application.Run(form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(ready.Wait(30000));
            Program = form;
        }

        public static void SetUpdateVersion(string version)
        {
            File.WriteAllText(Path.Combine(DataDir, "update.json"), "{\"Version\":\"" + version + "\",\"Url\":\"u\"}");
        }

        public static string[] Posts()
        {
            string log = Path.Combine(DataDir, "posts.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        private static void AnswerMessageBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                lock (MessageBoxes)
                    MessageBoxes.Add((string)Get(form, "msgbox_text"));
                form.DialogResult = Answer;
            }
        }

        public static T OnUi<T>(Func<T> func)
        {
            return (T)Program.Invoke(func);
        }

        public static void OnUi(Action action)
        {
            Program.Invoke(action);
        }

        /// <summary>
        /// Sends a message as the ERP page does and keeps the connection until the condition holds
        /// on the UI thread; then closes it cleanly.
        /// </summary>
        public static void Send(object message, Func<bool> until)
        {
            using (new Page(message))
                WaitFor(until);
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!OnUi(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public static object Get(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        public static object GetStatic(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
        }
    }

    /// <summary>
    /// The ERP page: one connection to the program's socket that sends a message and keeps the
    /// replies until it is closed with the closing handshake.
    /// </summary>
    internal sealed class Page : IDisposable
    {
        public readonly List<string> Replies = new List<string>();
        private readonly WebSocket socket = new WebSocket("ws://127.0.0.1:8181");

        public Page(object message)
        {
            socket.OnMessage += (sender, e) => { lock (Replies) Replies.Add(e.Data); };
            socket.Connect();
            socket.Send(message.ToString());
        }

        public void Dispose()
        {
            socket.Close();
        }
    }
}
