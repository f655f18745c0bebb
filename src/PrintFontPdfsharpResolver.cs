/*
 * Supplies font bytes to PdfSharp through its IFontResolver interface from a fixed set of Windows
 * font files. ResolveTypeface maps a family name plus bold and italic flags to a face name
 * registered in WinFont.FontFamilies, falling back to SimHei. GetFont turns that face name into
 * file bytes via WinFont.FontFamilyFile, falling back to the SimHei file. FontFamilies starts
 * empty, so loadWindowFonts must run before PdfSharp asks for fonts, otherwise every lookup falls
 * back to SimHei.
 */
using PdfSharp.Fonts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace printer
{
    class PrintFontPdfsharpResolver : IFontResolver
    {
        public byte[] GetFont(string faceName)
        {
            for (int i = 0; i < WinFont.FontFamilies.Count; i++)
            {
                // faceName 是 ResolveTypeface 给出的常规、粗体、斜体或粗斜体名
                WinFont font = WinFont.FontFamilies[i];
                if (new[] { font.Name, font.BDName, font.IName, font.BIName }.Contains(faceName, StringComparer.OrdinalIgnoreCase))
                {
                    // The file lookup uses faceName exactly as given, so it must be a key of
                    // FontFamilyFile. The Chinese families use one name for every style, so bold
                    // SimHei reads the regular simhei file.
                    return File.ReadAllBytes(WinFont.FontFamilyFile[faceName]);
                }
            }
            return File.ReadAllBytes("c:/windows/Fonts/simhei.ttf");
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            for (int i = 0; i < WinFont.FontFamilies.Count; i++)
            {
                // Only the base Name is matched, ignoring case. For example, "Arial" with bold
                // true matches "arial" and returns "arialbd", which GetFont then reads from
                // arialbd.TTF.
                if (WinFont.FontFamilies[i].Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    if (bold && italic)
                    {
                        return new FontResolverInfo(WinFont.FontFamilies[i].BIName);
                    }
                    if (bold)
                    {
                        return new FontResolverInfo(WinFont.FontFamilies[i].BDName);
                    }
                    if (italic)
                    {
                        return new FontResolverInfo(WinFont.FontFamilies[i].IName);
                    }
                    return new FontResolverInfo(WinFont.FontFamilies[i].Name);
                }
            }

            // Any unregistered family, such as a misspelled name, silently renders in SimHei.
            return new FontResolverInfo("SimHei");
        }
    }


    class WinFont
    {
        internal static List<WinFont> FontFamilies = new List<WinFont>();

        /// <summary>
        /// Keys are face names as returned by ResolveTypeface. The Arial entries give each style
        /// its own file, while each Chinese family has a single file.
        /// </summary>
        internal static Dictionary<string, string> FontFamilyFile = new Dictionary<string, string>
        {
            {"SimSun", "c:/windows/Fonts/STSONG.TTF"},
            {"SimHei", "c:/windows/Fonts/simhei.TTF"},
            {"FangSong","c:/windows/Fonts/simfang.TTF"},
            {"KaiTi","c:/windows/Fonts/simkai.TTF"},
            {"arial","c:/windows/Fonts/arial.TTF"},
            {"arialbd","c:/windows/Fonts/arialbd.TTF"},
            {"arialbi","c:/windows/Fonts/arialbi.TTF"},
            {"ariali","c:/windows/Fonts/ariali.TTF"}
        };

        /// <summary>
        /// Appends to the list without clearing it. A second call duplicates entries, but the first
        /// match still wins in both lookups.
        /// </summary>
        internal static void loadWindowFonts() {
            FontFamilies.Add(new WinFont("SimSun", "SimSun", "SimSun", "SimSun"));
            FontFamilies.Add(new WinFont("SimHei", "SimHei", "SimHei", "SimHei"));
            FontFamilies.Add(new WinFont("FangSong", "FangSong", "FangSong", "FangSong"));
            FontFamilies.Add(new WinFont("KaiTi", "KaiTi", "KaiTi", "KaiTi"));
            FontFamilies.Add(new WinFont("arial", "arialbd", "ariali", "arialbi"));
        }

        /// <summary>
        /// The parameter order is regular, bold, italic, bold-italic, which differs from the order
        /// of the assignments below.
        /// </summary>
        internal WinFont(String name, String bdname, String iname, String biname) {
            this.Name = name;
            this.BIName = biname;
            this.IName = iname;
            this.BDName = bdname;
        }

        internal string Name { get; set; }
        internal string BDName { get; set; }
        internal string BIName { get; set; }
        internal string IName { get; set; }

    }

}
