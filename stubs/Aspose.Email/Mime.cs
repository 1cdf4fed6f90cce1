// Replaces Aspose.Email.Mime's ContentType and ContentDisposition: the media type, name and disposition
// of a MIME part, as MimeKit parsed them.
namespace Aspose.Email.Mime;

/// <summary>The media type of a part and its name parameter.</summary>
public class ContentType
{
    internal ContentType(string mediaType, string name)
    {
        MediaType = mediaType;
        Name = name;
    }

    /// <summary>Type and subtype, e.g. "image/png".</summary>
    public string MediaType { get; }

    /// <summary>The name parameter, or null when the part has none.</summary>
    public string Name { get; }
}

/// <summary>How a part is shown (inline or as an attachment) and its file name.</summary>
public class ContentDisposition
{
    internal ContentDisposition(bool inline, string fileName)
    {
        Inline = inline;
        FileName = fileName ?? string.Empty;
    }

    public bool Inline { get; }

    /// <summary>The filename parameter; empty when the part has none.</summary>
    public string FileName { get; }
}
