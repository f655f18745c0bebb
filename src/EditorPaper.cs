/*
 * Maps paper names to System.Drawing PaperKind values through a fixed static table. FindPaperType
 * matches a name against that table ignoring case, so "a4" finds A4, and returns null for any name
 * not listed.
 */
using System.Collections.Generic;
using System.Drawing.Printing;

namespace printer
{
    class EditorPaper
    { 
        /// <summary>
        /// 查找纸张类型
        /// </summary>
        /// <param name="name">类型</param>
        /// <returns></returns>
        internal static EditorPaper FindPaperType(string name)
        {
            return PaperTypes.Find(
                delegate (EditorPaper i) {
                    // A null name never matches, because Equals on the stored name with null
                    // returns false.
                    return i.name.Equals(name, System.StringComparison.OrdinalIgnoreCase);
                }
            );
        }

        /// <summary>
        /// Private, so the static table below holds the only instances.
        /// </summary>
        private EditorPaper(string name, PaperKind kind)
        {
            this.name = name;
            this.kind = kind;
        }

        internal string name { get; set; }
        internal PaperKind kind { get; set; }
        // 纸张类型
        internal static List<EditorPaper> PaperTypes = new List<EditorPaper>()
        {
            new EditorPaper("A4", PaperKind.A4),
            new EditorPaper("A5", PaperKind.A5),
            new EditorPaper("B5", PaperKind.B5),
            new EditorPaper("B6", PaperKind.B6Envelope),
            new EditorPaper("Letter", PaperKind.Letter),
            new EditorPaper("Legal", PaperKind.Legal),
            new EditorPaper("Tabloid", PaperKind.Tabloid),
        };
    }
}
