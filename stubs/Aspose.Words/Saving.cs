// Replaces Aspose.Words.Saving (paid): the PDF save options the callers set. The stand-in writes PDF 1.7 when
// asked and always embeds its one font (see Aspose.Pdf/FontFile.cs).
namespace Aspose.Words.Saving;

/// <summary>PDF standards a document can be saved to.</summary>
public enum PdfCompliance
{
    Pdf17
}

/// <summary>Options for <see cref="Document.Save(string, SaveOptions)"/>.</summary>
public abstract class SaveOptions
{
    public bool MemoryOptimization { get; set; }

    public string TempFolder { get; set; }
}

/// <summary>Options for saving as PDF.</summary>
public class PdfSaveOptions : SaveOptions
{
    public bool UseCoreFonts { get; set; }

    public PdfCompliance Compliance { get; set; }

    public bool ExportDocumentStructure { get; set; }
}
