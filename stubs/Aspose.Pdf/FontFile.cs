// Helper for the Aspose.Words and Aspose.Pdf replacements: gives PDFsharp one TrueType font file, DejaVu Sans
// (Debian package fonts-dejavu-core) or else Arial from the Windows font folder; PDFsharp looks up no system font.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace Aspose.Pdf;

/// <summary>Resolves every font family to the one font file found on this machine.</summary>
internal sealed class FontFile : IFontResolver
{
    internal const string Family = "DejaVu Sans";

    private static readonly object Gate = new object();

    private static readonly string[] Candidates =
    {
        "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf")
    };

    /// <summary>Installs this resolver, unless one is installed already.</summary>
    internal static void Use()
    {
        lock (Gate)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new FontFile();
        }
    }

    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        return new FontResolverInfo(Family, isBold, isItalic);
    }

    public byte[] GetFont(string faceName)
    {
        string path = Candidates.FirstOrDefault(File.Exists)
            ?? throw new FileNotFoundException("No font file found (install the fonts-dejavu-core package).", Candidates[0]);
        return File.ReadAllBytes(path);
    }
}
