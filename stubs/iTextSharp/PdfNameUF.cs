// Adds to iTextSharp.LGPLv2.Core 3.8.1 the iTextSharp 5 name PdfName.UF; the port calls the same name Uf.
using iTextSharp.text.pdf;

/// <summary>Static extension members for <see cref="PdfName"/> (C# 14).</summary>
public static class PdfNameExtensions
{
    extension(PdfName)
    {
        /// <summary>The /UF key (a file specification's Unicode file name).</summary>
        public static PdfName UF => PdfName.Uf;
    }
}
