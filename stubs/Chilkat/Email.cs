// Stands in for Chilkat.Email (Chilkat mail library): an .eml message loaded through MimeKit for Imap.AppendMail.
using MimeKit;

namespace Chilkat;

/// <summary>One message, loaded from an .eml file.</summary>
public class Email
{
    internal MimeMessage Message { get; private set; }

    /// <summary>Parses the .eml file at <paramref name="path"/>; false if it cannot be read.</summary>
    public bool LoadEml(string path)
    {
        try
        {
            Message = MimeMessage.Load(path);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
