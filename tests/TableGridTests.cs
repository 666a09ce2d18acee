/*
 * Calls the add-in's table-style grid lookups and step handlers directly on the test thread, with
 * no turn message. It sets the shared table's style and reads it back, and each case pins one wrap
 * or fallback at the edges of the 15 by 7 grids.
 */
using System;
using Xunit;

namespace TalviNix.Tests
{
    public class TableGridTests
    {
        [Fact]
        public void getCurrent_finds_a_name_in_any_case_and_falls_back_to_row_14_column_0()
        {
            AddIn.SelectTable();
            Assert.Equal(Tuple.Create(3, 2), ThisAddIn.getCurrent("grid table 3 - accent 2"));
            // Names are matched regardless of case. A name not in the grid, including a
            // later-version name given to the 2010 lookup, falls back to row 14, column 0.
            Assert.Equal(Tuple.Create(14, 0), ThisAddIn.getCurrent("No Such Style"));
            Assert.Equal(Tuple.Create(11, 6), ThisAddIn.getCurrent2010("Dark List - Accent 6"));
            Assert.Equal(Tuple.Create(14, 0), ThisAddIn.getCurrent2010("Grid Table 3"));
            // With colorList emptied, getCurrent2010 still finds its name, so it does not rely on
            // colorList. The finally block puts the filled grid back for the other tests.
            string[,] filled = ThisAddIn.colorList;
            ThisAddIn.colorList = new string[15, 7];
            try
            {
                Assert.Equal(Tuple.Create(11, 6), ThisAddIn.getCurrent2010("Dark List - Accent 6"));
            }
            finally
            {
                ThisAddIn.colorList = filled;
            }
        }

        [Fact]
        public void Style_and_accent_steps_wrap_at_both_ends()
        {
            AddIn.SelectTable();
            // A family step past row 14 wraps to Plain Table 1 and back again, and an accent step
            // past column 6 wraps to the plain style.
            Step(ThisAddIn.UpdateGroupedTableLayout, "List Table 7 Colorful - Accent 2", 1, "Plain Table 1");
            Step(ThisAddIn.UpdateGroupedTableLayout, "Plain Table 1", -1, "List Table 7 Colorful - Accent 2");
            Step(ThisAddIn.UpdateChildTableLayout, "Grid Table 2 - Accent 6", 1, "Grid Table 2");
            Step(ThisAddIn.UpdateChildTableLayout, "Grid Table 2", -1, "Grid Table 2 - Accent 6");
        }

        [Fact]
        public void Word_2010_steps_go_round_the_cells_that_row_0_lacks()
        {
            AddIn.SelectTable();
            // In Word 2010, family steps wrap between Table Grid and Colorful Grid. With Accent 3,
            // row 0 is passed over, so Colorful Grid and Light Shading are neighbours.
            Step(ThisAddIn.UpdateGroupedTableLayout2010, "Table Grid", 1, "Light Shading");
            Step(ThisAddIn.UpdateGroupedTableLayout2010, "Table Grid", -1, "Colorful Grid");
            Step(ThisAddIn.UpdateGroupedTableLayout2010, "Colorful Grid", 1, "Table Grid");
            Step(ThisAddIn.UpdateGroupedTableLayout2010, "Colorful Grid - Accent 3", 1, "Light Shading - Accent 3");
            Step(ThisAddIn.UpdateGroupedTableLayout2010, "Light Shading - Accent 3", -1, "Colorful Grid - Accent 3");
            // Accent steps from Table Grid go to Light Shading: +1 gives Accent 1 and -1 gives the
            // plain style. From Accent 6, +1 wraps to the plain style.
            Step(ThisAddIn.UpdateChildTableLayout2010, "Table Grid", 1, "Light Shading - Accent 1");
            Step(ThisAddIn.UpdateChildTableLayout2010, "Table Grid", -1, "Light Shading");
            Step(ThisAddIn.UpdateChildTableLayout2010, "Medium List 1 - Accent 6", 1, "Medium List 1");
        }

        /// <summary>
        /// Sets the style directly, runs the handler with "style" and the delta, and compares the
        /// table's local style name.
        /// </summary>
        private static void Step(Action<string, int> handler, string from, int delta, string to)
        {
            AddIn.Table.Style = from;
            handler("style", delta);
            Assert.Equal(to, AddIn.TableStyle);
        }
    }
}
