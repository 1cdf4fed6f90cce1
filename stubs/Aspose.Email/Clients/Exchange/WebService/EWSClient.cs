// Stand-in for Aspose.Email's Exchange Web Services client (EWSClient, IEWSClient, ItemChoice): no Exchange
// server can be had here, so each mailbox is a folder on this machine, under the folder that the environment
// variable EWS_STANDIN_ROOT names (default: EwsStandIn in the temp folder); mail folders are subfolders, messages .eml files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Aspose.Email.PersonalInfo;

namespace Aspose.Email.Clients.Exchange.WebService;

/// <summary>Opens a client for a mailbox.</summary>
public static class EWSClient
{
    public static IEWSClient GetEWSClient(string mailboxUri, ICredentials credentials)
    {
        return new FolderMailboxClient((credentials as NetworkCredential)?.UserName);
    }

    public static IEWSClient GetEWSClient(string mailboxUri, string username, string password)
    {
        return new FolderMailboxClient(username);
    }

    public static IEWSClient GetEWSClient(string mailboxUri, string username, string password, string domain)
    {
        return new FolderMailboxClient(username);
    }
}

/// <summary>An Exchange client; folders and messages are named by the ids (Uri) it returns.</summary>
public interface IEWSClient : IDisposable
{
    /// <summary>True: a '/' in a folder name passed to <see cref="FolderExists"/> or <see cref="CreateFolder"/> separates nested folders.</summary>
    bool UseSlashAsFolderSeparator { get; set; }

    /// <summary>The signed-in (or impersonated) user's mailbox.</summary>
    ExchangeMailboxInfo GetMailboxInfo();

    ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress);

    /// <summary>Every mailbox, as a contact holding its address (also its display name here).</summary>
    Contact[] GetMailboxes();

    /// <summary>Later calls without a mailbox address act for this user.</summary>
    void ImpersonateUser(ItemChoice itemChoice, string itemValue);

    bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder);

    ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);

    ExchangeFolderInfo GetFolderInfo(string folderUri);

    /// <summary>Stores the message in the folder; returns the new item's id.</summary>
    string AppendMessage(string folderUri, MailMessage message);

    void SetReadFlag(string messageUri, bool isRead);
}

/// <summary>How <see cref="IEWSClient.ImpersonateUser"/> names the user.</summary>
public enum ItemChoice
{
    PrimarySmtpAddress,
    SmtpAddress
}

/// <summary>The stand-in: ids are paths below the root, each name escaped so that it is one safe file name.</summary>
internal sealed class FolderMailboxClient : IEWSClient
{
    private static readonly string Root = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("EWS_STANDIN_ROOT"))
        ? Path.Combine(Path.GetTempPath(), "EwsStandIn")
        : Environment.GetEnvironmentVariable("EWS_STANDIN_ROOT");

    private string mailbox;

    public FolderMailboxClient(string mailbox)
    {
        this.mailbox = mailbox;
    }

    public bool UseSlashAsFolderSeparator { get; set; }

    public ExchangeMailboxInfo GetMailboxInfo()
    {
        return GetMailboxInfo(mailbox);
    }

    /// <summary>Makes the mailbox and its well-known folders when they are not there yet.</summary>
    public ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress)
    {
        if (string.IsNullOrEmpty(mailboxAddress))
        {
            throw new InvalidOperationException("No mailbox is named: the client signed in with a token and impersonates no user.");
        }
        string root = Escape(mailboxAddress);
        return new ExchangeMailboxInfo(root)
        {
            InboxUri = Make(root, "Inbox"),
            DeletedItemsUri = Make(root, "Deleted Items"),
            DraftsUri = Make(root, "Drafts"),
            SentItemsUri = Make(root, "Sent Items"),
            OutboxUri = Make(root, "Outbox"),
            TasksUri = Make(root, "Tasks"),
            NotesUri = Make(root, "Notes"),
            JournalUri = Make(root, "Journal")
        };
    }

    public Contact[] GetMailboxes()
    {
        var mailboxes = new List<Contact>();
        string[] folders = Directory.GetDirectories(Directory.CreateDirectory(Root).FullName);
        Array.Sort(folders, StringComparer.Ordinal);
        foreach (string folder in folders)
        {
            string address = Uri.UnescapeDataString(Path.GetFileName(folder));
            var contact = new Contact { DisplayName = address };
            contact.EmailAddresses.Add(new EmailAddress(address));
            mailboxes.Add(contact);
        }
        return mailboxes.ToArray();
    }

    public void ImpersonateUser(ItemChoice itemChoice, string itemValue)
    {
        mailbox = itemValue;
    }

    public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder)
    {
        string uri = Child(parentFolderUri, folderName);
        folder = Directory.Exists(FullPath(uri)) ? new ExchangeFolderInfo(uri) : null;
        return folder != null;
    }

    /// <summary>Creates the folder (and, with slash separators, missing folders on the way); throws if it exists.</summary>
    public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
    {
        GetFolderInfo(parentFolderUri);
        string uri = Child(parentFolderUri, folderName);
        if (Directory.Exists(FullPath(uri)))
        {
            throw new InvalidOperationException("A folder with the specified name already exists: " + folderName);
        }
        Directory.CreateDirectory(FullPath(uri));
        return new ExchangeFolderInfo(uri);
    }

    public ExchangeFolderInfo GetFolderInfo(string folderUri)
    {
        if (!Directory.Exists(FullPath(folderUri)))
        {
            throw new DirectoryNotFoundException("The specified folder could not be found in the store: " + folderUri);
        }
        return new ExchangeFolderInfo(folderUri);
    }

    public string AppendMessage(string folderUri, MailMessage message)
    {
        string id = GetFolderInfo(folderUri).Uri + "/" + Guid.NewGuid().ToString("N") + ".eml";
        message.Save(FullPath(id), SaveOptions.DefaultEml);
        return id;
    }

    /// <summary>A read item has a ".read" file beside it.</summary>
    public void SetReadFlag(string messageUri, bool isRead)
    {
        if (!File.Exists(FullPath(messageUri)))
        {
            throw new FileNotFoundException("The specified object was not found in the store.", messageUri);
        }
        if (isRead)
        {
            File.WriteAllBytes(FullPath(messageUri) + ".read", new byte[0]);
        }
        else
        {
            File.Delete(FullPath(messageUri) + ".read");
        }
    }

    public void Dispose()
    {
    }

    private static string Make(string parentUri, string name)
    {
        string uri = parentUri + "/" + Escape(name);
        Directory.CreateDirectory(FullPath(uri));
        return uri;
    }

    private string Child(string parentUri, string folderName)
    {
        var uri = new StringBuilder(parentUri);
        foreach (string name in UseSlashAsFolderSeparator ? folderName.Split('/') : new[] { folderName })
        {
            uri.Append('/').Append(Escape(name));
        }
        return uri.ToString();
    }

    private static string FullPath(string uri)
    {
        return Path.Combine(Root, uri.Replace('/', Path.DirectorySeparatorChar));
    }

    /// <summary>Letters, digits, space, '-' and '_' stay; every other UTF-8 byte becomes %XX.</summary>
    private static string Escape(string name)
    {
        var escaped = new StringBuilder();
        foreach (byte b in Encoding.UTF8.GetBytes(name))
        {
            char c = (char)b;
            if (b < 128 && (char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_'))
            {
                escaped.Append(c);
            }
            else
            {
                escaped.Append('%').Append(b.ToString("X2"));
            }
        }
        return escaped.ToString();
    }
}
