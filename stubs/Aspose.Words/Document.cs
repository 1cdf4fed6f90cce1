// Replaces Aspose.Words (paid) for the calls this program makes: a document holds the text of the HTML it was
// loaded from. PDF is written with PDFsharp and RTF directly; Word's binary DOC needs a layout engine, so a DOC
// file is a stand-in holding the same RTF text (Word and LibreOffice open it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Words.Loading;
using Aspose.Words.Saving;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Aspose.Words;

/// <summary>Formats a document can be loaded from.</summary>
public enum LoadFormat
{
    Html
}

/// <summary>Formats a document can be saved to with <see cref="Document.Save(string, SaveFormat)"/>.</summary>
public enum SaveFormat
{
    Doc,
    Rtf
}

/// <summary>Kinds of nodes <see cref="CompositeNode.GetChildNodes"/> looks for.</summary>
public enum NodeType
{
    Shape
}

/// <summary>Licence check: no key is accepted.</summary>
public class License
{
    public void SetLicense(Stream stream)
    {
        throw new InvalidOperationException("The license is not valid.");
    }
}

/// <summary>A part of a document.</summary>
public class Node
{
    internal List<Node> Owner;

    /// <summary>Takes the node out of its document.</summary>
    public void Remove()
    {
        Owner?.Remove(this);
        Owner = null;
    }
}

/// <summary>A node that holds other nodes.</summary>
public class CompositeNode : Node
{
    // The stand-in imports text only, not pictures, so this list stays empty.
    internal readonly List<Node> Shapes = new List<Node>();

    /// <summary>The shapes of the document, as a live collection.</summary>
    public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
    {
        return new NodeCollection(Shapes);
    }
}

/// <summary>A live view of nodes: removing a node shrinks it.</summary>
public class NodeCollection
{
    private readonly List<Node> nodes;

    internal NodeCollection(List<Node> nodes)
    {
        this.nodes = nodes;
    }

    public int Count => nodes.Count;

    public Node this[int index] => nodes[index];
}

/// <summary>A document loaded from HTML, kept as its text.</summary>
public class Document : CompositeNode
{
    private readonly string text;

    /// <summary>Loads the HTML file at <paramref name="fileName"/>.</summary>
    public Document(string fileName)
    {
        text = HtmlText.FromHtml(File.ReadAllText(fileName, Encoding.UTF8));
    }

    /// <summary>Loads HTML (UTF-8) from <paramref name="stream"/>.</summary>
    public Document(Stream stream, LoadOptions loadOptions)
    {
        using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            text = HtmlText.FromHtml(reader.ReadToEnd());
    }

    /// <summary>Writes the text as RTF (for <see cref="SaveFormat.Doc"/> too, see the file's top).</summary>
    public void Save(string fileName, SaveFormat saveFormat)
    {
        var rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}\uc1\f0\fs20 ");
        foreach (char c in text)
        {
            if (c == '\\' || c == '{' || c == '}')
                rtf.Append('\\').Append(c);
            else if (c == '\n')
                rtf.Append("\\par\r\n");
            else if (c == '\t')
                rtf.Append("\\tab ");
            else if (c > 127)
                rtf.Append("\\u").Append((int)(short)c).Append('?');
            else
                rtf.Append(c);
        }
        File.WriteAllText(fileName, rtf.Append("\\par\r\n}").ToString(), Encoding.ASCII);
    }

    /// <summary>Writes the text as a PDF with PDFsharp: A4 pages, lines wrapped at the margins.</summary>
    public void Save(string fileName, SaveOptions saveOptions)
    {
        Aspose.Pdf.FontFile.Use();
        using (var pdf = new PdfDocument())
        {
            // PDFsharp's Flate streams lack the zlib checksum under Mono, so streams stay uncompressed.
            pdf.Options.NoCompression = true;
            pdf.Options.CompressContentStreams = false;
            if (saveOptions is PdfSaveOptions pdfOptions && pdfOptions.Compliance == PdfCompliance.Pdf17)
                pdf.Version = 17;
            const double margin = 50;
            var font = new XFont(Aspose.Pdf.FontFile.Family, 10);
            double lineHeight = font.GetHeight();
            PdfPage page = pdf.AddPage();
            XGraphics graphics = XGraphics.FromPdfPage(page);
            double width = page.Width.Point - 2 * margin;
            double y = margin;
            void WriteLine(string line)
            {
                if (y + lineHeight > page.Height.Point - margin)
                {
                    graphics.Dispose();
                    page = pdf.AddPage();
                    graphics = XGraphics.FromPdfPage(page);
                    y = margin;
                }
                graphics.DrawString(line, font, XBrushes.Black, margin, y, XStringFormats.TopLeft);
                y += lineHeight;
            }
            foreach (string paragraph in text.Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && graphics.MeasureString(longer, font).Width > width)
                    {
                        WriteLine(line);
                        longer = word;
                    }
                    line = longer;
                }
                WriteLine(line);
            }
            graphics.Dispose();
            pdf.Save(fileName);
        }
    }
}
