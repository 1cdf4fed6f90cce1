// Stands in for Chilkat.Imap (Chilkat mail library): the IMAP calls the program makes, done by MailKit's ImapClient.
// UnlockComponent is a licence check and refuses every key.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Security;
using ImapSession = Aspose.Email.Clients.Imap.ImapSession;

namespace Chilkat;

/// <summary>An IMAP session. Methods report failure by returning false; calls from several threads run one at a time.</summary>
public class Imap : IDisposable
{
    private readonly object sync = new object();
    private ImapSession session;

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
                return session != null && session.IsAuthenticated ? session.Delimiter : null;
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
            session?.Dispose();
            session = new ImapSession(null);
            return Try(() => session.Connect(hostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None));
        }
    }

    public bool Login(string login, string password)
    {
        lock (sync)
        {
            return Try(() => session.Login(login, password));
        }
    }

    public bool IsConnected()
    {
        lock (sync)
        {
            return session != null && session.IsConnected;
        }
    }

    public bool Disconnect()
    {
        lock (sync)
        {
            return Try(() => session.Disconnect());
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
            Try(() =>
            {
                if (wildcardedMailbox.Length > 0)
                {
                    var pattern = new StringBuilder("^");
                    foreach (char c in reference + wildcardedMailbox)
                    {
                        pattern.Append(c == '*' ? ".*" : c == '%' ? "[^" + Regex.Escape(session.Delimiter) + "]*" : Regex.Escape(c.ToString()));
                    }
                    var match = new Regex(pattern.Append('$').ToString(), RegexOptions.Singleline);
                    foreach (IMailFolder folder in session.Folders())
                    {
                        if (match.IsMatch(folder.FullName))
                        {
                            names.Add(folder.FullName);
                        }
                    }
                }
            });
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
            return Try(() => session.Create(mailbox));
        }
    }

    /// <summary>Appends the message to the folder, marked \Seen; the server sets the internal date.</summary>
    public bool AppendMail(string mailbox, Email email)
    {
        lock (sync)
        {
            return Try(() => session.Append(mailbox, email.Message, MessageFlags.Seen, Array.Empty<string>(), null));
        }
    }

    public void Dispose()
    {
        lock (sync)
        {
            session?.Dispose();
            session = null;
        }
    }

    /// <summary>Runs the call; false when it throws, as Chilkat reports failure.</summary>
    private static bool Try(Action call)
    {
        try
        {
            call();
            return true;
        }
        catch
        {
            return false;
        }
    }
}
