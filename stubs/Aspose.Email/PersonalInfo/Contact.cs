// Replaces Aspose.Email.PersonalInfo's contact types (Contact, EmailAddress, EmailAddressList), as the
// Exchange stand-in returns them for mailboxes.
using System.Collections.Generic;

namespace Aspose.Email.PersonalInfo;

/// <summary>A contact and its e-mail addresses.</summary>
public class Contact
{
    public string DisplayName { get; set; }

    public EmailAddressList EmailAddresses { get; } = new EmailAddressList();
}

/// <summary>One e-mail address of a contact.</summary>
public class EmailAddress
{
    private readonly string address;

    internal EmailAddress(string address)
    {
        this.address = address;
    }

    public static explicit operator MailAddress(EmailAddress emailAddress)
    {
        return new MailAddress(emailAddress.address);
    }
}

/// <summary>The e-mail addresses of a contact.</summary>
public class EmailAddressList : List<EmailAddress>
{
}
