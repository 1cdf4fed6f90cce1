/*
 * Fills an HTML template with one e-mail message's parts and builds one comma-separated row from a
 * contact. WriteMessageHtml copies a template file to the output path, reads it back as text, and
 * then replaces or inserts markup at marker strings in this order: attachments, body, CC, From,
 * To, subject, three delivery-time slots and an HTML-body slot. It writes the result back as
 * UTF-8. Each step has its own catch, so a failed step leaves the text as the previous step left
 * it and the later steps still run. AttachmentSavePath builds each attachment file path and throws
 * if the path resolves outside the attachment folder. ExportContactCsv returns a fixed-width row
 * of quoted fields, using empty fields wherever data is missing.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Exchange;
using Aspose.Email;
using Domino;
using App.Text;
namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Writes outputFile as the template with the message data spliced in. It reads the sender
        /// and recipients from mail and the attachments from both objects. It reads the body,
        /// subject and delivery time from mapiMessage. It saves attachments under outputFolder. Any
        /// exception outside the per-step catches ends the method silently.
        /// </summary>
        private void WriteMessageHtml(Aspose.Email.MailMessage mail, MapiMessage mapiMessage, string outputFile, string outputFolder)
        {
            try
            {
                // The template sits under basePath, joined with the same separator string that
                // AttachmentSavePath uses between a folder and a name.
                string templatePath = this.basePath + StringTable.CachedString16() + StringTable.CachedText723();
                // The copy overwrites any existing output. If a later step throws before the final
                // write, outputFile is left as a plain copy of the template.
                File.Copy(templatePath, outputFile, true);
                byte[] templateBytes = File.ReadAllBytes(outputFile);
                string html = Encoding.UTF8.GetString(templateBytes);
                // Any exception in this block, including one thrown by an attachment loop outside
                // its inner try, drops the whole attachment section, because the final insert
                // below never runs.
                try
                {
                    //Add Inline Attachment Declaration
                    string attachmentsHtml = string.Empty;
                    // All saved attachments, from both collections, go into one subfolder of
                    // outputFolder.
                    string attachmentFolder = outputFolder + StringTable.CachedString16() + StringTable.CachedText724();
                    // The folder and the opening header are produced only when at least one
                    // collection has items. The closing text and the insert below use the same
                    // test, so the opening and closing text are added together or not at all.
                    if (mail.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
                    {
                        if (!Directory.Exists(attachmentFolder))
                        {
                            Directory.CreateDirectory(attachmentFolder);
                        }
                        // If building the header throws, attachmentsHtml stays empty, but the
                        // entries and the closing text are still appended later.
                        try
                        {
                            string attachmentsHeader = StringTable.CachedText725();
                            attachmentsHtml = attachmentsHeader + StringTable.CachedText727();
                        }
                        catch
                        {

                        }
                    }
                    // Only MAPI attachments whose DisplayName occurs in the HTML body are saved
                    // here. These are treated as inline items, and the rest are skipped.
                    MapiAttachmentCollection mapiAttachments = mapiMessage.Attachments;
                    for (int i = 0; i < mapiAttachments.Count; i++)
                    {
                        MapiAttachment attachment = mapiAttachments[i];
                        if (mapiMessage.BodyHtml.Contains(attachment.DisplayName))
                        {
                            //Save the images
                            try
                            {
                                // The content ID stays empty when neither property is present or
                                // when reading one throws. That leaves out the content-ID field
                                // from this entry.
                                string contentId = string.Empty;
                                try
                                {
                                    if (attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                                    {
                                        // The non-_W property wins when both are present.
                                        contentId = attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch
                                {

                                }
                                string fileName = string.Empty;
                                // The file name falls back from LongFileName to DisplayName to
                                // FileName. If all three are null it stays empty, and the save
                                // path then ends in the separator alone.
                                if (attachment.LongFileName != null) fileName = attachment.LongFileName; else if (attachment.DisplayName != null) fileName = attachment.DisplayName; else if (attachment.FileName != null) fileName = attachment.FileName;
                                // Throws IOException for names that resolve outside
                                // attachmentFolder. The catch below then skips this attachment
                                // with no entry.
                                string savedPath = AttachmentSavePath(attachmentFolder, fileName);
                                attachment.Save(savedPath);
                                // An entry is built only for a file that exists after saving, so a
                                // save that silently wrote nothing adds nothing to the HTML.
                                if (File.Exists(savedPath))
                                {
                                    long fileSize = new FileInfo(savedPath).Length;
                                    // Each field is a label string, then the value wrapped on both
                                    // sides by CachedText730, then the CachedString18 terminator.
                                    // The last field ends with CachedText737 instead.
                                    string entry = StringTable.CachedText728() + StringTable.CachedString18();
                                    string extension = string.Empty;
                                    if (attachment.Extension != null)
                                    {
                                        extension = attachment.Extension;
                                    }
                                    else
                                    {
                                        // When the library gives no extension, the text after the
                                        // last occurrence of the CachedText585 string is used. If
                                        // that string is absent, the extension stays empty.
                                        int dotIndex = fileName.LastIndexOf(StringTable.CachedText585());
                                        if (dotIndex != -1)
                                        {
                                            extension = fileName.Substring(dotIndex + 1);
                                        }
                                    }
                                    entry = entry + StringTable.CachedText729() + StringTable.CachedText730() + extension + StringTable.CachedText730() + StringTable.CachedString18();
                                    string sizeFormat = StringTable.CachedText731();
                                    // The byte count is formatted with the format string from the
                                    // table, not with the default long formatting.
                                    string sizeText = fileSize.ToString(sizeFormat);
                                    entry = entry + StringTable.CachedText732() + StringTable.CachedText730() + sizeText + StringTable.CachedText730() + StringTable.CachedString18();
                                    // The content-ID field appears only when an ID was found, so
                                    // entries from this loop can have one field more than entries
                                    // from the mail loop.
                                    if (contentId.Length > 0) entry = entry + StringTable.CachedText733() + StringTable.CachedText730() + contentId + StringTable.CachedText730() + StringTable.CachedString18();
                                    entry = entry + StringTable.CachedText734() + StringTable.CachedText730() + attachment.MimeTag.ToString() + StringTable.CachedText730() + StringTable.CachedString18();
                                    entry = entry + StringTable.CachedText735() + StringTable.CachedText730() + fileName + StringTable.CachedText730() + StringTable.CachedString18();
                                    string relativePath = string.Empty;
                                    string fullPath = savedPath;
                                    // Removes the output root text plus one following character.
                                    // For example, with a root of 6 characters the first 7
                                    // characters of savedPath are dropped. This assumes savedPath
                                    // starts with the text in outputPathTextBox. If savedPath is
                                    // shorter, Remove throws and the catch drops the entry,
                                    // although the file is already saved.
                                    relativePath = fullPath.Remove(0, outputPathTextBox.Text.ToString().Length + 1);
                                    // Each occurrence of the path-joining string is swapped for
                                    // CachedText541 in the stored relative path.
                                    relativePath = relativePath.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                    entry = entry + StringTable.CachedText736() + StringTable.CachedText730() + relativePath + StringTable.CachedText730() + StringTable.CachedText737();
                                    attachmentsHtml += entry;
                                }
                            }
                            catch { }
                        }
                    }

                    // Unlike the MAPI loop, every attachment of mail is saved and listed, with no
                    // body check. The resulting entries carry no content-ID field.
                    foreach (Aspose.Email.Attachment mailAttachment in mail.Attachments)
                    {
                        try
                        {
                            // The saved file is named directly from mailAttachment.Name, so a MAPI
                            // attachment and a mail attachment with the same name map to the same
                            // path.
                            string savedPath = AttachmentSavePath(attachmentFolder, mailAttachment.Name);
                            mailAttachment.Save(savedPath);
                            if (File.Exists(savedPath))
                            {
                                long fileSize = new FileInfo(savedPath).Length;
                                string entry = StringTable.CachedText728() + StringTable.CachedString18();
                                string extension = string.Empty;
                                // The extension always comes from the name here. A name with no
                                // CachedText585 occurrence gives an empty extension.
                                int dotIndex = mailAttachment.Name.LastIndexOf(StringTable.CachedText585());
                                if (dotIndex != -1)
                                {
                                    extension = mailAttachment.Name.Substring(dotIndex + 1);
                                }
                                entry = entry + StringTable.CachedText729() + StringTable.CachedText730() + extension + StringTable.CachedText730() + StringTable.CachedString18();
                                string sizeFormat = StringTable.CachedText731();
                                string sizeText = fileSize.ToString(sizeFormat);
                                entry = entry + StringTable.CachedText732() + StringTable.CachedText730() + sizeText + StringTable.CachedText730() + StringTable.CachedString18();
                                // The MIME field uses the content type's media type, where the
                                // MAPI loop uses MimeTag.
                                entry = entry + StringTable.CachedText734() + StringTable.CachedText730() + mailAttachment.ContentType.MediaType.ToString() + StringTable.CachedText730() + StringTable.CachedString18();
                                entry = entry + StringTable.CachedText735() + StringTable.CachedText730() + mailAttachment.Name + StringTable.CachedText730() + StringTable.CachedString18();
                                string relativePath = string.Empty;
                                string fullPath = savedPath;
                                // This has the same precondition as the MAPI loop: the saved path
                                // must begin with the output root text plus one character.
                                relativePath = fullPath.Remove(0, outputPathTextBox.Text.ToString().Length + 1);
                                relativePath = relativePath.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                entry = entry + StringTable.CachedText736() + StringTable.CachedText730() + relativePath + StringTable.CachedText730() + StringTable.CachedText737();
                                attachmentsHtml += entry;
                            }
                        }
                        catch
                        {

                        }
                    }

                    //Add Attachments
                    if (mail.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
                    {
                        // The closing text is added, and the whole block is inserted just before
                        // the first CachedText738. That is the same string the plain-text body
                        // step uses as its start tag, so the attachment list ends up directly
                        // ahead of that body section. If the marker is missing, IndexOf gives -1,
                        // Insert throws, and html keeps its previous text.
                        attachmentsHtml += StringTable.CachedText726();
                        string marker = StringTable.CachedText738();
                        int position = html.IndexOf(marker, 0);
                        html = html.Insert(position, attachmentsHtml);
                    }
                }
                catch { }

                // Replaces the body section: finds the start tag, removes everything through the
                // end of the matching end tag, and inserts freshly built text at the same index.
                try
                {
                    string startTag = string.Empty;
                    string endTag = string.Empty;

                    // HTML bodies use the CachedText739/740 pair and other body types use the
                    // CachedText738/741 pair, so only one of the two template sections is filled.
                    if (mapiMessage.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        startTag = StringTable.CachedText739();
                        endTag = StringTable.CachedText740();
                    }
                    else
                    {
                        startTag = StringTable.CachedText738();
                        endTag = StringTable.CachedText741();
                    }

                    int start = html.IndexOf(startTag, 0);
                    // The end tag is searched only from the start tag onward. When the start tag
                    // is missing, start is -1, this call throws, and the step ends before any
                    // removal.
                    int end = html.IndexOf(endTag, start);
                    end = end + endTag.Length;
                    // The removed span covers both tags. For example, a start at 100 and an end
                    // tag of 7 characters found at 150 give end 157 and remove 57 characters.
                    html = html.Remove(start, end - start);
                    string replacement = string.Empty;
                    string body = string.Empty;
                    // BodyHtml is used only for HTML bodies. Otherwise the plain Body text is
                    // placed inside the same kind of section.
                    if (mapiMessage.BodyType == Aspose.Email.Mapi.BodyContentType.Html) body = mapiMessage.BodyHtml; else body = mapiMessage.Body;
                    // The two replacements run in this order on the body text before it is
                    // wrapped.
                    body = body.Replace(StringTable.CachedText742(), StringTable.CachedText743());
                    body = body.Replace(StringTable.CachedText744(), StringTable.CachedText745());
                    // The start and end tags are restored around the new content, so the section
                    // can still be located by later searches.
                    replacement = startTag + StringTable.CachedText727() + body + endTag;
                    html = html.Insert(start, replacement);
                }
                catch { }
                //Manage CC
                try
                {
                    string ccHtml = string.Empty;
                    // The CC block is built only when there is at least one CC recipient. With
                    // none, nothing is added and the To section keeps its position.
                    if (mail.CC.Count > 0) ccHtml = string.Concat(new string[] { StringTable.CachedText746() });
                    for (int i = 0; i < mail.CC.Count; i++)
                    {
                        string user = mail.CC[i].User;
                        string address = mail.CC[i].Address;
                        // Each recipient becomes a CachedText747…CachedText750 record holding an
                        // address field and a user field, in the same field format used for
                        // attachment entries.
                        ccHtml += StringTable.CachedText747();
                        ccHtml = ccHtml + StringTable.CachedText748() + StringTable.CachedText730() + address + StringTable.CachedText730() + StringTable.CachedString18();
                        ccHtml = ccHtml + StringTable.CachedText749() + StringTable.CachedText730() + user + StringTable.CachedText730() + StringTable.CachedString18();
                        ccHtml += StringTable.CachedText750();
                    }
                    if (mail.CC.Count > 0) ccHtml += StringTable.CachedText751();
                    if (mail.CC.Count > 0 && ccHtml.Length > 0)
                    {
                        // The marker is the To section's start tag, so the CC block lands directly
                        // before it. The To step below searches from index 0 and finds that tag
                        // after the inserted block.
                        string marker = StringTable.CachedText752();
                        int position = html.IndexOf(marker, 0);
                        html = html.Insert(position, ccHtml);
                    }
                }
                catch { }

                //Manage From
                try
                {
                    // The From section is always rebuilt, even with no senders, in which case only
                    // the opening and closing text remain.
                    string startTag = StringTable.CachedText753();
                    string endTag = StringTable.CachedText754();
                    int start = html.IndexOf(startTag, 0);
                    int end = html.IndexOf(endTag, start);
                    end = end + endTag.Length;
                    html = html.Remove(start, end - start);
                    // The rebuilt section opens with CachedText755 rather than the start tag it
                    // replaced. Only the end tag is written back, so a second search for the start
                    // tag will not find this section.
                    string fromHtml = string.Concat(new string[] { StringTable.CachedText755() });
                    for (int i = 0; i < mail.From.Count; i++)
                    {
                        string user = mail.From[i].User;
                        string address = mail.From[i].Address;
                        fromHtml += StringTable.CachedText747();
                        fromHtml = fromHtml + StringTable.CachedText748() + StringTable.CachedText730() + address + StringTable.CachedText730() + StringTable.CachedString18();
                        fromHtml = fromHtml + StringTable.CachedText749() + StringTable.CachedText730() + user + StringTable.CachedText730() + StringTable.CachedString18();
                        fromHtml += StringTable.CachedText750();
                    }
                    // The closing text is the end tag itself.
                    fromHtml += StringTable.CachedText754();
                    html = html.Insert(start, fromHtml);
                }
                catch { }

                //Manage To
                try
                {
                    // This follows the same pattern as From, with CachedText757 as the new opening
                    // and the To end tag restored at the close.
                    string startTag = StringTable.CachedText752();
                    string endTag = StringTable.CachedText756();
                    int start = html.IndexOf(startTag, 0);
                    int end = html.IndexOf(endTag, start);
                    end = end + endTag.Length;
                    html = html.Remove(start, end - start);
                    string toHtml = string.Concat(new string[] { StringTable.CachedText757() });
                    for (int i = 0; i < mail.To.Count; i++)
                    {
                        string user = mail.To[i].User;
                        string address = mail.To[i].Address;
                        toHtml += StringTable.CachedText747();
                        toHtml = toHtml + StringTable.CachedText748() + StringTable.CachedText730() + address + StringTable.CachedText730() + StringTable.CachedString18();
                        toHtml = toHtml + StringTable.CachedText749() + StringTable.CachedText730() + user + StringTable.CachedText730() + StringTable.CachedString18();
                        toHtml += StringTable.CachedText750();
                    }
                    toHtml += StringTable.CachedText756();
                    html = html.Insert(start, toHtml);
                }
                catch { }

                //Handle Subject
                try
                {
                    // The subject goes between the restored start and end tags after
                    // CachedText727. A missing tag leaves the template text unchanged.
                    string startTag = StringTable.CachedText758();
                    string endTag = StringTable.CachedText759();
                    int start = html.IndexOf(startTag, 0);
                    int end = html.IndexOf(endTag, start);
                    end = end + endTag.Length;
                    html = html.Remove(start, end - start);
                    string replacement = string.Empty;
                    // Concatenation turns a null subject into empty text.
                    replacement = startTag + StringTable.CachedText727() + mapiMessage.Subject + endTag;
                    html = html.Insert(start, replacement);
                }
                catch { }
                // The first of three sections filled with the same delivery-time text, each
                // delimited by its own tag pair.
                try
                {
                    string startTag = StringTable.CachedText760();
                    string endTag = StringTable.CachedText761();
                    int start = html.IndexOf(startTag, 0);
                    int end = html.IndexOf(endTag, start);
                    end = end + endTag.Length;
                    html = html.Remove(start, end - start);
                    // Each component is written without zero padding, so a month of 3 and a minute
                    // of 5 appear as 3 and 5, not 03 and 05. Date parts are joined by
                    // CachedString359, the time is joined to the date by CachedText762, and time
                    // parts are joined by CachedText505.
                    string deliveryText = mapiMessage.DeliveryTime.Year.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Month.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Day.ToString() + StringTable.CachedText762() + mapiMessage.DeliveryTime.Hour.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Minute.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Second.ToString();
                    string replacement = string.Empty;
                    replacement = startTag + StringTable.CachedText727() + deliveryText + endTag;
                    html = html.Insert(start, replacement);
                }
                catch { }
        // The second delivery-time section, with the same text, the same construction and the same
        // skip-on-missing-tag behaviour.
        try
        {
            string startTag = StringTable.CachedText763();
            string endTag = StringTable.CachedText764();
            int start = html.IndexOf(startTag, 0);
            int end = html.IndexOf(endTag, start);
            end = end + endTag.Length;
            html = html.Remove(start, end - start);
            string deliveryText = mapiMessage.DeliveryTime.Year.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Month.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Day.ToString() + StringTable.CachedText762() + mapiMessage.DeliveryTime.Hour.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Minute.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Second.ToString();
            string replacement = string.Empty;
            replacement = startTag + StringTable.CachedText727() + deliveryText + endTag;
            html = html.Insert(start, replacement);
        }
        catch { }
        
        // The third delivery-time section. It is also independent, so any of the three can fail
        // alone.
        try
        {
            string startTag = StringTable.CachedText765();
            string endTag = StringTable.CachedText766();
            int start = html.IndexOf(startTag, 0);
            int end = html.IndexOf(endTag, start);
            end = end + endTag.Length;
            html = html.Remove(start, end - start);
            string deliveryText = mapiMessage.DeliveryTime.Year.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Month.ToString() + StringTable.CachedString359() + mapiMessage.DeliveryTime.Day.ToString() + StringTable.CachedText762() + mapiMessage.DeliveryTime.Hour.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Minute.ToString() + StringTable.CachedText505() + mapiMessage.DeliveryTime.Second.ToString();
            string replacement = string.Empty;
            replacement = startTag + StringTable.CachedText727() + deliveryText + endTag;
            html = html.Insert(start, replacement);
        }
        catch { }

        // HTML Body Handling
        if (mapiMessage.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
        {
            // Runs only for HTML bodies. Everything between the CachedText767 and CachedText768
            // tags is replaced with the fixed CachedText769 text.
            try
            {
                string startTag = StringTable.CachedText767();
                string endTag = StringTable.CachedText768();
                int start = html.IndexOf(startTag, 0);
                int end = html.IndexOf(endTag, start);
                end = end + endTag.Length;
                html = html.Remove(start, end - start);
                // The tags are kept so the section stays delimited. Only the inner content
                // changes.
                string replacement = startTag + StringTable.CachedText769() + endTag;
                html = html.Insert(start, replacement);
            }
            catch { }
        }
        // The whole edited text overwrites the template copy. This is reached only if no uncaught
        // exception occurred above.
        File.WriteAllBytes(outputFile, Encoding.UTF8.GetBytes(html));
    }
    catch { }
}
/// <summary>
/// Joins folder and name and returns the path only if its full form lies inside the folder's full
/// form. Otherwise it throws IOException, which each attachment loop catches to skip that file.
/// </summary>
private static string AttachmentSavePath(string folder, string name)
{
    string path = folder + StringTable.CachedString16() + name;
    // A trailing separator is added after trimming, so a sibling folder whose name merely starts
    // with the same letters, such as att versus att2, fails the prefix test.
    string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
    // The comparison ignores case, so paths differing only in letter case count as inside the
    // folder.
    if (!Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
    {
        throw new IOException();
    }
    return path;
}
/// <summary>
/// Builds one contact row of 78 fields. Each field ends with a comma, including the last, and no
/// header text is produced. Fields with data are wrapped in double quotes. Unused columns are bare
/// commas, so each value keeps a fixed column position, and adding or removing one column shifts
/// every later one.
/// </summary>
private string ExportContactCsv(MapiContact contact)
{
    string csv = string.Empty;
    try
    {
        // Name fields
        try
        {
            // Only Notes doubles embedded quotes. The other values are inserted exactly as read.
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + contact.NameInfo.DisplayNamePrefix + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.NameInfo.GivenName + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.NameInfo.MiddleName + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.NameInfo.Surname + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.NameInfo.Generation + quote.ToString() + comma.ToString();
        }
        catch
        {
            // If reading the name group throws, for example because NameInfo is null, five empty
            // quoted fields take its place so the columns after it stay aligned.
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }

        // Professional Info fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Columns 6 to 8. The catch writes three empties to match.
            csv = csv + quote.ToString() + contact.ProfessionalInfo.CompanyName + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.ProfessionalInfo.DepartmentName + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.ProfessionalInfo.Title + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }

        // Work Address fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 9. The two bare commas after it leave columns 10 and 11 empty.
            csv = csv + quote.ToString() + contact.PhysicalAddresses.WorkAddress.Street + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            // Columns 12 to 15. A null WorkAddress throws on the first line, before anything is
            // appended, so the catch can safely write all four empties.
            csv = csv + quote.ToString() + contact.PhysicalAddresses.WorkAddress.City + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.WorkAddress.StateOrProvince + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.WorkAddress.PostalCode + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.WorkAddress.Country + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }

        // Home Address fields
        try
        {
            char quote = '"';
            char comma = ',';
            // The home address follows the same layout: street in column 16, two empty columns,
            // then city, state, postal code and country in columns 19 to 22.
            csv = csv + quote.ToString() + contact.PhysicalAddresses.HomeAddress.Street + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + contact.PhysicalAddresses.HomeAddress.City + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.HomeAddress.StateOrProvince + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.HomeAddress.PostalCode + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.PhysicalAddresses.HomeAddress.Country + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        // Eight empty columns, 23 to 30.
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';

        // Telephone fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Columns 31 and 32. If the fax lookup throws, the business telephone field is also
            // written empty, because both sit in one try.
            csv = csv + quote.ToString() + contact.ElectronicAddresses.BusinessFax.FaxNumber + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + contact.Telephones.BusinessTelephoneNumber + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        // Five empty columns, 33 to 37, before the home telephone in column 38.
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + contact.Telephones.HomeTelephoneNumber + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            // Mobile telephone in column 41, after two empties. Column 42 is empty, and the other
            // telephone number follows in column 43.
            csv = csv + quote.ToString() + contact.Telephones.MobileTelephoneNumber + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + contact.Telephones.OtherTelephoneNumber + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        // Column 49 always holds the CachedString1 text, after the five empty columns 44 to 48.
        csv = csv + '"' + StringTable.CachedString1() + '"' + ',';

        // Wedding Anniversary fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 50 is the anniversary value's ToString text. If reading it throws, the
            // CachedText771 text is used instead of an empty field.
            csv = csv + quote.ToString() + contact.Events.WeddingAnniversary.ToString() + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + StringTable.CachedText771() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';

        // Birthday fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 53 uses the same pattern as the anniversary, with the same CachedText771
            // fallback.
            csv = csv + quote.ToString() + contact.Events.Birthday.ToString() + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + StringTable.CachedText771() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 58, after four empties. Only Email1 is exported.
            csv = csv + quote.ToString() + contact.ElectronicAddresses.Email1.EmailAddress + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        // Columns 59 and 60 always hold these two table texts, followed by six empty columns, 61
        // to 66.
        csv = csv + '"' + StringTable.CachedText772() + '"' + ',';
        csv = csv + '"' + StringTable.CachedString1() + '"' + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';

        // Personal Info fields
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 67. The value is turned into text by string concatenation.
            csv = csv + quote.ToString() + contact.PersonalInfo.Gender + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        csv = csv + ',';
        try
        {
            char quote = '"';
            char comma = ',';
            // Column 78. A null note becomes empty, and each quote is doubled, so the text say
            // "hi" is written as "say ""hi""".
            csv = csv + quote.ToString() + (contact.PersonalInfo.Notes ?? string.Empty).Replace(quote.ToString(), quote.ToString() + quote.ToString()) + quote.ToString() + comma.ToString();
        }
        catch
        {
            char quote = '"';
            char comma = ',';
            csv = csv + quote.ToString() + quote.ToString() + comma.ToString();
        }
    }
    catch { }
    // After a failure in the outer block, the partly built row is returned as is, possibly empty.
    return csv;
}
    }
}
