// Shared by the IMAP client replacements (Aspose.Email ImapClient, MailBee Imap, Chilkat Imap): one MailKit
// ImapClient whose calls from several threads run one at a time.
using System;
using System.Collections.Generic;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email.Clients.Imap;

/// <summary>A MailKit IMAP connection; folder names are full paths with the server's delimiter.</summary>
internal sealed class ImapSession : IDisposable
{
    private readonly object sync = new object();
    private readonly MailKit.Net.Imap.ImapClient client;

    public ImapSession(IProtocolLogger logger)
    {
        client = logger == null ? new MailKit.Net.Imap.ImapClient() : new MailKit.Net.Imap.ImapClient(logger);
    }

    public int Timeout
    {
        set { client.Timeout = value; }
    }

    public bool IsConnected
    {
        get { return client.IsConnected; }
    }

    public bool IsAuthenticated
    {
        get { return client.IsAuthenticated; }
    }

    /// <summary>The personal namespace, whose separator is the server's hierarchy delimiter.</summary>
    private FolderNamespace Personal
    {
        get { return client.PersonalNamespaces[0]; }
    }

    public string Delimiter
    {
        get
        {
            lock (sync)
            {
                return Personal.DirectorySeparator.ToString();
            }
        }
    }

    public void Connect(string host, int port, SecureSocketOptions options)
    {
        lock (sync)
        {
            client.Connect(host, port, options);
        }
    }

    public void Login(string user, string password)
    {
        lock (sync)
        {
            client.Authenticate(user, password);
        }
    }

    /// <summary>The folder with this full name (an empty name is the personal namespace), or null if the server lists none or it was deleted.</summary>
    public IMailFolder Find(string path)
    {
        lock (sync)
        {
            try
            {
                IMailFolder folder = path.Length == 0 ? client.GetFolder(Personal) : client.GetFolder(path);
                return folder.Exists ? folder : null;
            }
            catch (FolderNotFoundException)
            {
                return null;
            }
        }
    }

    /// <summary>Creates the folder with this full name and any missing parents.</summary>
    public IMailFolder Create(string path)
    {
        lock (sync)
        {
            int cut = path.LastIndexOf(Personal.DirectorySeparator);
            IMailFolder parent = cut < 0 ? client.GetFolder(Personal) : Find(path.Substring(0, cut)) ?? Create(path.Substring(0, cut));
            return parent.Create(path.Substring(cut + 1), true);
        }
    }

    /// <summary>Every folder of the personal namespace.</summary>
    public IList<IMailFolder> Folders()
    {
        lock (sync)
        {
            return client.GetFolders(Personal);
        }
    }

    public void Delete(string path)
    {
        lock (sync)
        {
            client.GetFolder(path).Delete();
        }
    }

    public void Select(string path)
    {
        lock (sync)
        {
            client.GetFolder(path).Open(FolderAccess.ReadWrite);
        }
    }

    /// <summary>IMAP APPEND; returns the new message's UID when the server reports one, else null.</summary>
    public string Append(string path, MimeMessage message, MessageFlags flags, IEnumerable<string> keywords, DateTimeOffset? date)
    {
        var request = new AppendRequest(message, flags, keywords) { InternalDate = date };
        lock (sync)
        {
            return client.GetFolder(path).Append(request)?.ToString();
        }
    }

    public void Disconnect()
    {
        lock (sync)
        {
            client.Disconnect(true);
        }
    }

    public void Dispose()
    {
        lock (sync)
        {
            client.Dispose();
        }
    }
}
