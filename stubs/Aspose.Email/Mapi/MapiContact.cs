// Replaces Aspose.Email.Mapi.MapiContact and its property sets: a contact read from a vCard body or a
// contact .msg (through MsgReader), saved as vCard 3.0 text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Outlook = MsgReader.Outlook;

namespace Aspose.Email.Mapi;

public enum ContactSaveFormat
{
    VCard
}

public enum MapiContactGender
{
    Unspecified,
    Female,
    Male
}

/// <summary>
/// The setters are internal, so code outside this assembly can only read these name fields, unlike
/// Aspose.Email, where they can be set. The same holds for every property set in this file.
/// </summary>
public class MapiContactNamePropertySet
{
    public string DisplayNamePrefix { get; internal set; }

    public string GivenName { get; internal set; }

    public string MiddleName { get; internal set; }

    public string Surname { get; internal set; }

    public string Generation { get; internal set; }
}

public class MapiContactProfessionalPropertySet
{
    public string CompanyName { get; internal set; }

    public string DepartmentName { get; internal set; }

    public string Title { get; internal set; }
}

public class MapiContactPhysicalAddress
{
    public string Street { get; internal set; }

    public string City { get; internal set; }

    public string StateOrProvince { get; internal set; }

    public string PostalCode { get; internal set; }

    public string Country { get; internal set; }
}

public class MapiContactPhysicalAddressPropertySet
{
    public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();

    public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();
}

public class MapiContactElectronicAddress
{
    public string EmailAddress { get; internal set; }

    public string FaxNumber { get; internal set; }
}

/// <summary>
/// Only Email1 and BusinessFax exist here. Aspose.Email's set also holds further e-mail and fax
/// entries, such as Email2 and Email3.
/// </summary>
public class MapiContactElectronicAddressPropertySet
{
    public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress();

    public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();
}

/// <summary>
/// Only four numbers are kept here. Aspose.Email's set has more, such as a second business number
/// and a car number.
/// </summary>
public class MapiContactTelephonePropertySet
{
    public string BusinessTelephoneNumber { get; internal set; }

    public string HomeTelephoneNumber { get; internal set; }

    public string MobileTelephoneNumber { get; internal set; }

    public string OtherTelephoneNumber { get; internal set; }
}

/// <summary>Dates of a contact; DateTime.MinValue when not set.</summary>
public class MapiContactEventPropertySet
{
    public DateTime Birthday { get; internal set; }

    public DateTime WeddingAnniversary { get; internal set; }
}

public class MapiContactPersonalInfoPropertySet
{
    public MapiContactGender Gender { get; internal set; }

    public string Notes { get; internal set; }
}

/// <summary>A contact item.</summary>
public class MapiContact : MapiMessageItemBase, IMapiMessageItem
{
    private string displayName;

    public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();

    public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();

    public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();

    public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();

    public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();

    public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

    public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();

