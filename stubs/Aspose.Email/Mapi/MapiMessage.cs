// Replaces Aspose.Email.Mapi's message model (MapiMessage, MapiAttachment, MAPI properties): built in memory
// from a MailMessage; properties are keyed by the full 32-bit MAPI property tag.
using System;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Email.Mapi;

public enum BodyContentType
{
    PlainText,
    Html,
    Rtf
}

public enum OutlookMessageFormat
{
    Unicode
}

/// <summary>How MapiMessage.FromMailMessage converts (always to Unicode properties here).</summary>
public class MapiConversionOptions
{
    public MapiConversionOptions(OutlookMessageFormat format)
    {
    }

    /// <summary>A new options object on every call.</summary>
    public static MapiConversionOptions UnicodeFormat => new MapiConversionOptions(OutlookMessageFormat.Unicode);
}

/// <summary>MAPI property tags (property id in the high word, type in the low word).</summary>
public static class MapiPropertyTag
{
    public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
    public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    public const long PR_ATTACH_METHOD = 0x37050003;
}

/// <summary>One property value.</summary>
public class MapiProperty
{
    internal MapiProperty(object value)
    {
        Value = value;
    }

    internal object Value { get; }

    public string GetString() => Convert.ToString(Value);
}

/// <summary>The properties of an item, by tag.</summary>
public class MapiPropertyCollection : Dictionary<long, MapiProperty>
{
    internal void Set(long tag, object value)
    {
        if (value != null) this[tag] = new MapiProperty(value);
    }
}

/// <summary>Anything that carries MAPI properties.</summary>
public abstract class MapiPropertyContainer
{
    public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();

    /// <summary>The integer property, or null when it is absent or not an integer.</summary>
    public long? GetPropertyLong(long tag)
    {
        return Properties.TryGetValue(tag, out MapiProperty property) && property.Value is int value ? value : (long?)null;
    }

    /// <summary>The property as text, or null when it is absent.</summary>
    public string GetPropertyString(long tag)
    {
        return Properties.TryGetValue(tag, out MapiProperty property) ? property.GetString() : null;
    }
}

/// <summary>What messages and contacts share: subject, bodies, attachments.</summary>
public abstract class MapiMessageItemBase : MapiPropertyContainer
{
    public string Subject { get; internal set; } = string.Empty;

    public string Body { get; internal set; } = string.Empty;

    public string BodyHtml { get; internal set; } = string.Empty;

    public BodyContentType BodyType { get; internal set; }

    public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();
}

/// <summary>An item of a given message class (a message, a contact).</summary>
public interface IMapiMessageItem
{
}

/// <summary>A message as MAPI sees it.</summary>
public class MapiMessage : MapiMessageItemBase, IMapiMessageItem, IDisposable
{
    private MapiContact contact;

    internal MailMessage Source { get; private set; }

    /// <summary>The submit time (the message's Date).</summary>
    public DateTime ClientSubmitTime { get; private set; }

    public DateTime DeliveryTime { get; set; }

    /// <summary>The To recipients' display names (or addresses), joined by "; ".</summary>
    public string DisplayTo { get; private set; }

    public string DisplayCc { get; private set; }

    public string DisplayBcc { get; private set; }

    /// <summary>The sender's address; empty when there is none.</summary>
    public string SenderEmailAddress { get; private set; }

    /// <summary>"IPM.Contact" for a contact, else "IPM.Note".</summary>
    public string MessageClass { get; private set; }

    /// <summary>Builds the MAPI view of <paramref name="message"/>: its attachments and linked resources become attachments.</summary>
    public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
    {
        var mapi = new MapiMessage
        {
            Source = message,
            Subject = message.Subject,
            Body = message.Body,
            BodyHtml = message.HtmlBody,
            BodyType = message.BodyType,
            ClientSubmitTime = message.Date,
            DeliveryTime = message.Date,
            DisplayTo = Display(message.To),
            DisplayCc = Display(message.CC),
            DisplayBcc = Display(message.Bcc),
            SenderEmailAddress = message.From?.Address ?? string.Empty,
            MessageClass = message.MessageClass,
            contact = message.Contact
        };
        foreach (Attachment attachment in message.Attachments)
            mapi.Attachments.Add(new MapiAttachment(attachment.Data, attachment.Name, attachment.ContentType.MediaType, attachment.ContentId, false));
        foreach (LinkedResource resource in message.LinkedResources)
            mapi.Attachments.Add(new MapiAttachment(resource.Data, resource.ContentType.Name ?? resource.ContentDisposition.FileName, resource.ContentType.MediaType, resource.ContentId, true));
        return mapi;
    }

    /// <summary>The item of this message's class: a MapiContact for a contact, else the message itself.</summary>
    public IMapiMessageItem ToMapiMessageItem()
    {
        return (IMapiMessageItem)contact ?? this;
    }

    /// <summary>Nothing is held open.</summary>
    public void Dispose()
    {
    }

    private static string Display(MailAddressCollection addresses)
    {
        var names = new List<string>();
        foreach (MailAddress address in addresses) names.Add(address.DisplayName.Length > 0 ? address.DisplayName : address.Address);
        return string.Join("; ", names);
    }
}

/// <summary>An attachment as MAPI sees it.</summary>
public class MapiAttachment : MapiPropertyContainer
{
    private readonly byte[] data;

    internal MapiAttachment(byte[] data, string name, string mimeTag, string contentId, bool linked)
    {
        this.data = data;
        DisplayName = name ?? string.Empty;
        if (!string.IsNullOrEmpty(name))
        {
            FileName = name;
            LongFileName = name;
            int dot = name.LastIndexOf('.');
            if (dot >= 0) Extension = name.Substring(dot);
        }
        MimeTag = mimeTag;
        Properties.Set(0x3001001F, DisplayName);                     // PR_DISPLAY_NAME_W
        Properties.Set(MapiPropertyTag.PR_ATTACH_METHOD, 1);         // ATTACH_BY_VALUE
        Properties.Set(0x3704001F, FileName);                        // PR_ATTACH_FILENAME_W
        Properties.Set(0x3707001F, LongFileName);                    // PR_ATTACH_LONG_FILENAME_W
        Properties.Set(0x3703001F, Extension);                       // PR_ATTACH_EXTENSION_W
        Properties.Set(0x370E001F, MimeTag);                         // PR_ATTACH_MIME_TAG_W
        if (!string.IsNullOrEmpty(contentId)) Properties.Set(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W, contentId);
        if (linked) Properties.Set(0x37140003, 4);                   // PR_ATTACH_FLAGS = ATT_MHTML_REF
    }

    /// <summary>The name; empty when the attachment has none.</summary>
    public string DisplayName { get; }

    /// <summary>The file name, or null when there is none.</summary>
    public string FileName { get; }

    public string LongFileName { get; }

    /// <summary>The extension with its dot (".pdf"), or null.</summary>
    public string Extension { get; }

    /// <summary>The media type, e.g. "image/png".</summary>
    public string MimeTag { get; }

    /// <summary>Writes the content to <paramref name="fileName"/>.</summary>
    public void Save(string fileName)
    {
        File.WriteAllBytes(fileName, data);
    }
}

public class MapiAttachmentCollection : List<MapiAttachment>
{
}
