// Replaces Aspose.Email's save options (SaveOptions and its EML, HTML, MHTML and MSG kinds): they only
// choose the format MailMessage.Save writes. Every Default* getter returns a new object.
namespace Aspose.Email;

/// <summary>The format a message is saved in.</summary>
public abstract class SaveOptions
{
    public static EmlSaveOptions DefaultEml => new EmlSaveOptions();

    public static HtmlSaveOptions DefaultHtml => new HtmlSaveOptions();

    public static MhtSaveOptions DefaultMhtml => new MhtSaveOptions();

    public static MsgSaveOptions DefaultMsgUnicode => new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
}

/// <summary>RFC 822 / MIME (.eml).</summary>
public class EmlSaveOptions : SaveOptions
{
}

/// <summary>The body as one UTF-8 HTML document, linked resources embedded as data: URLs.</summary>
public class HtmlSaveOptions : SaveOptions
{
}

/// <summary>MHTML: a multipart/related MIME document of the HTML body and its resources.</summary>
public class MhtSaveOptions : SaveOptions
{
    /// <summary>WriteHeader puts From, Sent, To, Cc and Subject above the body.</summary>
    public MhtFormatOptions MhtFormatOptions { get; set; } = MhtFormatOptions.WriteHeader;
}

/// <summary>Outlook .msg.</summary>
public class MsgSaveOptions : SaveOptions
{
    /// <summary>Only the Unicode .msg kind exists.</summary>
    public MsgSaveOptions(MailMessageSaveType saveType)
    {
    }

    /// <summary>The .msg keeps the message's own Date (it always does here).</summary>
    public bool PreserveOriginalDates { get; set; }
}

public enum MailMessageSaveType
{
    OutlookMessageFormatUnicode
}

[System.Flags]
public enum MhtFormatOptions
{
    None = 0,
    WriteHeader = 1,
    /// <summary>Shows vCard attachments' details (not rendered by this replacement).</summary>
    RenderVCardInfo = 2
}
