/*
 * Drives the one shared add-in as the companion app would, sending turns and key presses through
 * AddIn, then checks the messages that come back and the changes made to the document. Each
 * message read must be the next one in order, so an extra or missing message from the add-in shows
 * up as a wrong assertion further on. Where no report is read, the test polls the document with
 * WaitFor, since a turn or key takes effect some time after Send returns. Several tests first seed
 * the add-in's static state (last theme, font, size index, version) so that each step starts from
 * a known value.
 */
using System;
using System.IO;
using Xunit;

namespace TalviNix.Tests
{
    public class DialTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It drains
        /// whatever the add-in sent earlier, up to a fresh mark, so each test's first Next reads a
        /// message that its own actions caused.
        /// </summary>
        public DialTests()
        {
            AddIn.Clear();
        }

        [Fact]
        public void Selection_changes_send_the_tool_of_the_selection()
        {
            // Read once, before any selection change, as the table's start offset; the caret and
            // partial-table cases below are built from it.
            int table = AddIn.Table.Range.Start;
            AddIn.Selection.SetRange(0, 4);
            Assert.Equal("text", NextTool());
            // A one-character selection is expected to report nothing, not text.
            AddIn.Selection.SetRange(0, 1);
            Assert.Equal("nothing", NextTool());
            // A caret at the table's start is expected to send two messages, nothing and then
            // table, and both must be read before the next step.
            AddIn.Selection.SetRange(table, table);
            Assert.Equal("nothing", NextTool());
            Assert.Equal("table", NextTool());
            // Two characters from the table's start send text first and then table.
            AddIn.Selection.SetRange(table, table + 2);
            Assert.Equal("text", NextTool());
            Assert.Equal("table", NextTool());
            AddIn.SelectTable();
            Assert.Equal("table", NextTool());
            AddIn.Selection.SetRange(AddIn.Picture.Range.Start, AddIn.Picture.Range.End);
            Assert.Equal("image", NextTool());
            AddIn.Selection.SelectNone();
            Assert.Equal("nothing", NextTool());
        }

        [Fact]
        public void Theme_turns_step_through_the_theme_files()
        {
            // An empty lastTheme matches no file, so a -1 turn is expected to land on entry 0.
            // This first step is awaited through lastTheme rather than through a report.
            ThisAddIn.lastTheme = "";
            AddIn.Turn("nothing", "theme", -1);
            AddIn.WaitFor(() => ThisAddIn.lastTheme == ThisAddIn.travaThemeList[0]);
            Assert.Equal(ThisAddIn.travaThemeList[0], AddIn.Document.AppliedTheme);
            // With three theme files, -1 from entry 0 wraps to entry 2, and +1 from there wraps
            // back to entry 0. Reports carry value 0 whichever file is applied.
            AddIn.Turn("nothing", "theme", -1);
            Assert.Equal("nothing theme 0", AddIn.NextReport());
            Assert.Equal(ThisAddIn.travaThemeList[2], AddIn.Document.AppliedTheme);
            AddIn.Turn("nothing", "theme", 1);
            Assert.Equal("nothing theme 0", AddIn.NextReport());
            Assert.Equal(ThisAddIn.travaThemeList[0], AddIn.Document.AppliedTheme);
        }

        [Fact]
        public void Colour_turns_step_through_the_theme_colour_files()
        {
            // The same wrap as the theme test: from an empty lastThemeColor, -1 gives entry 0, and
            // a second -1 gives entry 2 of the three colour files.
            ThisAddIn.lastThemeColor = "";
            AddIn.Turn("nothing", "colour", -1);
            Assert.Equal("nothing colour 0", AddIn.NextReport());
            Assert.Equal(ThisAddIn.travaThemeColorList[0], AddIn.Document.DocumentTheme.ThemeColorScheme.LoadedFrom);
            AddIn.Turn("nothing", "colour", -1);
            Assert.Equal("nothing colour 0", AddIn.NextReport());
            Assert.Equal(ThisAddIn.travaThemeColorList[2], AddIn.Document.DocumentTheme.ThemeColorScheme.LoadedFrom);
        }

        [Fact]
        public void Font_turns_set_the_next_font_on_the_whole_document()
        {
            // Seeds the current font so that one +1 step is expected to set Arial on the whole
            // document range.
            ThisAddIn.lastThemeFont = "Garamond";
            AddIn.Turn("nothing", "font", 1);
            Assert.Equal("nothing font 0", AddIn.NextReport());
            Assert.Equal("Arial", AddIn.Document.Range().Font.Name);
        }

