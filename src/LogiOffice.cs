using System.Collections.Generic;

namespace LogiOffice
{
    /// <summary>
    /// One option of a tool, such as "font" of "nothing", and its value.
    /// </summary>
    public class ToolOption
    {
        public string name;
        public string value;
    }

    /// <summary>
    /// A message between the add-in and the companion app, sent as JSON. message_type says which
    /// fields it carries:
    /// "register" (add-in): name, pid; "registered" (companion): session_id;
    /// "tool_change" (add-in): tool; "tool_update" (add-in): tool, options;
    /// "turn" (companion): tool, option, delta; "key" (companion): key.
    /// The add-in sends its session_id with every message.
    /// </summary>
    public class Message
    {
        public string message_type;
        public string session_id;
        public string name;
        public int pid;
        public string tool;
        public string option;
        public int delta;
        public string key;
        public List<ToolOption> options;
    }
}
