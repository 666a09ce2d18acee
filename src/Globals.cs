/*
 * Keeps shared static references to the add-in instance and the Word application factory, each of
 * which can be set only once. It builds the ribbon collection lazily from that factory the first
 * time it is read. The factory must therefore be assigned before Ribbons is first accessed.
 */
namespace TalviNix {
    using System;
    using Microsoft.Office.Core;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.Office.Tools.Word;
    using Word = Microsoft.Office.Interop.Word;
    
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "17.0.0.0")]
    internal sealed partial class Globals
    {
        
        /// <summary>
        /// The constructor is private, so the class cannot be instantiated and is used only through
        /// its static members.
        /// </summary>
        private Globals()
        {
        }
        
        internal static TalviNix.ThisAddIn ThisAddIn
        {
            get
            {
                return TalviNix.Globals._ThisAddIn;
            }
            set
            {
                // Only the first non-null value sticks. Setting null leaves the field empty, so a
                // later set still succeeds. Any set after a non-null value throws
                // NotSupportedException.
                if ((TalviNix.Globals._ThisAddIn == null))
                {
                    TalviNix.Globals._ThisAddIn = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static Microsoft.Office.Tools.Word.ApplicationFactory Factory
        {
            get
            {
                return TalviNix.Globals._factory;
            }
            set
            {
                // This follows the same set-once rule as ThisAddIn.
                if ((TalviNix.Globals._factory == null))
                {
                    TalviNix.Globals._factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                // The collection is created on first read and cached afterwards, using whatever
                // _factory holds at that moment.
                if ((TalviNix.Globals._ThisRibbonCollection == null))
                {
                    TalviNix.Globals._ThisRibbonCollection = new ThisRibbonCollection(((Microsoft.Office.Tools.Factory)(TalviNix.Globals._factory)).GetRibbonFactory());
                }
                return TalviNix.Globals._ThisRibbonCollection;
            }
        }
        
        private static ThisRibbonCollection _ThisRibbonCollection;

        private static TalviNix.ThisAddIn _ThisAddIn;

        private static Microsoft.Office.Tools.Word.ApplicationFactory _factory;
    }

    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        /// <summary>
        /// The ribbon factory is passed straight to the base class, and no further state is kept
        /// here.
        /// </summary>
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
