// Replaces Aspose.Email.MailMessage: a message loaded from .eml, .emlx or mbox text through MimeKit or
// from .msg through MsgReader, and saved as EML, HTML or MHTML through MimeKit and as .msg through MsgKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mapi;
using MimeKit;
using MimeKit.IO;
using MimeKit.Text;
using Outlook = MsgReader.Outlook;

namespace Aspose.Email;

/// <summary>An e-mail message: addresses, subject, date, bodies and parts.</summary>
public class MailMessage : IDisposable
{
    private HeaderList headers;     // the loaded message's other headers, written back on save
    private string body = string.Empty;
    private string htmlBody = string.Empty;
    private string derivedBody;     // Body made from the HTML when the message had no text body
    private DateTimeOffset date = DateTimeOffset.MinValue;

    public MailAddress From { get; set; }

    /// <summary>
    /// Sender, Subject, Date and HtmlBody have no public setter in this stub, unlike Aspose.Email's
    /// MailMessage, where each of them can be set. Here they get their values only when a message
    /// is loaded.
    /// </summary>
    public MailAddress Sender { get; private set; }

    public MailAddressCollection To { get; } = new MailAddressCollection();

    public MailAddressCollection CC { get; } = new MailAddressCollection();

    public MailAddressCollection Bcc { get; } = new MailAddressCollection();

    public MailAddressCollection ReplyToList { get; } = new MailAddressCollection();

    /// <summary>The subject; empty when there is none.</summary>
    public string Subject { get; private set; } = string.Empty;

    /// <summary>The Date header in local time; DateTime.MinValue when there is none.</summary>
    public DateTime Date => date == DateTimeOffset.MinValue ? DateTime.MinValue : date.LocalDateTime;

    /// <summary>The plain-text body; made from the HTML body when the message has no text body.</summary>
    public string Body
    {
        get { return body; }
        set { body = value ?? string.Empty; }
    }

    /// <summary>The HTML body; empty when the message has none.</summary>
    public string HtmlBody => htmlBody;

    public BodyContentType BodyType => htmlBody.Length > 0 ? BodyContentType.Html : BodyContentType.PlainText;

    /// <summary>The charset the text and HTML bodies are written in.</summary>
    public Encoding BodyEncoding { get; set; } = Encoding.UTF8;

    public AttachmentCollection Attachments { get; } = new AttachmentCollection();

    /// <summary>Parts the HTML body refers to by content id (multipart/related).</summary>
    public LinkedResourceCollection LinkedResources { get; } = new LinkedResourceCollection();

    public AlternateViewCollection AlternateViews { get; } = new AlternateViewCollection();

    /// <summary>The Keywords header's entries (or the .msg categories).</summary>
    public List<string> Categories { get; } = new List<string>();

    /// <summary>"IPM.Contact" for a contact, else "IPM.Note".</summary>
    internal string MessageClass { get; private set; } = "IPM.Note";

    internal MapiContact Contact { get; private set; }

