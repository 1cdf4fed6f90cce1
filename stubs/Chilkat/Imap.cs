// Stands in for Chilkat.Imap (Chilkat mail library): the IMAP calls the program makes, done by MailKit's ImapClient.
// UnlockComponent is a licence check and refuses every key.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Chilkat;

/// <summary>An IMAP session. Methods report failure by returning false; calls from several threads run one at a time.</summary>
public class Imap : IDisposable
{
    private readonly object sync = new object();
    private ImapClient client;

    /// <summary>True: TLS from the start of the connection; false: a plain connection.</summary>
    public bool Ssl { get; set; }

    public int Port { get; set; } = 143;

    /// <summary>The server's hierarchy delimiter as a one-character string; null before login.</summary>
    public string SeparatorChar
    {
        get
        {
            lock (sync)
            {
                return client != null && client.PersonalNamespaces.Count > 0 ? client.PersonalNamespaces[0].DirectorySeparator.ToString() : null;
            }
        }
    }

    /// <summary>Licence check: no key is accepted.</summary>
    public bool UnlockComponent(string unlockCode)
    {
        return false;
    }

    /// <summary>Opens a new connection to <paramref name="hostname"/> on <see cref="Port"/>, closing any earlier one.</summary>
    public bool Connect(string hostname)
    {
        lock (sync)
        {
            client?.Dispose();
            client = new ImapClient();
            try
            {
                client.Connect(hostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public bool Login(string login, string password)
    {
        lock (sync)
        {
            try
            {
                client.Authenticate(login, password);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public bool IsConnected()
    {
        lock (sync)
        {
            return client != null && client.IsConnected;
        }
    }

    public bool Disconnect()
    {
        lock (sync)
        {
            try
            {
                client.Disconnect(true);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The folders an IMAP LIST of <paramref name="reference"/> and <paramref name="wildcardedMailbox"/> names:
    /// their concatenation, where * matches anything and % anything but the delimiter. None on error.
    /// </summary>
    public Mailboxes ListMailboxes(string reference, string wildcardedMailbox)
    {
        var names = new List<string>();
        lock (sync)
        {
            try
            {
                if (wildcardedMailbox.Length > 0)
                {
                    FolderNamespace personal = client.PersonalNamespaces[0];
                    var pattern = new StringBuilder("^");
                    foreach (char c in reference + wildcardedMailbox)
                    {
                        pattern.Append(c == '*' ? ".*" : c == '%' ? "[^" + Regex.Escape(personal.DirectorySeparator.ToString()) + "]*" : Regex.Escape(c.ToString()));
                    }
                    var match = new Regex(pattern.Append('$').ToString(), RegexOptions.Singleline);
                    foreach (IMailFolder folder in client.GetFolders(personal))
                    {
                        if (match.IsMatch(folder.FullName))
                        {
                            names.Add(folder.FullName);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        return new Mailboxes(names);
    }

    /// <summary>
    /// Creates the folder with this full name, and any missing parents; false if the server refuses. A folder that
    /// already exists counts as created (MailKit takes the server's [ALREADYEXISTS] answer as done).
    /// </summary>
    public bool CreateMailbox(string mailbox)
    {
        lock (sync)
        {
            try
            {
                Create(mailbox, client.PersonalNamespaces[0]);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    private IMailFolder Create(string path, FolderNamespace personal)
    {
        int cut = path.LastIndexOf(personal.DirectorySeparator);
        IMailFolder parent;
        if (cut < 0)
        {
            parent = client.GetFolder(personal);
        }
        else
        {
            try
            {
                parent = client.GetFolder(path.Substring(0, cut));
            }
            catch (FolderNotFoundException)
            {
                parent = Create(path.Substring(0, cut), personal);
            }
        }
        return parent.Create(path.Substring(cut + 1), true);
    }

    /// <summary>Appends the message to the folder, marked \Seen; the server sets the internal date.</summary>
    public bool AppendMail(string mailbox, Email email)
    {
        lock (sync)
        {
            try
            {
                client.GetFolder(mailbox).Append(new AppendRequest(email.Message, MessageFlags.Seen));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public void Dispose()
    {
        lock (sync)
        {
            client?.Dispose();
            client = null;
        }
    }
}
