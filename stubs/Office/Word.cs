// Stand-in for Word's object model (Microsoft.Office.Interop.Word), which needs Word itself and
// cannot run here. It keeps each document in memory: its text with a font name and size for every
// character, tables and shapes laid over stretches of that text, a window with a selection and a
// zoom, and a theme. What the add-in calls changes that document for real. A host program builds
// documents and raises Word's events through the members marked "For the host".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    public enum WdSelectionType { wdNoSelection, wdSelectionIP, wdSelectionNormal, wdSelectionColumn, wdSelectionRow, wdSelectionInlineShape, wdSelectionShape }
    public enum WdRecoveryType { wdFormatPlainText }
    public enum WdWrapType { wdWrapSquare, wdWrapTight, wdWrapThrough, wdWrapTopBottom, wdWrapBehind, wdWrapNone }
    public enum WdParagraphAlignment { wdAlignParagraphLeft, wdAlignParagraphCenter, wdAlignParagraphRight, wdAlignParagraphJustify }
    public enum WdBuiltinStyle
    {
        wdStyleNormal, wdStyleHeading1, wdStyleHeading2, wdStyleHeading3, wdStyleHeading4, wdStyleHeading5,
        wdStyleHeading6, wdStyleHeading7, wdStyleHeading8, wdStyleHeading9, wdStyleTitle, wdStyleSubtitle,
        wdStyleSubtleEmphasis, wdStyleEmphasis, wdStyleIntenseEmphasis, wdStyleStrong, wdStyleQuote,
        wdStyleIntenseQuote, wdStyleSubtleReference, wdStyleIntenseReference, wdStyleBookTitle, wdStyleListParagraph
    }

    public class Application
    {
        public string Version { get; set; } = "16.0";
        public MsoLanguageID Language { get; set; } = MsoLanguageID.msoLanguageIDEnglishUS;
        public Document ActiveDocument { get; private set; }
        public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }
        public Selection Selection { get { return ActiveWindow.Selection; } }

        /// <summary>For the host: the text on the clipboard.</summary>
        public string Clipboard { get; set; }

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        /// <summary>Nothing is drawn here, so there is nothing to repaint.</summary>
        public void ScreenRefresh()
        {
        }

        /// <summary>For the host: opens a document as the active one and raises DocumentOpen.</summary>
        public void Open(Document document)
        {
            ActiveDocument = document;
            DocumentOpen?.Invoke(document);
        }

        /// <summary>For the host: switches to another open document and raises DocumentChange.</summary>
        public void Activate(Document document)
        {
            ActiveDocument = document;
            DocumentChange?.Invoke();
        }

        internal void OnWindowSelectionChange(Selection selection)
        {
            WindowSelectionChange?.Invoke(selection);
        }
    }

    public class Document
    {
        /// <summary>Word's end-of-cell mark, which closes the text of each table cell.</summary>
        public const char CellEnd = '\a';

        // One font name and one size for each character of text.
        internal readonly StringBuilder text = new StringBuilder();
        internal readonly List<string> fontNames = new List<string>();
        internal readonly List<float> fontSizes = new List<float>();
        internal readonly List<Table> tables = new List<Table>();
        internal readonly List<Shape> shapes = new List<Shape>();

        public Document(Application application, string fullName)
        {
            Application = application;
            FullName = fullName;
            ActiveWindow = new Window(new Selection(this));
        }

        public Application Application { get; }
        /// <summary>The file that Save writes.</summary>
        public string FullName { get; }
        public Window ActiveWindow { get; }
        public OfficeTheme DocumentTheme { get; } = new OfficeTheme();
        /// <summary>The theme file last applied, or null.</summary>
        public string AppliedTheme { get; private set; }
        public Collection<Table> Tables { get { return new Collection<Table>(tables); } }
        public Collection<Shape> Shapes { get { return new Collection<Shape>(shapes); } }

        public Range Range()
        {
            return new Range(this, 0, text.Length);
        }

        /// <summary>Applies a theme file; like Word, it fails when the file is not there.</summary>
        public void ApplyDocumentTheme(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("The theme file cannot be found.", FileName);
            }
            AppliedTheme = FileName;
        }

        /// <summary>Writes the text to FullName, a line for each paragraph and a tab after each cell.</summary>
        public void Save()
        {
            File.WriteAllText(FullName, text.ToString().Replace('\r', '\n').Replace(CellEnd, '\t'));
        }

        /// <summary>For the host: adds a paragraph at the end in Word's default font.</summary>
        public void AddParagraph(string paragraph)
        {
            Insert(text.Length, paragraph + "\r", "Calibri", 11);
        }

        /// <summary>For the host: adds a table at the end whose cells hold the given texts.</summary>
        public Table AddTable(string style, params string[] cells)
        {
            int start = text.Length;
            Insert(start, string.Concat(cells.Select(cell => cell + CellEnd)), "Calibri", 11);
            var table = new Table(this, start, text.Length);
            table.Style = style;
            tables.Add(table);
            return table;
        }

        /// <summary>For the host: adds a picture at the end; like Word, it stands in the text as one mark.</summary>
        public Shape AddPicture(float width, float height)
        {
            int start = text.Length;
            Insert(start, "/", "Calibri", 11);
            var shape = new Shape(this, start, width, height);
            shapes.Add(shape);
            return shape;
        }

        internal void Insert(int position, string added, string fontName, float fontSize)
        {
            text.Insert(position, added);
            fontNames.InsertRange(position, Enumerable.Repeat(fontName, added.Length));
            fontSizes.InsertRange(position, Enumerable.Repeat(fontSize, added.Length));
            foreach (Span span in Spans)
            {
                // Text put in at the start of a table goes into its first cell, but it goes before
                // a shape, which is a single mark.
                bool before = position < span.start || (position == span.start && span is Shape);
                if (before)
                {
                    span.start += added.Length;
                }
                if (before || position < span.end)
                {
                    span.end += added.Length;
                }
            }
        }

        internal void Delete(int start, int end)
        {
            text.Remove(start, end - start);
            fontNames.RemoveRange(start, end - start);
            fontSizes.RemoveRange(start, end - start);
            foreach (Span span in Spans)
            {
                span.start = Moved(span.start, start, end);
                span.end = Moved(span.end, start, end);
            }
            tables.RemoveAll(table => table.start == table.end);
            shapes.RemoveAll(shape => shape.start == shape.end);
        }

        private static int Moved(int position, int start, int end)
        {
            return position <= start ? position : position >= end ? position - (end - start) : start;
        }

        private IEnumerable<Span> Spans
        {
            get { return tables.Cast<Span>().Concat(shapes); }
        }
    }

    /// <summary>Word's collections count from 1.</summary>
    public class Collection<T>
    {
        private readonly List<T> items;

        internal Collection(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public int Count { get { return items.Count; } }

        public T this[int Index]
        {
            get
            {
                if (Index < 1 || Index > items.Count)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }
                return items[Index - 1];
            }
        }
    }

    public class Window
    {
        internal Window(Selection selection)
        {
            Selection = selection;
        }

        public Selection Selection { get; }
        public View View { get; } = new View();
    }

    public class View
    {
        public Zoom Zoom { get; } = new Zoom();
    }

    public class Zoom
    {
        public int Percentage { get; set; } = 100;
    }

    public class Selection
    {
        private readonly Document document;
        private bool none;

        internal Selection(Document document)
        {
            this.document = document;
        }

        public int Start { get; private set; }
        public int End { get; private set; }

        public WdSelectionType Type
        {
            get
            {
                if (none)
                {
                    return WdSelectionType.wdNoSelection;
                }
                if (Start == End)
                {
                    return WdSelectionType.wdSelectionIP;
                }
                if (End - Start == 1 && ShapeRange.Count == 1)
                {
                    return WdSelectionType.wdSelectionShape;
                }
                // A whole table is a selection of whole rows.
                if (document.tables.Any(table => table.start == Start && table.end == End))
                {
                    return WdSelectionType.wdSelectionRow;
                }
                return WdSelectionType.wdSelectionNormal;
            }
        }

        /// <summary>The selected text; an insertion point reads as the character after it, as in Word.</summary>
        public string Text
        {
            get
            {
                if (none || Start >= document.text.Length)
                {
                    return "";
                }
                return document.text.ToString(Start, Math.Max(End, Start + 1) - Start);
            }
        }

        public Range Range { get { return new Range(document, Start, End); } }

        public Collection<Table> Tables
        {
            get { return new Collection<Table>(document.tables.Where(table => table.start < Math.Max(End, Start + 1) && Start < table.end)); }
        }

        public ShapeRange ShapeRange
        {
            get { return new ShapeRange(document.shapes.Where(shape => Start <= shape.start && shape.end <= End)); }
        }

        /// <summary>Puts the clipboard's text in place of the selection, in the font of the text it lands in.</summary>
        public void PasteAndFormat(WdRecoveryType Type)
        {
            string pasted = document.Application.Clipboard;
            if (string.IsNullOrEmpty(pasted))
            {
                throw new COMException("The clipboard is empty.");
            }
            int from = Math.Min(Math.Max(Start - 1, 0), document.text.Length - 1);
            string fontName = from < 0 ? "Calibri" : document.fontNames[from];
            float fontSize = from < 0 ? 11 : document.fontSizes[from];
            document.Delete(Start, End);
            document.Insert(Start, pasted, fontName, fontSize);
            Start = End = Start + pasted.Length;
        }

        /// <summary>For the host: selects from Start to End and raises WindowSelectionChange.</summary>
        public void SetRange(int Start, int End)
        {
            none = false;
            this.Start = Start;
            this.End = End;
            document.Application.OnWindowSelectionChange(this);
        }

        /// <summary>For the host: leaves nothing selected and raises WindowSelectionChange.</summary>
        public void SelectNone()
        {
            none = true;
            Start = End = 0;
            document.Application.OnWindowSelectionChange(this);
        }
    }

    public class Range
    {
        private readonly Document document;

        internal Range(Document document, int start, int end)
        {
            this.document = document;
            Start = start;
            End = end;
        }

        public int Start { get; }
        public int End { get; }
        public string Text { get { return document.text.ToString(Start, End - Start); } }
        public Font Font { get { return new Font(document, Start, End); } }

        /// <summary>The table cells that the range touches; none outside a table.</summary>
        public Collection<Cell> Cells
        {
            get
            {
                var cells = new List<Cell>();
                Table table = document.tables.FirstOrDefault(t => t.start <= Start && Start < t.end && End <= t.end);
                if (table != null)
                {
                    int cellStart = table.start;
                    for (int i = table.start; i < table.end; i++)
                    {
                        if (document.text[i] == Document.CellEnd)
                        {
                            if (Start <= i && cellStart <= Math.Max(Start, End - 1))
                            {
                                cells.Add(new Cell());
                            }
                            cellStart = i + 1;
                        }
                    }
                }
                return new Collection<Cell>(cells);
            }
        }
    }

    /// <summary>A table cell; the add-in only asks whether there is one.</summary>
    public class Cell
    {
    }

    public class Font
    {
        /// <summary>What Word reads for a value that differs across the range.</summary>
        public const float Undefined = 9999999;

        private readonly Document document;
        private readonly int start, end;

        internal Font(Document document, int start, int end)
        {
            this.document = document;
            this.start = start;
            this.end = end;
        }

        public string Name
        {
            get
            {
                List<string> names = Read(document.fontNames);
                return names.Count == 1 ? names[0] : "";
            }
            set { Write(document.fontNames, value); }
        }

        public float Size
        {
            get
            {
                List<float> sizes = Read(document.fontSizes);
                return sizes.Count == 1 ? sizes[0] : Undefined;
            }
            set { Write(document.fontSizes, value); }
        }

        // An empty range reads the character after it, as an insertion point does.
        private List<T> Read<T>(List<T> values)
        {
            return values.Skip(start).Take(Math.Max(end, start + 1) - start).Distinct().ToList();
        }

        private void Write<T>(List<T> values, T value)
        {
            for (int i = start; i < end; i++)
            {
                values[i] = value;
            }
        }
    }

    /// <summary>A stretch of a document's text that moves as text is put in or taken out before it.</summary>
    public abstract class Span
    {
        internal readonly Document document;
        internal int start, end;

        internal Span(Document document, int start, int end)
        {
            this.document = document;
            this.start = start;
            this.end = end;
        }

        public Range Range { get { return new Range(document, start, end); } }
    }

    public class Table : Span
    {
        private string style;

        internal Table(Document document, int start, int end)
            : base(document, start, end)
        {
        }

        /// <summary>Reads as the table's Style; set with a style name or a Style.</summary>
        public object Style
        {
            get { return new Style(style); }
            set
            {
                string name = value is Style ? ((Style)value).NameLocal : value as string;
                if (string.IsNullOrEmpty(name))
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }
                style = name;
            }
        }

        public void set_Style(ref object value)
        {
            Style = value;
        }
    }

    public class Style
    {
        internal Style(string nameLocal)
        {
            NameLocal = nameLocal;
        }

        /// <summary>The style's name in Word's interface language.</summary>
        public string NameLocal { get; }
    }

    public class Shape : Span
    {
        internal readonly float originalWidth, originalHeight;

        internal Shape(Document document, int start, float width, float height)
            : base(document, start, start + 1)
        {
            originalWidth = Width = width;
            originalHeight = Height = height;
        }

        /// <summary>Degrees, from 0 up to 360.</summary>
        public float Rotation { get; internal set; }
        public float Width { get; internal set; }
        public float Height { get; internal set; }
    }

    public class ShapeRange
    {
        private readonly List<Shape> shapes;

        internal ShapeRange(IEnumerable<Shape> shapes)
        {
            this.shapes = shapes.ToList();
        }

        public int Count { get { return shapes.Count; } }

        public void IncrementRotation(float Increment)
        {
            foreach (Shape shape in shapes)
            {
                shape.Rotation = ((shape.Rotation + Increment) % 360 + 360) % 360;
            }
        }

        // No position is kept here, so the point that a shape is scaled from changes nothing.
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            foreach (Shape shape in shapes)
            {
                shape.Width = Factor * (RelativeToOriginalSize == MsoTriState.msoTrue ? shape.originalWidth : shape.Width);
            }
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            foreach (Shape shape in shapes)
            {
                shape.Height = Factor * (RelativeToOriginalSize == MsoTriState.msoTrue ? shape.originalHeight : shape.Height);
            }
        }
    }
}