    /// <summary>Reads a .msg file, an .emlx file, the first message of an mbox file or a MIME (.eml) file.</summary>
    public static MailMessage Load(string fileName)
    {
        using (FileStream stream = File.OpenRead(fileName))
        {
            var head = new byte[24];
            int count = stream.Read(head, 0, head.Length);
            stream.Position = 0;
            if (count >= 4 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                return FromMsg(stream);

            // .emlx: a line with the message's length in bytes comes before the message.
            int digits = 0;
            while (digits < count && head[digits] >= '0' && head[digits] <= '9') digits++;
            int end = digits;
            while (end < count && (head[end] == ' ' || head[end] == '\t')) end++;
            if (digits > 0 && end < count && (head[end] == '\r' || head[end] == '\n'))
            {
                long start = end + (head[end] == '\r' && end + 1 < count && head[end + 1] == '\n' ? 2 : 1);
                long length = long.Parse(Encoding.ASCII.GetString(head, 0, digits));
                return FromMime(MimeMessage.Load(new BoundStream(stream, start, start + length, true)));
            }

            bool mbox = count >= 5 && Encoding.ASCII.GetString(head, 0, 5) == "From ";
            return FromMime(new MimeParser(stream, mbox ? MimeFormat.Mbox : MimeFormat.Entity).ParseMessage());
        }
    }

    /// <summary>Writes the message to <paramref name="fileName"/> in the format the options name.</summary>
    public void Save(string fileName, SaveOptions options)
    {
        using (FileStream stream = File.Create(fileName))
        {
            Save(stream, options);
        }
    }

    /// <summary>Writes the message to <paramref name="stream"/> in the format the options name.</summary>
    public void Save(Stream stream, SaveOptions options)
    {
        if (options is MsgSaveOptions)
        {
            using (var eml = new MemoryStream())
            {
                ToMime().WriteTo(Format(NewLineFormat.Dos), eml);
                eml.Position = 0;
                MsgKit.Converter.ConvertEmlToMsg(eml, stream);
            }
        }
        else if (options is HtmlSaveOptions)
        {
            byte[] html = new UTF8Encoding(false).GetBytes(HtmlDocument(false, true));
            stream.Write(html, 0, html.Length);
        }
        else if (options is MhtSaveOptions mht)
        {
            MimeMessage message = ToMime();
            var related = new MultipartRelated { TextBody("html", HtmlDocument((mht.MhtFormatOptions & MhtFormatOptions.WriteHeader) != 0, false)) };
            foreach (LinkedResource resource in LinkedResources) related.Add(resource.ToPart());
            message.Body = related;
            message.Prepare(EncodingConstraint.SevenBit);
            message.WriteTo(Format(NewLineFormat.Dos), stream);
        }
        else
        {
            ToMime().WriteTo(Format(NewLineFormat.Dos), stream);
        }
    }

    /// <summary>Nothing is held open; the message lives in memory.</summary>
    public void Dispose()
    {
    }

    internal static FormatOptions Format(NewLineFormat newLine)
    {
        FormatOptions options = FormatOptions.Default.Clone();
        options.NewLineFormat = newLine;
        return options;
    }

    /// <summary>From, Sent, To, Cc (when there is one) and Subject as "Name: value" lines.</summary>
    internal IEnumerable<string> HeaderLines()
    {
        yield return "From: " + From;
        yield return "Sent: " + (Date == DateTime.MinValue ? string.Empty : Date.ToString());
        yield return "To: " + To;
        if (CC.Count > 0) yield return "Cc: " + CC;
        yield return "Subject: " + Subject;
    }

    /// <summary>Builds the MIME message: the loaded headers, the addresses, the bodies and the parts as they are now.</summary>
    internal MimeMessage ToMime()
    {
        var message = new MimeMessage();
        var present = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (Header header in message.Headers) present.Add(header.Field);
        if (From != null) message.From.Add(From.ToMailbox());
        else message.Headers.Remove(HeaderId.From);
        if (Sender != null) message.Sender = Sender.ToMailbox();
        foreach (MailAddress address in To) message.To.Add(address.ToMailbox());
        foreach (MailAddress address in CC) message.Cc.Add(address.ToMailbox());
        foreach (MailAddress address in Bcc) message.Bcc.Add(address.ToMailbox());
        foreach (MailAddress address in ReplyToList) message.ReplyTo.Add(address.ToMailbox());
        message.Subject = Subject;
        if (date != DateTimeOffset.MinValue) message.Date = date;
        if (headers != null)
        {
            foreach (Header header in headers)
            {
                switch (header.Id)
                {
                    case HeaderId.From: case HeaderId.Sender: case HeaderId.To: case HeaderId.Cc: case HeaderId.Bcc:
                    case HeaderId.ReplyTo: case HeaderId.Subject: case HeaderId.Date: case HeaderId.MimeVersion:
                        continue;
                }
                if (header.Field.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) continue;
                if (present.Contains(header.Field)) message.Headers.Replace(header.Clone());
                else message.Headers.Add(header.Clone());
            }
        }

        MimeEntity entity = null;
        if (htmlBody.Length > 0)
        {
            entity = TextBody("html", htmlBody);
            if (LinkedResources.Count > 0)
            {
                var related = new MultipartRelated { entity };
                foreach (LinkedResource resource in LinkedResources) related.Add(resource.ToPart());
                entity = related;
            }
        }
        if (htmlBody.Length == 0 || (body.Length > 0 && body != derivedBody))
            entity = entity == null ? TextBody("plain", body) : new MultipartAlternative { TextBody("plain", body), entity };
        if (AlternateViews.Count > 0)
        {
            var alternative = entity as MultipartAlternative ?? new MultipartAlternative { entity };
            foreach (AlternateView view in AlternateViews) alternative.Add(view.ToPart(true, null));
            entity = alternative;
        }
        if (Attachments.Count > 0 || (htmlBody.Length == 0 && LinkedResources.Count > 0))
        {
            var mixed = new Multipart("mixed") { entity };
            if (htmlBody.Length == 0)
                foreach (LinkedResource resource in LinkedResources) mixed.Add(resource.ToPart());
            foreach (Attachment attachment in Attachments) mixed.Add(attachment.ToPart());
            entity = mixed;
        }
        message.Body = entity;
        message.Prepare(EncodingConstraint.SevenBit);
        return message;
    }

    private TextPart TextBody(string subtype, string text)
    {
        var part = new TextPart(subtype);
        part.SetText(BodyEncoding ?? Encoding.UTF8, text);
        return part;
    }

    /// <summary>The HTML body (or the text body, HTML-encoded), optionally with the header lines above it and
    /// the linked resources embedded as data: URLs.</summary>
    private string HtmlDocument(bool header, bool embed)
    {
        string html = htmlBody.Length > 0 ? htmlBody
            : "<html><head><meta charset=\"utf-8\"></head><body><pre style=\"white-space:pre-wrap\">" + WebUtility.HtmlEncode(body) + "</pre></body></html>";
        if (embed)
        {
            foreach (LinkedResource resource in LinkedResources)
            {
                if (!string.IsNullOrEmpty(resource.ContentId))
                    html = html.Replace("cid:" + resource.ContentId, "data:" + resource.ContentType.MediaType + ";base64," + Convert.ToBase64String(resource.Data));
            }
        }
        if (header)
        {
            var block = new StringBuilder("<div>");
            foreach (string line in HeaderLines()) block.Append(WebUtility.HtmlEncode(line)).Append("<br>");
            block.Append("</div><hr>");
            Match bodyTag = Regex.Match(html, "<body[^>]*>", RegexOptions.IgnoreCase);
            html = html.Insert(bodyTag.Success ? bodyTag.Index + bodyTag.Length : 0, block.ToString());
        }
        return html;
    }

    /// <summary>The text of an HTML document: scripts, styles and the head left out, line breaks after
    /// br, p, div, li, tr and headings.</summary>
    private static string HtmlToText(string html)
    {
        var text = new StringBuilder();
        var tokenizer = new HtmlTokenizer(new StringReader(html));
        bool skip = false;
        while (tokenizer.ReadNextToken(out HtmlToken token))
        {
            if (token is HtmlTagToken tag)
            {
                switch (tag.Id)
                {
                    case HtmlTagId.Head: case HtmlTagId.Script: case HtmlTagId.Style:
                        skip = !tag.IsEndTag;
                        break;
                    case HtmlTagId.Br:
                        text.Append("\r\n");
                        break;
                    case HtmlTagId.P: case HtmlTagId.Div: case HtmlTagId.LI: case HtmlTagId.TR:
                    case HtmlTagId.H1: case HtmlTagId.H2: case HtmlTagId.H3: case HtmlTagId.H4: case HtmlTagId.H5: case HtmlTagId.H6:
                        if (tag.IsEndTag) text.Append("\r\n");
                        break;
                }
            }
            else if (!skip && token is HtmlDataToken data)
            {
                text.Append(Regex.Replace(data.Data, "\\s+", " "));
            }
        }
        return text.ToString().Trim();
    }

    private static MailMessage FromMime(MimeMessage message)
    {
        var mail = new MailMessage { headers = message.Headers };
        foreach (MailboxAddress mailbox in message.From.Mailboxes)
        {
            mail.From = new MailAddress(mailbox.Address, mailbox.Name);
            break;
        }
        if (message.Sender != null) mail.Sender = new MailAddress(message.Sender.Address, message.Sender.Name);
        mail.To.AddFrom(message.To);
        mail.CC.AddFrom(message.Cc);
        mail.Bcc.AddFrom(message.Bcc);
        mail.ReplyToList.AddFrom(message.ReplyTo);
        mail.Subject = message.Subject ?? string.Empty;
        mail.date = message.Date;
        foreach (Header header in message.Headers)
        {
            if (header.Id != HeaderId.Keywords) continue;
            foreach (string keyword in header.Value.Split(','))
                if (keyword.Trim().Length > 0) mail.Categories.Add(keyword.Trim());
        }

        bool text = false, html = false;
        mail.AddParts(message.Body, false, ref text, ref html);
        if (!text && mail.htmlBody.Length > 0) mail.body = mail.derivedBody = HtmlToText(mail.htmlBody);
        if (message.Body is TextPart card && (card.ContentType.IsMimeType("text", "vcard") || card.ContentType.IsMimeType("text", "x-vcard")))
        {
            mail.MessageClass = "IPM.Contact";
            mail.Contact = MapiContact.FromVCard(card.Text);
        }
        return mail;
    }

    /// <summary>Sorts the MIME tree into the bodies, linked resources, alternate views and attachments.</summary>
    private void AddParts(MimeEntity entity, bool alternative, ref bool text, ref bool html)
    {
        switch (entity)
        {
            case MultipartRelated related:
                MimeEntity root = related.Root;
                AddParts(root, alternative, ref text, ref html);
                foreach (MimeEntity part in related)
                {
                    if (part == root) continue;
                    if (part is MimePart) LinkedResources.Add(new LinkedResource(part));
                    else AddParts(part, false, ref text, ref html);
                }
                break;
            case Multipart multipart:
                foreach (MimeEntity part in multipart)
                    AddParts(part, multipart is MultipartAlternative, ref text, ref html);
                break;
            case TextPart part when !part.IsAttachment && part.IsHtml && !html:
                htmlBody = part.Text;
                html = true;
                break;
            case TextPart part when !part.IsAttachment && part.IsPlain && !text:
                body = part.Text;
                text = true;
                break;
            case MimePart part when alternative && !part.IsAttachment:
                AlternateViews.Add(new AlternateView(part));
                break;
            case MimePart _:
            case MessagePart _:
                Attachments.Add(new Attachment(entity));
                break;
        }
    }

    private static MailMessage FromMsg(Stream stream)
    {
        using (var msg = new Outlook.Storage.Message(stream, FileAccess.Read, true))
        {
            var mail = new MailMessage();
            if (!string.IsNullOrEmpty(msg.Sender?.Email)) mail.From = new MailAddress(msg.Sender.Email, msg.Sender.DisplayName);
            foreach (Outlook.Storage.Recipient recipient in msg.Recipients)
            {
                MailAddressCollection list = recipient.Type == Outlook.RecipientType.Cc ? mail.CC
                    : recipient.Type == Outlook.RecipientType.Bcc ? mail.Bcc : mail.To;
                list.Add(new MailAddress(recipient.Email, recipient.DisplayName));
            }
            mail.Subject = msg.Subject ?? string.Empty;
            mail.date = msg.SentOn ?? DateTimeOffset.MinValue;
            mail.htmlBody = msg.BodyHtml ?? string.Empty;
            mail.body = msg.BodyText ?? string.Empty;
            if (mail.body.Length == 0 && mail.htmlBody.Length > 0) mail.body = mail.derivedBody = HtmlToText(mail.htmlBody);
            foreach (object item in msg.Attachments)
            {
                if (item is Outlook.Storage.Attachment part)
                {
                    string mediaType = part.MimeType ?? MimeTypes.GetMimeType(part.FileName ?? "file");
                    if (part.IsInline && !string.IsNullOrEmpty(part.ContentId) && mail.htmlBody.Contains("cid:" + part.ContentId))
                        mail.LinkedResources.Add(new LinkedResource(part.Data, mediaType, part.FileName, part.ContentId));
                    else
                        mail.Attachments.Add(new Attachment(part.Data, mediaType, part.FileName, part.ContentId, part.IsInline));
                }
                else if (item is Outlook.Storage.Message inner)
                {
                    using (var data = new MemoryStream())
                    {
                        inner.Save(data);
                        mail.Attachments.Add(new Attachment(data.ToArray(), "application/vnd.ms-outlook", (inner.Subject ?? "message") + ".msg", null, false));
                    }
                }
            }
            if (msg.Categories != null) mail.Categories.AddRange(msg.Categories);
            if (msg.Type == Outlook.MessageType.Contact && msg.Contact != null)
            {
                mail.MessageClass = "IPM.Contact";
                mail.Contact = MapiContact.FromMsg(msg.Contact, mail.body);
            }
            return mail;
        }
    }
}