    /// <summary>Writes the contact to <paramref name="fileName"/> as UTF-8 vCard 3.0 text.</summary>
    public void Save(string fileName, ContactSaveFormat format)
    {
        // The format argument is ignored here, unlike Aspose.Email, which writes the format it
        // names. This stub always writes UTF-8 vCard 3.0 text.
        MapiContactNamePropertySet name = NameInfo;
        var card = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
        Line(card, "N", true, name.Surname, name.GivenName, name.MiddleName, name.DisplayNamePrefix, name.Generation);
        Line(card, "FN", true, displayName ?? string.Join(" ", Array.FindAll(new[] { name.DisplayNamePrefix, name.GivenName, name.MiddleName, name.Surname, name.Generation }, part => !string.IsNullOrEmpty(part))));
        Line(card, "ORG", false, ProfessionalInfo.CompanyName, ProfessionalInfo.DepartmentName);
        Line(card, "TITLE", false, ProfessionalInfo.Title);
        foreach (var (type, address) in new[] { ("WORK", PhysicalAddresses.WorkAddress), ("HOME", PhysicalAddresses.HomeAddress) })
            Line(card, "ADR;TYPE=" + type, false, null, null, address.Street, address.City, address.StateOrProvince, address.PostalCode, address.Country);
        Line(card, "TEL;TYPE=WORK,VOICE", false, Telephones.BusinessTelephoneNumber);
        Line(card, "TEL;TYPE=HOME,VOICE", false, Telephones.HomeTelephoneNumber);
        Line(card, "TEL;TYPE=CELL", false, Telephones.MobileTelephoneNumber);
        Line(card, "TEL;TYPE=VOICE", false, Telephones.OtherTelephoneNumber);
        Line(card, "TEL;TYPE=WORK,FAX", false, ElectronicAddresses.BusinessFax.FaxNumber);
        Line(card, "EMAIL;TYPE=INTERNET", false, ElectronicAddresses.Email1.EmailAddress);
        if (Events.Birthday != DateTime.MinValue) Line(card, "BDAY", false, Events.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        if (Events.WeddingAnniversary != DateTime.MinValue) Line(card, "X-ANNIVERSARY", false, Events.WeddingAnniversary.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        if (PersonalInfo.Gender != MapiContactGender.Unspecified) Line(card, "X-GENDER", false, PersonalInfo.Gender.ToString());
        Line(card, "NOTE", false, PersonalInfo.Notes);
        card.Append("END:VCARD\r\n");
        File.WriteAllText(fileName, card.ToString(), new UTF8Encoding(false));
    }

    private static void Line(StringBuilder card, string name, bool always, params string[] values)
    {
        if (!always && Array.TrueForAll(values, string.IsNullOrEmpty)) return;
        var escaped = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
            escaped[i] = (values[i] ?? string.Empty).Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;").Replace("\r\n", "\\n").Replace("\n", "\\n");
        card.Append(name).Append(':').Append(string.Join(";", escaped)).Append("\r\n");
    }

    /// <summary>Reads the first card of vCard (2.1, 3.0 or 4.0) text.</summary>
    internal static MapiContact FromVCard(string text)
    {
        var contact = new MapiContact();
        foreach (string folded in Regex.Replace(text, "\r?\n[ \t]", string.Empty).Split('\n'))
        {
            string line = folded.TrimEnd('\r');
            int colon = line.IndexOf(':');
            if (colon < 0) continue;
            string[] parameters = line.Substring(0, colon).ToUpperInvariant().Split(';');
            string name = parameters[0].Substring(parameters[0].LastIndexOf('.') + 1);
            string types = string.Join(";", parameters);
            List<string> values = SplitValue(line.Substring(colon + 1));
            string At(int index) => index < values.Count && values[index].Length > 0 ? values[index] : null;
            switch (name)
            {
                case "FN":
                    contact.displayName = At(0);
                    contact.Subject = At(0) ?? string.Empty;
                    break;
                case "N":
                    contact.NameInfo.Surname = At(0);
                    contact.NameInfo.GivenName = At(1);
                    contact.NameInfo.MiddleName = At(2);
                    contact.NameInfo.DisplayNamePrefix = At(3);
                    contact.NameInfo.Generation = At(4);
                    break;
                case "ORG":
                    contact.ProfessionalInfo.CompanyName = At(0);
                    contact.ProfessionalInfo.DepartmentName = At(1);
                    break;
                case "TITLE":
                    contact.ProfessionalInfo.Title = At(0);
                    break;
                case "ADR":
                    MapiContactPhysicalAddress address = types.Contains("HOME") ? contact.PhysicalAddresses.HomeAddress : contact.PhysicalAddresses.WorkAddress;
                    address.Street = At(2);
                    address.City = At(3);
                    address.StateOrProvince = At(4);
                    address.PostalCode = At(5);
                    address.Country = At(6);
                    break;
                case "TEL":
                    MapiContactTelephonePropertySet phones = contact.Telephones;
                    if (types.Contains("FAX")) contact.ElectronicAddresses.BusinessFax.FaxNumber = At(0);
                    else if (types.Contains("CELL")) phones.MobileTelephoneNumber = At(0);
                    else if (types.Contains("WORK")) phones.BusinessTelephoneNumber = At(0);
                    else if (types.Contains("HOME")) phones.HomeTelephoneNumber = At(0);
                    else phones.OtherTelephoneNumber = At(0);
                    break;
                case "EMAIL":
                    contact.ElectronicAddresses.Email1.EmailAddress = contact.ElectronicAddresses.Email1.EmailAddress ?? At(0);
                    break;
                case "BDAY":
                    contact.Events.Birthday = ParseDate(At(0));
                    break;
                case "ANNIVERSARY":
                case "X-ANNIVERSARY":
                case "X-MS-ANNIVERSARY":
                    contact.Events.WeddingAnniversary = ParseDate(At(0));
                    break;
                case "GENDER":
                case "X-GENDER":
                    string gender = (At(0) ?? string.Empty).ToUpperInvariant();
                    contact.PersonalInfo.Gender = gender.StartsWith("M") ? MapiContactGender.Male : gender.StartsWith("F") ? MapiContactGender.Female : MapiContactGender.Unspecified;
                    break;
                case "NOTE":
                    contact.PersonalInfo.Notes = At(0);
                    contact.Body = At(0) ?? string.Empty;
                    break;
                case "END":
                    return contact;
            }
        }
        return contact;
    }

    /// <summary>Splits a vCard value at unescaped ';' and undoes the escapes.</summary>
    private static List<string> SplitValue(string value)
    {
        var parts = new List<string>();
        var part = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            if (c == '\\' && i + 1 < value.Length)
            {
                char next = value[++i];
                part.Append(next == 'n' || next == 'N' ? '\n' : next);
            }
            else if (c == ';')
            {
                parts.Add(part.ToString());
                part.Clear();
            }
            else
            {
                part.Append(c);
            }
        }
        parts.Add(part.ToString());
        return parts;
    }

    private static DateTime ParseDate(string value)
    {
        if (value == null) return DateTime.MinValue;
        string date = value.Length >= 10 && value[4] == '-' ? value.Substring(0, 10) : value.Substring(0, Math.Min(8, value.Length));
        return DateTime.TryParseExact(date, new[] { "yyyy-MM-dd", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed) ? parsed : DateTime.MinValue;
    }

    /// <summary>Takes the fields of a contact .msg read by MsgReader.</summary>
    internal static MapiContact FromMsg(Outlook.Storage.Contact source, string notes)
    {
        var contact = new MapiContact { displayName = source.DisplayName, Subject = source.DisplayName ?? string.Empty, Body = notes };
        contact.NameInfo.DisplayNamePrefix = source.Prefix;
        contact.NameInfo.GivenName = source.GivenName;
        contact.NameInfo.MiddleName = source.MiddleName;
        contact.NameInfo.Surname = source.SurName;
        contact.NameInfo.Generation = source.Generation;
        contact.ProfessionalInfo.CompanyName = source.Company;
        contact.ProfessionalInfo.DepartmentName = source.Department;
        contact.ProfessionalInfo.Title = source.Function;
        MapiContactPhysicalAddress work = contact.PhysicalAddresses.WorkAddress, home = contact.PhysicalAddresses.HomeAddress;
        work.Street = source.BusinessAddressStreet;
        work.City = source.BusinessAddressCity;
        work.StateOrProvince = source.BusinessAddressState;
        work.PostalCode = source.BusinessAddressPostalCode;
        work.Country = source.BusinessAddressCountry;
        home.Street = source.HomeAddressStreet;
        home.City = source.HomeAddressCity;
        home.StateOrProvince = source.HomeAddressState;
        home.PostalCode = source.HomeAddressPostalCode;
        home.Country = source.HomeAddressCountry;
        contact.ElectronicAddresses.BusinessFax.FaxNumber = source.BusinessFaxNumber;
        contact.ElectronicAddresses.Email1.EmailAddress = source.Email1EmailAddress;
        contact.Telephones.BusinessTelephoneNumber = source.BusinessTelephoneNumber;
        contact.Telephones.HomeTelephoneNumber = source.HomeTelephoneNumber;
        contact.Telephones.MobileTelephoneNumber = source.CellularTelephoneNumber;
        contact.Telephones.OtherTelephoneNumber = source.OtherTelephoneNumber;
        contact.Events.Birthday = source.Birthday?.DateTime ?? DateTime.MinValue;
        contact.Events.WeddingAnniversary = source.WeddingAnniversary?.DateTime ?? DateTime.MinValue;
        contact.PersonalInfo.Notes = notes;
        return contact;
    }
}
