// Replaces MailBee.NET's IMAP client (MailBee.ImapMail: Imap, Folder, FolderCollection, MessageFlagSet,
// SystemMessageFlags, and Mail and Attachment, which the program only names): real IMAP through MailKit.
using System;
using System.Collections.Generic;
using Aspose.Email.Clients.Imap;
using MailKit;
using MailKit.Security;

namespace MailBee.ImapMail;

/// <summary>
/// An IMAP client. Connect and Login return false when they fail; the other calls throw the server's
/// error. Calls from several threads run one at a time.
/// </summary>
public class Imap : IDisposable
{
    private readonly ImapSession session;

    public Imap()
    {
        session = new ImapSession(new ProtocolLogger(new Logger.Sink(Log), false) { LogTimestamps = true });
    }

    /// <summary>The session log.</summary>
    public Logger Log { get; } = new Logger();

    public bool IsConnected
    {
        get { return session.IsConnected; }
    }

    /// <summary>Connects to the server; TLS from the start on port 993, otherwise STARTTLS when offered.</summary>
    public bool Connect(string serverName, int port)
    {
        try
        {
            session.Connect(serverName, port, SecureSocketOptions.Auto);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public bool Login(string accountName, string password)
    {
        try
        {
            session.Login(accountName, password);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// The folder named <paramref name="folderName"/> below <paramref name="parentFolderName"/> (null or empty:
    /// the top level), or none when the server lists no such folder; an empty name gives the top level itself.
    /// </summary>
    public FolderCollection DownloadFolders(bool subscribedOnly, string parentFolderName, string folderName)
    {
        string path = string.IsNullOrEmpty(parentFolderName) ? folderName : parentFolderName + session.Delimiter + folderName;
        IMailFolder folder = session.Find(path);
        var folders = new FolderCollection();
        if (folder != null && (!subscribedOnly || folder.IsSubscribed))
        {
            folders.Add(new Folder(folder.DirectorySeparator.ToString()));
        }
        return folders;
    }

    public bool CreateFolder(string folderName)
    {
        session.Create(folderName);
        return true;
    }

    public bool DeleteFolder(string folderName)
    {
        session.Delete(folderName);
        return true;
    }

    public bool SelectFolder(string folderName)
    {
        session.Select(folderName);
        return true;
    }

    /// <summary>
    /// Appends the message to the folder with the flags given (as from <see cref="MessageFlagSet.SystemFlagsToString"/>,
    /// words without a backslash being keywords) and <paramref name="dateTime"/> as its internal date (none: the server's).
    /// </summary>
    public bool UploadMessage(Mime.MailMessage msg, string folderName, string flags, DateTime dateTime)
    {
        MessageFlags systemFlags = MessageFlags.None;
        var keywords = new List<string>();
        foreach (string flag in flags.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (flag[0] == '\\')
            {
                systemFlags |= (MessageFlags)Enum.Parse(typeof(MessageFlags), flag.Substring(1), true);
            }
            else
            {
                keywords.Add(flag);
            }
        }
        session.Append(folderName, msg.Message, systemFlags, keywords, dateTime == DateTime.MinValue ? (DateTimeOffset?)null : new DateTimeOffset(dateTime));
        return true;
    }

    public bool Disconnect()
    {
        session.Disconnect();
        return true;
    }

    public void Dispose()
    {
        session.Dispose();
        Log.Close();
    }
}

/// <summary>A folder as listed by <see cref="Imap.DownloadFolders"/>.</summary>
public class Folder
{
    internal Folder(string delimiter)
    {
        Delimiter = delimiter;
    }

    /// <summary>The server's hierarchy delimiter for this folder.</summary>
    public string Delimiter { get; }
}

/// <summary>The folders returned by <see cref="Imap.DownloadFolders"/>.</summary>
public class FolderCollection : List<Folder>
{
}

/// <summary>IMAP system flags.</summary>
[Flags]
public enum SystemMessageFlags
{
    Seen = 1
}

/// <summary>IMAP flag lists.</summary>
public static class MessageFlagSet
{
    /// <summary>The flags as an IMAP flag list, e.g. "\Seen".</summary>
    public static string SystemFlagsToString(SystemMessageFlags flags)
    {
        var names = new List<string>();
        foreach (SystemMessageFlags flag in Enum.GetValues(typeof(SystemMessageFlags)))
        {
            if ((flags & flag) != 0)
            {
                names.Add("\\" + flag);
            }
        }
        return string.Join(" ", names);
    }
}

/// <summary>A message on the server; the program only names this type.</summary>
public class Mail
{
    internal Mail()
    {
    }
}

/// <summary>An attachment of a message on the server; the program only names this type.</summary>
public class Attachment
{
    internal Attachment()
    {
    }
}
