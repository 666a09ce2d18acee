/*
 * Connects Word selection events to a companion app and turns dial ticks from that app into table
 * style changes. At startup the add-in reads the Word major version, resets the session fields and
 * builds its lookup lists and grids. It then attaches handlers for document open, window selection
 * change and document change, and starts the socket client. The selection handler sorts each
 * selection into a category string ("nothing", "table", "text" or "image") and passes it to
 * MyWebSocket.toolChange. The four static table methods find the selected table's style as a row
 * and column in a preset grid (colorList or colorList2010), step one cell with wraparound, apply
 * the new style by name, and report "0" for the tool option. The static members reach Word through
 * Globals.ThisAddIn, which the designer part sets during Initialize.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;

namespace TalviNix
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Turning the dial moves the table's style one row (style family) down or up the preset grid
        /// and keeps the column (accent). The companion app always receives "0" afterwards, even when
        /// the style change throws.
        /// </summary>
        public static void UpdateGroupedTableLayout(string currentToolOption, int ratchetDelta)
        {
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange;

            // Tables[1] is the first table in the selection. It is read before the try, so if this
            // read fails the error leaves the method before anything is logged or reported.
            var table = Globals.ThisAddIn.Application.Selection.Tables[1];

            try
            {
                // Table.Style comes back as an untyped COM object, and the dynamic cast is what
                // allows NameLocal to be read. That localized style name is what getCurrent
                // receives.
                String selectedColor = ((dynamic)table.Style).NameLocal;
                System.Diagnostics.Trace.TraceInformation("---------------------------------");
                System.Diagnostics.Trace.TraceInformation(selectedColor);
                System.Diagnostics.Trace.TraceInformation("---------------------------------");

                int x, y;
                // Item1 is the row (x) and Item2 is the column (y) of colorList, and the grid is
                // indexed in that order further down.
                Tuple<int, int> currentId = getCurrent(selectedColor);
                System.Diagnostics.Trace.TraceInformation("current x y = " + currentId.Item1 + "  " + currentId.Item2);
                x = currentId.Item1;
                y = currentId.Item2;

                // Only the sign of the delta counts. Any positive delta is one step forward, and
                // zero or a negative delta is one step back, so a delta of 3 still moves just one
                // row.
                if (ratchetDelta > 0)
                {
                    x = x + 1;
                }
                else
                {
                    x = x - 1;
                }
                // Rows run 0 to 14 in colorList and wrap: stepping forward from 14 gives 15 %
                // 15 = 0.
                if (x > 14)
                    x = x % 15;

                // x moves by one from a row in 0 to 14, so here it can only be -1. In C#, -1 % 15
                // is -1, and adding 15 gives row 14, the last row.
                if (x < 0)
                {
                    x = x % 15 + 15;
                }

                // If the index falls outside the grid, the exception goes to the catch below. The
                // style is then left as it was, and the report after the catch still runs.
                String newColorId = colorList[x, y];

                // Assigning the style name string to table.Style applies that style. If Word
                // rejects the name, the exception goes to the same catch.
                table.Style = newColorId;
                System.Diagnostics.Trace.TraceInformation("***** Style changed ******");
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("MyWebSocket.UpdateGroupedTableLayout - Exception {0}", e);
            }

            MyWebSocket.ReportToolOptionDataValueChange("table", currentToolOption, "0");
        }
        /// <summary>
        /// Same row stepping on the 2010 preset grid, with hand-written wraps for edge cells.
        /// </summary>
        public static void UpdateGroupedTableLayout2010(string currentToolOption, int ratchetDelta)
        {
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange;

            var table = Globals.ThisAddIn.Application.Selection.Tables[1];

            // Unlike the other table methods, this one reads the style name before the try. A
            // failure here therefore skips both the error trace and the report.
            String selectedColor = ((dynamic)table.Style).NameLocal;

            try
            {

                int x, y;
                // getCurrent2010 looks the name up in colorList2010, which is indexed with the
                // same ranges: rows 0 to 14 and columns 0 to 6.
                Tuple<int, int> currentId = getCurrent2010(selectedColor);
                System.Diagnostics.Trace.TraceInformation("current x y = " + currentId.Item1 + "  " + currentId.Item2);
                x = currentId.Item1;
                y = currentId.Item2;

                if (ratchetDelta > 0)
                {

                    // Forward from (0,0) lands on (1,0), the cell the plain step below would also
                    // reach. From (14,0) the plain wrap returns to (0,0), so column 0 cycles
                    // through all 15 rows.
                    if (x == 0 && y == 0)
                    {
                        x = 1;
                        y = 0;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    // Forward wrap for columns 1 to 6 lands on row 1, not 0, so row 0 stays out of
                    // the cycle for those columns. Each of these branches returns before the
                    // report at the end of the method.
                    if (x == 14 && y == 1)
                    {
                        x = 1;
                        y = 1;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    // Example: a forward tick on (14,2) applies colorList2010[1,2] and leaves the
                    // method without the trace line.
                    if (x == 14 && y == 2)
                    {
                        x = 1;
                        y = 2;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 14 && y == 3)
                    {
                        x = 1;
                        y = 3;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 14 && y == 4)
                    {
                        x = 1;
                        y = 4;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 14 && y == 5)
                    {
                        x = 1;
                        y = 5;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 14 && y == 6)
                    {
                        x = 1;
                        y = 6;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;
                    }
                }
                else
                {
                    // From (0,0) a backward tick goes to row 14 of column 0.
                    if (x == 0 && y == 0)
                    {
                        x = 14;
                        y = 0;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    // Backward wrap for columns 1 to 6 goes from row 1 to row 14, mirroring the
                    // forward wrap that skips row 0.
                    if (x == 1 && y == 1)
                    {
                        x = 14;
                        y = 1;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 1 && y == 2)
                    {
                        x = 14;
                        y = 2;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 1 && y == 3)
                    {
                        x = 14;
                        y = 3;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 1 && y == 4)
                    {
                        x = 14;
                        y = 4;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 1 && y == 5)
                    {
                        x = 14;
                        y = 5;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                    if (x == 1 && y == 6)
                    {
                        x = 14;
                        y = 6;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;
                    }

                }




                // Only cells that no special case above caught get here. They take the plain
                // 15-row wrap.
                if (ratchetDelta > 0)
                {
                    // Row 0 of columns 1 to 6 still takes this path. Forward it moves to row 1,
                    // and backward it wraps to row 14. Once left, it is never re-entered by row
                    // steps, because the special cases above jump over it.
                    x = x + 1;
                }
                else
                {
                    x = x - 1;
                }
                if (x > 14)
                    x = x % 15;

                if (x < 0)
                {
                    x = x % 15 + 15;
                }

                // This local is named newColorId2 because the nested blocks above each declare a
                // newColorId, and C# rejects an outer local with the same name in an enclosing
                // scope.
                String newColorId2 = colorList2010[x, y];


                table.Style = newColorId2;
                System.Diagnostics.Trace.TraceInformation("***** Style changed ******");
                
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("MyWebSocket.UpdateGroupedTableLayout - Exception {0}", e);
            }

            MyWebSocket.ReportToolOptionDataValueChange("table", currentToolOption, "0");
        }
        /// <summary>
        /// Turning the dial moves the table's style one column (accent) across the preset grid and
        /// keeps the row.
        /// </summary>
        public static void UpdateChildTableLayout(string currentToolOption, int ratchetDelta)
        {
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange;

            var table = Globals.ThisAddIn.Application.Selection.Tables[1];

            try
            {

                String selectedColor = ((dynamic)table.Style).NameLocal;
                System.Diagnostics.Trace.TraceInformation("selectedColor = " + selectedColor);
                int x, y;
                // This uses the same lookup as the row methods, but here x is held fixed and only
                // the column y moves.
                Tuple<int, int> currentId = getCurrent(selectedColor);
                x = currentId.Item1;
                y = currentId.Item2;

                // As in the row methods, only the sign of the delta matters: any positive delta is
                // one column forward, anything else is one column back.
                if (ratchetDelta > 0)
                {
                    y = y + 1;
                }
                else
                {
                    y = y - 1;
                }
                // Columns run 0 to 6 and wrap: stepping forward from 6 gives 7 % 7 = 0.
                if (y > 6)
                    y = y % 7;

                if (y < 0)
                {
                    System.Diagnostics.Trace.TraceInformation("yval = " + y);
                    // Same wrap as the row case but over 7 columns: -1 % 7 is -1, plus 7 gives
                    // column 6.
                    y = y % 7 + 7;
                }
                System.Diagnostics.Trace.TraceInformation("x , y " + x + " " + y);
                // Example: from (3,6), a forward tick makes y 7, which wraps to 0, and
                // colorList[3,0] is applied.
                String newColorId = colorList[x, y];

                table.Style = newColorId;
                System.Diagnostics.Trace.TraceInformation("***** color changed ******");

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("MyWebSocket.UpdateChildTableLayout - Exception {0}", e);
            }

            MyWebSocket.ReportToolOptionDataValueChange("table", currentToolOption, "0");
        }
        /// <summary>
        /// Column stepping on the 2010 preset grid, with (0,0) handled apart from the cycle.
        /// </summary>
        public static void UpdateChildTableLayout2010(string currentToolOption, int ratchetDelta)
        {
            var selection = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange;

            var table = Globals.ThisAddIn.Application.Selection.Tables[1];

            try
            {

                String selectedColor = ((dynamic)table.Style).NameLocal;
                System.Diagnostics.Trace.TraceInformation("selectedColor = " + selectedColor);
                int x, y;
                // This is the same lookup on the localized name, but into the 2010 grid. The
                // column steps below then index colorList2010.
                Tuple<int, int> currentId = getCurrent2010(selectedColor);
                x = currentId.Item1;
                y = currentId.Item2;
                if (ratchetDelta > 0)
                {

                    // In the 2010 grid, (0,0) sits outside the column cycle. Forward enters it at
                    // (1,1) and backward at (1,0), and neither branch reaches the report at the
                    // end.
                    if (x == 0 && y == 0)
                    {
                        x = 1;
                        y = 1;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                }
                else
                {
                    if (x == 0 && y == 0)
                    {
                        x = 1;
                        y = 0;
                        String newColorId = colorList2010[x, y];
                        table.Style = newColorId;
                        return;

                    }
                }
                

                // Past the (0,0) case this is the plain 7-column wrap. For example, (1,0) backward
                // gives y = -1, then -1 % 7 + 7 = 6, which is (1,6). (0,1) backward and (0,6)
                // forward both reach (0,0), and the next tick moves back out to row 1.
                if (ratchetDelta > 0)
                {
                    y = y + 1;
                }
                else
                {
                    y = y - 1;
                }
                if (y > 6)
                    y = y % 7;

                if (y < 0)
                {
                    System.Diagnostics.Trace.TraceInformation("yval = " + y);
                    y = y % 7 + 7;
                }
                System.Diagnostics.Trace.TraceInformation("x , y " + x + " " + y);
                String newColorId2 = colorList2010[x, y];
                table.Style = newColorId2;
                System.Diagnostics.Trace.TraceInformation("***** color changed ******");
                
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("MyWebSocket.UpdateChildTableLayout - Exception {0}", e);
            }

            MyWebSocket.ReportToolOptionDataValueChange("table", currentToolOption, "0");
        }


        private static void DocumentSelectionChange()
        {
            var document = Globals.ThisAddIn.Application.ActiveDocument;
            var sDocument = Globals.Factory.GetVstoObject(document);
        }

        private void AttachDocumentSelectionChange()
        {
            //returns the Document object, extended by Microsoft Visual Studio Tools for Office
            Microsoft.Office.Tools.Word.Document sDocument = Globals.Factory.GetVstoObject(this.Application.ActiveDocument);
            //attaches a handler for the SelectionChange event
            //will invoke when you add or delete content, or change the selection
            sDocument.SelectionChange += new Microsoft.Office.Tools.Word.SelectionEventHandler(ThisDocument_SelectionChange);

        }

        void ThisDocument_SelectionChange(object sender, Microsoft.Office.Tools.Word.SelectionEventArgs e)
        {
        }
        /// <summary>
        /// Each document Word opens sends the category "nothing". A later selection event supplies
        /// the actual category.
        /// </summary>
        void Application_DocumentOpenEvent(Microsoft.Office.Interop.Word.Document Doc)
        {
            MyWebSocket.toolChange("nothing");
        }

        /// <summary>
        /// Each call rotates the selected shapes and enlarges them from their centre by fixed
        /// amounts. All failures are swallowed, so the caller gets no signal.
        /// </summary>
        public static void RotateSelectedShape(float angle)
        {
            Word.Window window = Globals.ThisAddIn.Application.ActiveWindow;
            // 10 / 100.0f is 0.1, so after the next line the factor is 1.1, a 10 percent
            // enlargement per call.
            float scaleFactor = (10 / 100.0f);
            scaleFactor = scaleFactor + 1;
            try
            {
                Word.ShapeRange shapeRange = window.Selection.ShapeRange;
                // IncrementRotation adds to the current rotation, so repeated calls accumulate 100
                // degrees each.
                shapeRange.IncrementRotation(100);

                // msoFalse scales relative to the current size rather than the original size, so
                // the factor compounds: two calls give 1.21 times. msoScaleFromMiddle keeps the
                // shape centred.
                Office.MsoTriState oTs = Office.MsoTriState.msoFalse;
                Office.MsoScaleFrom msc = Office.MsoScaleFrom.msoScaleFromMiddle;
                shapeRange.ScaleWidth(scaleFactor, oTs, msc);
                shapeRange.ScaleHeight(scaleFactor, oTs, msc);
            }
            catch (Exception e)
            {
                // Only the message is read into a local; nothing is logged or reported.
                string message = e.Message;

            }
        }

        /// <summary>
        /// Runs on each selection change in a Word window and maps the selection type to a category
        /// for MyWebSocket.toolChange. The whole body is inside the outer try, so no exception from
        /// it reaches Word.
        /// </summary>
        void Application_WindowSelectionChangeEvent(Word.Selection Sel)
        {
            try
            {
                // The text is read through Application.Selection rather than Sel, once before the
                // switch, so the insertion point and normal cases share it.
                string selectionText = Globals.ThisAddIn.Application.Selection.Text;
                Word.Application app = Globals.ThisAddIn.Application;
                Word.Range ran = Sel.Range;
                switch (Sel.Type)
                {
                    case Word.WdSelectionType.wdNoSelection:
                        {
                            MyWebSocket.toolChange("nothing");
                            break;
                        }
                    // Selecting whole table rows or columns reports "table" directly, without the
                    // cell probe the other cases use.
                    case Word.WdSelectionType.wdSelectionRow:
                        {
                            MyWebSocket.toolChange("table");
                            break;
                        }

                    case Word.WdSelectionType.wdSelectionColumn:
                        {
                            MyWebSocket.toolChange("table");
                            break;
                        }
                    // The category is set in two stages. Text of more than one character reports
                    // "text", exactly one character reports "nothing", and an empty string reports
                    // nothing at all. The cell probe below may then add "table".
                    case Word.WdSelectionType.wdSelectionIP:
                        {
                            if (selectionText != "")
                            {

                                if (selectionText.Length > 1)
                                {
                                    MyWebSocket.toolChange("text");
                                }
                                else
                                {
                                    MyWebSocket.toolChange("nothing");
                                }
                            }
                            try
                            {
                                Word.Range r = app.Selection.Range;

                                if (r != null)
                                {
                                    // Reading Cells[1] is the table probe. If it succeeds, "table"
                                    // is sent after any earlier "text" or "nothing" call. If it
                                    // throws, the catch swallows the error and only the earlier
                                    // call, if any, was made.
                                    Word.Cell cell = r.Cells[1];
                                    MyWebSocket.toolChange("table");
                                }
                            }
                            catch (Exception e)
                            {
                                string message = e.Message;
                            }
                            break;

                        }
                    // Same two-stage logic and cell probe as the insertion point case.
                    case Word.WdSelectionType.wdSelectionNormal:
                        {
                            if (selectionText != "")
                            {

                                if (selectionText.Length > 1)
                                {
                                    MyWebSocket.toolChange("text");
                                }
                                else
                                {
                                    MyWebSocket.toolChange("nothing");
                                }
                            }

                            try
                            {
                                Word.Range r = app.Selection.Range;

                                if (r != null)
                                {
                                    Word.Cell cell = r.Cells[1];
                                    MyWebSocket.toolChange("table");
                                }
                            }
                            catch (Exception e)
                            {
                                string message = e.Message;
                            }

                            break;
                        }
                    // Inline pictures and floating shapes both report "image".
                    case Word.WdSelectionType.wdSelectionInlineShape:
                        {
                            MyWebSocket.toolChange("image");

                            break;
                        }

                    case Word.WdSelectionType.wdSelectionShape:
                        {
                            MyWebSocket.toolChange("image");

                            break;
                        }
                    // Any other selection type, such as a block or frame selection, reports
                    // "nothing".
                    default:
                        {
                            MyWebSocket.toolChange("nothing");
                            break;
                        }
                }



            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        /// <summary>
        /// Reports "nothing" whenever Word raises DocumentChange, matching the open handler. A real
        /// category only arrives with the next selection event.
        /// </summary>
        void Application_DocumentChangeEvent()
        {
            MyWebSocket.toolChange("nothing");
            var selection = Globals.ThisAddIn.Application.Selection;
        }


        /// <summary>
        /// Resets the session fields to empty strings, null, zero and left paragraph alignment.
        /// Startup calls it before any list or grid is built.
        /// </summary>
        void InitDocument()
        {
            lastSelectedShape = null;
            lastSelectedObject = null;
            lastTheme = "";
            lastThemeFont = "";
            lastThemeColor = "";
            lastColor = 0;
            sessionId = "";
            lastcontext = "";
            lastParagraphAlignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
            lastParentTableLayout = "";
            lastChildTableLayout = "";
        }

        public static void modifyTravaText()
        { }

        /// <summary>
        /// Attached to Startup in InternalStartup. It relies on Application, which the designer
        /// part's Initialize has already taken from the host.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // "16.0" gives 16.
            applicationVersion = int.Parse(Application.Version.Split('.')[0]);
            // Everything from here through setColor2010 runs before the Word handlers are attached
            // and before the socket client starts. Any state these calls set up is therefore in
            // place before events or socket messages can reach the handlers.
            InitDocument();
            BuildTravaFontList();
            BuildThemeList();
            BuildColorList();
            BuildParagraphAlignmentList();
            BuildParagraphStyleList();
            BuildWrapImageTextList();
            setColor();
            setColor2010();
            // DocumentOpen and DocumentChange both send "nothing"; WindowSelectionChange carries
            // the actual category.
            Application.DocumentOpen += new Word.ApplicationEvents4_DocumentOpenEventHandler(Application_DocumentOpenEvent);
            Application.WindowSelectionChange += new Word.ApplicationEvents4_WindowSelectionChangeEventHandler(Application_WindowSelectionChangeEvent);
            Application.DocumentChange += new Word.ApplicationEvents4_DocumentChangeEventHandler(Application_DocumentChangeEvent);
            startWebSocketClient();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization in the designer part calls InternalStartup and then OnStartup.
            // These handlers are therefore attached before the Startup event they listen to is
            // raised.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
