// Replaces Aspose.Pdf.Text (paid): the font and text settings of a stamp; the font is drawn by PDFsharp.
namespace Aspose.Pdf.Text;

/// <summary>A font, by name.</summary>
public class Font
{
    internal Font(string fontName)
    {
        FontName = fontName;
    }

    public string FontName { get; }
}

/// <summary>Finds fonts by name.</summary>
public static class FontRepository
{
    public static Font FindFont(string fontName)
    {
        return new Font(fontName);
    }
}

/// <summary>How the text of a stamp looks.</summary>
public class TextState
{
    public Font Font { get; set; }

    public float FontSize { get; set; } = 12;

    public Color ForegroundColor { get; set; }
}
