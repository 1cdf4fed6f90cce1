// Replaces Aspose.Email.Clients.Exchange's folder and mailbox descriptions, as filled by the
// Exchange stand-in in WebService/EWSClient.cs.
namespace Aspose.Email.Clients.Exchange;

/// <summary>A folder of an Exchange mailbox.</summary>
public class ExchangeFolderInfo
{
    public ExchangeFolderInfo()
    {
    }

    internal ExchangeFolderInfo(string uri)
    {
        Uri = uri;
    }

    /// <summary>The folder's id, used as parent or target in later calls.</summary>
    public string Uri { get; }
}

/// <summary>The ids of a mailbox's root and well-known folders.</summary>
public class ExchangeMailboxInfo
{
    internal ExchangeMailboxInfo(string rootUri)
    {
        RootUri = rootUri;
    }

    public string RootUri { get; }

    public string InboxUri { get; internal set; }

    public string DeletedItemsUri { get; internal set; }

    public string DraftsUri { get; internal set; }

    public string SentItemsUri { get; internal set; }

    public string OutboxUri { get; internal set; }

    public string TasksUri { get; internal set; }

    public string NotesUri { get; internal set; }

    public string JournalUri { get; internal set; }
}
