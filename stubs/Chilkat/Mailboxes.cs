// Stands in for Chilkat.Mailboxes (Chilkat mail library): the folder names an Imap.ListMailboxes call returned.
using System.Collections.Generic;

namespace Chilkat;

/// <summary>Full folder names, with the server's hierarchy delimiter.</summary>
public class Mailboxes
{
    private readonly List<string> names;

    internal Mailboxes(List<string> names)
    {
        this.names = names;
    }

    public int Count => names.Count;

    public string GetName(int index) => names[index];
}
