// Replaces Aspose.Pdf (paid) for the calls this program makes: opens a PDF, puts a text stamp on its pages and
// saves it, all with PDFsharp.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Aspose.Pdf.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf;

/// <summary>Licence check: no key is accepted.</summary>
public class License
{
    public void SetLicense(Stream stream)
    {
        throw new InvalidOperationException("The license is not valid.");
    }
}

/// <summary>A PDF file opened for changes. The file is read into memory, so it can be saved over.</summary>
public class Document : IDisposable
{
    private readonly PdfDocument pdf;

    public Document(string filename)
    {
        pdf = PdfReader.Open(new MemoryStream(File.ReadAllBytes(filename)), PdfDocumentOpenMode.Modify);
        // PDFsharp's Flate streams lack the zlib checksum under Mono, so new streams stay uncompressed.
        pdf.Options.NoCompression = true;
        pdf.Options.CompressContentStreams = false;
    }

    /// <summary>Lets the library drop objects it no longer needs (PDFsharp keeps them all).</summary>
    public bool EnableObjectUnload { get; set; }

    public PageCollection Pages => new PageCollection(pdf.Pages);

    public void Save(string outputFileName)
    {
        pdf.Save(outputFileName);
    }

    public void Dispose()
    {
        pdf.Dispose();
    }
}

/// <summary>The pages of a <see cref="Document"/>.</summary>
public class PageCollection : IEnumerable<Page>
{
    private readonly PdfPages pages;

    internal PageCollection(PdfPages pages)
    {
        this.pages = pages;
    }

    public IEnumerator<Page> GetEnumerator()
    {
        foreach (PdfPage page in pages)
            yield return new Page(page);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

/// <summary>One page of a <see cref="Document"/>.</summary>
public class Page
{
    private readonly PdfPage page;

    internal Page(PdfPage page)
    {
        this.page = page;
    }

    public void AddStamp(Stamp stamp)
    {
        stamp.Put(page);
    }
}

/// <summary>Where a stamp sits across the page.</summary>
public enum HorizontalAlignment
{
    Center
}

/// <summary>Where a stamp sits down the page.</summary>
public enum VerticalAlignment
{
    Center
}

/// <summary>A colour for text.</summary>
public class Color
{
    internal readonly XColor Value;

    private Color(XColor value)
    {
        Value = value;
    }

    public static Color Blue => new Color(XColor.FromArgb(0, 0, 255));
}

/// <summary>Something drawn on a page: behind the content when <see cref="Background"/> is set, else on top.</summary>
public abstract class Stamp
{
    public bool Background { get; set; }

    public double Opacity { get; set; } = 1;

    public HorizontalAlignment HorizontalAlignment { get; set; }

    public VerticalAlignment VerticalAlignment { get; set; }

    /// <summary>Turn in degrees, anticlockwise.</summary>
    public double RotateAngle { get; set; }

    internal abstract void Put(PdfPage page);
}

/// <summary>A line of text drawn at the page centre (the one alignment there is).</summary>
public class TextStamp : Stamp
{
    private readonly string value;

    public TextStamp(string value)
    {
        this.value = value;
    }

    public TextState TextState { get; } = new TextState();

    internal override void Put(PdfPage page)
    {
        FontFile.Use();
        using (XGraphics graphics = XGraphics.FromPdfPage(page, Background ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append))
        {
            var font = new XFont(TextState.Font?.FontName ?? FontFile.Family, TextState.FontSize);
            var color = XColor.FromArgb((int)Math.Round(Opacity * 255), TextState.ForegroundColor?.Value ?? XColors.Black);
            graphics.TranslateTransform(page.Width.Point / 2, page.Height.Point / 2);
            graphics.RotateTransform(-RotateAngle);
            graphics.DrawString(value, font, new XSolidBrush(color), 0, 0, XStringFormats.Center);
        }
    }
}
