// Replaces Aspose.Words.Loading (paid): the load options the callers pass; the stand-in reads HTML text only.
namespace Aspose.Words.Loading;

/// <summary>How a document is loaded. The format, password and base address are not needed for HTML text.</summary>
public class LoadOptions
{
    public LoadOptions(LoadFormat loadFormat, string password, string baseUri)
    {
    }

    /// <summary>Folder for scratch files (the stand-in writes none).</summary>
    public string TempFolder { get; set; }
}
