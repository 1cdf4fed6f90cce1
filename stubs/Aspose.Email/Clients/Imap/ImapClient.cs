// Replaces Aspose.Email.Clients.Imap.ImapClient: real IMAP through MailKit (see ImapSession).
using System;
using System.IO;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email.Clients.Imap;

/// <summary>An IMAP client that connects and logs in on its first call that needs the server.</summary>
public class ImapClient : IDisposable
{
    private readonly ImapSession session = new ImapSession(null);
    private readonly string host;
    private readonly int port;
    private readonly string username;
    private readonly string password;

    public ImapClient(string host, int port, string username, string password)
    {
        this.host = host;
        this.port = port;
        this.username = username;
        this.password = password;
    }

    /// <summary>How the connection is secured; <see cref="Clients.SecurityOptions.Auto"/> picks by port (993: TLS, else STARTTLS when offered).</summary>
    public SecurityOptions SecurityOptions { get; set; } = SecurityOptions.Auto;

    /// <summary>Timeout of each server operation, in milliseconds.</summary>
    public int Timeout
    {
        set { session.Timeout = value; }
    }

    /// <summary>The server's hierarchy delimiter.</summary>
    public string Delimiter
    {
        get { return Session().Delimiter; }
    }

    private ImapSession Session()
    {
        lock (session)
        {
            if (!session.IsConnected)
            {
                session.Connect(host, port, SecureSocketOptions.Auto);
            }
            if (!session.IsAuthenticated)
            {
                session.Login(username, password);
            }
        }
        return session;
    }

    /// <summary>Information on an existing folder; throws if the server does not list it.</summary>
    public ImapFolderInfo GetFolderInfo(string folderName)
    {
        if (Session().Find(folderName) == null)
        {
            throw new FolderNotFoundException(folderName);
        }
        return new ImapFolderInfo();
    }

    public bool ExistFolder(string folderName)
    {
        return Session().Find(folderName) != null;
    }

    public void CreateFolder(string folderName)
    {
        Session().Create(folderName);
    }

    public void DeleteFolder(string folderName)
    {
        Session().Delete(folderName);
    }

    public void SelectFolder(string folderName)
    {
        Session().Select(folderName);
    }

    /// <summary>Appends the message, with no flags, to the folder; returns its UID if the server gives one.</summary>
    public string AppendMessage(string folderName, MailMessage message)
    {
        using (var eml = new MemoryStream())
        {
            message.Save(eml, SaveOptions.DefaultEml);
            eml.Position = 0;
            return Session().Append(folderName, MimeMessage.Load(eml), MessageFlags.None, Array.Empty<string>(), null);
        }
    }

    public void Dispose()
    {
        try
        {
            if (session.IsConnected)
            {
                session.Disconnect();
            }
        }
        finally
        {
            session.Dispose();
        }
    }
}

/// <summary>Returned by <see cref="ImapClient.GetFolderInfo"/>; the program reads nothing from it.</summary>
public class ImapFolderInfo
{
    internal ImapFolderInfo()
    {
    }
}
