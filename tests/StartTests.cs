/*
 * Checks what the add-in's single start left behind: the registration sent to the companion, the
 * version read from Word, the sizes of its lists and some cells of both table-style grids. It also
 * checks that opening, activating and selecting in Word each send a tool_change.
 */
using Xunit;

namespace TalviNix.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_fills_the_lists_and_grids_registers_and_hooks_Words_events()
        {
            Assert.Equal("TalviNix", (string)AddIn.Registration["name"]);
            Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().Id, (int)AddIn.Registration["pid"]);
            Assert.Equal(16, ThisAddIn.applicationVersion);
            Assert.Equal(10, ThisAddIn.travaFontList.Count);
            Assert.Equal(3, ThisAddIn.travaThemeList.Count);
            Assert.Equal(3, ThisAddIn.travaThemeColorList.Count);
            Assert.Equal(4, ThisAddIn.paragraphAlignmentList.Count);
            Assert.Equal(22, ThisAddIn.paragraphStyleList.Count);
            Assert.Equal(6, ThisAddIn.wrapImageTextList.Count);
            Assert.Equal("Plain Table 5", ThisAddIn.colorList[0, 6]);
            Assert.Equal("List Table 7 Colorful - Accent 6", ThisAddIn.colorList[14, 6]);
            Assert.Equal("Table Grid", ThisAddIn.colorList2010[0, 0]);
            // Row 0 of the 2010 grid holds Table Grid in column 0, but column 1 is null.
            Assert.Null(ThisAddIn.colorList2010[0, 1]);
            Assert.Equal("Colorful Grid - Accent 6", ThisAddIn.colorList2010[14, 6]);

            // Clearing first means the three reads see only what Open, Activate and the text
            // selection send, in that order.
            AddIn.Clear();
            AddIn.Application.Open(AddIn.Document);
            Assert.Equal("nothing", (string)AddIn.Next()["tool"]);
            AddIn.Application.Activate(AddIn.Document);
            Assert.Equal("nothing", (string)AddIn.Next()["tool"]);
            AddIn.Selection.SetRange(0, 4);
            Assert.Equal("text", (string)AddIn.Next()["tool"]);
        }
    }
}