        [Fact]
        public void Font_size_turns_set_the_next_size_on_the_whole_document()
        {
            // Seeds the size index: index 4 stepped by +1 is expected to give 12 pt across the
            // document.
            ThisAddIn.lastThemeFontSizeIndex = 4;
            AddIn.Turn("nothing", "fontsize", 1);
            Assert.Equal("nothing fontsize 0", AddIn.NextReport());
            Assert.Equal(12, AddIn.Document.Range().Font.Size);
        }

        [Fact]
        public void Zoom_turns_and_keys_change_the_zoom()
        {
            // The delta is added to the percentage as it is, so 100 + 3 = 103. Each zoomin or
            // zoomout key moves the zoom by one: 103 becomes 104, and two zoomouts give 102.
            var zoom = AddIn.Document.ActiveWindow.View.Zoom;
            zoom.Percentage = 100;
            AddIn.Turn("nothing", "zoom", 3);
            Assert.Equal("nothing zoom 0", AddIn.NextReport());
            Assert.Equal(103, zoom.Percentage);
            AddIn.Key("zoomin");
            AddIn.WaitFor(() => zoom.Percentage == 104);
            AddIn.Key("zoomout");
            AddIn.Key("zoomout");
            AddIn.WaitFor(() => zoom.Percentage == 102);
        }

        [Fact]
        public void Table_style_turns_move_to_the_next_family()
        {
            // Selecting the table sends tool_change messages; Clear after it drops them, so that
            // NextReport reads the turn's report.
            AddIn.SelectTable();
            AddIn.Clear();
            // From Table Grid, +1 moves to the next family, Grid Table 1 Light. Under Word 2010
            // the accent is kept while the family changes: Light Grid - Accent 4 becomes Medium
            // Shading 1 - Accent 4.
            AddIn.Table.Style = "Table Grid";
            AddIn.Turn("table", "style", 1);
            Assert.Equal("table style 0", AddIn.NextReport());
            Assert.Equal("Grid Table 1 Light", AddIn.TableStyle);
            InWord2010(() =>
            {
                AddIn.Table.Style = "Light Grid - Accent 4";
                AddIn.Turn("table", "style", 1);
                Assert.Equal("table style 0", AddIn.NextReport());
                Assert.Equal("Medium Shading 1 - Accent 4", AddIn.TableStyle);
            });
        }

        [Fact]
        public void Table_colour_turns_move_to_the_next_accent()
        {
            AddIn.SelectTable();
            AddIn.Clear();
            // A colour step keeps the family and moves the accent: plain Grid Table 4 stepped +1
            // gives Accent 1. In Word 2010, -1 from Table Grid gives plain Light Shading, which is
            // the same step TableGridTests checks directly.
            AddIn.Table.Style = "Grid Table 4";
            AddIn.Turn("table", "colour", 1);
            Assert.Equal("table colour 0", AddIn.NextReport());
            Assert.Equal("Grid Table 4 - Accent 1", AddIn.TableStyle);
            InWord2010(() =>
            {
                AddIn.Table.Style = "Table Grid";
                AddIn.Turn("table", "colour", -1);
                AddIn.WaitFor(() => AddIn.TableStyle == "Light Shading");
            });
        }

        [Fact]
        public void Text_font_size_turns_change_the_selections_size()
        {
            // Only the selection changes: 12 pt with a delta of -3 gives 9 pt, one point per unit
            // of delta.
            AddIn.Selection.SetRange(0, 4);
            AddIn.Selection.Range.Font.Size = 12;
            AddIn.Turn("text", "fontsize", -3);
            AddIn.WaitFor(() => AddIn.Selection.Range.Font.Size == 9);
        }

        [Fact]
        public void Rotate_turns_rotate_and_grow_the_selected_picture()
        {
            // One unit is expected to add 100 degrees, taken modulo 360, and to scale width and
            // height by 1.1. The float products are compared within a tolerance, the width to 3
            // decimals.
            AddIn.Selection.SetRange(AddIn.Picture.Range.Start, AddIn.Picture.Range.End);
            float rotation = AddIn.Picture.Rotation, width = AddIn.Picture.Width, height = AddIn.Picture.Height;
            AddIn.Turn("image", "rotate", 1);
            AddIn.WaitFor(() => Math.Abs(AddIn.Picture.Height - height * 1.1f) < 0.001);
            Assert.Equal((rotation + 100) % 360, AddIn.Picture.Rotation);
            Assert.Equal(width * 1.1f, AddIn.Picture.Width, 3);
        }

