/*
 * Turns Aspose MAPI messages into comma-separated metadata rows and copies their attachments to
 * disk. It also decides from the form's filter controls whether a message should be converted, and
 * appends lines to two text logs under outputDirectory. Other methods reconnect to Exchange Web
 * Services with a freshly refreshed OAuth token, locate or create the target Exchange folder, save
 * attachments or copy files into the desktop output tree, and collect regex matches from text. The
 * connection methods share the Client, credential and mailboxInfo fields; ResolveFolder rebuilds
 * them itself before any folder lookup, and a failed reconnect leaves Client null and writes the
 * exception message to the error log. Nearly every step sits in its own try block with an empty
 * catch, so a failing field, attachment or lookup is skipped and the run goes on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Microsoft.Identity.Client;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one CSV row of nine quoted fields from msg, in this order: delivery time,
        /// subject, body, sender address, To, Cc, attachment names, the folder holding attachments
        /// named in the HTML body, and the folder holding all attachments. The last two fields are
        /// produced by saving files under extractTemp as a side effect. Each field has its own try
        /// block whose catch appends an empty quoted field, so a failure in one field keeps the
        /// column count at nine instead of shifting the later columns.
        /// </summary>
        private string BuildCsvRow(Aspose.Email.Mapi.MapiMessage msg, MailMessage aspMailMessage, String extractTemp)
        {
            // Accumulates the row. Every field, the last one included, is written as quote, value,
            // quote, delimiter, so the returned text ends with a comma and carries no line break.
            string MetadataFile = String.Empty;
            string _com = global::App.Text.StringTable.CachedText770();

            try
            {
                // Only the subject has embedded quotes doubled. The other fields are wrapped in
                // quotes and keep the text left by the replacements below.
                char quote = '"';
                char delimiter = ',';

                try
                {
                    // DateTime.ToString() with no format uses the current culture, so the text of
                    // this column depends on the machine's regional settings.
                    DateTime oo = msg.DeliveryTime;

                    MetadataFile += quote.ToString() + oo.ToString() + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    // Writes an empty quoted field so the remaining columns keep their positions.
                    MetadataFile += quote.ToString()+ quote.ToString()  + delimiter.ToString();

                }

                    try
                {
                    
                    // Quotes inside the subject are doubled to keep the field well formed: a
                    // subject of say "hi" becomes say ""hi"" between the outer quotes. A null
                    // subject throws here, and the catch writes an empty field.
                    MetadataFile += quote.ToString() + msg.Subject.Replace(quote.ToString(), quote.ToString() + quote.ToString()) + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }

                try
                {
                    string os = msg.Body;
                    // Every occurrence of one string-table value is replaced by another before the
                    // body is quoted. The sender, To and Cc fields below get the same replacement
                    // first.
                    os = os.Replace(global::App.Text.StringTable.CachedText730() , global::App.Text.StringTable.CachedString1());

                    // Caps the body at 32500 characters. A 40000-character body keeps characters 0
                    // to 32499 and loses the rest, while a body of exactly 32500 characters is
                    // left whole.
                    if (os.Length > 32500)
                        os = os.Remove(32500);

                    MetadataFile += quote.ToString() + os + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }

                try
                {
                    // The sender address gets the body's replacement and then a second one, which
                    // maps another string-table value onto the same text used between attachment
                    // names. A null address throws on Replace and yields an empty field.
                    string fromField = msg.SenderEmailAddress;
                    fromField = fromField.Replace(global::App.Text.StringTable.CachedText730(), global::App.Text.StringTable.CachedString1());
                    fromField = fromField.Replace(global::App.Text.StringTable.CachedText773(), global::App.Text.StringTable.CachedText774());
                    MetadataFile += quote.ToString() + fromField + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }

                try
                {
                    // To and Cc take the same two replacements as the sender address. Each has its
                    // own try block, so a null value blanks only its own column.
                    string toField = msg.DisplayTo;
                    toField = toField.Replace(global::App.Text.StringTable.CachedText730(), global::App.Text.StringTable.CachedString1());
                    toField = toField.Replace(global::App.Text.StringTable.CachedText773(), global::App.Text.StringTable.CachedText774());
                    MetadataFile += quote.ToString() + toField + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }

                try
                {
                    string displayCc = msg.DisplayCc;
                    displayCc = displayCc.Replace(global::App.Text.StringTable.CachedText730(), global::App.Text.StringTable.CachedString1());
                    displayCc = displayCc.Replace(global::App.Text.StringTable.CachedText773(), global::App.Text.StringTable.CachedText774());
                    MetadataFile += quote.ToString() + displayCc + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }


                try
                {
                    // Lists attachment names, taking LongFileName first, then DisplayName, then
                    // FileName. Each non-empty name is followed by the CachedText774 string, so
                    // attachments a and b yield a, separator, b, separator, with a trailing
                    // separator. Attachments with no name in any of the three properties are left
                    // out.
                    string AttachedFile = string.Empty;
                    foreach (MapiAttachment attachment in msg.Attachments)
                    {
                        string displayName = string.Empty;
                        if (attachment.LongFileName != null)
                            displayName = attachment.LongFileName;
                        else if (attachment.DisplayName != null)
                            displayName = attachment.DisplayName;
                        else if (attachment.FileName != null)
                            displayName = attachment.FileName;

                        if (displayName.Length > 0)
                        {
                            AttachedFile += displayName;
                            AttachedFile += global::App.Text.StringTable.CachedText774();
                        }

                    }

                    MetadataFile += quote.ToString() + AttachedFile + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }


                // This block appends one field, holding the attachment folder when any attachment's
                // display name occurs in the HTML body and empty otherwise. An exception anywhere
                // in the loop, such as a null DisplayName or BodyHtml, ends the loop for all
                // remaining attachments and leaves the field empty.
                try
                {
                    
                    // Stays empty unless at least one attachment passes the HTML test below and
                    // reaches the save step. In that case it holds the folder path, not a file
                    // name.
                    string insertedImage = string.Empty;
                    MapiAttachmentCollection attachmentCollection = msg.Attachments;
                    for (int i = 0; i < attachmentCollection.Count; i++)
                    {
                        MapiAttachment attachment = attachmentCollection[i];
                       
                        // The HTML test is a plain, case-sensitive substring check on DisplayName.
                        // The file name used for saving comes from the LongFileName-first fallback
                        // below, so the name tested and the name saved can differ.
                        if (msg.BodyHtml.Contains(attachment.DisplayName))
                        {
                            
                            try
                            {
                                string content_id = string.Empty;
                                try
                                {
                                    // The content id is read from whichever of the two tags is
                                    // present, preferring the first. Any failure while reading it
                                    // is ignored and leaves it empty.
                                    if (attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                                    {
                                        content_id = attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch { }
                                
                                string displayName = string.Empty;
                                if (attachment.LongFileName != null)
                                    displayName = attachment.LongFileName;
                                else if (attachment.DisplayName != null)
                                    displayName = attachment.DisplayName;
                                else if (attachment.FileName != null)
                                    displayName = attachment.FileName;

                                try
                                {
                                    // Makes the name usable as a file name by trimming it and
                                    // turning each character Windows forbids in file names, plus
                                    // tab and line breaks, into an underscore. For example,
                                    // a:b?.png becomes a_b_.png.
                                    if (displayName.Length > 0)
                                    {
                                        displayName = displayName.Trim();
                                        displayName = displayName.Replace(':', '_');
                                        displayName = displayName.Replace('*', '_');
                                        displayName = displayName.Replace('?', '_');
                                        displayName = displayName.Replace('>', '_');
                                        displayName = displayName.Replace('<', '_');
                                        displayName = displayName.Replace('|', '_');
                                        displayName = displayName.Replace('"', '_');
                                        displayName = displayName.Replace('\\', '_');
                                        displayName = displayName.Replace('/', '_');
                                        displayName = displayName.Replace('\t', '_');
                                        displayName = displayName.Replace('\n', '_');
                                        displayName = displayName.Replace('\r', '_');
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (displayName != null)
                                    {
                                        // The folder under extractTemp is created on first use.
                                        // The all-attachments pass below uses the same folder, so
                                        // both passes write into one directory.
                                        string folder = extractTemp + global::App.Text.StringTable.CachedText775();
                                        if (!Directory.Exists(folder))
                                            Directory.CreateDirectory(folder);

                                        //check if file exists

                                        if (File.Exists(folder + global::App.Text.StringTable.CachedString16() + displayName))
                                        {
                                            //rename

                                            String part1 = string.Empty;
                                            String part2 = string.Empty;

                                            // part1 is the text before the last occurrence of the
                                            // CachedText585 string, and part2 is the text after
                                            // it, starting one character past the index; the split
                                            // therefore assumes a one-character separator. When
                                            // the string does not occur, both parts stay empty.
                                            int index = displayName.LastIndexOf(global::App.Text.StringTable.CachedText585());

                                            if (index != -1)
                                            {
                                                part1 = displayName.Substring(0, index);
                                                part2 = displayName.Substring(index + 1);
                                            }


                                            // Tries counters 1 to 199 and saves to the first
                                            // candidate name that does not exist yet, then stops.
                                            // If all 199 candidates exist, nothing is saved for
                                            // this attachment.
                                            for (int j = 1; j < 200; j++)
                                            {
                                                // Candidate names are built as part1,
                                                // CachedString93, the counter, CachedText585 and
                                                // part2, all inside the folder.
                                                if (!File.Exists(folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedString93() + j.ToString() + global::App.Text.StringTable.CachedText585() + part2))
                                                {
                                                    attachment.Save(folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedString93() + j.ToString()  + global::App.Text.StringTable.CachedText585() + part2);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A name not yet present in the folder is saved
                                            // unchanged.
                                            attachment.Save(folder + global::App.Text.StringTable.CachedString16() + displayName);
                                        }
                                        // Set once the save step runs without throwing, even when
                                        // the numbered loop found no free name.
                                        insertedImage = folder;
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
                    // Appended after the loop, so the field holds the folder once if any
                    // attachment reached the save step; there is no entry per attachment.
                    MetadataFile += quote.ToString() + insertedImage + quote.ToString() + delimiter.ToString();
                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();
                }


                try
                {
                    // Saves every attachment into the same folder, without the HTML test.
                    // Attachments already written by the previous pass exist on disk by now, so
                    // they are saved again under a numbered name.
                    string AttachedFile = string.Empty;
                    foreach (MapiAttachment attachment in msg.Attachments)
                    {
                        string displayName = string.Empty;
                        if (attachment.LongFileName != null)
                            displayName = attachment.LongFileName;
                        else if (attachment.DisplayName != null)
                            displayName = attachment.DisplayName;
                        else if (attachment.FileName != null)
                            displayName = attachment.FileName;

                        try
                        {
                            if (displayName.Length > 0)
                            {
                                displayName = displayName.Trim();
                                displayName = displayName.Replace(':', '_');
                                displayName = displayName.Replace('*', '_');
                                displayName = displayName.Replace('?', '_');
                                displayName = displayName.Replace('>', '_');
                                displayName = displayName.Replace('<', '_');
                                displayName = displayName.Replace('|', '_');
                                displayName = displayName.Replace('"', '_');
                                displayName = displayName.Replace('\\', '_');
                                displayName = displayName.Replace('/', '_');
                                displayName = displayName.Replace('\t', '_');
                                displayName = displayName.Replace('\n', '_');
                                displayName = displayName.Replace('\r', '_');
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            if (displayName != null)
                            {
                                string folder = extractTemp + global::App.Text.StringTable.CachedText775();
                                if (!Directory.Exists(folder))
                                    Directory.CreateDirectory(folder);

                                // Default target for a name with no separator. The branches below
                                // rebuild the same path from part1 and part2.
                                string filename = folder + global::App.Text.StringTable.CachedString16() + displayName;
                                
                                string part1 = string.Empty;
                                String part2 = string.Empty;

                                int index = displayName.LastIndexOf(global::App.Text.StringTable.CachedText585());

                                // Unlike the earlier pass, a name without the separator string
                                // keeps the whole name as part1 and gets no extension part.
                                if (index != -1)
                                {
                                    part2 = displayName.Substring(index + 1);
                                    part1 = displayName.Substring(0, index);
                                }else
                                {
                                    part1 = displayName;
                                }
                                                               

                                string finalFileName = filename;
                                // A name whose last separator is its final character leaves part2
                                // empty, so the file is saved as part1 alone and the separator is
                                // dropped.
                                if (part2 != String.Empty )
                                {

                                    finalFileName  = folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedText585() + part2;

                                }
                                else
                                {
                                    finalFileName = folder + global::App.Text.StringTable.CachedString16() + part1;


                                }

                                if (File.Exists(finalFileName))
                                {
                                    //rename
                                    for (int j = 1; ; j++)
                                    {
                                        if (File.Exists(finalFileName))
                                        {
                                            if (part2 != String.Empty)
                                            {
                                                // Each candidate is rebuilt from part1 and part2
                                                // with the counter placed between CachedString93 and
                                                // the separator. Names with no extension simply get
                                                // CachedString93 and the counter appended.
                                                finalFileName = folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedString93() + j.ToString() + global::App.Text.StringTable.CachedText585() + part2;

                                            }
                                            else
                                            {
                                                finalFileName = folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedString93() + j.ToString();
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                              
                                        // finalFileName is now the first name the loop found free.
                                        attachment.Save(finalFileName);
                                }
                                else
                                {
                                    if (part2 != String.Empty)
                                    {
                                        finalFileName = folder + global::App.Text.StringTable.CachedString16() + part1 + global::App.Text.StringTable.CachedText585() + part2;

                                    }
                                    else
                                    {
                                        finalFileName = folder + global::App.Text.StringTable.CachedString16() + part1;
                                    }
                                        attachment.Save(finalFileName);

                                }
                                // Set after any successful save and never cleared. One saved
                                // attachment is enough for the field to hold the folder, even if
                                // later attachments fail.
                                AttachedFile = folder;
                            }
                        }
                        catch
                        {
                        }
                    }

                    MetadataFile += quote.ToString() + AttachedFile + quote.ToString() + delimiter.ToString();

                }
                catch
                {
                    MetadataFile += quote.ToString() + quote.ToString() + delimiter.ToString();

                }


            }
            catch
            {
            }

            return MetadataFile;
        }

        /// <summary>
        /// Appends logline as one line to the log file in outputDirectory and creates the file when
        /// it is missing. Any I/O failure, such as a missing directory or a locked file, is
        /// swallowed and the line is lost.
        /// </summary>
        private void AppendLogLine(string logline)
        {
            try
            {
                StreamWriter streamWriter;
                FileStream fileStream = null;
                FileInfo info;

                // The file name from the string table is concatenated directly onto
                // outputDirectory. Whether a path separator sits between them depends on those two
                // values.
                String LogFile = outputDirectory + global::App.Text.StringTable.CachedString92(); 
                //create a log file

                info = new FileInfo(LogFile);

                // FileInfo.Create makes a new file, and FileMode.Append opens an existing one
                // positioned at its end, so earlier lines are kept.
                if (!info.Exists)
                {
                    fileStream = info.Create();
                }
                else
                {
                    fileStream = new FileStream(LogFile, FileMode.Append);
                }

                // StreamWriter over a stream writes UTF-8 without a byte-order mark by default.
                streamWriter = new StreamWriter(fileStream);

                streamWriter.WriteLine(logline);

                // Closing the writer flushes the line and also closes the underlying FileStream,
                // which releases the file for the next call.
                streamWriter.Close();

            }
            catch
            {
            }
        }
        /// <summary>
        /// Uses the same create-or-append pattern as AppendLogLine but writes to the file named by
        /// CachedString50. ConnectToExchange and ResolveFolder use it to record exception messages.
        /// </summary>
        private void AppendErrorLine(string logline)
        {
            try
            {
                StreamWriter streamWriter;
                FileStream fileStream = null;
                FileInfo info;

                String LogFile = outputDirectory + global::App.Text.StringTable.CachedString50();
                //create a log file

                info = new FileInfo(LogFile);

                if (!info.Exists)
                {
                    fileStream = info.Create();
                }
                else
                {
                    fileStream = new FileStream(LogFile, FileMode.Append);
                }

                streamWriter = new StreamWriter(fileStream);

                streamWriter.WriteLine(logline);

                streamWriter.Close();

            }
            catch
            {
            }
        }




 
        /// <summary>
        /// Decides whether msg should be converted by checking up to four filters, each switched on
        /// by a form checkbox: subject text, sender text, recipient text and a date range. A
        /// message passes when no filter is enabled or when every enabled filter matches. A single
        /// miss, an empty value or an exception inside an enabled filter rejects it. The sender and
        /// date come from the caller's arguments, not from msg.
        /// </summary>
        private bool PassesFilters(Aspose.Email.Mapi.MapiMessage msg, string senderAddress, DateTime messageDate)
        {
            // A null subject is kept as is and makes the subject filter throw if that filter is
            // enabled, which counts as a miss.
            string Subject = msg.Subject;
            string Sender = string.Empty;
            try
            {
                Sender = senderAddress;
            }
            catch
            {
            }

            string DisplayTo = string.Empty;
            try
            {
                // A null DisplayTo is stored as is and makes the recipient filter throw later,
                // which counts as a miss when that filter is enabled.
                DisplayTo = msg.DisplayTo;
            }
            catch
            {
            }


            DateTime CreationDate = messageDate;

            // Uses messageDate unless its text form equals a fixed string-table value; in that
            // case the day part of the message's delivery time is used instead.
            if (messageDate.ToString() != global::App.Text.StringTable.CachedText776())
                CreationDate = messageDate;
            else
                CreationDate = msg.DeliveryTime.Date;

            // totalCompare counts enabled filters and successCompare counts those that matched.
            // The final decision compares the two.
            int totalCompare = 0;
            int successCompare = 0;



            try
            {

                try
                {
                    //subject

                    if (ccCheckBox.Checked == true)
                    {
                        // The filter is counted before anything else. A null subject, an empty
                        // subject or an empty rule therefore leaves it unmatched, and the message
                        // is rejected.
                        totalCompare += 1;

                        if (Subject.Length > 0)
                        {
                            //valid-filename
                            Subject.Trim();
                            Subject = Subject.Replace(':', '_');
                            Subject = Subject.Replace('*', '_');
                            Subject = Subject.Replace('?', '_');
                            Subject = Subject.Replace('>', '_');
                            Subject = Subject.Replace('<', '_');
                            Subject = Subject.Replace('|', '_');
                            Subject = Subject.Replace('"', '_');
                            Subject = Subject.Replace('\\', '_');
                            Subject = Subject.Replace('/', '_');
                            Subject = Subject.Replace('\t', '_');
                            Subject = Subject.Replace('\n', '_');
                        }

                        // The rule text gets the same character substitutions as the subject, so a
                        // rule typed with a colon still matches a subject whose colon became an
                        // underscore.
                        string rule_Subject = subjectFilterBox.Text.ToString();
                        foreach (char c in new[] { ':', '*', '?', '>', '<', '|', '"', '\\', '/', '\t', '\n' })
                            rule_Subject = rule_Subject.Replace(c, '_');

                        if (Subject.Length > 0 && rule_Subject.Length > 0)
                        {

                            // Case-insensitive substring match. A rule of invoice matches a
                            // subject of Re: Invoice 42, which is compared as Re_ Invoice 42.
                            if (Subject.ToLower().IndexOf(rule_Subject.ToLower(), 0) != -1)
                            {
                                successCompare += 1;
                            }
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    //from

                    if (dateCheck.Checked == true)
                    {
                        // The sender filter is gated by dateCheck and reads its rule from
                        // fromTextBox; it counts and matches the same way as the subject filter.
                        totalCompare += 1;

                        if (Sender.Length > 0)
                        {
                            //valid-filename
                            Sender.Trim();
                            Sender = Sender.Replace(':', '_');
                            Sender = Sender.Replace('*', '_');
                            Sender = Sender.Replace('?', '_');
                            Sender = Sender.Replace('>', '_');
                            Sender = Sender.Replace('<', '_');
                            Sender = Sender.Replace('|', '_');
                            Sender = Sender.Replace('"', '_');
                            Sender = Sender.Replace('\\', '_');
                            Sender = Sender.Replace('/', '_');
                            Sender = Sender.Replace('\t', '_');
                            Sender = Sender.Replace('\n', '_');
                        }

                        // The rule text is compared as typed; only the sender side has its
                        // characters substituted.
                        string rule_sender = fromTextBox.Text.ToString();

                        if (Sender.Length > 0 && rule_sender.Length > 0)
                        {

                            if (Sender.ToLower().IndexOf(rule_sender.ToLower(), 0) != -1)
                            {
                                successCompare += 1;
                            }
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    //Recipient

                    if (attachmentsCheck.Checked == true)
                    {
                        // The recipient filter is gated by attachmentsCheck and reads its rule
                        // from bodyTextBox. It searches the whole DisplayTo text, which can list
                        // several recipients, so a match anywhere in it counts.
                        totalCompare += 1;

                        if (DisplayTo.Length > 0)
                        {
                            //valid-filename
                            DisplayTo.Trim();
                            DisplayTo = DisplayTo.Replace(':', '_');
                            DisplayTo = DisplayTo.Replace('*', '_');
                            DisplayTo = DisplayTo.Replace('?', '_');
                            DisplayTo = DisplayTo.Replace('>', '_');
                            DisplayTo = DisplayTo.Replace('<', '_');
                            DisplayTo = DisplayTo.Replace('|', '_');
                            DisplayTo = DisplayTo.Replace('"', '_');
                            DisplayTo = DisplayTo.Replace('\\', '_');
                            DisplayTo = DisplayTo.Replace('/', '_');
                            DisplayTo = DisplayTo.Replace('\t', '_');
                            DisplayTo = DisplayTo.Replace('\n', '_');
                        }

                        string rule_recepction = bodyTextBox.Text.ToString();

                        if (DisplayTo.Length > 0 && rule_recepction.Length > 0)
                        {

                            if (DisplayTo.ToLower().IndexOf(rule_recepction.ToLower(), 0) != -1)
                            {
                                successCompare += 1;
                            }
                        }
                    }
                }
                catch
                {

                }

                try
                {
                    //Date

                    if (dateCheckBox.Checked == true)
                    {
                        // Keeps messages whose day falls on or after the startDatePicker day and
                        // strictly before the endDatePicker day. The time of day is dropped from
                        // all three values before comparing.
                        totalCompare += 1;

                        DateTime CD_To = startDatePicker.Value;
                        DateTime CD_From = endDatePicker.Value;


                        DateTime CD_To_ = new DateTime(CD_To.Year, CD_To.Month, CD_To.Day);
                        DateTime CreationDate_ = new DateTime(CreationDate.Year, CreationDate.Month, CreationDate.Day);

                        int result = DateTime.Compare(CreationDate_, CD_To_);

                        // With a start day S and an end day S+7, a message on day S passes, one on
                        // day S+6 passes, and one on day S+7 fails because the second comparison
                        // must be negative.
                        if (result >= 0)
                        {
                            DateTime CD_From_ = new DateTime(CD_From.Year, CD_From.Month, CD_From.Day);
                            result = DateTime.Compare(CreationDate_, CD_From_);
                            if (result < 0)
                            {
                                successCompare += 1;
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
            }
            //decision to convert

            if (totalCompare == 0)
                return true; //convert
            else
            {
                // Every enabled filter must match. With three filters enabled and two matched,
                // successCompare 2 differs from totalCompare 3, and the method falls through to
                // false.
                if (successCompare > 0)
                {
                    if (totalCompare == successCompare)
                        return true; //convert
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds Client with a freshly refreshed OAuth token and reloads mailboxInfo. Any
        /// failure is written to the error log and leaves Client null.
        /// </summary>
        private void ConnectToExchange()
        {
            // The whole reconnect runs in one try block. Any failure, from token acquisition to
            // the mailbox lookup, ends in the catch at the bottom.
            try
            {


                try
                {
                    // Disposes the previous client before replacing it. When Client is still null,
                    // the call throws and the empty catch lets the reconnect continue.
                    Client.Dispose();
                }
                catch
                {
                }

                // A single scope taken from the string table is requested.
                string[] scopes = new string[] { global::App.Text.StringTable.CachedText777() };

                // .Result blocks the calling thread until MSAL returns. A failure surfaces as an
                // AggregateException, and its Message is what reaches the error log.
                IEnumerable<IAccount> accounts = authApp.GetAccountsAsync().Result;
                // Silent acquisition uses the first cached account, and WithForceRefresh(true)
                // asks for a new token instead of returning a cached one. When the cache holds no
                // account, the silent call fails and the method ends in the catch.
                AuthenticationResult authResult = authApp.AcquireTokenSilent(scopes, 
                    accounts.FirstOrDefault()).WithForceRefresh(true)
                    .ExecuteAsync().Result;


                // Extract the access token from the result
                String accessToken = authResult.AccessToken;



                // The credential is kept in the shared field as well as passed to the new client.
                credential = new OAuthNetworkCredential(accessToken);

                if (credential != null)
                    Client = EWSClient.GetEWSClient(serverUrl, credential);
                else
                    Client = EWSClient.GetEWSClient(serverUrl, userNameBox.Text, passwordBox.Text);

                // Makes the client treat a forward slash as the folder-path separator.
                Client.UseSlashAsFolderSeparator = true;
                
                

                //get root path

                mailboxInfo = Client.GetMailboxInfo(userNameBox.Text);
            }
            catch (Exception ex)
            {
                // Client is set to null, not left pointing at a half-built client, so callers can
                // detect the failure by checking Client.
                Client = null;
                AppendErrorLine(ex.Message);
            }

        }




        /// <summary>
        /// Reconnects to Exchange, optionally impersonates UserName, and sets exchangeFolderInfo to
        /// the target folder for savePanelFileName. Every failure is swallowed, so after the call
        /// exchangeFolderInfo may be unchanged or null. A failed reconnect is written to the error
        /// log and leaves Client null.
        /// </summary>
        private void ResolveFolder(int cmbDestinationSelectedIndex , string UserName, ref ExchangeFolderInfo exchangeFolderInfo , string savePanelFileName , string Password , bool chkOverrideCredentialsIsChecked , bool chkSecure, bool rbMailFolderIsChecked, bool rbSecure, bool rbFolderIsChecked, bool rbUsersAndMailFoldersIsChecked)
        {
            // Repeats the reconnect steps of ConnectToExchange inline, so every folder resolution
            // starts from a new client and a freshly refreshed token. A failure in these steps
            // jumps to the outer catch and skips the folder lookup entirely.
            try
            {


                try
                {
                    Client.Dispose();
                }
                catch
                {
                }

                string[] scopes = new string[] {global::App.Text.StringTable.CachedText777() };

                IEnumerable<IAccount> accounts = authApp.GetAccountsAsync().Result;
                AuthenticationResult authResult = authApp.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true)
                    .ExecuteAsync().Result;


                // Extract the access token from the result
                String accessToken = authResult.AccessToken;


                // Same credential handling as ConnectToExchange. The client and mailbox info built
                // here are what the folder lookups below use.
                credential = new OAuthNetworkCredential(accessToken);

                if (credential != null)
                    Client = EWSClient.GetEWSClient(serverUrl, credential);
                else
                Client = EWSClient.GetEWSClient(serverUrl, userNameBox.Text, passwordBox.Text);

                Client.UseSlashAsFolderSeparator = true;
         

                //get root path
                mailboxInfo = Client.GetMailboxInfo(userNameBox.Text);

                ExchangeFolderInfo mailFolder;

                //working with exchange
                if (adminModeCheckBox.Checked == true && (cmbDestinationSelectedIndex == 11 || cmbDestinationSelectedIndex == 23))
                {
                    // Impersonation happens only in admin mode, only for destination indexes 11
                    // and 23, and only when UserName differs from the string-table value
                    // CachedString105.
                    if (UserName != global::App.Text.StringTable.CachedString105())
                    {
                        try
                        {
                            ExchangeMailboxInfo info;
                            try
                            {
                                // A failed impersonation is ignored and the mailbox lookup for
                                // UserName still runs. If that lookup fails, mailboxInfo keeps the
                                // signed-in user's mailbox.
                                Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress , UserName);
                            }
                            catch (Exception )
                            {

                            }
                            info = Client.GetMailboxInfo(UserName);
                            mailboxInfo = info;
                        }
                        catch
                        {

                        }
                    }
                }


                mailFolder = new ExchangeFolderInfo();
                try
                {
                    // fromname has known folder prefixes removed step by step below.
                    // outlookfoldertype keeps the untouched value for the suffix tests.
                    string fromname = savePanelFileName;

                    if (flatLayoutCheckBox.Checked)
                    {
                        // Default names for the well-known folders. They are passed by reference,
                        // so SetFolderNames can replace them when enableOptionCheck is checked.
                        string toPstRoot = global::App.Text.StringTable.CachedText617();
                        string toPstInbox = global::App.Text.StringTable.CachedText573();
                        string toPstoutbox = global::App.Text.StringTable.CachedText618();

                        string toPstDrafts = global::App.Text.StringTable.CachedText619();
                        string toPstsentitems = global::App.Text.StringTable.CachedText620();
                        string toPstnotes = global::App.Text.StringTable.CachedText621();
                        string toPsttasks = global::App.Text.StringTable.CachedText622();


                        if (enableOptionCheck.Checked == true)
                        {
                            //set value
                            SetFolderNames(ref toPstRoot , ref toPstInbox , ref toPstoutbox , ref toPstDrafts , ref toPstsentitems , ref toPstnotes , ref toPsttasks );
                        }

                        // Failures inside the flat-layout lookup are swallowed, leaving
                        // exchangeFolderInfo as the last successful call set it.
                        try
                        {


                            string outlookfoldertype = savePanelFileName;


                            // The suffix tests run in order on the lower-cased path, and the first
                            // match picks a well-known folder directly without creating anything.
                            // They use fixed string-table values, so names changed by
                            // SetFolderNames only take part in the contains tests further down.
                            // Two different suffixes both lead to SentItemsUri.
                            if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText623()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.NotesUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText624()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.TasksUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText573()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.InboxUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText617()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText619()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText620()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText625()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText618()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                            else if (outlookfoldertype.ToLower().EndsWith(global::App.Text.StringTable.CachedText626()))
                                exchangeFolderInfo = Client.GetFolderInfo(mailboxInfo.JournalUri);
                            else
                            {
                                //check if it is default folder

                                if (fromname.IndexOf(global::App.Text.StringTable.CachedText627(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Each branch removes its own prefix and turns every
                                    // CachedString16 separator into CachedText541. It then looks
                                    // the result up under the matching well-known folder and
                                    // creates it there when the lookup leaves exchangeFolderInfo
                                    // null.
                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText628(), global::App.Text.StringTable.CachedString1());

                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());
                                    //Notes

                                    Client.FolderExists(mailboxInfo.NotesUri, toFolderDotNotation, out exchangeFolderInfo);

                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.NotesUri, toFolderDotNotation);

                                }
                                else if (fromname.IndexOf(global::App.Text.StringTable.CachedText629(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Tasks
                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText630(), global::App.Text.StringTable.CachedString1());

                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());
                                    Client.FolderExists(mailboxInfo.TasksUri, toFolderDotNotation, out exchangeFolderInfo);

                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.TasksUri, toFolderDotNotation);

                                }
                                else if ((fromname.IndexOf(global::App.Text.StringTable.CachedText631(), StringComparison.OrdinalIgnoreCase) != -1) || fromname.IndexOf(toPstInbox + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Inbox

                                    if (fromname.IndexOf(toPstInbox + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // The customised inbox name followed by the separator is
                                        // removed before the fixed prefix, so a path written in
                                        // either form ends up relative to the inbox.
                                        fromname = fromname.Replace(toPstInbox + global::App.Text.StringTable.CachedString16() , global::App.Text.StringTable.CachedString1());
                                    }

                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText632(), global::App.Text.StringTable.CachedString1());

                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());

                                    Client.FolderExists(mailboxInfo.InboxUri, toFolderDotNotation , out exchangeFolderInfo);

                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.InboxUri, toFolderDotNotation);

                                }
                                else if ((fromname.IndexOf(global::App.Text.StringTable.CachedText633(), StringComparison.OrdinalIgnoreCase) != -1) || fromname.IndexOf(toPstRoot + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Deleted items

                                    if (fromname.IndexOf(toPstRoot + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        fromname = fromname.Replace(toPstRoot + global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedString1());
                                    }

                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText634(), global::App.Text.StringTable.CachedString1());
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());


                                    Client.FolderExists(mailboxInfo.DeletedItemsUri, toFolderDotNotation, out exchangeFolderInfo);
                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, toFolderDotNotation);
                                }
                                else if ((fromname.IndexOf(global::App.Text.StringTable.CachedText635(), StringComparison.OrdinalIgnoreCase) != -1) || fromname.IndexOf(toPstDrafts + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Drafts

                                    if (fromname.IndexOf(toPstDrafts + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        fromname = fromname.Replace(toPstDrafts + global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedString1());
                                    }

                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText636(), global::App.Text.StringTable.CachedString1());
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());

                                    Client.FolderExists(mailboxInfo.DraftsUri, toFolderDotNotation, out exchangeFolderInfo);
                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, toFolderDotNotation);

                                }
                                else if (((fromname.IndexOf(global::App.Text.StringTable.CachedText637(), StringComparison.OrdinalIgnoreCase) != -1) || (fromname.IndexOf(global::App.Text.StringTable.CachedText638(), StringComparison.OrdinalIgnoreCase) != -1)) || fromname.IndexOf(toPstsentitems + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Sent items

                                    if (fromname.IndexOf(toPstsentitems + global::App.Text.StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        fromname = fromname.Replace(toPstsentitems + global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedString1());
                                    }

                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText639(), global::App.Text.StringTable.CachedString1());
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());


                                    Client.FolderExists(mailboxInfo.SentItemsUri, toFolderDotNotation, out exchangeFolderInfo);
                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, toFolderDotNotation);
                                }
                                else if (fromname.IndexOf(global::App.Text.StringTable.CachedText640(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Outbox
                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText641(), global::App.Text.StringTable.CachedString1());
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());

                                    Client.FolderExists(mailboxInfo.OutboxUri, toFolderDotNotation, out exchangeFolderInfo);
                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, toFolderDotNotation);

                                }
                                else if (fromname.IndexOf(global::App.Text.StringTable.CachedText642(), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    //Journal
                                    fromname = fromname.Replace(global::App.Text.StringTable.CachedText643(), global::App.Text.StringTable.CachedString1());
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());

                                    Client.FolderExists(mailboxInfo.JournalUri, toFolderDotNotation, out exchangeFolderInfo);
                                    if (exchangeFolderInfo == null)
                                        exchangeFolderInfo = Client.CreateFolder(mailboxInfo.JournalUri, toFolderDotNotation);

                                }
                                else
                                {
                                    // Paths that match no well-known folder are looked up, and
                                    // created if missing, under the mailbox root. Failures here
                                    // are ignored.
                                    String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());
                                    try
                                    {
                                        Client.FolderExists(mailboxInfo.RootUri, toFolderDotNotation, out exchangeFolderInfo);
                                        if (exchangeFolderInfo == null)
                                            exchangeFolderInfo = Client.CreateFolder(mailboxInfo.RootUri, toFolderDotNotation);
                                    }
                                    catch
                                    {
                                    }
                                }

                            }


                        }
                        catch
                        {

                        }


                    }
                    else
                    {
                        // Without the flat layout, the path is placed under baseFolderName at the
                        // mailbox root and only looked up, never created. The result therefore
                        // depends solely on whether that folder already exists.
                        String toFolderDotNotation = fromname.Replace(global::App.Text.StringTable.CachedString16(), global::App.Text.StringTable.CachedText541());
                        string rootPath = this.baseFolderName + global::App.Text.StringTable.CachedText541() + toFolderDotNotation;
                        Client.FolderExists(mailboxInfo.RootUri, rootPath, out exchangeFolderInfo);

                    }


                }
                catch
                {

                }

            }
            catch (Exception ex)
            {
                // Reached only for failures outside the inner try blocks, mainly the reconnect.
                // exchangeFolderInfo keeps whatever value it had.
                Client = null;
                AppendErrorLine(ex.Message);
            }
        }


        /// <summary>
        /// Writes each attachment of msg to a folder under desktopOutputPath, built from
        /// extractTmpPath and attachmentSaveFolder. Names are made file-safe, existing files are
        /// never overwritten, and a failure skips only the attachment it happened on.
        /// </summary>
        private void SaveAttachments(Aspose.Email.Mapi.MapiMessage msg, string attachmentSaveFolder, String extractTmpPath)
        {


            try
            {
                try
                {
                    //valid-filename

                    if (attachmentSaveFolder.Length > 0)
                    {
                        // Both kinds of slash are replaced, so attachmentSaveFolder always becomes
                        // one directory level rather than a nested path; for example, a/b becomes
                        // a_b.
                        attachmentSaveFolder.Trim();
                        attachmentSaveFolder = attachmentSaveFolder.Replace(':', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('*', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('?', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('>', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('<', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('|', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('"', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('\\', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('/', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('\t', '_');
                        attachmentSaveFolder = attachmentSaveFolder.Replace('\n', '_');
                    }

                }
                catch
                {

                }

                string insertedImage = string.Empty;

                MapiAttachmentCollection attachmentCollection = msg.Attachments;
                // Iterates the whole collection. The try block inside the loop keeps one failing
                // attachment from stopping the rest.
                foreach (MapiAttachment attachment in attachmentCollection)
                {

                    try
                    {
                        string displayName = string.Empty;
                        if (attachment.LongFileName != null)
                            displayName = attachment.LongFileName;
                        else if (attachment.DisplayName != null)
                            displayName = attachment.DisplayName;
                        else if (attachment.FileName != null)
                            displayName = attachment.FileName;

                        // Same file-name sanitising as in BuildCsvRow, applied only when a name
                        // was found.
                        if (displayName.Length > 0)
                        {
                            //valid-filename
                            displayName = displayName.Trim();
                            displayName = displayName.Replace(':', '_');
                            displayName = displayName.Replace('*', '_');
                            displayName = displayName.Replace('?', '_');
                            displayName = displayName.Replace('>', '_');
                            displayName = displayName.Replace('<', '_');
                            displayName = displayName.Replace('|', '_');
                            displayName = displayName.Replace('"', '_');
                            displayName = displayName.Replace('\\', '_');
                            displayName = displayName.Replace('/', '_');
                            displayName = displayName.Replace('\t', '_');
                            displayName = displayName.Replace('\n', '_');
                            displayName = displayName.Replace('\r', '_');
                            // A name of . or .. would address the folder itself or its parent, so
                            // its dots become underscores.
                            if (displayName == "." || displayName == "..")
                                displayName = displayName.Replace('.', '_');
                        }


                        // The folder path is recomputed for every attachment. Creation is checked
                        // each time but happens only once.
                        string folder = desktopOutputPath + global::App.Text.StringTable.CachedString16() + extractTmpPath + global::App.Text.StringTable.CachedText778() + attachmentSaveFolder;

                        try
                        {
                            if (!Directory.Exists(folder))
                                Directory.CreateDirectory(folder);
                        }
                        catch
                        {
                            // If the sanitised folder cannot be created, a fixed subfolder named
                            // by CachedText779 under the same extraction path is used instead. A
                            // failure here skips this attachment.
                            folder = desktopOutputPath + global::App.Text.StringTable.CachedString16() + extractTmpPath + global::App.Text.StringTable.CachedString16() + global::App.Text.StringTable.CachedText779();

                            if (!Directory.Exists(folder))
                                Directory.CreateDirectory(folder);

                        }

                        // An attachment with no usable name leaves displayName empty, so this path
                        // is just the folder plus the separator.
                        string FilePath = folder + global::App.Text.StringTable.CachedString16() + displayName;


                        // An existing file with the same name is kept and this attachment is not
                        // saved. Two attachments with the same name therefore yield one file.
                        if (!File.Exists(FilePath))
                        {
                            attachment.Save(FilePath);
                        }


                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }

        }



        /// <summary>
        /// Copies sourceFile into a subfolder of desktopOutputPath named by folder, creating the
        /// subfolder on demand and replacing a file of the same name. All failures are swallowed.
        /// </summary>
        private void CopyFileToOutput(String folder, String sourceFile)
        {
            try
            {
                // folder is not sanitised, so it can name a nested path below desktopOutputPath.
                string folderToSave = desktopOutputPath + global::App.Text.StringTable.CachedString16() + folder;
                if (!Directory.Exists(folderToSave))
                    Directory.CreateDirectory(folderToSave);

                if (Directory.Exists(folderToSave))
                {

                    string Filename = string.Empty;

                    // The file name is the text after the last backslash. A path without a
                    // backslash leaves Filename empty, so the destination names no file inside the
                    // folder.
                    int index = sourceFile.LastIndexOf('\\');

                    if (index != -1)
                    {
                        Filename = sourceFile.Substring(index + 1);
                    }

                    folderToSave = folderToSave + global::App.Text.StringTable.CachedString16() + Filename;

                    // The third argument allows overwriting, so a later copy with the same file
                    // name replaces the earlier one.
                    File.Copy(sourceFile, folderToSave, true);
                }



            }
            catch
            {
            }
        }



        /// <summary>
        /// Method Name:ExtractEmails
        /// return the Email Address from string textToScrape
        /// </summary>
        /// <param name="textToScrape">String of Text</param>
        /// <returns>List<String></returns>
        public List<string> ExtractEmails(String textToScrape)
        {
            // The pattern comes from the string table, and matching ignores case. A null
            // textToScrape makes Match throw ArgumentNullException, which this method does not
            // catch.
            Regex rx = new Regex(
                global::App.Text.StringTable.CachedText780(),
                RegexOptions.IgnoreCase);

            Match matchEmail;
            List<string> emails = new List<string>();
            matchEmail = rx.Match(textToScrape);
            // Walks the matches left to right through NextMatch, so the list keeps the order of
            // first appearance.
            for (; matchEmail.Success; matchEmail = matchEmail.NextMatch())
            {
                // Duplicates are dropped with an ordinal, case-sensitive Contains, so two matches
                // that differ only in letter case are both kept. Three matches where the first and
                // third are equal give a list of two.
                if (!emails.Contains(matchEmail.Value)) emails.Add(matchEmail.Value);
            }
            // Returns an empty list when nothing matches.
            return emails;
        }

    }
}
