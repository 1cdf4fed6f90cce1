// Replaces Aspose.Email.MailAddress and MailAddressCollection: e-mail addresses parsed and written by
// MimeKit. Count and the indexer on MailAddress (one address seen as a list of one) are what the callers use.
using System;
using System.Collections.Generic;
using MimeKit;

namespace Aspose.Email;

/// <summary>One address with its display name.</summary>
public class MailAddress
{
    /// <summary>Parses "user@host" or "Name &lt;user@host&gt;"; throws FormatException if it is no address.</summary>
    public MailAddress(string address)
    {
        if (address == null || !MailboxAddress.TryParse(address, out MailboxAddress mailbox))
            throw new FormatException("The string is not a valid e-mail address.");
        Address = mailbox.Address;
        DisplayName = mailbox.Name ?? string.Empty;
    }

    public MailAddress(string address, string displayName)
    {
        Address = address ?? string.Empty;
        DisplayName = displayName ?? string.Empty;
    }

    public string Address { get; }

    /// <summary>The display name; empty when there is none.</summary>
    public string DisplayName { get; }

    /// <summary>The local part, before the last '@'.</summary>
    public string User
    {
        get
        {
            int at = Address.LastIndexOf('@');
            return at < 0 ? Address : Address.Substring(0, at);
        }
    }

    /// <summary>Always 1: a single address read as a list.</summary>
    public int Count => 1;

    /// <summary>Index 0 gives this address.</summary>
    public MailAddress this[int index] => index == 0 ? this : throw new ArgumentOutOfRangeException(nameof(index));

    /// <summary>"Name" &lt;address&gt;, or the address alone when there is no display name.</summary>
    public override string ToString()
    {
        return DisplayName.Length == 0 ? Address : "\"" + DisplayName + "\" <" + Address + ">";
    }

    internal MailboxAddress ToMailbox() => new MailboxAddress(DisplayName, Address);
}

/// <summary>A list of addresses (To, CC, Bcc, Reply-To).</summary>
public class MailAddressCollection : List<MailAddress>
{
    /// <summary>The addresses joined by ", "; empty when there are none.</summary>
    public override string ToString()
    {
        return string.Join(", ", this);
    }

    internal void AddFrom(InternetAddressList list)
    {
        foreach (MailboxAddress mailbox in list.Mailboxes)
            Add(new MailAddress(mailbox.Address, mailbox.Name));
    }
}
