// Starts TalviNix once for the whole run, as Word's runtime does, on a stand-in document, with a
// WebSocket server in the companion app's place that answers the registration and keeps what the
// add-in sends. Globals is write-once, so one add-in serves every test, one test at a time.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Word;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalviNix.Tests
{
    public static class AddIn
    {
        public const string SessionId = "session-1";
        public static readonly Word.Application Application = new Word.Application();
        public static readonly Word.Document Document;
        public static readonly Word.Table Table;
        public static readonly Word.Shape Picture;
        private static readonly WebSocketServer server;

        static AddIn()
        {
            Environment.SetEnvironmentVariable("ProgramFiles", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ProgramFiles")));
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("TALVINIX_COMPANION", "ws://127.0.0.1:" + port + "/");
            server = new WebSocketServer(IPAddress.Loopback, port, false);
            server.AddWebSocketService<Companion>("/");
            server.Start();

            Document = new Word.Document(Application, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt"));
            Document.AddParagraph("Dial test");
            Table = Document.AddTable("Table Grid", "a", "b", "c", "d");
            Picture = Document.AddPicture(100, 50);
            Application.Open(Document);
            IEntryPoint entry = new ThisAddIn(new ApplicationFactory(), new HostServiceProvider(Application));
            entry.Initialize();
            entry.InitializeDataBindings();
            entry.FinishInitialization();
            WaitFor(() => ThisAddIn.sessionId == SessionId);
        }

        /// <summary>What the add-in sent to register.</summary>
        public static JObject Registration
        {
            get { return Companion.Registration; }
        }

        public static Word.Selection Selection
        {
            get { return Document.ActiveWindow.Selection; }
        }

        public static void SelectTable()
        {
            Selection.SetRange(Table.Range.Start, Table.Range.End);
        }

        public static string TableStyle
        {
            get { return ((Word.Style)Table.Style).NameLocal; }
        }

        /// <summary>Turns the dial, as the companion app does.</summary>
        public static void Turn(string tool, string option, int delta)
        {
            Send(new JObject { ["message_type"] = "turn", ["session_id"] = SessionId, ["tool"] = tool, ["option"] = option, ["delta"] = delta });
        }

        /// <summary>Presses a key, as the companion app does.</summary>
        public static void Key(string key)
        {
            Send(new JObject { ["message_type"] = "key", ["session_id"] = SessionId, ["key"] = key });
        }

        private static void Send(JObject message)
        {
            server.WebSocketServices["/"].Sessions.Broadcast(message.ToString());
        }

        /// <summary>Forgets what the add-in has sent so far, up to a mark that it sends now.</summary>
        public static void Clear()
        {
            MyWebSocket.toolChange("mark");
            while ((string)Next()["tool"] != "mark")
            {
            }
        }

        /// <summary>The next message that the add-in sends.</summary>
        public static JObject Next()
        {
            JObject message;
            Assert.True(Companion.Received.TryTake(out message, 5000), "the add-in sent nothing");
            Assert.Equal(SessionId, (string)message["session_id"]);
            return message;
        }

        /// <summary>The next report of one option, as "tool option value".</summary>
        public static string NextReport()
        {
            JObject message = Next();
            Assert.Equal("tool_update", (string)message["message_type"]);
            return message["tool"] + " " + message["options"][0]["name"] + " " + message["options"][0]["value"];
        }

        /// <summary>Waits until the add-in has done what a turn or key asked for.</summary>
        public static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "the add-in did not do it");
                Thread.Sleep(10);
            }
        }

        // Its own class, so that the server's thread need not wait for AddIn's start to finish.
        private class Companion : WebSocketBehavior
        {
            public static readonly BlockingCollection<JObject> Received = new BlockingCollection<JObject>();
            public static JObject Registration;

            protected override void OnMessage(MessageEventArgs e)
            {
                JObject message = JObject.Parse(e.Data);
                if ((string)message["message_type"] == "register")
                {
                    Registration = message;
                    Send(new JObject { ["message_type"] = "registered", ["session_id"] = SessionId }.ToString());
                    return;
                }
                Received.Add(message);
            }
        }
    }
}
