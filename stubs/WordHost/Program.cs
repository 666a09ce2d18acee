// Stand-in for Word and the Office add-in runtime, which cannot run here. It creates the stand-in
// Application, opens a document with a paragraph, a table and a picture, and loads TalviNix the way
// the runtime does (Initialize, InitializeDataBindings, FinishInitialization), so that
// InternalStartup and ThisAddIn_Startup run as they do in Word. Then it takes typed commands:
//   select text | char | ip | table | picture | none   sets the selection (WindowSelectionChange)
//   open                                              opens a new document (DocumentOpen)
//   switch                                            switches to the next open document (DocumentChange)
//   copy TEXT                                         puts TEXT on the clipboard
//   show                                              prints the active document
//   quit                                              shuts the add-in down
// Options: --version 16.0 (Word's version; 14.0 is Word 2010), --language 1033 (a Windows language id).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Word;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Document = Microsoft.Office.Interop.Word.Document;

namespace WordHost
{
    /// <summary>
    /// Reads console lines until end of input or quit and runs each one against the document that
    /// is active at that moment. An exception from a command is printed and the loop goes on, and
    /// OnShutdown is called once the loop ends.
    /// </summary>
    public static class Program
    {
        private static readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public static void Main(string[] args)
        {
            var application = new Microsoft.Office.Interop.Word.Application();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--version")
                    application.Version = args[i + 1];
                else if (args[i] == "--language")
                    application.Language = (MsoLanguageID)int.Parse(args[i + 1]);
            }
            Directory.CreateDirectory(folder);
            var documents = new List<Document> { NewDocument(application, 1) };
            application.Open(documents[0]);

            // The add-in's traces, such as a companion app that is not there, go to standard error.
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            IEntryPoint addIn = new TalviNix.ThisAddIn(new ApplicationFactory(), new HostServiceProvider(application));
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();
            Console.WriteLine("Word " + application.Version + " has loaded TalviNix. Commands: select text|char|ip|table|picture|none, open, switch, copy TEXT, show, quit");

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                Document document = application.ActiveDocument;
                try
                {
                switch (words[0])
                {
                    case "select":
                        Select(document, words.Length > 1 ? words[1] : "");
                        break;
                    case "open":
                        documents.Add(NewDocument(application, documents.Count + 1));
                        application.Open(documents.Last());
                        Console.WriteLine("opened " + Path.GetFileName(documents.Last().FullName));
                        break;
                    case "switch":
                        application.Activate(documents[(documents.IndexOf(document) + 1) % documents.Count]);
                        Console.WriteLine("switched to " + Path.GetFileName(application.ActiveDocument.FullName));
                        break;
                    case "copy":
                        application.Clipboard = words.Length > 1 ? words[1] : "";
                        break;
                    case "show":
                        Show(document);
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        break;
                }
                }
                catch (Exception e)
                {
                    // Such as selecting the picture after a paste has replaced it.
                    Console.WriteLine(words[0] + " failed: " + e.Message);
                }
            }
            addIn.OnShutdown();
        }

        private static Document NewDocument(Microsoft.Office.Interop.Word.Application application, int number)
        {
            var document = new Document(application, Path.Combine(folder, "Document" + number + ".txt"));
            document.AddParagraph("The dial changes this document.");
            document.AddTable("Table Grid", "Name", "Size", "Dial", "Large");
            document.AddPicture(120, 80);
            return document;
        }

        private static void Select(Document document, string what)
        {
            Selection selection = document.ActiveWindow.Selection;
            Table table = document.Tables[1];
            string text = document.Range().Text;
            switch (what)
            {
                case "text":
                    selection.SetRange(0, text.IndexOf('\r'));
                    break;
                case "char":
                    selection.SetRange(0, 1);
                    break;
                case "ip":
                    selection.SetRange(table.Range.Start, table.Range.Start);
                    break;
                case "table":
                    selection.SetRange(table.Range.Start, table.Range.End);
                    break;
                case "picture":
                    selection.SetRange(document.Shapes[1].Range.Start, document.Shapes[1].Range.End);
                    break;
                case "none":
                    selection.SelectNone();
                    break;
                default:
                    Console.WriteLine("select text, char, ip, table, picture or none");
                    return;
            }
            Console.WriteLine("selected " + what + " (" + selection.Type + ")");
        }

        private static void Show(Document document)
        {
            Microsoft.Office.Interop.Word.Font font = document.Range().Font;
            Console.WriteLine("document:   " + document.FullName + (File.Exists(document.FullName) ? " (saved)" : " (not saved)"));
            Console.WriteLine("text:       " + document.Range().Text.Replace("\r", " / ").Replace(Document.CellEnd, '|'));
            Console.WriteLine("font:       " + (font.Name == "" ? "(mixed)" : font.Name) + ", " + (font.Size == Microsoft.Office.Interop.Word.Font.Undefined ? "(mixed)" : font.Size + " pt"));
            Console.WriteLine("theme:      " + Path.GetFileName(document.AppliedTheme?.Replace('\\', '/')));
            Console.WriteLine("colours:    " + Path.GetFileName(document.DocumentTheme.ThemeColorScheme.LoadedFrom?.Replace('\\', '/')));
            Console.WriteLine("zoom:       " + document.ActiveWindow.View.Zoom.Percentage + "%");
            Console.WriteLine("table:      " + ((Style)document.Tables[1].Style).NameLocal);
            if (document.Shapes.Count > 0)
                Console.WriteLine("picture:    rotated " + document.Shapes[1].Rotation + " degrees, " + document.Shapes[1].Width + " x " + document.Shapes[1].Height);
        }
    }
}
