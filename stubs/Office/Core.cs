// Stand-in for the Office core types (Microsoft.Office.Core) that ship with Office and cannot be
// had here: the enumerations the add-in passes, and the document theme whose colour scheme it
// loads. Only the members that the add-in calls are here.
using System.IO;

namespace Microsoft.Office.Core
{
    /// <summary>Word's user-interface language; the values are Windows' language ids.</summary>
    public enum MsoLanguageID
    {
        msoLanguageIDTraditionalChinese = 1028,
        msoLanguageIDDanish = 1030,
        msoLanguageIDGerman = 1031,
        msoLanguageIDGreek = 1032,
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDFinnish = 1035,
        msoLanguageIDFrench = 1036,
        msoLanguageIDItalian = 1040,
        msoLanguageIDJapanese = 1041,
        msoLanguageIDKorean = 1042,
        msoLanguageIDDutch = 1043,
        msoLanguageIDNorwegianBokmol = 1044,
        msoLanguageIDPolish = 1045,
        msoLanguageIDBrazilianPortuguese = 1046,
        msoLanguageIDRussian = 1049,
        msoLanguageIDSwedish = 1053,
        msoLanguageIDSimplifiedChinese = 2052,
        msoLanguageIDNorwegianNynorsk = 2068,
        msoLanguageIDPortuguese = 2070,
        msoLanguageIDSpanishModernSort = 3082
    }

    public enum MsoTriState
    {
        msoFalse = 0,
        msoTrue = -1
    }

    /// <summary>The point of a shape that stays where it is while the shape is scaled.</summary>
    public enum MsoScaleFrom
    {
        msoScaleFromTopLeft,
        msoScaleFromMiddle,
        msoScaleFromBottomRight
    }

    /// <summary>A document's theme; the add-in reaches only its colour scheme.</summary>
    public class OfficeTheme
    {
        public ThemeColorScheme ThemeColorScheme { get; } = new ThemeColorScheme();
    }

    public class ThemeColorScheme
    {
        /// <summary>The colour-scheme file last loaded, or null.</summary>
        public string LoadedFrom { get; private set; }

        /// <summary>Loads a colour-scheme file; like Office, it fails when the file is not there.</summary>
        public void Load(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("The theme colour file cannot be found.", FileName);
            }
            LoadedFrom = FileName;
        }
    }
}