        [Fact]
        public void Save_and_paste_keys_save_the_document_and_paste_plain_text()
        {
            // Once saved, the file at FullName is expected to start with the paragraph text and a
            // newline.
            AddIn.Key("save");
            AddIn.WaitFor(() => File.Exists(AddIn.Document.FullName) && File.ReadAllText(AddIn.Document.FullName).StartsWith("Dial test\n"));

            // Dial is set to Georgia and the caret is put just after it, at offset 4. Pasting the
            // 7 characters of " pasted" moves the caret to 4 + 7 = 11, and the pasted span from 4
            // to 11 is expected to be Georgia too.
            AddIn.Selection.SetRange(0, 4);
            AddIn.Selection.Range.Font.Name = "Georgia";
            AddIn.Selection.SetRange(4, 4);
            AddIn.Application.Clipboard = " pasted";
            AddIn.Key("paste");
            AddIn.WaitFor(() => AddIn.Selection.Start == 11);
            Assert.StartsWith("Dial pasted test", AddIn.Document.Range().Text);
            AddIn.Selection.SetRange(4, 11);
            Assert.Equal("Georgia", AddIn.Selection.Range.Font.Name);
        }

        [Fact]
        public void Unknown_turns_and_keys_and_failing_handlers_leave_the_dial_working()
        {
            // The caret is put outside the table and earlier messages are cleared. A table style
            // turn, an unknown option and an unknown key must send nothing at all, because the
            // first message read has to be the zoom report that follows them.
            AddIn.Selection.SetRange(0, 0);
            AddIn.Clear();
            AddIn.Turn("table", "style", 1);
            AddIn.Turn("nothing", "volume", 1);
            AddIn.Key("print");
            AddIn.Turn("nothing", "zoom", 1);
            Assert.Equal("nothing zoom 0", AddIn.NextReport());
        }

        [Fact]
        public void Zoom_and_font_sizes_are_held_at_their_limits()
        {
            // Zoom is held between 10 and 500: 12 - 5 stops at 10, and 498 + 5 stops at 500.
            // NextReport is read only to wait for each turn to finish.
            var zoom = AddIn.Document.ActiveWindow.View.Zoom;
            zoom.Percentage = 12;
            AddIn.Turn("nothing", "zoom", -5);
            AddIn.NextReport();
            Assert.Equal(10, zoom.Percentage);
            zoom.Percentage = 498;
            AddIn.Turn("nothing", "zoom", 5);
            AddIn.NextReport();
            Assert.Equal(500, zoom.Percentage);

            // Index 16 stepped by +1 is expected to give 72 pt, and index 0 stepped by -1 to give
            // 8 pt.
            ThisAddIn.lastThemeFontSizeIndex = 16;
            AddIn.Turn("nothing", "fontsize", 1);
            AddIn.NextReport();
            Assert.Equal(72, AddIn.Document.Range().Font.Size);
            ThisAddIn.lastThemeFontSizeIndex = 0;
            AddIn.Turn("nothing", "fontsize", -1);
            AddIn.NextReport();
            Assert.Equal(8, AddIn.Document.Range().Font.Size);

            // Selection sizes are held between 1 and 1638: 3 - 5 gives 1, and 1637 + 5 gives 1638.
            // With characters 0 to 2 at 20 pt and 2 to 4 at 1638 pt, a +2 turn on all four is
            // expected to give 15 pt throughout.
            AddIn.Selection.SetRange(0, 4);
            AddIn.Selection.Range.Font.Size = 3;
            AddIn.Turn("text", "fontsize", -5);
            AddIn.WaitFor(() => AddIn.Selection.Range.Font.Size == 1);
            AddIn.Selection.Range.Font.Size = 1637;
            AddIn.Turn("text", "fontsize", 5);
            AddIn.WaitFor(() => AddIn.Selection.Range.Font.Size == 1638);
            AddIn.Selection.SetRange(0, 2);
            AddIn.Selection.Range.Font.Size = 20;
            AddIn.Selection.SetRange(0, 4);
            AddIn.Turn("text", "fontsize", 2);
            AddIn.WaitFor(() => AddIn.Selection.Range.Font.Size == 15);
        }

        /// <summary>
        /// Reads the next message and requires it to be a tool_change.
        /// </summary>
        private static string NextTool()
        {
            var message = AddIn.Next();
            Assert.Equal("tool_change", (string)message["message_type"]);
            return (string)message["tool"];
        }

        /// <summary>
        /// Runs the action with applicationVersion 14 and restores 16 in finally, even when an
        /// assertion throws. Later tests, including StartTests' check for 16, therefore see the
        /// value that the start set.
        /// </summary>
        private static void InWord2010(Action action)
        {
            ThisAddIn.applicationVersion = 14;
            try
            {
                action();
            }
            finally
            {
                ThisAddIn.applicationVersion = 16;
            }
        }
    }
}
