// Replaces MailBee.NET's MailMessage (MailBee.Mime): a message loaded from an .eml file by MimeKit.
using System;
using MimeKit;

namespace MailBee.Mime;

/// <summary>An e-mail message.</summary>
public class MailMessage
{
    internal MimeMessage Message { get; private set; }

    /// <summary>The Date header in local time; <see cref="DateTime.MinValue"/> when there is none.</summary>
    public DateTime Date
    {
        get { return Message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : Message.Date.LocalDateTime; }
    }

    /// <summary>Loads the message from an .eml file.</summary>
    public bool LoadMessage(string filename)
    {
        Message = MimeMessage.Load(filename);
        return true;
    }
}
