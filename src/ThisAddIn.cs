/*
 * Drives Word formatting from stepped input: each Update method takes a ratchet delta, moves one
 * entry in the direction of its sign through a prepared list of table styles, document theme
 * files, theme color files, fonts or font sizes, applies the choice to the active document or
 * selection, and reports the change through MyWebSocket with a value of "0". The current position
 * in each list lives between calls in static fields such as lastChildTableLayout, lastTheme,
 * lastThemeColor, lastThemeFont and lastThemeFontSizeIndex. The Build methods fill those lists and
 * have to run before the matching Update method. setColor or setColor2010 copies a 15-by-7 table
 * of style names into colorList or colorList2010, which getCurrent and getCurrent2010 then search.
 * Zoom and selection font size move by the delta itself instead of by list steps. Many methods
 * catch and discard exceptions, so a failed Word call is dropped without notice.
 */
using Microsoft.Office.Tools;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

using Newtonsoft.Json;
using System.Windows.Forms;


namespace TalviNix
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        /// <summary>
        /// Word's built-in table styles from Word 2013 on, by their English names: a row for each
        /// style family, the family's own style in column 0 and its accents 1 to 6 after it.
        /// </summary>
        public static List<List<string>> allColor = new List<List<string>>
        {
            new List<string> { "Table Grid", "Table Grid Light", "Plain Table 1", "Plain Table 2", "Plain Table 3", "Plain Table 4", "Plain Table 5" },
            styleFamily("Grid Table 1 Light"),
            styleFamily("Grid Table 2"),
            styleFamily("Grid Table 3"),
            styleFamily("Grid Table 4"),
            styleFamily("Grid Table 5 Dark"),
            styleFamily("Grid Table 6 Colorful"),
            styleFamily("Grid Table 7 Colorful"),
            styleFamily("List Table 1 Light"),
            styleFamily("List Table 2"),
            styleFamily("List Table 3"),
            styleFamily("List Table 4"),
            styleFamily("List Table 5 Dark"),
            styleFamily("List Table 6 Colorful"),
            styleFamily("List Table 7 Colorful")
        };

        /// <summary>
        /// Word 2010's built-in table styles, laid out as allColor; row 0 holds only "Table Grid".
        /// </summary>
        public static List<List<string>> allColor2010 = new List<List<string>>
        {
            new List<string> { "Table Grid" },
            styleFamily("Light Shading"),
            styleFamily("Light List"),
            styleFamily("Light Grid"),
            styleFamily("Medium Shading 1"),
            styleFamily("Medium Shading 2"),
            styleFamily("Medium List 1"),
            styleFamily("Medium List 2"),
            styleFamily("Medium Grid 1"),
            styleFamily("Medium Grid 2"),
            styleFamily("Medium Grid 3"),
            styleFamily("Dark List"),
            styleFamily("Colorful Shading"),
            styleFamily("Colorful List"),
            styleFamily("Colorful Grid")
        };

        // Word's names in the other interface languages are not at hand: each of these tables holds
        // the English one, as setColor's default case does.
        public static List<List<string>> allColorFr = allColor;
        public static List<List<string>> allColorGerman = allColor;
        public static List<List<string>> allColorSpanish = allColor;
        public static List<List<string>> allColorItalian = allColor;
        public static List<List<string>> allColorNorwegian = allColor;
        public static List<List<string>> allColorSwedish = allColor;
        public static List<List<string>> allColorPortugesebrazil = allColor;
        public static List<List<string>> allColorKorean = allColor;
        public static List<List<string>> allColorPolish = allColor;
        public static List<List<string>> allColorRussian = allColor;
        public static List<List<string>> allColorGreek = allColor;
        public static List<List<string>> allColorFinnish = allColor;
        public static List<List<string>> allColorPortuguese = allColor;
        public static List<List<string>> allColorDanish = allColor;
        public static List<List<string>> allColorDutch = allColor;
        public static List<List<string>> allColorJapanese = allColor;
        public static List<List<string>> allColorSimplifiedChinese = allColor;
        public static List<List<string>> allColorTraditionalChinese = allColor;
        /// <summary>
        /// The 2010 aliases share allColor2010 in the same way; because every alias holds the same
        /// list object, a change made through any one of them shows in all.
        /// </summary>
        public static List<List<string>> allColor2010French = allColor2010;
        public static List<List<string>> allColor2010German = allColor2010;
        public static List<List<string>> allColor2010Spanish = allColor2010;
        public static List<List<string>> allColor2010Italian = allColor2010;
        public static List<List<string>> allColor2010Norwegian = allColor2010;
        public static List<List<string>> allColor2010Swedish = allColor2010;
        public static List<List<string>> allColor2010PortugeseBrazil = allColor2010;
        public static List<List<string>> allColor2010Korean = allColor2010;
        public static List<List<string>> allColor2010Polish = allColor2010;
        public static List<List<string>> allColor2010Russian = allColor2010;
        public static List<List<string>> allColor2010Greek = allColor2010;
        public static List<List<string>> allColor2010Finnish = allColor2010;
        public static List<List<string>> allColor2010Portugese = allColor2010;
        public static List<List<string>> allColor2010Danish = allColor2010;
        public static List<List<string>> allColor2010Dutch = allColor2010;
        public static List<List<string>> allColor2010Japanese = allColor2010;
        public static List<List<string>> allColor2010SimplifiedChinese = allColor2010;
        public static List<List<string>> allColor2010TraditionalChinese = allColor2010;

        /// <summary>
        /// The table that setColor or setColor2010 last picked for the interface language; both
        /// methods overwrite it, so it reflects whichever ran last.
        /// </summary>
        public static List<List<string>> allColorList;
        /// <summary>
        /// Flat copy of the chosen 2013-style table, filled by setColor row by row; 15 rows by 7
        /// columns fits allColor exactly, and getCurrent searches it.
        /// </summary>
        public static string[,] colorList = new string[15, 7];
        /// <summary>
        /// Flat copy of the chosen 2010 table, filled by setColor2010; row 0 of allColor2010 has
        /// one name, so cells [0,1] to [0,6] stay null.
        /// </summary>
        public static string[,] colorList2010 = new string[15, 7];

        // Each family's styles, rows 1 to 14 of allColor.
        public static List<string> travaTableGridTable1LightList = allColor[1];
        /// <summary>
        /// These are the same list objects as allColor's rows, so UpdateChildTable cycles through
        /// exactly the names setColor copies into colorList.
        /// </summary>
        public static List<string> travaTableGridTable2List = allColor[2];
        public static List<string> travaTableGridTable3List = allColor[3];
        public static List<string> travaTableGridTable4List = allColor[4];
        public static List<string> travaTableGridTable5DarkList = allColor[5];
        public static List<string> travaTableGridTable6ColorfulList = allColor[6];
        public static List<string> travaTableGridTable7ColorfulList = allColor[7];
        public static List<string> travaTableListTable1LightList = allColor[8];
        public static List<string> travaTableListTable2List = allColor[9];
        public static List<string> travaTableListTable3List = allColor[10];
        public static List<string> travaTableListTable4List = allColor[11];
        public static List<string> travaTableListTable5DarkList = allColor[12];
        public static List<string> travaTableListTable6ColorfulList = allColor[13];
        public static List<string> travaTableListTable7ColorfulList = allColor[14];

        /// <summary>
        /// The family name (column 0 of an allColor row) that UpdateChildTableLayoutByParent uses
        /// to pick the list of styles to cycle.
        /// </summary>
        public static string lastParentTableLayout;
        /// <summary>
        /// Full name of the style UpdateChildTable last applied; null or empty means none yet, and
        /// the next call then picks a starting style instead of stepping.
        /// </summary>
        public static string lastChildTableLayout;
        /// <summary>
        /// While both flags are true, UpdateChildTable's first application uses the family's plain
        /// style at index 0; start_flag is cleared after that one use.
        /// </summary>
        public static bool start_flag = true;
        public static bool style_flag = true;

        public static List<string> travaFontList = new List<string>();
        public static List<string> travaThemeList = new List<string>();
        public static List<string> travaThemeColorList = new List<string>();
        /// <summary>
        /// Ascending sizes in points, so a higher index is a larger size; UpdateThemeFontSize
        /// clamps at both ends instead of wrapping.
        /// </summary>
        public static List<float> travaFontSizeList = new List<float> { 8, 9, 10, 10.5f, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
        // Starts at 11 pt, the size of Word's Normal style.
        public static int lastThemeFontSizeIndex = 4;
        /// <summary>
        /// Filled by BuildWrapImageTextList.
        /// </summary>
        public static List<WdWrapType> wrapImageTextList = new List<WdWrapType>();
        /// <summary>
        /// Filled by BuildParagraphAlignmentList in left, center, right, justify order.
        /// </summary>
        public static List<WdParagraphAlignment> paragraphAlignmentList = new List<WdParagraphAlignment>();
        /// <summary>
        /// Filled by BuildParagraphStyleList.
        /// </summary>
        public static List<WdBuiltinStyle> paragraphStyleList = new List<WdBuiltinStyle>();
        public static WdParagraphAlignment lastParagraphAlignment;

        public static string lastTheme;
        public static string lastThemeFont;
        public static string lastThemeColor;
        public static int lastColor;
        public static object lastSelectedShape;
        public static object lastSelectedObject;
        // The companion app's id for this add-in, sent with every message.
        public static string sessionId;
        public static string lastcontext;
        // Word's major version; 14 is Word 2010.
        public static int applicationVersion;

        /// <summary>
        /// Builds one row of seven names: for "Grid Table 4" it gives "Grid Table 4", then "Grid
        /// Table 4 - Accent 1" through "Grid Table 4 - Accent 6", matching the seven columns of
        /// colorList.
        /// </summary>
        private static List<string> styleFamily(string name)
        {
            return new List<string> { name, name + " - Accent 1", name + " - Accent 2", name + " - Accent 3", name + " - Accent 4", name + " - Accent 5", name + " - Accent 6" };
        }

        /// <summary>
        /// Picks the style table for Word's interface language and copies it into colorList; it has
        /// no try block, so a table wider than 7 or taller than 15 throws to the caller.
        /// </summary>
        public static void setColor()
        {
            int row = 0;
            int column = 0;
            // Application.Language is the interface language id of Word, which is what the
            // built-in style names follow.
            Microsoft.Office.Core.MsoLanguageID languageId = Globals.ThisAddIn.Application.Language;
            switch (languageId)
            {
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDEnglishUS:
                    allColorList = allColor;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDFrench:
                    allColorList = allColorFr;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGerman:
                    allColorList = allColorGerman;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSpanishModernSort:
                    allColorList = allColorSpanish;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDItalian:
                    allColorList = allColorItalian;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDNorwegianNynorsk:
                    allColorList = allColorNorwegian;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSwedish:
                    allColorList = allColorSwedish;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDBrazilianPortuguese:
                    allColorList = allColorPortugesebrazil;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDKorean:
                    allColorList = allColorKorean;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDPolish:
                    allColorList = allColorPolish;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDRussian:
                    allColorList = allColorRussian;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGreek:
                    allColorList = allColorGreek;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDFinnish:
                    allColorList = allColorFinnish;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDPortuguese:
                    allColorList = allColorPortuguese;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDDanish:
                    allColorList = allColorDanish;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDDutch:
                    allColorList = allColorDutch;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDJapanese:
                    allColorList = allColorJapanese;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSimplifiedChinese:
                    allColorList = allColorSimplifiedChinese;
                    break;
                case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDTraditionalChinese:
                    allColorList = allColorTraditionalChinese;
                    break;
                default:
                    allColorList = allColor;
                    break;
            }

            // Copies each row into colorList at the same row, resetting the column for every row;
            // entries past a short row's end keep their earlier contents.
            foreach (List<string> colorRow in allColorList)
            {
                column = 0;
                foreach (string color in colorRow)
                {
                    colorList[row, column] = color;
                    column++;
                }
                row++;
            }
        }

        /// <summary>
        /// Same as setColor but for Word 2010 names into colorList2010; any exception, including
        /// one from an oversized table, is caught and dropped, leaving colorList2010 partly filled.
        /// </summary>
        public static void setColor2010()
        {
            try
            {
                int row = 0;
                int column = 0;
                Microsoft.Office.Core.MsoLanguageID languageId = Globals.ThisAddIn.Application.Language;
                switch (languageId)
                {
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDEnglishUS:
                        allColorList = allColor2010;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDFrench:
                        allColorList = allColor2010French;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGerman:
                        allColorList = allColor2010German;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSpanishModernSort:
                        allColorList = allColor2010Spanish;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDItalian:
                        allColorList = allColor2010Italian;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDNorwegianBokmol:
                        allColorList = allColor2010Norwegian;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSwedish:
                        allColorList = allColor2010Swedish;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDBrazilianPortuguese:
                        allColorList = allColor2010PortugeseBrazil;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDKorean:
                        allColorList = allColor2010Korean;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDPolish:
                        allColorList = allColor2010Polish;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDRussian:
                        allColorList = allColor2010Russian;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGreek:
                        allColorList = allColor2010Greek;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDFinnish:
                        allColorList = allColor2010Finnish;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDPortuguese:
                        allColorList = allColor2010Portugese;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDDanish:
                        allColorList = allColor2010Danish;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDDutch:
                        allColorList = allColor2010Dutch;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDJapanese:
                        allColorList = allColor2010Japanese;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDSimplifiedChinese:
                        allColorList = allColor2010SimplifiedChinese;
                        break;
                    case Microsoft.Office.Core.MsoLanguageID.msoLanguageIDTraditionalChinese:
                        allColorList = allColor2010TraditionalChinese;
                        break;
                    default:
                        allColorList = allColor2010;
                        break;
                }

                // Row 0 holds one name, so only colorList2010[0,0] is written in that row.
                foreach (List<string> colorRow in allColorList)
                {
                    column = 0;
                    foreach (string color in colorRow)
                    {
                        colorList2010[row, column] = color;
                        column++;
                    }
                    row++;
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        /// <summary>
        /// Finds where a style name sits in colorList, comparing case-insensitively and scanning
        /// row by row so the first match wins; for "grid table 2 - accent 3" it returns (2, 3).
        /// </summary>
        public static Tuple<int, int> getCurrent(string col)
        {
            int row = 0;
            int column = 0;
            bool found = false;
            // The inner break leaves only the column loop; the !found test in this condition stops
            // the row loop.
            for (int i = 0; i < 15 && !found; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    if (string.Equals(col, colorList[i, j], StringComparison.OrdinalIgnoreCase))
                    {
                        row = i;
                        column = j;
                        found = true;
                        break;
                    }
                }
            }

            // A name not in the table, including null, gives (14, 0), the first cell of the last
            // row, "List Table 7 Colorful" in the English table.
            if (!found)
            {
                row = 14;
                column = 0;
            }
            return new Tuple<int, int>(row, column);
        }

        /// <summary>
        /// The Word 2010 counterpart of getCurrent over colorList2010; a miss gives (14, 0),
        /// "Colorful Grid" in the English table.
        /// </summary>
        public static Tuple<int, int> getCurrent2010(string col)
        {
            int row = 0;
            int column = 0;
            bool found = false;
            for (int i = 0; i < 15 && !found; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    // Null cells, such as the unused tail of row 0, are skipped before comparing.
                    if (colorList2010[i, j] != null && string.Equals(col, colorList2010[i, j], StringComparison.OrdinalIgnoreCase))
                    {
                        row = i;
                        column = j;
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                row = 14;
                column = 0;
            }
            return new Tuple<int, int>(row, column);
        }

        /// <summary>
        /// Maps lastParentTableLayout to that family's seven styles and cycles within them; only
        /// the fourteen family names of allColor rows 1 to 14 are matched.
        /// </summary>
        public static void UpdateChildTableLayoutByParent(string currentToolOption, int ratchetDelta)
        {
            List<string> childTableLayoutList = new List<string>();
            switch (lastParentTableLayout)
            {
                case "Grid Table 1 Light":
                    childTableLayoutList = travaTableGridTable1LightList;
                    break;
                case "Grid Table 2":
                    childTableLayoutList = travaTableGridTable2List;
                    break;
                case "Grid Table 3":
                    childTableLayoutList = travaTableGridTable3List;
                    break;
                case "Grid Table 4":
                    childTableLayoutList = travaTableGridTable4List;
                    break;
                case "Grid Table 5 Dark":
                    childTableLayoutList = travaTableGridTable5DarkList;
                    break;
                case "Grid Table 6 Colorful":
                    childTableLayoutList = travaTableGridTable6ColorfulList;
                    break;
                case "Grid Table 7 Colorful":
                    childTableLayoutList = travaTableGridTable7ColorfulList;
                    break;
                case "List Table 1 Light":
                    childTableLayoutList = travaTableListTable1LightList;
                    break;
                case "List Table 2":
                    childTableLayoutList = travaTableListTable2List;
                    break;
                case "List Table 3":
                    childTableLayoutList = travaTableListTable3List;
                    break;
                case "List Table 4":
                    childTableLayoutList = travaTableListTable4List;
                    break;
                case "List Table 5 Dark":
                    childTableLayoutList = travaTableListTable5DarkList;
                    break;
                case "List Table 6 Colorful":
                    childTableLayoutList = travaTableListTable6ColorfulList;
                    break;
                case "List Table 7 Colorful":
                    childTableLayoutList = travaTableListTable7ColorfulList;
                    break;
                // Any other value, including null or "Table Grid", resets the parent to "Grid
                // Table 1 Light" so later calls stay in a known family.
                default:
                    lastParentTableLayout = "Grid Table 1 Light";
                    childTableLayoutList = travaTableGridTable1LightList;
                    break;
            }
            UpdateChildTable(childTableLayoutList, currentToolOption, ratchetDelta);
        }

        /// <summary>
        /// Applies the next or previous style in the given family to the first table in the
        /// selection and records it in lastChildTableLayout.
        /// </summary>
        public static void UpdateChildTable(List<string> currentChildTableLayoutList, string currentToolOption, int ratchetDelta)
        {
            var shapeRange = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange;
            // The selection must lie in a table: Tables[1] is read before the try block, so a
            // selection with no table throws to the caller.
            Microsoft.Office.Interop.Word.Table table = Globals.ThisAddIn.Application.Selection.Tables[1];

            try
            {
                object style;
                // No style applied yet, so the starting style depends on the flags and the
                // direction rather than on a current position.
                if (lastChildTableLayout == "" || lastChildTableLayout == null)
                {
                    // First use while both flags hold: apply the family's plain style and clear
                    // start_flag so later first picks follow the direction.
                    if (start_flag && style_flag)
                    {
                        style = currentChildTableLayoutList[0];
                        table.set_Style(ref style);
                        lastChildTableLayout = currentChildTableLayoutList[0];
                        start_flag = false;
                    }
                    else if (ratchetDelta < 0)
                    {
                        // Turning backwards from nothing starts at the last entry, Accent 6.
                        int lastIndex = currentChildTableLayoutList.Count - 1;
                        style = currentChildTableLayoutList[lastIndex];
                        table.set_Style(ref style);
                        lastChildTableLayout = currentChildTableLayoutList[lastIndex];
                    }
                    else
                    {
                        // Otherwise start at index 1, Accent 1; a zero delta also lands here.
                        style = currentChildTableLayoutList[1];
                        table.set_Style(ref style);
                        lastChildTableLayout = currentChildTableLayoutList[1];
                    }
                }
                else
                {
                    // Searches from the end for the style last applied; if it is not in this
                    // family, for example after the parent changed, no style is set but the change
                    // is still reported below.
                    int lastIndex = currentChildTableLayoutList.Count - 1;
                    for (int i = lastIndex; i >= 0; i--)
                    {
                        if (currentChildTableLayoutList[i] == lastChildTableLayout)
                        {
                            // A zero delta keeps the index and re-applies the same style.
                            int newIndex = i;
                            if (ratchetDelta > 0)
                            {
                                newIndex++;
                            }
                            else if (ratchetDelta < 0)
                            {
                                newIndex--;
                            }

                            // Wraps around in both directions: with seven entries, index 6 plus
                            // one gives 0, and index 0 minus one gives 6.
                            if (newIndex < 0)
                            {
                                newIndex = lastIndex;
                            }
                            else if (newIndex > lastIndex)
                            {
                                newIndex = 0;
                            }

                            style = currentChildTableLayoutList[newIndex];
                            table.set_Style(ref style);
                            lastChildTableLayout = currentChildTableLayoutList[newIndex];
                            break;
                        }
                    }
                }

                // Reported whether or not a style was set in the search branch.
                MyWebSocket.ReportToolOptionDataValueChange("table", currentToolOption, "0");
            }
            catch (Exception e)
            {
                // Any Word failure, such as a style name Word does not know, is discarded and
                // lastChildTableLayout keeps its earlier value.
                string message = e.Message;
            }
        }

        public void startWebSocketClient()
        {
            // Starts the client through MyWebSocket.init.
            MyWebSocket.init();
        }

        /// <summary>
        /// Appends the six wrap types in this order without clearing first, so a second call would
        /// duplicate them.
        /// </summary>
        public void BuildWrapImageTextList()
        {
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare);
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapTight);
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapThrough);
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapTopBottom);
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapBehind);
            wrapImageTextList.Add(Microsoft.Office.Interop.Word.WdWrapType.wdWrapNone);
        }

        #region theme
        /// <summary>
        /// Reads the ColorPath value from the Theme Colors subkey of PowerPoint's Location3
        /// trusted-location key for the running Office version, which Application.Version gives as
        /// a string such as "16.0".
        /// </summary>
        private static string ThemeColorPath
        {
            get
            {
                string ver = Globals.ThisAddIn.Application.Version;

                string subKeyThemeColorPath = @"Software\Microsoft\Office\" + ver + @"\PowerPoint\Security\Trusted Locations\Location3" + @"\Theme Colors";
                using (RegistryKey rkTheme = Registry.CurrentUser.OpenSubKey(subKeyThemeColorPath))
                {
                    return (string)rkTheme.GetValue("ColorPath");
                }
            }
        }

        /// <summary>
        /// Maps Word's major version to the folder of built-in themes: 14 and 15 have their own
        /// folders, and every other version uses the folder under "root" for 16.
        /// </summary>
        private static string GetDefaultThemePathLocation()
        {
            switch (applicationVersion)
            {
                case 14:
                    return @"Document Themes 14";
                case 15:
                    return @"Document Themes 15";
                default:
                    return @"root\Document Themes 16";
            }
        }
        /// <summary>
        /// Gives the full folder path, ending in a backslash, such as %ProgramFiles%\Microsoft
        /// Office\root\Document Themes 16\ once the variable is expanded.
        /// </summary>
        private static string GetDefaultThemePath()
        {
            return System.Environment.ExpandEnvironmentVariables("%ProgramFiles%") + @"\Microsoft Office\" + GetDefaultThemePathLocation() + @"\";
        }

        /// <summary>
        /// Uses the Path value of PowerPoint's Location3 trusted-location key when that folder
        /// exists, otherwise the default theme folder.
        /// </summary>
        private static string ThemePath
        {
            get
            {
                try
                {
                    string ver = Globals.ThisAddIn.Application.Version;

                    string subKeyThemePath = @"Software\Microsoft\Office\" + ver + @"\PowerPoint\Security\Trusted Locations\Location3";
                    using (RegistryKey rkTheme = Registry.CurrentUser.OpenSubKey(subKeyThemePath))
                    {
                        var Path = (string)rkTheme.GetValue("Path");

                        if (Directory.Exists(Path))
                            return Path;
                        else
                            return GetDefaultThemePath();
                    }
                }
                catch (Exception e)
                {
                    // A missing key or value lands here, and the default folder is used after the
                    // failure is traced.
                    Trace.TraceInformation("Error while reading ThemePath" + e.Message);
                }
                return GetDefaultThemePath();
            }
        }

        /// <summary>
        /// Appends without clearing, so it should run once; UpdateThemeFont steps through these
        /// names in this order.
        /// </summary>
        public void BuildTravaFontList()
        {
            travaFontList.Add("Arial");
            travaFontList.Add("Calibri");
            travaFontList.Add("Corbel");
            travaFontList.Add("Cambria");
            travaFontList.Add("Candara");
            travaFontList.Add("Century Gothic");
            travaFontList.Add("Office");
            travaFontList.Add("Franklin Gothic");
            travaFontList.Add("Georgia");
            travaFontList.Add("Garamond");
        }
        #endregion
        #region word keycap

        /// <summary>
        /// Appends without clearing, like the other Build methods.
        /// </summary>
        public void BuildParagraphAlignmentList()
        {
            paragraphAlignmentList.Add(WdParagraphAlignment.wdAlignParagraphLeft);
            paragraphAlignmentList.Add(WdParagraphAlignment.wdAlignParagraphCenter);
            paragraphAlignmentList.Add(WdParagraphAlignment.wdAlignParagraphRight);
            paragraphAlignmentList.Add(WdParagraphAlignment.wdAlignParagraphJustify);
        }
        /// <summary>
        /// Appends twenty-two built-in styles without clearing; the enum values hold across
        /// interface languages, unlike style names.
        /// </summary>
        public void BuildParagraphStyleList()
        {
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleNormal);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading1);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading2);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading3);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading4);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading5);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading6);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading7);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading8);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleHeading9);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleTitle);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleSubtitle);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleSubtleEmphasis);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleEmphasis);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleIntenseEmphasis);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleStrong);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleQuote);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleIntenseQuote);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleSubtleReference);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleIntenseReference);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleBookTitle);
            paragraphStyleList.Add(WdBuiltinStyle.wdStyleListParagraph);
        }

        /// <summary>
        /// Collects the full paths of the .thmx files directly in ThemePath, not in subfolders; the
        /// list is cleared first, so rebuilding replaces rather than appends, and the order is
        /// whatever Directory.GetFiles returns.
        /// </summary>
        public void BuildThemeList()
        {
            var themesFilenames = Directory.GetFiles(ThemePath, "*.thmx", SearchOption.TopDirectoryOnly);
            travaThemeList.Clear();
            for (int fnCount = 0; fnCount < themesFilenames.Length; fnCount++)
            {
                travaThemeList.Add(themesFilenames[fnCount]);
            }
        }

        /// <summary>
        /// Collects the color scheme .xml files from the Theme Colors subfolder of ThemePath,
        /// clearing the old list first; a missing folder throws to the caller.
        /// </summary>
        public void BuildColorList()
        {
            var themeColorsFilenames = Directory.GetFiles(ThemePath + @"\Theme Colors", "*.xml", SearchOption.TopDirectoryOnly);
            travaThemeColorList.Clear();
            for (var fnCount = 0; fnCount < themeColorsFilenames.Length; fnCount++)
            {
                travaThemeColorList.Add(themeColorsFilenames[fnCount]);
            }
        }

        /// <summary>
        /// Applies the next or previous .thmx file in travaThemeList to the active document; only
        /// the sign of ratchet_delta matters, so a delta of 5 still moves one theme.
        /// </summary>
        public static void UpdateTheme(string currentToolOption, int ratchet_delta)
        {
            Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;

            try
            {
                // Only an empty string starts at the first theme; null matches no entry below and
                // so leaves the theme unchanged.
                if (lastTheme == "")
                {
                    app.ActiveDocument.ApplyDocumentTheme(travaThemeList[0]);
                    lastTheme = travaThemeList[0];
                }
                else
                {
                    int newIndex = -1;
                    int travaThemeListCount = travaThemeList.Count;
                    // Finds the theme applied last by its full path and steps from there; a path
                    // not in the list applies nothing.
                    for (int i = 0; i < travaThemeList.Count; i++)
                    {
                        if (travaThemeList[i] == lastTheme || lastTheme == "")
                        {
                            if (ratchet_delta > 0)
                            {
                                // Wraps forward: with three themes, index 2 plus one gives 0.
                                newIndex = i + 1;
                                if (newIndex >= travaThemeListCount)
                                {
                                    newIndex = 0;
                                }
                            }
                            else if (ratchet_delta < 0)
                            {
                                newIndex = i - 1;
                                if (newIndex < 0)
                                {
                                    newIndex = travaThemeListCount - 1;
                                }
                            }
                            // Reached with -1 only when the delta is zero, which applies nothing
                            // and reports nothing.
                            if (newIndex < 0 || newIndex >= travaThemeListCount)
                            {
                                break;
                            }

                            app.ActiveDocument.ApplyDocumentTheme(travaThemeList[newIndex]);

                            List<LogiOffice.ToolOption> optionDataArray = new List<LogiOffice.ToolOption>();

                            LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
                            currentOption.name = currentToolOption;
                            currentOption.value = "0";
                            optionDataArray.Add(currentOption);

                            MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);

                            // Recorded only after ApplyDocumentTheme returns, so a failed apply
                            // keeps the old position.
                            lastTheme = travaThemeList[newIndex];
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
        }

        /// <summary>
        /// Loads the next or previous color scheme file from travaThemeColorList into the active
        /// document's theme, stepping and wrapping as UpdateTheme does.
        /// </summary>
        public static void UpdateThemeColor(string currentToolOption, int ratchet_delta)
        {
            Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;
            List<LogiOffice.ToolOption> optionDataArray = new List<LogiOffice.ToolOption>();
            LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
            // An empty lastThemeColor loads the first file; an empty list or a failed Load throws
            // to the caller, as this method has no try block.
            if (lastThemeColor == "")
            {
                app.ActiveDocument.DocumentTheme.ThemeColorScheme.Load(travaThemeColorList[0]);
                lastThemeColor = travaThemeColorList[0];

                optionDataArray = new List<LogiOffice.ToolOption>();

                currentOption = new LogiOffice.ToolOption();
                // The reported option is always named "colour"; the currentToolOption argument is
                // not used here.
                currentOption.name = "colour";
                currentOption.value = "0";
                optionDataArray.Add(currentOption);

                MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);
                return;
            }

            int newIndex = -1;
            int travaThemeColorListCount = travaThemeColorList.Count;
            for (int i = 0; i < travaThemeColorList.Count; i++)
            {
                // A lastThemeColor that is null or not in the list matches nothing, so the scheme
                // is left as it is.
                if (travaThemeColorList[i] == lastThemeColor)
                {
                    if (ratchet_delta > 0)
                    {
                        newIndex = i + 1;
                        if (newIndex >= travaThemeColorListCount)
                        {
                            newIndex = 0;
                        }
                    }
                    else if (ratchet_delta < 0)
                    {
                        newIndex = i - 1;
                        if (newIndex < 0)
                        {
                            newIndex = travaThemeColorListCount - 1;
                        }
                    }
                    // A zero delta leaves newIndex at -1, so nothing is loaded or reported.
                    if (newIndex < 0 || newIndex >= travaThemeColorListCount)
                    {
                        break;
                    }

                    app.ActiveDocument.DocumentTheme.ThemeColorScheme.Load(travaThemeColorList[newIndex]);
                    lastThemeColor = travaThemeColorList[newIndex];

                    optionDataArray = new List<LogiOffice.ToolOption>();

                    currentOption = new LogiOffice.ToolOption();
                    currentOption.name = "colour";
                    currentOption.value = "0";
                    optionDataArray.Add(currentOption);

                    MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the font name of the whole main text of the active document, Range() with no
        /// arguments, to the next or previous entry of travaFontList, wrapping at both ends.
        /// </summary>
        public static void UpdateThemeFont(string currentToolOption, int ratchet_delta)
        {
            Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;

            try
            {
                // An empty lastThemeFont starts at "Arial", the first entry; null matches no entry
                // and changes nothing.
                if (lastThemeFont == "")
                {
                    app.ActiveDocument.Range().Font.Name = travaFontList[0];
                    lastThemeFont = travaFontList[0];
                }
                else
                {
                    int newIndex = -1;
                    int travaFontListCount = travaFontList.Count;
                    for (int i = 0; i < travaFontList.Count; i++)
                    {
                        
                        if (travaFontList[i] == lastThemeFont || lastThemeFont == "")
                        {
                            if (ratchet_delta > 0)
                            {
                                // Wraps forward: from "Garamond", index 9 of ten, the next is
                                // index 0, "Arial".
                                newIndex = i + 1;
                                if (newIndex >= travaFontListCount)
                                {
                                    newIndex = 0;
                                }
                            }
                            else if (ratchet_delta < 0)
                            {
                                newIndex = i - 1;
                                if (newIndex < 0)
                                {
                                    newIndex = travaFontListCount - 1;
                                }
                            }
                            if (newIndex < 0 || newIndex > travaFontListCount)
                            {
                                break;
                            }
                            // Word takes the name as given, so a name with no installed font is
                            // stored in the text as it is.
                            app.ActiveDocument.Range().Font.Name = travaFontList[newIndex];
                            lastThemeFont = travaFontList[newIndex];

                            List<LogiOffice.ToolOption> optionDataArray = new List<LogiOffice.ToolOption>();

                            LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
                            currentOption.name = currentToolOption;
                            currentOption.value = "0";
                            optionDataArray.Add(currentOption);

                            MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);

                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
        }

        /// <summary>
        /// Sets the size of the whole main text of the active document to the next or previous
        /// entry of travaFontSizeList; only the sign of ratchet_delta matters.
        /// </summary>
        public static void UpdateThemeFontSize(string currentToolOption, int ratchet_delta)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;
                if (ratchet_delta == 0)
                {
                }
                else
                {
                    // Starts from the stored index rather than reading the document, so sizes set
                    // by other means do not affect the step.
                    int index = lastThemeFontSizeIndex;
                    int travaFontSizeListCount = travaFontSizeList.Count;
                    // Clamps instead of wrapping: at index 16 (72 pt) a further step stays at 72
                    // pt, though the size is still re-applied and reported.
                    if (ratchet_delta > 0)
                    {
                        index += 1;
                        if(index >= travaFontSizeListCount){
                            index = travaFontSizeListCount - 1;
                        }
                    }
                    else if (ratchet_delta < 0)
                    {
                        // From index 4 (11 pt) a negative delta gives index 3, 10.5 pt.
                        index -= 1;
                        if (index < 0)
                        {
                            index = 0;
                        }
                    }
                    if (0 <= index && index < travaFontSizeListCount)
                    {
                        app.ActiveDocument.Range().Font.Size = travaFontSizeList[index];
                        // Stored only after Word accepts the size, so a failure keeps the old
                        // index.
                        lastThemeFontSizeIndex = index;

                        List<LogiOffice.ToolOption> optionDataArray = new List<LogiOffice.ToolOption>();

                        LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
                        currentOption.name = currentToolOption;
                        currentOption.value = "0";
                        optionDataArray.Add(currentOption);

                        MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
        }

        /// <summary>
        /// Saves the active document in place; a failure, such as no open document, is discarded.
        /// </summary>
        public static void saveDocument()
        {
            try
            {
                Globals.ThisAddIn.Application.ActiveDocument.Save();
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        /// <summary>
        /// Pastes the clipboard at the selection as unformatted text, dropping its source
        /// formatting; failures are discarded.
        /// </summary>
        public static void pasteKeepTextOnly()
        {
            try
            {
                Globals.ThisAddIn.Application.ActiveDocument.ActiveWindow.Selection.PasteAndFormat(Microsoft.Office.Interop.Word.WdRecoveryType.wdFormatPlainText);
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }

        #region text format
        /// <summary>
        /// Font Size
        /// </summary>
        /// <param name="delta"></param>
        public static void changeFontSizeInSelectionByDelta(int delta)
        {
            // Moves the selection's font size by delta points, keeping the result between 1 and
            // 1638, Word's largest size.
            try
            {
                if (delta == 0)
                {
                    return;
                }

                Microsoft.Office.Interop.Word.Range currentRange = Globals.ThisAddIn.Application.Selection.Range;

                // The cast drops any fraction, so 10.5 pt with a delta of 1 becomes 11 pt, not
                // 11.5 pt.
                int i_size = (int)currentRange.Font.Size;
                int setSize = 15;

                //有効範囲外はresetsize
                if (1638 < i_size)
                {
                    i_size = 15;
                }
                else
                {
                    // For example 11 with a delta of 2 gives 13, 2 with a delta of -5 is raised to
                    // 1, and 1637 with a delta of 5 is lowered to 1638.
                    setSize = i_size + delta;
                    if (setSize < 1)
                    {
                        setSize = 1;
                    }
                    if (1638 < setSize)
                    {
                        setSize = 1638;
                    }
                }

                currentRange.Font.Size = setSize;
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }


        #endregion

        #region zoom
        /// <summary>
        /// Changes the active window's zoom by ratchet_delta percent, so the size of the delta
        /// matters here, keeping it between 10 and 500 percent.
        /// </summary>
        public static void UpdateZoom(string currentToolOption, int ratchet_delta)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;
                Microsoft.Office.Interop.Word.Window activeWindow = app.ActiveWindow;

                int zoomLevel = activeWindow.View.Zoom.Percentage;

                if (ratchet_delta == 0)
                {
                }
                else
                {
                    // For example 100 with a delta of 1 gives 101, 12 with a delta of -5 is raised
                    // to 10, and 498 with a delta of 5 is lowered to 500.
                    int newZoomLevel = zoomLevel + ratchet_delta;
                    if (newZoomLevel < 10)
                    {
                        newZoomLevel = 10;
                    }
                    if (500 < newZoomLevel)
                    {
                        newZoomLevel = 500;
                    }

                    activeWindow.View.Zoom.Percentage = newZoomLevel;
                    // Redraws the screen so the new zoom shows at once.
                    app.ScreenRefresh();
                    // An empty option name changes the zoom without reporting it.
                    if (0 < currentToolOption.Length)
                    {
                        List<LogiOffice.ToolOption> optionDataArray = new List<LogiOffice.ToolOption>();

                        LogiOffice.ToolOption currentOption = new LogiOffice.ToolOption();
                        currentOption.name = currentToolOption;
                        currentOption.value = "0";
                        optionDataArray.Add(currentOption);

                        MyWebSocket.toolOptionDataValueChange("nothing", optionDataArray);
                    }
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
            }

        }


        /// <summary>
        /// One percent in per call, through UpdateZoom.
        /// </summary>
        public static void UpdateZoomIn(string currentToolOption)
        {
            UpdateZoom(currentToolOption, 1);
        }
        /// <summary>
        /// One percent out per call, through UpdateZoom.
        /// </summary>
        public static void UpdateZoomOut(string currentToolOption)
        {
            UpdateZoom(currentToolOption, -1);
        }
        #endregion

        #endregion
    }
}
