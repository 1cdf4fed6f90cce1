// Replaces Aspose.Email.Storage.Mbox's writers: messages written as mboxrd, each after a "From " line, as
// MIME text from MimeKit with LF line ends, and every line matching ^>*From  quoted with one more '>'.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox;

/// <summary>Writes messages one after another into an mbox file.</summary>
public class MboxStorageWriter : IDisposable
{
    private readonly Stream stream;

    internal MboxStorageWriter(string fileName)
    {
        stream = File.Create(fileName);
    }

    internal MboxStorageWriter(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>Appends the message and returns its byte offset in the file, as text.</summary>
    public string WriteMessage(MailMessage message)
    {
        byte[] text;
        using (var buffer = new MemoryStream())
        {
            message.ToMime().WriteTo(MailMessage.Format(NewLineFormat.Unix), buffer);
            text = buffer.ToArray();
        }
        long offset = stream.Position;
        string sender = string.IsNullOrEmpty(message.From?.Address) ? "MAILER-DAEMON" : message.From.Address.Replace(' ', '_');
        DateTime date = (message.Date == DateTime.MinValue ? DateTime.Now : message.Date).ToUniversalTime();
        string separator = "From " + sender + " " + date.ToString("ddd MMM ", CultureInfo.InvariantCulture)
            + date.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2) + date.ToString(" HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n";
        byte[] line = Encoding.ASCII.GetBytes(separator);
        stream.Write(line, 0, line.Length);
        for (int start = 0; start < text.Length;)
        {
            int end = Array.IndexOf(text, (byte)'\n', start);
            end = end < 0 ? text.Length : end + 1;
            int quote = start;
            while (quote < end && text[quote] == '>') quote++;
            if (end - quote >= 5 && text[quote] == 'F' && text[quote + 1] == 'r' && text[quote + 2] == 'o' && text[quote + 3] == 'm' && text[quote + 4] == ' ')
                stream.WriteByte((byte)'>');
            stream.Write(text, start, end - start);
            start = end;
        }
        if (text.Length > 0 && text[text.Length - 1] != '\n') stream.WriteByte((byte)'\n');
        stream.WriteByte((byte)'\n');
        return offset.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Closes the file.</summary>
    public void Dispose()
    {
        stream.Dispose();
    }
}

/// <summary>The mboxrd writer.</summary>
public class MboxrdStorageWriter : MboxStorageWriter
{
    /// <summary>Creates (or overwrites) the mbox file at <paramref name="fileName"/>; the file is closed on Dispose.</summary>
    public MboxrdStorageWriter(string fileName, bool leaveOpen)
        : base(fileName)
    {
    }

    /// <summary>Writes into <paramref name="stream"/> from its current position (e.g. a file opened to append); the stream is closed on Dispose.</summary>
    public MboxrdStorageWriter(Stream stream, bool leaveOpen)
        : base(stream)
    {
    }
}
