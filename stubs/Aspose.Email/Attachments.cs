// Replaces Aspose.Email's Attachment, LinkedResource, AlternateView and their collections: parts of a
// message kept as bytes, taken from and written back as MimeKit parts.
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace Aspose.Email;

/// <summary>Content, media type and content id shared by every kind of part.</summary>
public abstract class AttachmentBase
{
    internal readonly byte[] Data;

    internal AttachmentBase(byte[] data, string mediaType, string typeName, string contentId)
    {
        Data = data;
        ContentType = new Mime.ContentType(mediaType, typeName);
        ContentId = contentId;
    }

    internal AttachmentBase(MimeEntity entity)
        : this(Decode(entity), entity.ContentType.MimeType, entity.ContentType.Name, entity.ContentId)
    {
    }

    public Mime.ContentType ContentType { get; }

    /// <summary>The Content-ID without angle brackets, or null.</summary>
    public string ContentId { get; }

    /// <summary>A seekable, read-only stream over the decoded content.</summary>
    public Stream ContentStream => new MemoryStream(Data, false);

    private static byte[] Decode(MimeEntity entity)
    {
        using (var stream = new MemoryStream())
        {
            if (entity is MessagePart message)
                message.Message.WriteTo(MailMessage.Format(NewLineFormat.Dos), stream);
            else
                ((MimePart)entity).Content?.DecodeTo(stream);
            return stream.ToArray();
        }
    }

    /// <summary>Builds the MIME part written for this content.</summary>
    internal MimeEntity ToPart(bool inline, string fileName)
    {
        var disposition = new MimeKit.ContentDisposition(inline ? MimeKit.ContentDisposition.Inline : MimeKit.ContentDisposition.Attachment);
        if (!string.IsNullOrEmpty(fileName)) disposition.FileName = fileName;
        if (ContentType.MediaType == "message/rfc822")
            return new MessagePart { Message = MimeMessage.Load(new MemoryStream(Data)), ContentDisposition = disposition };
        if (!MimeKit.ContentType.TryParse(ContentType.MediaType, out MimeKit.ContentType type))
            type = new MimeKit.ContentType("application", "octet-stream");
        if (ContentType.Name != null) type.Name = ContentType.Name;
        return new MimePart(type)
        {
            Content = new MimeContent(new MemoryStream(Data)),
            ContentTransferEncoding = ContentEncoding.Base64,
            ContentDisposition = disposition,
            ContentId = ContentId
        };
    }
}

/// <summary>A file attached to a message.</summary>
public class Attachment : AttachmentBase
{
    /// <summary>Attaches the file at <paramref name="fileName"/>; the media type follows its extension.</summary>
    public Attachment(string fileName)
        : base(File.ReadAllBytes(fileName), MimeTypes.GetMimeType(fileName), null, null)
    {
        Name = Path.GetFileName(fileName);
        ContentDisposition = new Mime.ContentDisposition(false, Name);
    }

    internal Attachment(MimeEntity entity)
        : base(entity)
    {
        string fileName = entity.ContentDisposition?.FileName;
        Name = (entity as MimePart)?.FileName ?? fileName
            ?? (entity is MessagePart message ? message.Message.Subject + ".eml" : string.Empty);
        ContentDisposition = new Mime.ContentDisposition(entity.ContentDisposition?.Disposition == MimeKit.ContentDisposition.Inline, fileName);
    }

    internal Attachment(byte[] data, string mediaType, string name, string contentId, bool inline)
        : base(data, mediaType, null, contentId)
    {
        Name = name ?? string.Empty;
        ContentDisposition = new Mime.ContentDisposition(inline, Name);
    }

    /// <summary>The file name; empty when the part has none.</summary>
    public string Name { get; }

    public Mime.ContentDisposition ContentDisposition { get; }

    /// <summary>Writes the decoded content to <paramref name="fileName"/>.</summary>
    public void Save(string fileName)
    {
        File.WriteAllBytes(fileName, Data);
    }

    internal MimeEntity ToPart() => ToPart(ContentDisposition.Inline, Name);
}

/// <summary>A resource (e.g. an image) that the HTML body refers to by content id.</summary>
public class LinkedResource : AttachmentBase
{
    internal LinkedResource(MimeEntity entity)
        : base(entity)
    {
        ContentDisposition = new Mime.ContentDisposition(true, entity.ContentDisposition?.FileName ?? (entity as MimePart)?.FileName);
    }

    internal LinkedResource(byte[] data, string mediaType, string name, string contentId)
        : base(data, mediaType, name, contentId)
    {
        ContentDisposition = new Mime.ContentDisposition(true, name);
    }

    public Mime.ContentDisposition ContentDisposition { get; }

    /// <summary>Writes the decoded content to <paramref name="fileName"/>.</summary>
    public void Save(string fileName)
    {
        File.WriteAllBytes(fileName, Data);
    }

    internal MimeEntity ToPart() => ToPart(true, ContentDisposition.FileName);
}

/// <summary>A further rendering of the body (e.g. text/calendar) beside the text and HTML bodies.</summary>
public class AlternateView : AttachmentBase
{
    internal AlternateView(MimeEntity entity)
        : base(entity)
    {
    }

    public LinkedResourceCollection LinkedResources { get; } = new LinkedResourceCollection();
}

public class AttachmentCollection : List<Attachment>
{
}

public class LinkedResourceCollection : List<LinkedResource>
{
}

public class AlternateViewCollection : List<AlternateView>
{
}
