/*
 * Connects the add-in to the dial's companion app over a WebSocket and carries JSON messages both
 * ways. init connects, sends a "register" message and then starts a background loop that reads
 * whole messages and dispatches them by message_type: "registered" stores the session id, "turn"
 * is routed by tool and option to a ThisAddIn handler, and "key" is routed by key name. Every
 * outgoing message goes through send, which stamps the current session id and serializes writes
 * under one lock. Sends made before init has connected fail inside send and are only logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TalviNix
{
    /// <summary>
    /// The add-in's connection to the companion app of the dial. init connects and registers; the
    /// receive loop hands each dial turn and key to its handler in ThisAddIn; toolChange and the
    /// option reports tell the companion app what the add-in did.
    /// </summary>
    public static class MyWebSocket
    {
        /// <summary>
        /// The companion app's address when the TALVINIX_COMPANION environment variable gives none.
        /// </summary>
        public const string DefaultAddress = "ws://127.0.0.1:10134/";

        /// <summary>
        /// Assigned only by init; until then it is null, so a send throws inside its try and the
        /// message is dropped.
        /// </summary>
        private static ClientWebSocket socket;
        private static readonly object sendLock = new object();

        /// <summary>
        /// Blocks the caller until the handshake finishes. Any failure, such as a refused
        /// connection, is logged, and the receive loop is then never started.
        /// </summary>
        public static void init()
        {
            try
            {
                string address = Environment.GetEnvironmentVariable("TALVINIX_COMPANION") ?? DefaultAddress;
                socket = new ClientWebSocket();
                socket.ConnectAsync(new Uri(address), CancellationToken.None).Wait();
                LogiOffice.Message register = new LogiOffice.Message();
                register.message_type = "register";
                register.name = "TalviNix";
                register.pid = Process.GetCurrentProcess().Id;
                // The register message carries whatever ThisAddIn.sessionId holds at this point,
                // because the "registered" reply has not been read yet.
                send(register);
                // The loop runs on a thread-pool thread, so every handler that onMessage reaches,
                // including the Word calls, runs off the thread that called init.
                Task.Run(receive);
            }
            catch (Exception e)
            {
                Trace.TraceError("MyWebSocket.init - Exception {0}", e);
            }
        }

        public static void toolChange(string tool)
        {
            LogiOffice.Message message = new LogiOffice.Message();
            message.message_type = "tool_change";
            message.tool = tool;
            send(message);
        }

        public static void toolOptionDataValueChange(string tool, List<LogiOffice.ToolOption> options)
        {
            LogiOffice.Message message = new LogiOffice.Message();
            message.message_type = "tool_update";
            message.tool = tool;
            message.options = options;
            send(message);
        }

        /// <summary>
        /// Wraps one option/value pair in a one-element list and sends it as an ordinary
        /// "tool_update".
        /// </summary>
        public static void ReportToolOptionDataValueChange(string tool, string option, string value)
        {
            LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
            currentOption.name = option;
            currentOption.value = value;
            toolOptionDataValueChange(tool, new List<LogiOffice.ToolOption> { currentOption });
        }

        private static void send(LogiOffice.Message message)
        {
            try
            {
                // This overwrites the session_id field of the caller's message object, so every
                // message goes out with the id held at send time.
                message.session_id = ThisAddIn.sessionId;
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
                // The socket takes one send at a time; Word's events and the receive loop both send.
                lock (sendLock)
                {
                    socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("MyWebSocket.send - Exception {0}", e);
            }
        }

        private static async Task receive()
        {
            // A message larger than 4096 bytes arrives over several reads. The inner loop appends
            // each chunk to the stream until EndOfMessage, so only whole messages are
            // deserialized.
            byte[] buffer = new byte[4096];
            try
            {
                // Once the socket leaves the Open state the loop ends, and nothing in this class
                // starts it again.
                while (socket.State == WebSocketState.Open)
                {
                    MemoryStream text = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        text.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);
                    // A Close frame ends the loop without any handler being called.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    // A handler that fails leaves the loop running for the next turn.
                    try
                    {
                        onMessage(JsonConvert.DeserializeObject<LogiOffice.Message>(Encoding.UTF8.GetString(text.ToArray())));
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError("MyWebSocket.onMessage - Exception {0}", e);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("MyWebSocket.receive - Exception {0}", e);
            }
        }

        private static void onMessage(LogiOffice.Message message)
        {
            // A null message_type matches no case and falls to the default warning.
            switch (message.message_type)
            {
                case "registered":
                    // From here on, every outgoing message carries this id.
                    ThisAddIn.sessionId = message.session_id;
                    break;
                case "turn":
                    onTurn(message.tool, message.option, message.delta);
                    break;
                case "key":
                    onKey(message.key);
                    break;
                default:
                    Trace.TraceWarning("MyWebSocket: unknown message type {0}", message.message_type);
                    break;
            }
        }

        /// <summary>
        /// A turn of the dial, with the tool and option that the companion app shows.
        /// </summary>
        private static void onTurn(string tool, string option, int delta)
        {
            // The version number is the major part of Word's version string, parsed at startup.
            // Version 14 selects the 2010 grid variants of the table handlers.
            bool word2010 = ThisAddIn.applicationVersion == 14;
            // The lookup key joins tool and option with one space. For example, tool "table" with
            // option "colour" gives "table colour" and reaches the column-stepping handler.
            switch (tool + " " + option)
            {
                case "nothing theme":
                    ThisAddIn.UpdateTheme(option, delta);
                    break;
                case "nothing colour":
                    ThisAddIn.UpdateThemeColor(option, delta);
                    break;
                case "nothing font":
                    ThisAddIn.UpdateThemeFont(option, delta);
                    break;
                case "nothing fontsize":
                    ThisAddIn.UpdateThemeFontSize(option, delta);
                    break;
                case "nothing zoom":
                    ThisAddIn.UpdateZoom(option, delta);
                    break;
                case "table style":
                    if (word2010)
                        ThisAddIn.UpdateGroupedTableLayout2010(option, delta);
                    else
                        ThisAddIn.UpdateGroupedTableLayout(option, delta);
                    break;
                case "table colour":
                    if (word2010)
                        ThisAddIn.UpdateChildTableLayout2010(option, delta);
                    else
                        ThisAddIn.UpdateChildTableLayout(option, delta);
                    break;
                case "text fontsize":
                    // Here, and for "image rotate", only delta is passed on. The rotate handler
                    // takes a float, so the int converts implicitly.
                    ThisAddIn.changeFontSizeInSelectionByDelta(delta);
                    break;
                case "image rotate":
                    ThisAddIn.RotateSelectedShape(delta);
                    break;
                default:
                    Trace.TraceWarning("MyWebSocket: no handler for tool {0}, option {1}", tool, option);
                    break;
            }
        }

        /// <summary>
        /// Keys carry no delta. Each known key name calls one ThisAddIn action, and any other name
        /// is only logged.
        /// </summary>
        private static void onKey(string key)
        {
            switch (key)
            {
                case "save":
                    ThisAddIn.saveDocument();
                    break;
                case "paste":
                    ThisAddIn.pasteKeepTextOnly();
                    break;
                case "zoomin":
                    ThisAddIn.UpdateZoomIn("");
                    break;
                case "zoomout":
                    ThisAddIn.UpdateZoomOut("");
                    break;
                default:
                    Trace.TraceWarning("MyWebSocket: no handler for key {0}", key);
                    break;
            }
        }
    }
}
