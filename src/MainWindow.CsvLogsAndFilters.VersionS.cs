/*
 * Builds the comma-separated rows that the converter writes for contacts and messages, and saves
 * each message's attachments to disk while building its row. It also appends text lines to an
 * output file and a log file, decides whether a message passes the filters set on the form, and
 * opens a new Exchange Web Services connection with an OAuth token. The two row builders add one
 * quoted field at a time, each followed by a comma, so every returned row ends with a trailing
 * comma. MatchesFilters reads the current state of the form's check boxes, text boxes and date
 * pickers. Connect replaces the shared Client, Credential and MailboxInfo members. Most methods
 * swallow their exceptions, so failures show up as empty fields, missing files or unchanged state
 * rather than reaching the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Identity.Client;
using Aspose.Email;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Create the CSV line for the import of the contact
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        private string BuildContactRecord(MapiContact contact)
        {
            // Builds one contact row of 78 fields in a fixed column order, each followed by a
            // comma. The values come from nested contact sections such as NameInfo or Telephones.
            // When a section is null, reading its property throws, and the matching catch appends
            // empty quoted fields for that group. A null string property inside a present section
            // needs no catch, because concatenating null gives an empty string. For example, a
            // contact whose only name part is the given name Ann starts with "","Ann","","","",
            // and continues with the company group.
            string line = String.Empty;
            // If a step outside the inner try blocks throws, this outer catch returns whatever
            // part of the row was already built.
            try
            {
                char quote = '"';
                char comma = ',';
                try
                {
                    // The name group has five fields, in this order: prefix, given name, middle
                    // name, surname and generation.
                    line += quote.ToString() + contact.NameInfo.DisplayNamePrefix + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.NameInfo.GivenName + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.NameInfo.MiddleName + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.NameInfo.Surname + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.NameInfo.Generation + quote.ToString() + comma.ToString();
                }
                catch
                {
                    // Five empty quoted fields, the same count that the name group's try block
                    // writes.
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The professional group has three fields: company, department and title.
                    line += quote.ToString() + contact.ProfessionalInfo.CompanyName + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.ProfessionalInfo.DepartmentName + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.ProfessionalInfo.Title + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The work street has its own try, so the two bare commas after it are written
                    // even when the work address is missing.
                    line += quote.ToString() + contact.PhysicalAddresses.WorkAddress.Street + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                // A bare comma is an empty, unquoted field for a column this method never fills.
                // Each one moves every later field over by one column, so adding or removing one
                // shifts the rest of the row.
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // Work city, state or province, postal code and country. A null work address
                    // sends all four to the catch, which writes four empty fields.
                    line += quote.ToString() + contact.PhysicalAddresses.WorkAddress.City + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.WorkAddress.StateOrProvince + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.WorkAddress.PostalCode + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.WorkAddress.Country + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The home address uses the same layout as the work address: the street, two
                    // unfilled columns, then city through country.
                    line += quote.ToString() + contact.PhysicalAddresses.HomeAddress.Street + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    line += quote.ToString() + contact.PhysicalAddresses.HomeAddress.City + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.HomeAddress.StateOrProvince + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.HomeAddress.PostalCode + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.PhysicalAddresses.HomeAddress.Country + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                // Eight unfilled columns sit between the home address group and the business fax.
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // The business fax and the business phone share one try block. A null
                    // ElectronicAddresses throws on the fax before the phone is read, so the
                    // business phone field is also left empty.
                    line += quote.ToString() + contact.ElectronicAddresses.BusinessFax.FaxNumber + quote.ToString() + comma.ToString();
                    line += quote.ToString() + contact.Telephones.BusinessTelephoneNumber + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // The home, mobile and other phone numbers each have their own try. A missing
                    // Telephones section empties only the field that is being read.
                    line += quote.ToString() + contact.Telephones.HomeTelephoneNumber + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    line += quote.ToString() + contact.Telephones.MobileTelephoneNumber + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                try
                {
                    line += quote.ToString() + contact.Telephones.OtherTelephoneNumber + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                // A fixed table value fills this column for every contact, whatever the contact
                // holds.
                line += quote.ToString() + StringTable.CachedString1() + quote.ToString() + comma.ToString();
                try
                {
                    // The anniversary is written as its ToString() text. When the Events section
                    // is null, the catch writes a fixed table value instead of an empty field.
                    line += quote.ToString() + contact.Events.WeddingAnniversary.ToString() + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + StringTable.GetString724() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // The birthday uses the same fallback table value as the anniversary when
                    // Events is null.
                    line += quote.ToString() + contact.Events.Birthday.ToString() + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + StringTable.GetString724() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // Only the first e-mail address slot is exported, and none of the others are
                    // read.
                    line += quote.ToString() + contact.ElectronicAddresses.Email1.EmailAddress + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                // Two fixed table values follow the e-mail address column on every contact row.
                line += quote.ToString() + StringTable.GetString725() + quote.ToString() + comma.ToString();
                line += quote.ToString() + StringTable.CachedString1() + quote.ToString() + comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // String concatenation turns the gender value into its text. A null
                    // PersonalInfo gives an empty field through the catch.
                    line += quote.ToString() + contact.PersonalInfo.Gender + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                line += comma.ToString();
                try
                {
                    // Notes is the only contact field whose embedded double quotes are doubled, so
                    // a quote inside the notes does not end the quoted field early. A null Notes
                    // throws on Replace, and the catch then writes an empty field.
                    line += quote.ToString() + contact.PersonalInfo.Notes.Replace("\"", "\"\"") + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
            }
            catch
            {
            }
            // The returned row ends with a comma after the notes field, which is the 78th field.
            return (line);
        }

        /// <summary>
        /// Create the CSV line for the import of the email
        /// </summary>
        /// <param name="message"></param>
        /// <param name="mailMessage"></param>
        /// <param name="outputFolder"></param>
        /// <returns></returns>
        private string BuildMessageRecord(MapiMessage message, MailMessage mailMessage, string outputFolder)
        {
            // The columns are, in order: delivery time, subject, body, sender, To, Cc, attachment
            // names, the inline folder, and the attachment folder.
            string line = String.Empty;
            // Builds one message row of nine quoted fields, in the order given above. As a side
            // effect, it saves the message's attachments into a folder built from outputFolder.
            // Each field except the inline folder has its own catch that writes an empty quoted
            // field. A single unreadable property therefore gives one empty column, and the row is
            // still completed.
            try
            {
                char quote = '"';
                char comma = ',';
                try
                {
                    // DateTime.ToString() uses the current culture's date and time pattern, so the
                    // text in this column depends on the machine's regional settings.
                    DateTime deliveryTime = message.DeliveryTime;
                    line += quote.ToString() + deliveryTime.ToString() + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // A null subject gives an empty field through concatenation without reaching
                    // the catch.
                    line += quote.ToString() + message.Subject + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // A null Body throws on Replace, and the catch then writes an empty field.
                    string body = message.Body;
                    body = body.Replace(StringTable.GetString682(), StringTable.CachedString1());
                    // The cap applies after the replacement, so it counts the length of the
                    // replaced text. For example, a 40,000-character body keeps indexes 0 to
                    // 32,499, and Remove drops everything from index 32,500 to the end.
                    if (body.Length > 32500) body = body.Remove(32500);
                    line += quote.ToString() + body + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The two replacements run in order, so text produced by the first one is also
                    // seen by the second. A null sender address throws on the first Replace, and
                    // the catch writes an empty field.
                    string sender = message.SenderEmailAddress;
                    sender = sender.Replace(StringTable.GetString682(), StringTable.CachedString1());
                    sender = sender.Replace(StringTable.GetString726(), StringTable.GetString727());
                    line += quote.ToString() + sender + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The To display text gets the same two replacements as the sender. Cc
                    // recipients are handled separately in the next field.
                    string to = message.DisplayTo;
                    to = to.Replace(StringTable.GetString682(), StringTable.CachedString1());
                    to = to.Replace(StringTable.GetString726(), StringTable.GetString727());
                    line += quote.ToString() + to + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                try
                {
                    // The Cc display text goes through the same replacements. A message with no Cc
                    // gives either an empty string or, if it is null, the catch's empty field.
                    string cc = message.DisplayCc;
                    cc = cc.Replace(StringTable.GetString682(), StringTable.CachedString1());
                    cc = cc.Replace(StringTable.GetString726(), StringTable.GetString727());
                    line += quote.ToString() + cc + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                //attachment names chained
                try
                {
                    // Each attachment's name is the first non-null value of LongFileName,
                    // DisplayName and FileName. Attachments whose name is empty are skipped. A
                    // table separator is appended after every kept name, so the list also ends
                    // with one. For example, attachments a and b give a, separator, b, separator.
                    string attachmentNames = string.Empty;
                    foreach (MapiAttachment attachment in message.Attachments)
                    {
                        string name = string.Empty;
                        if (attachment.LongFileName != null) name = attachment.LongFileName;
                        else if (attachment.DisplayName != null) name = attachment.DisplayName;
                        else if (attachment.FileName != null) name = attachment.FileName;

                        if (name.Length > 0)
                        {
                            attachmentNames += name;
                            attachmentNames += StringTable.GetString727();
                        }
                    }
                    line += quote.ToString() + attachmentNames + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
                //save inline attachments to disk
                string inlineFolder = string.Empty;
                // An attachment counts as inline when its DisplayName appears in the HTML body. A
                // null BodyHtml, or a null DisplayName passed to Contains, throws out of the loop
                // into this block's catch. That skips the remaining attachments in this pass, but
                // the save-all pass below still runs.
                try
                {
                    MapiAttachmentCollection attachments = message.Attachments;
                    for (int i = 0; i < attachments.Count; i++)
                    {
                        MapiAttachment attachment = attachments[i];
                        // This is a plain substring test on the HTML text and it is
                        // case-sensitive, so any occurrence of the name in the markup counts as a
                        // match.
                        if (message.BodyHtml.Contains(attachment.DisplayName))
                        {
                            try
                            {
                                string fileName = string.Empty;
                                if (attachment.LongFileName != null) fileName = attachment.LongFileName;
                                else if (attachment.DisplayName != null) fileName = attachment.DisplayName;
                                else if (attachment.FileName != null) fileName = attachment.FileName;
                                try
                                {
                                    //purge the name
                                    if (fileName.Length > 0)
                                    {
                                        // The name is trimmed, and each character that Windows
                                        // does not allow in file names, plus tab and line breaks,
                                        // becomes an underscore. For example, a:b?.png becomes
                                        // a_b_.png.
                                        fileName = fileName.Trim();
                                        fileName = fileName.Replace(':', '_');
                                        fileName = fileName.Replace('*', '_');
                                        fileName = fileName.Replace('?', '_');
                                        fileName = fileName.Replace('>', '_');
                                        fileName = fileName.Replace('<', '_');
                                        fileName = fileName.Replace('|', '_');
                                        fileName = fileName.Replace('"', '_');
                                        fileName = fileName.Replace('\\', '_');
                                        fileName = fileName.Replace('/', '_');
                                        fileName = fileName.Replace('\t', '_');
                                        fileName = fileName.Replace('\n', '_');
                                        fileName = fileName.Replace('\r', '_');
                                    }
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (fileName != null)
                                    {
                                        // The attachment folder is outputFolder plus a table
                                        // suffix, so outputFolder is concatenated as is.
                                        // CreateDirectory also creates any missing parent folders.
                                        string folder = outputFolder + StringTable.GetString728();
                                        if (!System.IO.Directory.Exists(folder))
                                            System.IO.Directory.CreateDirectory(folder);
                                        // On a name clash, the name is split at the last table
                                        // separator, and counters from 1 to 199 are tried in turn.
                                        // The first candidate that does not exist is saved. If all
                                        // 199 already exist, the attachment is not saved, but
                                        // inlineFolder is still set below.
                                        if (File.Exists(folder + StringTable.CachedString15() + fileName))
                                        {
                                            string baseName = string.Empty;
                                            string extension = string.Empty;
                                            int dotIndex = fileName.LastIndexOf(StringTable.GetString539());
                                            if (dotIndex != -1)
                                            {
                                                baseName = fileName.Substring(0, dotIndex);
                                                extension = fileName.Substring(dotIndex + 1);
                                            }
                                            for (int counter = 1; counter < 200; counter++)
                                            {
                                                if (!File.Exists(folder + StringTable.CachedString15() + baseName + StringTable.CachedString92() + counter.ToString() + StringTable.GetString539() + extension))
                                                {
                                                    attachment.Save(folder + StringTable.CachedString15() + baseName + StringTable.CachedString92() + counter.ToString() + StringTable.GetString539() + extension);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            attachment.Save(folder + StringTable.CachedString15() + fileName);
                                        }
                                        // inlineFolder holds the folder once any inline attachment
                                        // reaches this point, and stays empty when none does.
                                        inlineFolder = folder;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch { }
                // One inline folder field is written for every message, left empty when no
                // inline attachment was saved.
                line += quote.ToString() + inlineFolder + quote.ToString() + comma.ToString();
                //save all attachments to disk
                try
                {
                    // Every attachment is saved here, including the ones the inline pass already
                    // wrote. Both passes use the same folder, so an inline attachment is found on
                    // disk and stored again under a counter-suffixed name. attachmentFolder is
                    // filled once any save path is reached, and stays empty for a message without
                    // attachments.
                    string attachmentFolder = string.Empty;
                    foreach (MapiAttachment attachment in message.Attachments)
                    {
                        // The name falls back in the same order as above: LongFileName, then
                        // DisplayName, then FileName.
                        string fileName = string.Empty;
                        if (attachment.LongFileName != null) fileName = attachment.LongFileName;
                        else if (attachment.DisplayName != null) fileName = attachment.DisplayName;
                        else if (attachment.FileName != null) fileName = attachment.FileName;
                        try
                        {
                            //purge the name
                            if (fileName.Length > 0)
                            {
                                fileName = fileName.Trim();
                                fileName = fileName.Replace(':', '_');
                                fileName = fileName.Replace('*', '_');
                                fileName = fileName.Replace('?', '_');
                                fileName = fileName.Replace('>', '_');
                                fileName = fileName.Replace('<', '_');
                                fileName = fileName.Replace('|', '_');
                                fileName = fileName.Replace('"', '_');
                                fileName = fileName.Replace('\\', '_');
                                fileName = fileName.Replace('/', '_');
                                fileName = fileName.Replace('\t', '_');
                                fileName = fileName.Replace('\n', '_');
                                fileName = fileName.Replace('\r', '_');
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (fileName != null)
                            {
                                // This is the same folder as the inline pass, created on first
                                // use.
                                string folder = outputFolder + StringTable.GetString728();
                                if (!System.IO.Directory.Exists(folder))
                                    System.IO.Directory.CreateDirectory(folder);

                                string defaultPath = folder + StringTable.CachedString15() + fileName;
                                string baseName = string.Empty;
                                string extension = string.Empty;
                                // Only the last table separator splits the name, so a name with
                                // two separators keeps the first one inside its base name. Without
                                // a separator, the whole name becomes the base, and no extension
                                // is added to the path.
                                int dotIndex = fileName.LastIndexOf(StringTable.GetString539());
                                if (dotIndex != -1)
                                {
                                    extension = fileName.Substring(dotIndex + 1);
                                    baseName = fileName.Substring(0, dotIndex);
                                }
                                else
                                {
                                    baseName = fileName;
                                }
                                string path = defaultPath;
                                if (extension != string.Empty)
                                {
                                    path = folder + StringTable.CachedString15() + baseName + StringTable.GetString539() + extension;
                                }
                                else
                                {
                                    path = folder + StringTable.CachedString15() + baseName;
                                }

                                // Unlike the inline pass, the counter has no upper limit. For
                                // example, if base and base with counter 1 both exist, the loop
                                // moves on to counter 2, finds it free, breaks, and saves there.
                                if (File.Exists(path))
                                {
                                    int counter = 1;
                                    while (true)
                                    {
                                        if (File.Exists(path))
                                        {
                                            if (extension != string.Empty)
                                            {
                                                path = folder + StringTable.CachedString15() + baseName + StringTable.CachedString92() + counter.ToString() + StringTable.GetString539() + extension;
                                            }
                                            else
                                            {
                                                path = folder + StringTable.CachedString15() + baseName + StringTable.CachedString92() + counter.ToString();
                                            }
                                            // The counter is incremented only after a candidate
                                            // path has been built from it, so the first suffix
                                            // tried is 1.
                                            counter++;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    attachment.Save(path);
                                }
                                else
                                {
                                    if (extension != string.Empty)
                                    {
                                        path = folder + StringTable.CachedString15() + baseName + StringTable.GetString539() + extension;
                                    }
                                    else
                                    {
                                        path = folder + StringTable.CachedString15() + baseName;
                                    }
                                    attachment.Save(path);
                                }
                                // An exception from Save skips this assignment and is swallowed
                                // here, so the loop goes on to the next attachment.
                                attachmentFolder = folder;
                            }
                        }
                        catch
                        {
                        }

                    }
                    // If the loop itself throws, for example while reading Attachments, the catch
                    // below writes an empty field for this column instead.
                    line += quote.ToString() + attachmentFolder + quote.ToString() + comma.ToString();
                }
                catch
                {
                    line += quote.ToString() + quote.ToString() + comma.ToString();
                }
            }
            catch
            {
            }
            // The returned row ends with a comma after the attachment folder field.
            return (line);
        }

        /// <summary>
        /// Append a line to the output file in the given folder
        /// </summary>
        /// <param name="dataText"></param>
        /// <param name="path"></param>
        private void AppendLineToFile(String dataText, String path)
        {
            // The target file is path plus a table suffix. The first call creates the file, and
            // later calls open it in append mode, so rows accumulate across calls. StreamWriter
            // writes UTF-8 by default. WriteLine adds Environment.NewLine, and Close flushes and
            // closes the underlying stream. Any failure is swallowed, so the caller cannot tell
            // whether the line was written.
            try
            {
                System.IO.StreamWriter sw;
                System.IO.FileStream fs = null;
                System.IO.FileInfo fileInfo;
                String filePath = path + StringTable.GetString729();
                fileInfo = new System.IO.FileInfo(filePath);

                if (!fileInfo.Exists)
                {
                    fs = fileInfo.Create();
                }
                else
                {
                    fs = new System.IO.FileStream(filePath, FileMode.Append);
                }

                sw = new System.IO.StreamWriter(fs);
                sw.WriteLine(dataText);
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Append a line to the log file
        /// </summary>
        /// <param name="dataText"></param>
        private void AppendLineToLog(String dataText)
        {
            // This works the same way as AppendLineToFile, but the file name is fixed: LogFolder
            // plus a table suffix. LogFolder must be set before the first call, or the path is
            // built from the suffix alone.
            try
            {
                System.IO.StreamWriter sw;
                System.IO.FileStream fs = null;
                System.IO.FileInfo fileInfo;
                String filePath = LogFolder + StringTable.CachedString50();
                fileInfo = new System.IO.FileInfo(filePath);

                if (!fileInfo.Exists)
                {
                    fs = fileInfo.Create();
                }
                else
                {
                    fs = new System.IO.FileStream(filePath, FileMode.Append);
                }

                sw = new System.IO.StreamWriter(fs);
                sw.WriteLine(dataText);
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Return True if the selection criterias were checked
        /// </summary>
        /// <param name="message"></param>
        /// <param name="folderName"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private Boolean MatchesFilters(MapiMessage message, string folderName, DateTime date)
        {
            // Returns true when no filter check box is ticked. Otherwise it returns true only when
            // every ticked filter matches. A ticked text filter with an empty text box, or with an
            // empty or null message value, counts as active but unmatched, so the message is
            // rejected. Subject and DeliveryTime are read outside any try, so a null message
            // throws to the caller.
            String subject = message.Subject;

            String folder = String.Empty;
            try
            {
                folder = folderName;
            }
            catch
            {
            }
            String recipients = String.Empty;
            try
            {
                recipients = message.DisplayTo;
            }
            catch
            {
            }

            // When the given date's text equals a table value, the message's own delivery date is
            // used instead. Otherwise, the passed date is what the date filter checks.
            DateTime messageDate = date;
            if (date.ToString() != StringTable.GetString730())
                messageDate = date;
            else
                messageDate = message.DeliveryTime.Date;

            int activeFilters = 0;
            int matchedFilters = 0;

            try
            {
                try
                {
                    if (SubjectFilterCheck.Checked)
                    {
                        activeFilters++;
                        // Before matching, the subject gets the same underscore substitution used
                        // for file names. The match is a case-insensitive substring test. For
                        // example, the subject Invoice 42 paid matches the filter invoice. A null
                        // subject throws on Length after the count has already gone up, so it
                        // counts as active and unmatched.
                        if (subject.Length > 0)
                        {
                            subject.Trim();
                            subject = subject.Replace(':', '_');
                            subject = subject.Replace('*', '_');
                            subject = subject.Replace('?', '_');
                            subject = subject.Replace('>', '_');
                            subject = subject.Replace('<', '_');
                            subject = subject.Replace('|', '_');
                            subject = subject.Replace('"', '_');
                            subject = subject.Replace('\\', '_');
                            subject = subject.Replace('/', '_');
                            subject = subject.Replace('\t', '_');
                            subject = subject.Replace('\n', '_');
                        }
                        String subjectFilter = SubjectFilterBox.Text.ToString();
                        if ((subject.Length > 0) && (subjectFilter.Length > 0))
                        {
                            if (subject.ToLower().IndexOf(subjectFilter.ToLower(), 0) != -1)
                            {
                                matchedFilters++;
                            }
                        }
                    }
                }
                catch
                {
                    //no hago nada
                }
                try
                {
                    // The folder filter tests the folderName argument, not any property of the
                    // message.
                    if (FolderFilterCheck.Checked)
                    {
                        activeFilters++;
                        if (folder.Length > 0)
                        {
                            folder.Trim();
                            folder = folder.Replace(':', '_');
                            folder = folder.Replace('*', '_');
                            folder = folder.Replace('?', '_');
                            folder = folder.Replace('>', '_');
                            folder = folder.Replace('<', '_');
                            folder = folder.Replace('|', '_');
                            folder = folder.Replace('"', '_');
                            folder = folder.Replace('\\', '_');
                            folder = folder.Replace('/', '_');
                            folder = folder.Replace('\t', '_');
                            folder = folder.Replace('\n', '_');
                        }
                        String folderFilter = FolderFilterBox.Text.ToString();
                        if ((folder.Length > 0) && (folderFilter.Length > 0))
                        {
                            if (folder.ToLower().IndexOf(folderFilter.ToLower(), 0) != -1)
                            {
                                matchedFilters++;
                            }
                        }
                    }
                }
                catch
                {
                    //no hago nada
                }

                try
                {
                    // The recipient filter searches only the To display text, so Cc recipients do
                    // not take part in matching.
                    if (RecipientFilterCheck.Checked)
                    {
                        activeFilters++;
                        if (recipients.Length > 0)
                        {
                            recipients.Trim();
                            recipients = recipients.Replace(':', '_');
                            recipients = recipients.Replace('*', '_');
                            recipients = recipients.Replace('?', '_');
                            recipients = recipients.Replace('>', '_');
                            recipients = recipients.Replace('<', '_');
                            recipients = recipients.Replace('|', '_');
                            recipients = recipients.Replace('"', '_');
                            recipients = recipients.Replace('\\', '_');
                            recipients = recipients.Replace('/', '_');
                            recipients = recipients.Replace('\t', '_');
                            recipients = recipients.Replace('\n', '_');
                        }
                        String recipientFilter = RecipientFilterBox.Text.ToString();
                        if ((recipients.Length > 0) && (recipientFilter.Length > 0))
                        {
                            if (recipients.ToLower().IndexOf(recipientFilter.ToLower(), 0) != -1)
                            {
                                matchedFilters++;
                            }
                        }
                    }
                }
                catch
                {
                    //no hago nada
                }
                try
                {
                    if (DateFilterCheck.Checked)
                    {
                        activeFilters++;

                        // All three dates are cut down to whole days before comparing. A message
                        // matches when its day is on or after the start day and before the end
                        // day. For example, with a start of 3 March and an end of 5 March,
                        // messages of 3 and 4 March match and a message of 5 March does not.
                        DateTime start = DateFilterStartPicker.Value;
                        DateTime end = DateFilterEndPicker.Value;

                        DateTime startDay = new DateTime(start.Year, start.Month, start.Day);
                        DateTime messageDay = new DateTime(messageDate.Year, messageDate.Month, messageDate.Day);
                        int comparison = DateTime.Compare(messageDay, startDay);
                        if (comparison >= 0)
                        {
                            DateTime endDay = new DateTime(end.Year, end.Month, end.Day);
                            comparison = DateTime.Compare(messageDay, endDay);
                            if (comparison < 0)
                            {
                                matchedFilters++;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
                // no hago nada
            }
            // As an example, with the subject and date filters ticked, a matching subject and a
            // date outside the range give two active filters and one match, so the result is
            // false.
            if (activeFilters == 0)
                return true;
            else
            {
                if (matchedFilters > 0)
                {
                    if (activeFilters == matchedFilters) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Login to Office365 using Microsoft Authentication
        /// </summary>
        private void Connect()
        {
            // Builds a new EWS client authorized by an OAuth access token that MSAL gets silently
            // from the accounts in its cache. WithForceRefresh(true) asks for a fresh token rather
            // than reusing a cached one. The call relies on an account already being in the cache:
            // with none, FirstOrDefault gives null, the silent request fails, and Connect ends in
            // the catch. In that case Client may be left disposed from the first step.
            try
            {
                //Dispose a previously created Client client
                try
                {
                    // Disposing inside its own try means a null or already-disposed Client does
                    // not stop the new connection from being made.
                    Client.Dispose();
                }
                catch { }

                var scopes = new string[] { StringTable.GetString731() };
                var accounts = (ClientApplication.GetAccountsAsync()).Result;
                // Blocking on Result wraps any MSAL failure in an AggregateException, which the
                // outer catch swallows.
                var result = ((ClientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault())).WithForceRefresh(true)).ExecuteAsync().Result;
                //Get credentials for Azure
                string accessToken = result.AccessToken;
                // The credential wraps only the access token. The user name and password boxes are
                // used only in the other branch.
                Credential = new Aspose.Email.Clients.OAuthNetworkCredential(accessToken);
                if (Credential != null)
                    Client = EWSClient.GetEWSClient(ServerUrl, Credential);
                else
                    Client = EWSClient.GetEWSClient(ServerUrl, UserNameBox.Text, passwordTextBox.Text);
                // Folder paths passed to this client use forward slashes as separators.
                Client.UseSlashAsFolderSeparator = true;
                // MailboxInfo is read for the address typed into the user name box, not for the
                // account that holds the token.
                MailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);
            }
            catch
            {
            }
        }
    }
}
