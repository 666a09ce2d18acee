// Stand-in for the companion app of a keyboard with a dial, a device program that cannot run here.
// It listens for the add-in on a WebSocket (default ws://127.0.0.1:10134/, the add-in's default;
// an argument such as http://127.0.0.1:10200/ changes it), answers its registration with a new
// session id, keeps the tool that the add-in last asked for, and prints each message it receives
// as one line. Typed commands:
//   option NAME   chooses the option of the current tool (theme, colour, font, fontsize, zoom,
//                 style, rotate, ...)
//   turn N        turns the dial: the current tool and option with a ratchet delta of N
//   key NAME      presses a key: save, paste, zoomin or zoomout
//   quit
// What it sends comes only from what was typed and what the add-in sent.
using System;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Companion
{
    public static class Program
    {
        private static WebSocket addIn;
        private static string sessionId = "";
        private static string tool = "nothing";
        private static string option;
        private static readonly SemaphoreSlim sending = new SemaphoreSlim(1);

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:10134/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() => Accept(listener));
            Console.WriteLine("companion app listening on " + prefix + "; commands: option NAME, turn N, key NAME, quit");

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(' ', 2);
                string argument = words.Length > 1 ? words[1].Trim() : "";
                if (words[0] == "option" && argument != "")
                {
                    option = argument;
                    Console.WriteLine("option: " + option + " (tool " + tool + ")");
                }
                else if (words[0] == "turn" && int.TryParse(argument, out int delta))
                {
                    if (option == null)
                        Console.WriteLine("choose an option first: option NAME");
                    else
                        Send(new JsonObject { ["message_type"] = "turn", ["session_id"] = sessionId, ["tool"] = tool, ["option"] = option, ["delta"] = delta });
                }
                else if (words[0] == "key" && argument != "")
                {
                    Send(new JsonObject { ["message_type"] = "key", ["session_id"] = sessionId, ["key"] = argument });
                }
                else if (words[0] != "")
                {
                    Console.WriteLine("commands: option NAME, turn N, key NAME, quit");
                }
            }
            listener.Stop();
        }

        private static async Task Accept(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                if (!context.Request.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }
                addIn = (await context.AcceptWebSocketAsync(null)).WebSocket;
                _ = Task.Run(() => Receive(addIn));
            }
        }

        private static async Task Receive(WebSocket socket)
        {
            var buffer = new byte[4096];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var text = new System.IO.MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                        text.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    Print(JsonNode.Parse(Encoding.UTF8.GetString(text.ToArray())));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("connection lost: " + e.Message);
            }
            Console.WriteLine("the add-in has gone");
        }

        private static void Print(JsonNode message)
        {
            switch ((string)message["message_type"])
            {
                case "register":
                    sessionId = Guid.NewGuid().ToString("N");
                    Console.WriteLine("register: " + message["name"] + ", process " + message["pid"] + " -> session " + sessionId);
                    Send(new JsonObject { ["message_type"] = "registered", ["session_id"] = sessionId });
                    break;
                case "tool_change":
                    tool = (string)message["tool"];
                    Console.WriteLine("tool change: " + tool);
                    break;
                case "tool_update":
                    var values = new StringBuilder();
                    foreach (JsonNode value in message["options"]?.AsArray() ?? new JsonArray())
                        values.Append(", " + value["name"] + " = " + value["value"]);
                    Console.WriteLine("option report: tool " + message["tool"] + values);
                    break;
                default:
                    Console.WriteLine("message: " + message.ToJsonString());
                    break;
            }
        }

        private static void Send(JsonObject message)
        {
            if (addIn == null || addIn.State != WebSocketState.Open)
            {
                Console.WriteLine("the add-in is not connected");
                return;
            }
            sending.Wait();
            try
            {
                addIn.SendAsync(Encoding.UTF8.GetBytes(message.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
            finally
            {
                sending.Release();
            }
        }
    }
}
