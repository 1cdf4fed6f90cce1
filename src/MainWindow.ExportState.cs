/*
 * Converts one source message, picked by index from Progress.Listing.MessageIds, into the output
 * that Progress.Listing.Context.Offset selects. The output is either an add to Context.Folder, a
 * per-message file (MSG, EML, HTML or MHTML, PDF, TIFF, RTF, DOC, header-plus-body text or image),
 * a record appended to a shared mbox, CSV, vCard or address file, or an upload through Microsoft
 * Graph, Gmail, IMAP, Exchange or a Notes database. Each call checks cancellation and the file
 * suffix, assigns an item number, loads the file with Aspose.Email, builds one MapiMessage from it
 * and applies the optional filters before it branches on Offset. A success increments
 * Listing.NextIndex, and a recorded failure adds the index to ProcessedIds and the path to Errors,
 * at most once per index. Concurrent calls share Interlocked counters, the window's folderLock,
 * writerLock and notesLock, and its connection and thread semaphores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Text;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
	    private sealed partial class ExportState
	    {
	        /// <summary>
	        /// Handles a single index. The (int, ParallelLoopState) signature is the shape of a
	        /// Parallel.For body. Shared counters go through Interlocked and shared writers sit
	        /// behind locks, so several calls can run at once. Nothing is returned: results show up
	        /// as NextIndex increments, entries in ProcessedIds and Errors, files under
	        /// Context.ServerPath or remote uploads, and progress calls on the window.
	        /// </summary>
	        internal void ConvertMessage(int index, System.Threading.Tasks.ParallelLoopState loopState)
	        {
	            // Two cancellation sources are honoured. One is the token held by this state. The
	            // other is the window's cancelRequested flag, which the upload branches further
	            // down set when the user picks Abort. Either one ends the call before any file is
	            // read, so no message after a cancel is loaded.
	            if (CancelToken.IsCancellationRequested || Progress.Listing.Context.Window.cancelRequested)
	            {
	                // Stop tells the parallel loop to start no further iterations. Iterations
	                // already running carry on until they reach one of their own cancellation
	                // checks, such as ThrowIfCancelled or a semaphore Wait on the token.
	                loopState.Stop();
	                return;
	            }

	            // When showExtraMessage is set, work ends once the shared ItemIndex has reached
	            // 25. Every later call returns here without reporting progress, logging an error
	            // or counting NextIndex. Volatile.Read is used because other threads change
	            // ItemIndex through Interlocked.Increment, and a plain read could see an old
	            // cached value.
	            if (Progress.Listing.Context.Window.showExtraMessage && Volatile.Read(ref Progress.Listing.Context.ItemIndex) >= 25) { return; }

	            // MessageIds holds the source file paths, indexed by the loop index. originalPath
	            // keeps that path for BuildOutputFileName, for CopyFileToOutput in the Graph
	            // branch and for the source-name parsing in the save-to-disk branch.
	            string sourcePath = Progress.Listing.MessageIds[index];
	            string originalPath = sourcePath;

	            // ext is the whole lowercased path, not just its extension, so the EndsWith tests
	            // compare the path's ending without regard to case. The same value later decides
	            // whether attachments are rebuilt after loading.
	            string ext = sourcePath.ToLowerInvariant();
	            // A path that ends in none of the three accepted suffixes is skipped silently. It
	            // gets no item number, no progress report and no entry in Errors, so the caller
	            // sees it neither as done nor as failed.
	            if (
	                !ext.EndsWith(StringTable.CachedText855()) &&
	                !ext.EndsWith(StringTable.CachedText856()) &&
	                !ext.EndsWith(StringTable.CachedText857()))
	                return;

	            // itemNumber stays 0 unless Progress.Counter is 1. It feeds the collision
	            // suffixes, temp file names and attachment-name prefixes below, so when Counter
	            // has any other value all those names carry 0.
	            int itemNumber = 0;
	            if (Progress.Counter == 1)
	            {
	                // Interlocked.Increment returns the new value. Starting from an ItemIndex of
	                // 0, the first message gets number 1 and the next gets 2, and no two threads
	                // receive the same number.
	                itemNumber = Interlocked.Increment(ref Progress.Listing.Context.ItemIndex);
	                // The window gets the item number as progress. The else branch passes -1
	                // instead, and that is what the window receives whenever Counter is not 1.
	                Progress.Listing.Context.Window.ReportProgress(itemNumber);
	            }
	            else { Progress.Listing.Context.Window.ReportProgress(-1); }

	            try
	            {
	                // itemCount is raised alongside ItemIndex only when Counter is 1. The
	                // surrounding try discards any exception, so counting can never stop the
	                // conversion.
	                if (Progress.Counter == 1) { ++Progress.Listing.Context.Window.itemCount; }
	            }
	            catch { }

	            // When Counter is above 1, the status line is formatted from the loop index and
	            // Counter - 1. For example, index 7 with Counter 3 fills the two placeholders with
	            // 7 and 2. A failure to format or show the status is ignored.
	            if (Progress.Counter > 1)
	            {
	                try
	                {
	                    string status = String.Format(StringTable.GetString1042(), index, Progress.Counter - 1);
	                    Progress.Listing.Context.Window.SetStatusMessage(status, false);
	                }
	                catch { }
	            }

	            // Everything from here on runs under one try. An OperationCanceledException,
	            // raised by ThrowIfCancelled or by a semaphore Wait on the token, stops the loop.
	            // Any other exception that a branch does not catch itself is recorded as a failed
	            // message by the general handler at the bottom.
	            try   // MAIN BEGIN
	            {

	                // CANCEL CHECK
	                Progress.Listing.Context.Window.ThrowIfCancelled(CancelToken);

	                // The loaded message is disposed when this block ends, including on the early
	                // returns in the filter check and the Gmail branch. sourceMessage and mail
	                // below are the same object, so changes made through mail, such as clearing
	                // attachments or setting BodyEncoding, also change sourceMessage, which the
	                // Offset 13 branch passes on.
	                using (Aspose.Email.MailMessage sourceMessage = Aspose.Email.MailMessage.Load(sourcePath))
	                {
	                    // Attachments are rebuilt only for files ending in the second accepted
	                    // suffix, and only when Aspose already reports at least one attachment.
	                    // Other files keep their attachments exactly as loaded.
	                    if (ext.EndsWith(StringTable.CachedText856()))
	                    {
	                        if (sourceMessage.Attachments != null && sourceMessage.Attachments.Count > 0)
	                        {
	                            try
	                            {
	                                var attachmentPaths = new List<String>();
	                                try
	                                {
	                                    // AppleMailHelper.GetAttachments returns a list of
	                                    // attachment file paths for the source file. An empty list
	                                    // leaves the loaded attachments untouched; a non-empty one
	                                    // replaces them completely.
	                                    attachmentPaths = AppleMailHelper.GetAttachments(sourcePath);
	                                    if (attachmentPaths.Count > 0)
	                                    {
	                                        // The collection is cleared before the new files are
	                                        // added. A path that fails to load as an Attachment is
	                                        // simply dropped, so the message can end up with fewer
	                                        // attachments than there are paths. Exceptions at
	                                        // every level here are swallowed, so this step never
	                                        // fails the message.
	                                        sourceMessage.Attachments.Clear();
	                                        for (int i = 0; i < attachmentPaths.Count; ++i)
	                                        {
	                                            try
	                                            {
	                                                Aspose.Email.Attachment attachment = new Aspose.Email.Attachment(attachmentPaths[i]);
	                                                sourceMessage.Attachments.Add(attachment);
	                                            }
	                                            catch { }
	                                        }
	                                    }
	                                }
	                                catch { }
	                            }
	                            catch { }
	                        }
	                    }

	                    // One MapiMessage, built with Unicode conversion options, serves the
	                    // filters, output naming, header text, Notes fields, attachment saving,
	                    // CSV rows and contact detection. It is disposed with the rest of this
	                    // block.
	                    using (Aspose.Email.Mapi.MapiMessage mapi = Aspose.Email.Mapi.MapiMessage.FromMailMessage(sourceMessage, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat))
	                    {
	                        // DeliveryTime is overwritten with ClientSubmitTime. Every later
	                        // header line that reads mapi.DeliveryTime therefore shows the submit
	                        // time. If either property cannot be read or set, DeliveryTime keeps
	                        // its converted value.
	                        try { mapi.DeliveryTime = mapi.ClientSubmitTime; } catch { }

	                        // Filter check
	                        Aspose.Email.MailMessage mail = sourceMessage;
	                        bool passes = true;
	                        // Filters run only while advancedCheck is ticked. PassesFilters
	                        // receives the MAPI message, the sender text and the date. Any
	                        // exception, including one from a null From, counts as a pass, so a
	                        // message is dropped only when the filter returns false.
	                        if (Progress.Listing.Context.Window.advancedCheck.Checked)
	                        {
	                            try { passes = Progress.Listing.Context.Window.PassesFilters(mapi, mail.From.ToString(), mail.Date); } catch { passes = true; }
	                        }
	                        // A filtered-out message returns without touching NextIndex or Errors.
	                        // It also skips the processedCount increment at the end of the main
	                        // block, so it does not count toward the periodic garbage collection.
	                        if (!passes) { return; }

	                        // Each Offset value picks one output branch. Values 0 to 13 and
	                        // several higher ones have their own blocks; any other value falls to
	                        // the final else, which only counts NextIndex.
	                        if (Progress.Listing.Context.Offset == 0)  // outlook begin
	                        {
	                            // CANCEL CHECK
	                            if (!Monitor.TryEnter(Progress.Listing.Context.Window.folderLock, 100))
	                            {
	                                // CANCEL CHECK
	                                Progress.Listing.Context.Window.ThrowIfCancelled(CancelToken);
	                                // The lock is first tried for 100 ms. Only if that times out
	                                // is cancellation checked, and then the thread waits on
	                                // folderLock with no time limit. A cancelled run can therefore
	                                // leave before queueing behind a long AddMessage on another
	                                // thread.
	                                Monitor.Enter(Progress.Listing.Context.Window.folderLock);
	                            }

	                            try
	                            {
	                                // CANCEL CHECK
	                                Progress.Listing.Context.Window.ThrowIfCancelled(CancelToken);

	                                // Context.Folder is shared by every thread, so AddMessage runs
	                                // under folderLock. The cancellation check just before it
	                                // means that, once cancelled, a thread holding the lock adds
	                                // nothing more.
	                                Progress.Listing.Context.Folder.AddMessage(mapi);
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            finally
	                            {
	                                // Exiting in finally releases folderLock even when
	                                // ThrowIfCancelled or AddMessage throws, before the exception
	                                // reaches the outer handlers. Without it, every other thread
	                                // would block forever at Monitor.Enter.
	                                Monitor.Exit(Progress.Listing.Context.Window.folderLock);
	                            }
	                        }   // outlook end

	                        // MSG CONVERSION begin
	                        else if (Progress.Listing.Context.Offset == 1)
	                        {
	                            // BuildOutputFileName derives the file name without extension from
	                            // the MAPI message, the mail, the item number and the source path.
	                            // Most file-writing branches below use the same call, so its
	                            // result decides the output names across formats.
	                            string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                            string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1043());

	                            // If the plain name already exists, one alternative built from the
	                            // format string, baseName and itemNumber is used. That alternative
	                            // is not checked again before saving.
	                            if (System.IO.File.Exists(targetPath))
	                            {
	                                targetPath = System.IO.Path.Combine(
	                                    Progress.Listing.Context.ServerPath,
	                                    string.Format(StringTable.GetString1044(), baseName, itemNumber)
	                                );
	                            }
	                            // Paths of 245 characters or more go to PathLimiter.EnsureMaxPath,
	                            // which is handed the unsuffixed name. A collision suffix added
	                            // just above is therefore not part of its input. An empty result
	                            // keeps the path unchanged.
	                            if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1043()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }
	                            // The MSG is written from mail, the Aspose MailMessage, in Unicode
	                            // Outlook format with PreserveOriginalDates set. It is not written
	                            // from the MapiMessage built earlier.
	                            Aspose.Email.MsgSaveOptions msgOptions = new Aspose.Email.MsgSaveOptions(Aspose.Email.MailMessageSaveType.OutlookMessageFormatUnicode) { PreserveOriginalDates = true };
	                            mail.Save(targetPath, msgOptions);

	                            // Success is counted only after Save returns. If Save throws, the
	                            // general handler at the bottom records the message instead,
	                            // because this branch has no try of its own.
	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }   // MSG CONVERSION end

	                        // EML BEGIN
	                        else if (Progress.Listing.Context.Offset == 2)
	                        {
	                            // The EML branch uses the same naming, collision and length steps
	                            // as the MSG branch, but with the first accepted source suffix as
	                            // its extension and its own collision format.
	                            string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                            string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.CachedText855());

	                            if (System.IO.File.Exists(targetPath))
	                            {
	                                targetPath = System.IO.Path.Combine(
	                                    Progress.Listing.Context.ServerPath,
	                                    string.Format(StringTable.GetString1045(), baseName, itemNumber)
	                                );
	                            }
	                            if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.CachedText855()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }
	                            // For ConversionMode 3 an extra suffix is added after the length
	                            // check. The final path can therefore be longer than what
	                            // EnsureMaxPath returned.
	                            if (Progress.Listing.Context.Window.ConversionMode == 3) { targetPath += StringTable.GetString1046(); }

	                            // The file is saved with Aspose's default EML options. No file
	                            // timestamps are set here, unlike in the Offset 9 branch.
	                            mail.Save(targetPath, Aspose.Email.SaveOptions.DefaultEml);

	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }   // HTML BEGIN
	                        else if (Progress.Listing.Context.Offset == 3)
	                        {
	                            // Force UTF-8 on the Aspose message body
	                            try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }

	                            // BodyEncoding is set to UTF-8 just above, before the name is
	                            // built, so the setting applies to both the MHTML save and the
	                            // HTML export in this branch. A failure to set it is ignored.
	                            string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                            // HTML families
	                            if (Progress.Listing.Context.Window.ConversionMode == 7)
	                            {
	                                // ConversionMode 7 writes the message as MHTML with Aspose's
	                                // default MHTML options. This path has a collision check but
	                                // no PathLimiter step.
	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1047());
	                                if (System.IO.File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1048(), baseName, itemNumber)
	                                    );
	                                }
	                                mail.Save(targetPath, Aspose.Email.SaveOptions.DefaultMhtml);
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            else
	                            {
	                                // Export the HTML of the message body from Aspose
	                                string bodyHtml;
	                                try
	                                {
	                                    // The body is first exported to memory and decoded as
	                                    // UTF-8. If that throws, the message is saved to a temp
	                                    // file named from itemNumber in tempFolder, read back as
	                                    // UTF-8 and deleted. An exception in this fallback is not
	                                    // caught here and ends in the general handler.
	                                    using (var ms = new System.IO.MemoryStream())
	                                    {
	                                        mail.Save(ms, Aspose.Email.SaveOptions.DefaultHtml);
	                                        bodyHtml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
	                                    }
	                                }
	                                catch
	                                {
	                                    string tempHtmlPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, string.Format(StringTable.GetString1049(), itemNumber));
	                                    mail.Save(tempHtmlPath, Aspose.Email.SaveOptions.DefaultHtml);
	                                    bodyHtml = System.IO.File.ReadAllText(tempHtmlPath, System.Text.Encoding.UTF8);
	                                    try { System.IO.File.Delete(tempHtmlPath); } catch { }
	                                }

	                                // The header is built field by field, each in its own try, so
	                                // a field that throws is left out while the others still
	                                // appear. Values pass through HtmlEncode, so characters such
	                                // as < and & in names or subjects are written as entities and
	                                // cannot break the markup.
	                                var sbHeader = new System.Text.StringBuilder(8192);
	                                sbHeader.Append(StringTable.GetString1050());

	                                // Prefer the item-based delivery time for received/sent date
	                                try
	                                {
	                                    // DeliveryTime, which already holds the submit time, is
	                                    // preferred. mail.Date is used only if reading
	                                    // DeliveryTime throws. The line is left out when the
	                                    // resulting text is empty.
	                                    string sent = StringTable.CachedString1();
	                                    try { sent = mapi.DeliveryTime.ToString(); }
	                                    catch { sent = mail.Date.ToString(); }
	                                    if (!string.IsNullOrEmpty(sent))
	                                        sbHeader.Append(StringTable.GetString1051()).Append(System.Net.WebUtility.HtmlEncode(sent)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                try
	                                {
	                                    // Address text goes through NormalizePath before encoding.
	                                    // A null From falls back to CachedString1, and the From
	                                    // line is written only if the normalized text is not
	                                    // empty. To follows the same rule.
	                                    string from = NormalizePath(mail.From?.ToString() ?? StringTable.CachedString1());
	                                    if (from.Length > 0) sbHeader.Append(StringTable.GetString1053()).Append(System.Net.WebUtility.HtmlEncode(from)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                try
	                                {
	                                    string toList = NormalizePath(mail.To?.ToString() ?? StringTable.CachedString1());
	                                    if (toList.Length > 0) sbHeader.Append(StringTable.GetString1054()).Append(System.Net.WebUtility.HtmlEncode(toList)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                try
	                                {
	                                    string cc = NormalizePath(mail.CC?.ToString() ?? StringTable.CachedString1());
	                                    // Unlike From and To, the Cc and Bcc lines depend on the
	                                    // collection having entries, not on the length of the
	                                    // formatted text. A null collection throws inside the try
	                                    // and the line is left out.
	                                    if (mail.CC != null && mail.CC.Count > 0) sbHeader.Append(StringTable.GetString1055()).Append(System.Net.WebUtility.HtmlEncode(cc)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                try
	                                {
	                                    string bcc = NormalizePath(mail.Bcc?.ToString() ?? StringTable.CachedString1());
	                                    if (mail.Bcc != null && mail.Bcc.Count > 0) sbHeader.Append(StringTable.GetString1056()).Append(System.Net.WebUtility.HtmlEncode(bcc)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                try
	                                {
	                                    string subject = mail.Subject ?? StringTable.CachedString1();
	                                    if (subject.Length > 0) sbHeader.Append(StringTable.GetString1057()).Append(System.Net.WebUtility.HtmlEncode(subject)).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                // Attachments (names only)
	                                try
	                                {
	                                    var attNames = new List<string>();
	                                    // A second MapiMessage is built from mail only to list
	                                    // attachment names, and it is disposed right away. Each
	                                    // name is the first non-null of LongFileName, DisplayName
	                                    // and FileName; empty names are dropped.
	                                    using (var mm = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat))
	                                    {
	                                        foreach (var att in mm.Attachments)
	                                        {
	                                            string name = att.LongFileName ?? att.DisplayName ?? att.FileName ?? StringTable.CachedString1();
	                                            if (!string.IsNullOrEmpty(name)) attNames.Add(name);
	                                        }
	                                    }
	                                    // Names are joined with the shared separator and encoded
	                                    // as one string. Three attachments give one line: name1,
	                                    // separator, name2, separator, name3.
	                                    if (attNames.Count > 0)
	                                        sbHeader.Append(StringTable.GetString1058()).Append(System.Net.WebUtility.HtmlEncode(string.Join(StringTable.CachedText774(), attNames))).Append(StringTable.GetString1052());
	                                }
	                                catch { }

	                                // The header block is closed, the exported body HTML follows
	                                // unchanged, and the closing markup ends the document.
	                                sbHeader.Append(StringTable.CachedText781());

	                                sbHeader.Append(bodyHtml);
	                                sbHeader.Append(StringTable.CachedText816());

	                                string html = sbHeader.ToString();

	                                // This replacement runs over the whole assembled document,
	                                // header text included, not only over the exported body.
	                                html = html.Replace(StringTable.GetString1059(), StringTable.GetString1060());

	                                // The HTML file is written as UTF-8 with the same single-step
	                                // collision rule. This branch does not pass long paths to
	                                // PathLimiter.
	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1061());

	                                if (System.IO.File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1062(), baseName, itemNumber)
	                                    );
	                                }

	                                System.IO.File.WriteAllText(targetPath, html, System.Text.Encoding.UTF8);

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }

	                        }   // MBOX begin
	                        else if (Progress.Listing.Context.Offset == 4)
	                        {
	                            // mboxWriter is one writer shared by all threads, so WriteMessage
	                            // runs under writerLock. Messages appear in the mbox in the order
	                            // that threads get the lock, which need not match index order.
	                            lock (Progress.Listing.Context.Window.writerLock)
	                            {
	                                Progress.Listing.Context.Window.mboxWriter.WriteMessage(mail);
	                            }

	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }   // PDF begin
	                        else if (Progress.Listing.Context.Offset == 5)
	                        {
	                            // The PDF branch has its own try, so any failure in it is recorded
	                            // here and never reaches the general handler. The message still
	                            // counts toward processedCount below.
	                            try
	                            {
	                                try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }
	                                Aspose.Email.Mapi.MapiConversionOptions conversionOptions = new Aspose.Email.Mapi.MapiConversionOptions(Aspose.Email.Mapi.OutlookMessageFormat.Unicode);
	                                // The output name is built from a fresh Unicode conversion of
	                                // mail rather than from mapi. The header fields and attachment
	                                // names further down still read mapi.
	                                Aspose.Email.Mapi.MapiMessage convertedMapi = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, conversionOptions);

	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(convertedMapi, mail, itemNumber, originalPath);

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1063());

	                                if (System.IO.File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1064(), baseName, itemNumber)
	                                    );
	                                }

	                                // Long paths are limited the same way as in the MSG branch,
	                                // again from the unsuffixed name.
	                                if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1063()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                                // Build a clean HTML document with the MAIN email header first, then the body
	                                var sbHeader = new System.Text.StringBuilder();
	                                // The header block opens here and is filled by the checks
	                                // below. Each field is tied to a window checkbox and is
	                                // written only while that box is unchecked.
	                                sbHeader.Append(StringTable.GetString1065());

	                                // Add common headers at top
	                                try
	                                {
	                                    // The Sent line depends on remindersCheckBox: it is
	                                    // written only when that box is unchecked.
	                                    if (!Progress.Listing.Context.Window.remindersCheckBox.Checked)  // Sent
	                                    {
	                                        string sent = null;
	                                        // DeliveryTime is tried first. mail.Date is tried when
	                                        // the first read throws or yields an empty string.
	                                        // With neither available, no Sent line is written.
	                                        try { sent = mapi.DeliveryTime.ToString(); } catch { }
	                                        if (string.IsNullOrEmpty(sent)) try { sent = mail.Date.ToString(); } catch { }
	                                        if (!string.IsNullOrEmpty(sent)) sbHeader.Append(StringTable.GetString1066()).Append(System.Net.WebUtility.HtmlEncode(sent)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // The From line depends on contactsCheckBox and on From
	                                    // being present.
	                                    if (!Progress.Listing.Context.Window.contactsCheckBox.Checked && mail.From != null)   // From
	                                    {
	                                        string from = mail.From.ToString();
	                                        // Two cached strings are removed from the address text
	                                        // before encoding. The same pair of removals is
	                                        // applied to To, Cc and Bcc here and in the TIFF, RTF
	                                        // and DOC branches.
	                                        from = from.Replace(StringTable.CachedText742(), StringTable.CachedString1()).Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        if (from.Length > 0) sbHeader.Append(StringTable.GetString1068()).Append(System.Net.WebUtility.HtmlEncode(from)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // The To line depends on calendarCheckBox and on To being
	                                    // present.
	                                    if (!Progress.Listing.Context.Window.calendarCheckBox.Checked && mail.To != null)   // To
	                                    {
	                                        string toList = mail.To.ToString();
	                                        toList = toList.Replace(StringTable.CachedText742(), StringTable.CachedString1()).Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        if (toList.Length > 0) sbHeader.Append(StringTable.GetString1069()).Append(System.Net.WebUtility.HtmlEncode(toList)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // A checked includeCc suppresses the Cc line. An unchecked
	                                    // one writes it when the collection has entries.
	                                    if (!Progress.Listing.Context.Window.includeCc.Checked && mail.CC != null && mail.CC.Count > 0)   // Cc
	                                    {
	                                        string cc = mail.CC.ToString();
	                                        cc = cc.Replace(StringTable.CachedText742(), StringTable.CachedString1()).Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        if (cc.Length > 0) sbHeader.Append(StringTable.GetString1070()).Append(System.Net.WebUtility.HtmlEncode(cc)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // includeBcc works the same way for Bcc.
	                                    if (!Progress.Listing.Context.Window.includeBcc.Checked && mail.Bcc != null && mail.Bcc.Count > 0)   // Bcc
	                                    {
	                                        string bcc = mail.Bcc.ToString();
	                                        bcc = bcc.Replace(StringTable.CachedText742(), StringTable.CachedString1()).Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        if (bcc.Length > 0) sbHeader.Append(StringTable.GetString1071()).Append(System.Net.WebUtility.HtmlEncode(bcc)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // The Subject line depends on extractFromBody and on a
	                                    // non-empty subject.
	                                    if (!Progress.Listing.Context.Window.extractFromBody.Checked && !string.IsNullOrEmpty(mail.Subject))   // Subject
	                                    {
	                                        sbHeader.Append(StringTable.GetString1072()).Append(System.Net.WebUtility.HtmlEncode(mail.Subject)).Append(StringTable.GetString1067());
	                                    }
	                                }
	                                catch { }

	                                try
	                                {
	                                    // Attachment names come from mapi, which was built before
	                                    // any attachment changes in this branch. They are joined
	                                    // with their own separator, and the line is left out when
	                                    // no attachment has a name.
	                                    if (mapi.Attachments != null && mapi.Attachments.Count > 0)   // Attachments
	                                    {
	                                        var names = new System.Text.StringBuilder();
	                                        foreach (var att in mapi.Attachments)
	                                        {
	                                            string name = att.LongFileName ?? att.DisplayName ?? att.FileName;
	                                            if (!string.IsNullOrEmpty(name))
	                                            {
	                                                if (names.Length > 0) names.Append(StringTable.GetString1073());
	                                                names.Append(name);
	                                            }
	                                        }
	                                        if (names.Length > 0)
	                                        {
	                                            sbHeader.Append(StringTable.GetString1074()).Append(System.Net.WebUtility.HtmlEncode(names.ToString())).Append(StringTable.GetString1067());
	                                        }
	                                    }
	                                }
	                                catch { }

	                                sbHeader.Append(StringTable.GetString1075());

	                                string mainHeader = sbHeader.ToString();

	                                var mhtmlOptions = Aspose.Email.SaveOptions.DefaultMhtml;
	                                mhtmlOptions.MhtFormatOptions = Aspose.Email.MhtFormatOptions.RenderVCardInfo;
	                                // The local function saves the body as HTML into a new
	                                // MemoryStream and rewinds it. The caller owns the stream and
	                                // disposes it.
	                                MemoryStream CreateHtmlStream()
	                                {
	                                    var ms = new MemoryStream();
	                                    mail.Save(ms, Aspose.Email.SaveOptions.DefaultHtml);
	                                    ms.Position = 0;
	                                    return ms;
	                                }

	                                using (var partialStream = CreateHtmlStream())
	                                {
	                                    // ToArray returns the whole buffer whatever the position,
	                                    // so the rewind does not affect this read.
	                                    // BuildMessageBody then merges the prepared header with
	                                    // the body HTML into one document string.
	                                    string bodyHtml = System.Text.Encoding.UTF8.GetString(partialStream.ToArray());
	                                    string combined = BuildMessageBody(mainHeader, bodyHtml);

	                                    // Build a document with the combined HTML content directly
	                                    Aspose.Words.Loading.LoadOptions loadOptions = new Aspose.Words.Loading.LoadOptions(
	                                        Aspose.Words.LoadFormat.Html,
	                                        null,
	                                        null
	                                    );

	                                    // Aspose.Words uses the window's tempFolder for its
	                                    // scratch files while loading.
	                                    loadOptions.TempFolder = Progress.Listing.Context.Window.tempFolder;

	                                    // The combined text becomes UTF-8 bytes and is loaded
	                                    // through LoadOptions set to LoadFormat.Html, so no file
	                                    // is written between the body export and the Words
	                                    // document.
	                                    var bytes = System.Text.Encoding.UTF8.GetBytes(combined);
	                                    using (var msCombined = new MemoryStream(bytes))
	                                    {
	                                        Aspose.Words.Document partialDocument = new Aspose.Words.Document(msCombined, loadOptions);

	                                        // RemoveUnusableShapes runs on the loaded document
	                                        // before it is saved as PDF.
	                                        RemoveUnusableShapes(partialDocument);

	                                        // Save as PDF
	                                        Aspose.Words.Saving.PdfSaveOptions saveOptions = new Aspose.Words.Saving.PdfSaveOptions()
	                                        {
	                                            MemoryOptimization = true,
	                                            UseCoreFonts = true,
	                                            Compliance = Aspose.Words.Saving.PdfCompliance.Pdf17,
	                                            ExportDocumentStructure = false,
	                                            TempFolder = Progress.Listing.Context.Window.tempFolder
	                                        };

	                                        // The document is saved straight to targetPath. The
	                                        // next steps reopen and rewrite that same file, first
	                                        // with Aspose.Pdf and then, when there are
	                                        // attachments, through iTextSharp.
	                                        partialDocument.Save(targetPath, saveOptions);

	                                        // Optimize PDF (remove retained objects)
	                                        using (Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(targetPath))
	                                        {
	                                            // Aspose.Pdf reopens the saved file with
	                                            // EnableObjectUnload and saves it over itself before
	                                            // iTextSharp reads it.
	                                            pdfDocument.EnableObjectUnload = true;
	                                            pdfDocument.Save(targetPath);
	                                        }

	                                        // Embed message attachments into the PDF if any exist
	                                        try
	                                        {
	                                            // Embedding reads mail.Attachments, so it uses the
	                                            // message as loaded or as rebuilt by the suffix
	                                            // check, not mapi. With no attachments the file is
	                                            // left as saved above.
	                                            bool hasAttachments = mail.Attachments != null && mail.Attachments.Count > 0;
	                                            if (hasAttachments)
	                                            {
	                                                // The stamped copy goes to a GUID-named file in
	                                                // tempFolder, because targetPath is open in the
	                                                // PdfReader while the stamper writes.
	                                                string tempOut = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, System.Guid.NewGuid().ToString(StringTable.GetString1040()) + StringTable.GetString1063());
	                                                var tempFiles = new List<string>();

	                                                using (iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(targetPath))
	                                                using (FileStream outStream = new FileStream(tempOut, FileMode.Create, FileAccess.Write, FileShare.None))
	                                                using (iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, outStream))
	                                                {
	                                                    var writer = stamper.Writer;

	                                                    foreach (var inlineAtt in mail.Attachments)
	                                                    {
	                                                        try
	                                                        {
	                                                            // Skip inline parts that are referenced by the HTML (cid:...), or flagged inline
	                                                            bool isInline = false;
	                                                            try
	                                                            {
	                                                                // An attachment is treated as inline when its
	                                                                // Content-Disposition says so, or when mail.HtmlBody
	                                                                // contains the prefix from GetString1076 followed by
	                                                                // its ContentId, compared without case. For example,
	                                                                // a ContentId of img01 is inline if the prefix plus
	                                                                // IMG01 appears in the HTML. Inline parts are
	                                                                // skipped because they are already part of the
	                                                                // rendered body.
	                                                                if (inlineAtt.ContentDisposition != null)
	                                                                    isInline = inlineAtt.ContentDisposition.Inline;
	                                                                if (!isInline && !string.IsNullOrEmpty(inlineAtt.ContentId))
	                                                                {
	                                                                    if ((mail.HtmlBody ?? string.Empty).IndexOf(StringTable.GetString1076() + inlineAtt.ContentId, StringComparison.OrdinalIgnoreCase) >= 0)
	                                                                        isInline = true;
	                                                                }
	                                                            }
	                                                            catch { }
	                                                            if (isInline)
	                                                            {
	                                                                continue;
	                                                            }

	                                                            // A missing or blank name takes a fallback from the
	                                                            // string table. Characters that Windows rejects in
	                                                            // file names become underscores, so a:b.txt is
	                                                            // stored as a_b.txt.
	                                                            string originalName = string.IsNullOrWhiteSpace(inlineAtt.Name) ? StringTable.GetString1077() : inlineAtt.Name;
	                                                            foreach (char ch in System.IO.Path.GetInvalidFileNameChars()) originalName = originalName.Replace(ch, '_');
	                                                            // The GUID prefix keeps two attachments with the
	                                                            // same name from overwriting each other's temp file.
	                                                            string tempPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, System.Guid.NewGuid().ToString(StringTable.GetString1040()) + StringTable.CachedString93() + originalName);
	                                                            inlineAtt.Save(tempPath);

	                                                            var fi = new System.IO.FileInfo(tempPath);
	                                                            // An attachment that saved to nothing or to an empty
	                                                            // file is skipped and not embedded.
	                                                            if (!fi.Exists || fi.Length <= 0)
	                                                            {
	                                                                continue;
	                                                            }

	                                                            // FileEmbedded creates the embedded-file entry with
	                                                            // originalName as its description. UF, the PDF key
	                                                            // for a Unicode file name, is then set with an
	                                                            // explicit string encoding. If setting it fails, the
	                                                            // entry is kept without it.
	                                                            var spec = iTextSharp.text.pdf.PdfFileSpecification.FileEmbedded(writer, tempPath, originalName, null);
	                                                            try { ((iTextSharp.text.pdf.PdfDictionary)spec).Put(iTextSharp.text.pdf.PdfName.UF, new iTextSharp.text.pdf.PdfString(originalName, StringTable.GetString1078())); } catch { }

	                                                            writer.AddFileAttachment(originalName, spec);
	                                                            // Each saved attachment path is remembered and
	                                                            // deleted only after the stamper has closed at the
	                                                            // end of the using block.
	                                                            tempFiles.Add(tempPath);
	                                                        }
	                                                        catch { }
	                                                    }
	                                                }

	                                                // The stamped copy overwrites targetPath. If the
	                                                // copy fails, the PDF stays as saved, without
	                                                // embedded files. The temp output and the saved
	                                                // attachments are deleted either way.
	                                                try { System.IO.File.Copy(tempOut, targetPath, true); } catch { }
	                                                try { System.IO.File.Delete(tempOut); } catch { }
	                                                foreach (var f in tempFiles) { try { System.IO.File.Delete(f); } catch { } }
	                                            }
	                                        }
	                                        catch { }

	                                        // Watermark
	                                        if (Progress.Listing.Context.Window.showExtraMessage) { AddWatermarkToPdf(targetPath, StringTable.GetString1079(), 30f, 0.35, 45.0, true); }
	                                    }
	                                }

	                                // Success is counted only after the save, rewrite, optional
	                                // embedding and optional watermark have all finished without
	                                // an uncaught exception.
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch (Exception)
	                            {
	                                // ProcessedIds stops the same index from being recorded twice,
	                                // so each failed message appears in Errors once.
	                                if (!ProcessedIds.Contains(index)) // Check if the file is already in the failed list before adding
	                                {
	                                    ProcessedIds.Add(index);    // FAIL LOG START
	                                    Errors.Add(sourcePath);     // FAIL LOG END
	                                }
	                            }

	                        }   // PDF end
	                        // ---------- Printed message BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 6)
	                        {
	                            // msgPath is built by plain concatenation with the item number.
	                            // Only its deletion below uses it: any file already at that path
	                            // is removed before the header is assembled.
	                            string msgPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1043();

	                            try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }

	                            try
	                            {
	                                string htmlPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1061();
	                                // The body is saved as HTML to a working file in ServerPath
	                                // itself, then read back as bytes to be wrapped with a header.
	                                mail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

	                                if (File.Exists(msgPath)) File.Delete(msgPath);
	                                byte[] bodyBytes = File.ReadAllBytes(htmlPath);
	                                // Each named attachment is followed by the separator, so a.pdf
	                                // and b.doc give a.pdf, separator, b.doc, separator. An
	                                // attachment whose name cannot be read is skipped.
	                                var attachmentSource = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

	                                var attachmentNames = string.Empty;
	                                foreach (Aspose.Email.Mapi.MapiAttachment att in attachmentSource.Attachments)
	                                {
	                                    try
	                                    {
	                                        var name = string.Empty;
	                                        if (att.LongFileName != null) name = att.LongFileName;
	                                        else if (att.DisplayName != null) name = att.DisplayName;
	                                        else if (att.FileName != null) name = att.FileName;
	                                        if (name.Length > 0) { attachmentNames += name; attachmentNames += StringTable.CachedText774(); }
	                                    }
	                                    catch { }
	                                }

	                                string html = string.Empty, style = string.Empty;
	                                try { style = StringTable.GetString1081(); } catch { }
	                                // The document head is two fixed pieces with the optional
	                                // style between them. If the style lookup throws, the head is
	                                // built without it.
	                                html = StringTable.GetString1082() + style + StringTable.GetString1083();
	                                try
	                                {
	                                    // The values in this branch are inserted as they are,
	                                    // without HtmlEncode, unlike the headers of the Offset 3
	                                    // and PDF branches.
	                                    if (mapi.DeliveryTime.ToString().Length > 0)
	                                        html += StringTable.GetString1051() + mapi.DeliveryTime.ToString() + StringTable.GetString1052();
	                                    else if (mail.Date.ToString().Length > 0)
	                                        html += StringTable.GetString1051() + mail.Date.ToString() + StringTable.GetString1052();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.From?.ToString().Length > 0)
	                                    {
	                                        string from = mail.From?.ToString();
	                                        from = from.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        from = from.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        html += StringTable.GetString1053() + from + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.To?.ToString().Length > 0)
	                                    {
	                                        string to = mail.To?.ToString();
	                                        to = to.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        to = to.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        html += StringTable.GetString1054() + to + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    // A null CC throws here and the catch leaves the Cc line
	                                    // out. Bcc and Subject are handled the same way.
	                                    if (mail.CC.Count > 0)
	                                    {
	                                        string cc = mail.CC.ToString();
	                                        cc = cc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        cc = cc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        html += StringTable.GetString1055() + cc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Bcc.Count > 0)
	                                    {
	                                        string bcc = mail.Bcc.ToString();
	                                        bcc = bcc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        bcc = bcc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        html += StringTable.GetString1056() + bcc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Subject.ToString().Length > 0) { html += StringTable.GetString1057() + mail.Subject.ToString() + StringTable.GetString1052(); }
	                                }
	                                catch { }
	                                if (attachmentNames.Length > 0) html = html + StringTable.GetString1058() + attachmentNames.ToString() + StringTable.GetString1052();
	                                html += StringTable.CachedText781();
	                                html += System.Text.Encoding.UTF8.GetString(bodyBytes);
	                                html += StringTable.CachedText816();
	                                // The assembled page replaces the working HTML file as UTF-8
	                                // bytes.
	                                File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(html));

	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1084());
	                                if (File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1085(), baseName, itemNumber)
	                                    );
	                                }
	                                if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1084()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                                // MailPrinter renders mail to TIFF at targetPath with no
	                                // formatting flags, and then the working HTML file is deleted.
	                                var printer = new Aspose.Email.Printing.MailPrinter();
	                                printer.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;
	                                printer.Print(mail, targetPath, Aspose.Email.Printing.PrintFormat.Tiff);
	                                if (File.Exists(htmlPath)) File.Delete(htmlPath);

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                // A failure anywhere in the TIFF steps is recorded once, and
	                                // the working HTML file stays in ServerPath when the failure
	                                // comes before its deletion.
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }   // Printed message end
	                        }
	                        // ---------- RTF BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 7)
	                        {
	                            try
	                            {
	                                // The RTF branch builds the same working HTML file and header
	                                // as the TIFF branch, and also deletes any file at msgPath
	                                // before reading the body.
	                                string msgPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1043();

	                                try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }

	                                string htmlPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1061();
	                                mail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

	                                if (File.Exists(msgPath)) File.Delete(msgPath);
	                                byte[] attContent = File.ReadAllBytes(htmlPath);
	                                var attachmentSource = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

	                                string attachmentNames = string.Empty;
	                                foreach (Aspose.Email.Mapi.MapiAttachment att in attachmentSource.Attachments)
	                                {
	                                    try
	                                    {
	                                        var name = string.Empty;
	                                        if (att.LongFileName != null) name = att.LongFileName;
	                                        else if (att.DisplayName != null) name = att.DisplayName;
	                                        else if (att.FileName != null) name = att.FileName;
	                                        if (name.Length > 0) { attachmentNames += name; attachmentNames += StringTable.CachedText774(); }
	                                    }
	                                    catch { }
	                                }

	                                string bodyContent = string.Empty, style = string.Empty;
	                                try { style = StringTable.GetString1081(); } catch { }
	                                bodyContent = StringTable.GetString1082() + style + StringTable.GetString1083();
	                                try
	                                {
	                                    if (mapi.DeliveryTime.ToString().Length > 0)
	                                        bodyContent += StringTable.GetString1051() + mapi.DeliveryTime.ToString() + StringTable.GetString1052();
	                                    else if (mail.Date.ToString().Length > 0)
	                                        bodyContent += StringTable.GetString1051() + mail.Date.ToString() + StringTable.GetString1052();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.From?.ToString().Length > 0)
	                                    {
	                                        string from = mail.From?.ToString();
	                                        from = from.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        from = from.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        bodyContent += StringTable.GetString1053() + from + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.To?.ToString().Length > 0)
	                                    {
	                                        string to = mail.To?.ToString();
	                                        to = to.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        to = to.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        bodyContent += StringTable.GetString1054() + to + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.CC.Count > 0)
	                                    {
	                                        string cc = mail.CC.ToString();
	                                        cc = cc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        cc = cc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        bodyContent += StringTable.GetString1055() + cc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Bcc.Count > 0)
	                                    {
	                                        string bcc = mail.Bcc.ToString();
	                                        bcc = bcc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        bcc = bcc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        bodyContent += StringTable.GetString1056() + bcc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Subject.ToString().Length > 0) { bodyContent += StringTable.GetString1057() + mail.Subject.ToString() + StringTable.GetString1052(); }
	                                }
	                                catch { }
	                                if (attachmentNames.Length > 0) bodyContent = bodyContent + StringTable.GetString1058() + attachmentNames.ToString() + StringTable.GetString1052();
	                                bodyContent += StringTable.CachedText781();
	                                // The saved HTML body is appended after the header block and
	                                // the closing markup, and the whole page replaces the working
	                                // file.
	                                bodyContent += System.Text.Encoding.UTF8.GetString(attContent);
	                                bodyContent += StringTable.CachedText816();
	                                File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(bodyContent));

	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1086());
	                                if (File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1087(), baseName, itemNumber)
	                                    );
	                                }
	                                if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1086()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                                // make doc from input file (.htm) and save it as RTF
	                                Aspose.Words.Document document = new Aspose.Words.Document(htmlPath);
	                                // Aspose.Words loads the working HTML file and saves it as
	                                // RTF. The HTML is deleted only after the save returns, so a
	                                // failed save leaves it in ServerPath.
	                                document.Save(targetPath, Aspose.Words.SaveFormat.Rtf);

	                                if (File.Exists(htmlPath)) File.Delete(htmlPath);

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }
	                        }   // ---------- RTF END ----------

	                        // ---------- DOC BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 8)
	                        {
	                            try
	                            {
	                                string msgPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1043();

	                                try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }

	                                string htmlPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1061();
	                                mail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

	                                if (File.Exists(msgPath)) File.Delete(msgPath);
	                                byte[] bodyBytes = File.ReadAllBytes(htmlPath);
	                                var attachmentSource = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

	                                string attachmentNames = string.Empty;
	                                foreach (Aspose.Email.Mapi.MapiAttachment att in attachmentSource.Attachments)
	                                {
	                                    try
	                                    {
	                                        var name = string.Empty;
	                                        if (att.LongFileName != null) name = att.LongFileName;
	                                        else if (att.DisplayName != null) name = att.DisplayName;
	                                        else if (att.FileName != null) name = att.FileName;
	                                        // The DOC branch also saves each attachment to disk.
	                                        // Characters Windows rejects in file names become
	                                        // underscores. If all three name sources are null, the
	                                        // name stays empty, the path ends in the folder
	                                        // separator, and the save usually fails and is skipped
	                                        // by the catch.
	                                        foreach (char ch in System.IO.Path.GetInvalidFileNameChars()) name = name.Replace(ch, '_');

	                                        // Attachments go into one shared subfolder of
	                                        // ServerPath, created on first use.
	                                        string attachmentFolder = Progress.Listing.Context.ServerPath + StringTable.GetString1088();
	                                        if (!Directory.Exists(attachmentFolder)) { Directory.CreateDirectory(attachmentFolder); }
	                                        string attachmentPath = attachmentFolder + StringTable.CachedString16() + name;
	                                        // When a file of that name already exists, the item
	                                        // number and a separator are put in front. For
	                                        // example, report.pdf from item 12 becomes 12,
	                                        // separator, report.pdf. The prefixed name is not
	                                        // checked again.
	                                        if (File.Exists(attachmentPath))
	                                        {
	                                            string uniqueName = itemNumber.ToString() + StringTable.CachedString93() + name;
	                                            name = uniqueName;
	                                            attachmentPath = attachmentFolder + StringTable.CachedString16() + name;
	                                        }
	                                        att.Save(attachmentPath);

	                                        if (name.Length > 0) { attachmentNames += name; attachmentNames += StringTable.CachedText774(); }
	                                    }
	                                    catch { }
	                                }

	                                string content = string.Empty, style = string.Empty;
	                                try { style = StringTable.GetString1081(); } catch { }
	                                // The head uses GetString1089 instead of GetString1082 used by
	                                // the TIFF and RTF branches. The header rules that follow are
	                                // the same.
	                                content = StringTable.GetString1089() + style + StringTable.GetString1083();
	                                try
	                                {
	                                    if (mapi.DeliveryTime.ToString().Length > 0)
	                                        content = content + StringTable.GetString1051() + mapi.DeliveryTime.ToString() + StringTable.GetString1052();
	                                    else if (mail.Date.ToString().Length > 0)
	                                        content = content + StringTable.GetString1051() + mail.Date.ToString() + StringTable.GetString1052();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.From?.ToString().Length > 0)
	                                    {
	                                        string from = mail.From?.ToString();
	                                        from = from.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        from = from.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        content = content + StringTable.GetString1053() + from + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.To?.ToString().Length > 0)
	                                    {
	                                        string to = mail.To?.ToString();
	                                        to = to.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        to = to.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        content = content + StringTable.GetString1054() + to + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.CC.Count > 0)
	                                    {
	                                        string cc = mail.CC.ToString();
	                                        cc = cc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        cc = cc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        content = content + StringTable.GetString1055() + cc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Bcc.Count > 0)
	                                    {
	                                        string bcc = mail.Bcc.ToString();
	                                        bcc = bcc.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        bcc = bcc.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        content = content + StringTable.GetString1056() + bcc + StringTable.GetString1052();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Subject.ToString().Length > 0) { content = content + StringTable.GetString1057() + mail.Subject.ToString() + StringTable.GetString1052(); }
	                                }
	                                catch { }
	                                if (attachmentNames.Length > 0) content = content + StringTable.GetString1058() + attachmentNames.ToString() + StringTable.GetString1052();
	                                content += StringTable.CachedText781();
	                                content += System.Text.Encoding.UTF8.GetString(bodyBytes);
	                                content += StringTable.CachedText816();
	                                File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(content));

	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1090());
	                                if (File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1091(), baseName, itemNumber)
	                                    );
	                                }
	                                if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1090()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                                Aspose.Words.Document document = null;
	                                document = new Aspose.Words.Document(htmlPath);
	                                // Aspose.Words loads the wrapped HTML and saves it in the
	                                // binary DOC format. The working file is deleted only after a
	                                // successful save.
	                                document.Save(targetPath, Aspose.Words.SaveFormat.Doc);
	                                if (File.Exists(htmlPath)) File.Delete(htmlPath);

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }
	                        }   // ---------- DOC END ----------
	                        // EML (.eml) BEGIN
	                        else if (Progress.Listing.Context.Offset == 9)
	                        {
	                            // This EML branch repeats the Offset 2 naming, collision and
	                            // length steps but has no ConversionMode suffix.
	                            string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);
	                            string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.CachedText855());
	                            if (System.IO.File.Exists(targetPath))
	                            {
	                                targetPath = System.IO.Path.Combine(
	                                    Progress.Listing.Context.ServerPath,
	                                    string.Format(StringTable.GetString1045(), baseName, itemNumber)
	                                );
	                            }
	                            if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.CachedText855()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                            mail.Save(targetPath, Aspose.Email.SaveOptions.DefaultEml);
	                            DateTime messageDate = mail.Date;
	                            // The file's last-write time is set to the message date after
	                            // saving. A date that Windows cannot store as a file time makes
	                            // this call throw; the general handler then records the message,
	                            // and the saved file stays in place.
	                            System.IO.File.SetLastWriteTime(targetPath, messageDate);

	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }   // EML (.eml) END

	                        // NOTES database BEGIN
	                        else if (Progress.Listing.Context.Offset == 10)
	                        {
	                            // notesLock serializes this whole branch, so only one thread at a
	                            // time uses the window's Notes session and database. This also
	                            // lets every message reuse the same resourceDir name safely.
	                            lock (Progress.Listing.Context.Window.notesLock)
	                            {
	                                var tempDir = Progress.Listing.Context.Window.tempFolder;
	                                string tempMsgPath = System.IO.Path.Combine(tempDir, string.Format(StringTable.GetString1092(), itemNumber));
	                                string tempHtmlPath = System.IO.Path.Combine(tempDir, string.Format(StringTable.GetString1049(), itemNumber));
	                                // resourceDir is a fixed subfolder of tempFolder. It holds
	                                // linked resources and attachments for the current message and
	                                // is deleted after each one.
	                                string resourceDir = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, StringTable.GetString1093());
	                                // Ensure directories exist
	                                try { System.IO.Directory.CreateDirectory(tempDir); } catch { }
	                                try { System.IO.Directory.CreateDirectory(resourceDir); } catch { }

	                                try
	                                {
	                                    // Save a temporary copy
	                                    mail.Save(tempMsgPath, Aspose.Email.SaveOptions.DefaultMsgUnicode);

	                                    // Reload it
	                                    Aspose.Email.MailMessage reloaded;
	                                    try { reloaded = Aspose.Email.MailMessage.Load(tempMsgPath); }
	                                    catch { reloaded = mail; }
	                                    reloaded.Save(tempHtmlPath, Aspose.Email.SaveOptions.DefaultHtml);

	                                    // When no HTML file was produced, nothing is written to
	                                    // Notes, nothing is counted and nothing is recorded. The
	                                    // finally block still removes the temp files.
	                                    if (File.Exists(tempHtmlPath))
	                                    {
	                                        // Errors while building or saving the note are
	                                        // passed on by the catch that closes this block, so
	                                        // the message is added to Errors and not counted in
	                                        // NextIndex.
	                                        try
	                                        {

	                                            // Embed the original inline linked resources
	                                            var resourceFiles = new System.Collections.Generic.List<string>(); // will be embedded
	                                            try
	                                            {
	                                                foreach (var lr in mail.LinkedResources)
	                                                {
	                                                    try
	                                                    {
	                                                        // A linked resource without a content-type name gets
	                                                        // a GUID plus a fixed extension. Names are made safe
	                                                        // for the file system before saving into
	                                                        // resourceDir.
	                                                        var name = lr.ContentType?.Name ?? (System.Guid.NewGuid().ToString() + StringTable.GetString1094());
	                                                        foreach (char ch in System.IO.Path.GetInvalidFileNameChars()) name = name.Replace(ch, '_');
	                                                        var tmp = System.IO.Path.Combine(resourceDir, name);
	                                                        lr.Save(tmp);
	                                                        resourceFiles.Add(tmp);
	                                                    }
	                                                    catch { }
	                                                }
	                                            }
	                                            catch { }

	                                            // Create the Notes document
	                                            Domino.NotesDocument notesDocument = Progress.Listing.Context.Window.notesDatabase.CreateDocument();
	                                            // The Notes stream is filled with the HTML that
	                                            // becomes the MIME body of the document.
	                                            Domino.NotesStream notesStream = Progress.Listing.Context.Window.notesSession.CreateStream();
	                                            try
	                                            {
	                                                // Prefer original HTML body to preserve CSS and inline images
	                                                if (!string.IsNullOrEmpty(mapi.BodyHtml))
	                                                {
	                                                    // mapi.BodyHtml is written when present; otherwise
	                                                    // the HTML exported from the reloaded message is
	                                                    // used. If writing throws, the exported HTML is
	                                                    // tried once more, and a second failure leaves the
	                                                    // stream as it is.
	                                                    notesStream.WriteText(mapi.BodyHtml, Domino.EOL_TYPE.EOL_NONE);
	                                                }
	                                                else
	                                                {
	                                                    string htmlText = System.IO.File.ReadAllText(tempHtmlPath, System.Text.Encoding.UTF8);
	                                                    notesStream.WriteText(htmlText, Domino.EOL_TYPE.EOL_NONE);
	                                                }
	                                            }
	                                            catch
	                                            {
	                                                try
	                                                {
	                                                    // Fallback: write Aspose HTML if BodyHtml is not available
	                                                    string htmlText = System.IO.File.ReadAllText(tempHtmlPath, System.Text.Encoding.UTF8);
	                                                    notesStream.WriteText(htmlText, Domino.EOL_TYPE.EOL_NONE);
	                                                }
	                                                catch { }
	                                            }

	                                            // The stream becomes the MIME content of an entity
	                                            // named by CachedString315, with the content type
	                                            // from GetString1095 and 8-bit identity encoding, so
	                                            // the text is stored without transfer encoding.
	                                            notesDocument.CreateMIMEEntity(StringTable.CachedString315()).SetContentFromText(notesStream, StringTable.GetString1095(), Domino.MIME_ENCODING.ENC_IDENTITY_8BIT);

	                                            // A fixed item and value from the string table are
	                                            // set on every document. The later item writes each
	                                            // sit in their own try, so one missing property does
	                                            // not stop the note.
	                                            notesDocument.ReplaceItemValue(StringTable.GetString1096(), StringTable.GetString1097());

	                                            // Add Subject
	                                            try { notesDocument.ReplaceItemValue(StringTable.CachedString368(), mapi.Subject); } catch { }

	                                            // The display strings for To, Cc and Bcc come from
	                                            // mapi and are stored as they are.
	                                            try { notesDocument.ReplaceItemValue(StringTable.GetString1098(), mapi.DisplayTo); } catch { }
	                                            try { notesDocument.ReplaceItemValue(StringTable.GetString1099(), mapi.DisplayCc); } catch { }
	                                            try { notesDocument.ReplaceItemValue(StringTable.GetString1100(), mapi.DisplayBcc); } catch { }

	                                            // Add sender
	                                            try { notesDocument.ReplaceItemValue(StringTable.CachedString323(), (reloaded.From?.ToString() ?? StringTable.CachedString1())); } catch { }

	                                            // The message date goes into its item as a DateTime
	                                            // value, not as formatted text.
	                                            try { notesDocument.ReplaceItemValue(StringTable.GetString1101(), mail.Date); } catch { }

	                                            // Create a Body field
	                                            Domino.NotesRichTextItem bodyItem = notesDocument.CreateRichTextItem(StringTable.GetString1102());

	                                            // Each saved linked resource is embedded as an
	                                            // attachment in the Body rich-text item. The list is
	                                            // then cleared, although the files themselves are
	                                            // removed with resourceDir afterwards.
	                                            foreach (var resourceFile in resourceFiles)
	                                            {
	                                                try { bodyItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, StringTable.CachedString1(), resourceFile, StringTable.GetString1102()); } catch { }
	                                            }
	                                            resourceFiles.Clear();

	                                            // Drop all attachments in note
	                                            foreach (Aspose.Email.Attachment attachment in mail.Attachments)
	                                            {
	                                                try
	                                                {
	                                                    // An attachment without a name takes its
	                                                    // content-type name, or a fixed prefix plus a GUID.
	                                                    // CachedText505 is replaced with CachedString93, and
	                                                    // characters that Windows rejects in file names
	                                                    // become underscores.
	                                                    var saneName = attachment.Name;
	                                                    if (string.IsNullOrEmpty(saneName))
	                                                    {
	                                                        saneName = attachment.ContentType?.Name ?? (StringTable.GetString1103() + System.Guid.NewGuid().ToString(StringTable.GetString1040()));
	                                                    }
	                                                    saneName = saneName.Replace(StringTable.CachedText505(), StringTable.CachedString93());
	                                                    foreach (char ch in System.IO.Path.GetInvalidFileNameChars()) saneName = saneName.Replace(ch, '_');

	                                                    // Each attachment is saved into resourceDir and
	                                                    // embedded in the Body item. A failure on one
	                                                    // attachment skips only that attachment.
	                                                    var attachmentPath = System.IO.Path.Combine(resourceDir, saneName);
	                                                    attachment.Save(attachmentPath);
	                                                    bodyItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, StringTable.CachedString1(), attachmentPath, StringTable.GetString1102());
	                                                }
	                                                catch { }
	                                            }

	                                            // Save the note
	                                            notesDocument.Save(true, true, false);
	                                            // After saving, the document is placed in the folder
	                                            // named by Context.Username, creating the folder if
	                                            // needed.
	                                            notesDocument.PutInFolder(Progress.Listing.Context.Username, true);
	                                        }
	                                        catch { throw; }

	                                        // On success the temp files and resourceDir are
	                                        // removed before NextIndex is counted. The finally
	                                        // block repeats the removal so that the failure paths
	                                        // also clean up.
	                                        try { System.IO.File.Delete(tempHtmlPath); } catch { }
	                                        try { System.IO.File.Delete(tempMsgPath); } catch { }
	                                        try { if (System.IO.Directory.Exists(resourceDir)) System.IO.Directory.Delete(resourceDir, true); } catch { }
	                                        Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                    }
	                                }
	                                catch
	                                {
	                                    // Any failure in saving, reloading, exporting or building
	                                    // the note, including one passed on by the inner catch, is
	                                    // recorded once.
	                                    if (!ProcessedIds.Contains(index)) // Check if the file is already in the failed list before adding
	                                    {
	                                        ProcessedIds.Add(index);    // FAIL LOG START
	                                        Errors.Add(sourcePath);     // FAIL LOG END
	                                    }
	                                }
	                                finally
	                                {
	                                    // Remove files
	                                    try
	                                    {
	                                        if (System.IO.File.Exists(tempHtmlPath))
	                                        {
	                                            System.IO.File.Delete(tempHtmlPath);
	                                        }
	                                    }
	                                    catch
	                                    {
	                                    }
	                                    try
	                                    {
	                                        if (System.IO.File.Exists(tempMsgPath))
	                                        {
	                                            System.IO.File.Delete(tempMsgPath);
	                                        }
	                                    }
	                                    catch
	                                    {
	                                    }
	                                    // Remove directory
	                                    try { if (System.IO.Directory.Exists(resourceDir)) System.IO.Directory.Delete(resourceDir, true); } catch { }
	                                }
	                            }
	                        }   // NOTES database END
	                        // MICROSOFT GRAPH upload BEGIN
	                        else if (Progress.Listing.Context.Offset == 11)
	                        {
	                            // keepTrying controls the whole Graph attempt, including
	                            // reacquiring the semaphore. It turns false after a success, an
	                            // abort, a non-retry answer, or a failure while the host is
	                            // reachable.
	                            bool keepTrying = true;
	                            bool uploaded = false;

	                            while (keepTrying)
	                            {
	                                // connectionSemaphore limits how many uploads run at once.
	                                // Wait sits before the try, so a cancellation thrown by Wait
	                                // never reaches the finally that releases the semaphore, and
	                                // it goes straight to the outer handler, which stops the loop.
	                                Progress.Listing.Context.Window.connectionSemaphore.Wait(CancelToken);
	                                try
	                                {
	                                    bool markAsRead = true;

	                                    try
	                                    {
	                                        // A ServerPath that contains GetString1104 selects
	                                        // CreateGraphMessageDraft; any other path selects
	                                        // CreateGraphMessage. .Result blocks this worker until
	                                        // the call finishes. A null result counts as not
	                                        // uploaded, and any exception is swallowed here.
	                                        if (Progress.Listing.Context.ServerPath.IndexOf(StringTable.GetString1104(), StringComparison.OrdinalIgnoreCase) != -1)
	                                        {
	                                            var draft = Progress.Listing.Context.Window.CreateGraphMessageDraft(
	                                                        Constants.graphClientTarget,
	                                                        mail,
	                                                        Progress.Listing.Context.Window.outputFolderResult,
	                                                        markAsRead,
	                                                        Progress.Listing.Context.Window.currentLabel,
	                                                        Progress.Listing.Context.Window.currentMailboxId,
	                                                        Progress.Listing.Context.Window.basePath
	                                                    ).Result;

	                                            // A non-null draft means the upload succeeded.
	                                            // NextIndex is counted and the loop ends after this
	                                            // pass.
	                                            if (draft != null)
	                                            {
	                                                uploaded = true;
	                                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                keepTrying = false;
	                                            }
	                                        }
	                                        else
	                                        {
	                                            var created = Progress.Listing.Context.Window.CreateGraphMessage(
	                                                        Constants.graphClientTarget,
	                                                        mail,
	                                                        Progress.Listing.Context.Window.outputFolderResult,
	                                                        markAsRead,
	                                                        Progress.Listing.Context.Window.currentLabel,
	                                                        Progress.Listing.Context.Window.currentMailboxId,
	                                                        Progress.Listing.Context.Window.basePath
	                                                    ).Result;

	                                            if (created != null)
	                                            {
	                                                uploaded = true;
	                                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                keepTrying = false;
	                                            }
	                                        }
	                                    }
	                                    catch { }

	                                    // SKIP OUTLOOK ATTACHMENT ERROR
	                                    if (!uploaded)
	                                    {
	                                        try
	                                        {
	                                            if (mail.Attachments != null && mail.Attachments.Count > 0)
	                                            {
	                                                // When the first upload fails and the message has
	                                                // attachments, SaveAttachments writes them under
	                                                // ServerPath. Both attachment collections are
	                                                // cleared, and the upload is tried once more without
	                                                // them.
	                                                Progress.Listing.Context.Window.SaveAttachments(mapi, mail.Subject, Progress.Listing.Context.ServerPath);

	                                                // Remove attachments and upload again
	                                                mail.Attachments.Clear();
	                                                // mapi is cleared along with mail so that neither
	                                                // view still carries attachments for the second
	                                                // attempt.
	                                                mapi.Attachments.Clear();

	                                                if (Progress.Listing.Context.ServerPath.IndexOf(StringTable.GetString1104(), StringComparison.OrdinalIgnoreCase) != -1)
	                                                {
	                                                    var draft = Progress.Listing.Context.Window.CreateGraphMessageDraft(
	                                                                Constants.graphClientTarget,
	                                                                mail,
	                                                                Progress.Listing.Context.Window.outputFolderResult,
	                                                                markAsRead,
	                                                                Progress.Listing.Context.Window.currentLabel,
	                                                                Progress.Listing.Context.Window.currentMailboxId,
	                                                                Progress.Listing.Context.Window.basePath
	                                                            ).Result;

	                                                    if (draft != null)
	                                                    {
	                                                        uploaded = true;
	                                                        Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                        keepTrying = false;
	                                                    }
	                                                }
	                                                else
	                                                {
	                                                    var created = Progress.Listing.Context.Window.CreateGraphMessage(
	                                                                Constants.graphClientTarget,
	                                                                mail,
	                                                                Progress.Listing.Context.Window.outputFolderResult,
	                                                                markAsRead,
	                                                                Progress.Listing.Context.Window.currentLabel,
	                                                                Progress.Listing.Context.Window.currentMailboxId,
	                                                                Progress.Listing.Context.Window.basePath
	                                                            ).Result;

	                                                    if (created != null)
	                                                    {
	                                                        uploaded = true;
	                                                        Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                        keepTrying = false;
	                                                    }
	                                                }
	                                            }
	                                        }
	                                        catch { }
	                                    }
	                                    // SKIP OUTLOOK ATTACHMENT ERROR
	                                    if (!uploaded)
	                                    {
	                                        // SKIP OUTLOOK BLOCK ERROR
	                                        bool online = CanReachHost();
	                                        // After a failed upload, CanReachHost decides what
	                                        // happens next. When the host is reachable, the
	                                        // attempt ends as a failure. When it is not, the user
	                                        // is asked, and Retry runs the whole loop again after
	                                        // releasing and reacquiring the semaphore.
	                                        if (!online)
	                                        {
	                                            DialogResult answer = Progress.Listing.Context.Window.ShowTopMostMessage(StringTable.GetString1105(), Progress.Listing.Context.Window.messageCaption);
	                                            // Abort ends this message and sets cancelRequested,
	                                            // so later iterations stop at the check at the top
	                                            // of the method. Any answer other than Retry or
	                                            // Abort ends this message as a failure.
	                                            if (answer == DialogResult.Abort)
	                                            {
	                                                keepTrying = false;
	                                                Progress.Listing.Context.Window.cancelRequested = true;
	                                            }
	                                            else if (answer != DialogResult.Retry) { keepTrying = false; }
	                                        }
	                                        else keepTrying = false;
	                                    }
	                                }
	                                finally
	                                {
	                                    // The semaphore is released once per pass, including
	                                    // passes that end in an exception, before the loop decides
	                                    // whether to go again.
	                                    Progress.Listing.Context.Window.connectionSemaphore.Release();
	                                }
	                            }
	                            // A message that was never uploaded is recorded once. When Counter
	                            // is not 1, CopyFileToOutput also copies the original file into
	                            // ServerPath, so the source is kept next to the uploaded items.
	                            if (!uploaded)
	                            {
	                                if (Progress.Counter == 1)
	                                {
	                                    if (!ProcessedIds.Contains(index))
	                                    {
	                                        ProcessedIds.Add(index);
	                                        Errors.Add(sourcePath);
	                                    }
	                                }
	                                else
	                                {
	                                    if (!ProcessedIds.Contains(index))
	                                    {
	                                        ProcessedIds.Add(index);    // FAIL LOG START
	                                        Errors.Add(sourcePath);     // FAIL LOG END
	                                    }

	                                    Progress.Listing.Context.Window.CopyFileToOutput(Progress.Listing.Context.ServerPath, originalPath);
	                                }
	                            }
	                        }   // MICROSOFT GRAPH upload END

	                        // MBOX with body cleanup begin
	                        else if (Progress.Listing.Context.Offset == 12)
	                        {
	                            // The body is read from mail. If it contains the GetString1106
	                            // text, every ordinal occurrence is replaced before the message is
	                            // written, so the text changes only in this mbox output.
	                            string body = mail.Body;
	                            if (body.IndexOf(StringTable.GetString1106(), StringComparison.Ordinal) != -1)
	                            {
	                                body = body.Replace(StringTable.GetString1106(), StringTable.GetString1107());
	                                mail.Body = body;
	                            }

	                            // The same shared mboxWriter and writerLock as in Offset 4 are
	                            // used, so both branches append to one writer in lock order.
	                            lock (Progress.Listing.Context.Window.writerLock)
	                            {
	                                Progress.Listing.Context.Window.mboxWriter.WriteMessage(mail);
	                            }

	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }

	                        // MESSAGE FILE BEGIN
	                        else if (Progress.Listing.Context.Offset == 13)
	                        {
	                            // The output name uses only the item number in a string-table
	                            // format, not BuildOutputFileName.
	                            string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, string.Format(StringTable.GetString1108(), itemNumber));
	                            // WriteMessageHtml receives sourceMessage, which is the same
	                            // object as mail, together with mapi, the target path and
	                            // ServerPath, which it may use for related files.
	                            Progress.Listing.Context.Window.WriteMessageHtml(sourceMessage, mapi, targetPath, Progress.Listing.Context.ServerPath);
	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }   // MESSAGE FILE END

	                        // LOCALSAVE TO DISK BEGIN
	                        else if (Progress.Listing.Context.Offset == 16)
	                        {
	                            var tempEmlPath = Progress.Listing.Context.Window.tempFolder;
	                            // The temp path is built by plain concatenation onto tempFolder,
	                            // with no separator added, so tempFolder must already end with a
	                            // path separator for the file to land inside it.
	                            tempEmlPath = tempEmlPath + itemNumber.ToString() + StringTable.CachedString93() + StringTable.GetString1109();
	                            // A leftover temp file from an earlier run is deleted before the
	                            // new EML is saved.
	                            bool tempExists = File.Exists(tempEmlPath);
	                            if (tempExists) File.Delete(tempEmlPath);

	                            // Save temporary EML
	                            mail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);
	                            // If Save produced no file, the branch ends without counting
	                            // NextIndex and without recording an error.
	                            if (File.Exists(tempEmlPath))
	                            {
	                                // Get source file name without folder and extension
	                                long fileSize = new FileInfo(tempEmlPath).Length; var sourceName = string.Empty;
	                                // The source name is the part after the last backslash,
	                                // without its extension. For C:\in\msg01.eml it becomes msg01.
	                                // A path without a backslash leaves sourceName empty.
	                                int position = originalPath.LastIndexOf('\\');
	                                if (position != -1)
	                                {
	                                    sourceName = originalPath.Substring(position + 1);
	                                    position = sourceName.ToString().LastIndexOf('.');
	                                    if (position != -1) sourceName = sourceName.ToString().Substring(0, position);
	                                }

	                                // Build unique file path
	                                string baseName = string.Empty;
	                                string targetPath = string.Empty;
	                                baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);
	                                // The target name joins the item number, baseName, sourceName
	                                // and the temp file's size in bytes, so the same message
	                                // content saved twice with different sizes gets different
	                                // names.
	                                targetPath = Progress.Listing.Context.ServerPath + StringTable.CachedString16() + itemNumber.ToString() + StringTable.CachedText585() + baseName + StringTable.CachedText585() + sourceName + StringTable.GetString1110() + fileSize.ToString() + StringTable.GetString1111();

	                                if (File.Exists(targetPath))
	                                {
	                                    targetPath = string.Empty;
	                                    targetPath = Progress.Listing.Context.ServerPath + StringTable.CachedString16() + itemNumber.ToString() + StringTable.CachedText585() + baseName + StringTable.CachedText585() + sourceName + StringTable.GetString1110() + fileSize.ToString() + StringTable.GetString1111();
	                                }

	                                // Ensure the path can be created before copying
	                                try
	                                {
	                                    // Creating an empty file tests whether this long path can
	                                    // be created at all. The catch swallows the failure so
	                                    // that the check below can choose the fallback.
	                                    using (FileStream stream = File.Create(targetPath))
	                                    {
	                                        stream.Close();
	                                    }
	                                }
	                                catch { }

	                                // If the probe file exists it is deleted, and the full name is
	                                // kept. Otherwise the path drops baseName and sourceName and
	                                // keeps only the item number and size.
	                                if (File.Exists(targetPath))
	                                {
	                                    File.Delete(targetPath);
	                                }
	                                else
	                                {
	                                    targetPath = Progress.Listing.Context.ServerPath + StringTable.CachedString16() + itemNumber.ToString() + StringTable.GetString1110() + fileSize.ToString() + StringTable.GetString1111();
	                                }

	                                // The temp EML is copied over any existing target and then
	                                // deleted. A failure here goes to the general handler.
	                                File.Copy(tempEmlPath, targetPath, true);
	                                File.Delete(tempEmlPath);
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                        }   // LOCALSAVE TO DISK END
	                        // CONTACTS CONVERSION BEGIN
	                        else if (Progress.Listing.Context.Offset == 18)
	                        {
	                            // Only items whose MessageClass equals GetString1112 are
	                            // converted. Any other item leaves this branch without counting
	                            // NextIndex or recording an error.
	                            if (mapi.MessageClass == StringTable.GetString1112())
	                            {
	                                try
	                                {
	                                    var contactPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, string.Format(StringTable.GetString1113(), itemNumber));
	                                    var combinedPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, StringTable.GetString1114());
	                                    // ToMapiMessageItem is cast to MapiContact. A different
	                                    // item type makes the cast throw, and the catch records
	                                    // the message.
	                                    Aspose.Email.Mapi.MapiContact contact = (Aspose.Email.Mapi.MapiContact)mapi.ToMapiMessageItem();
	                                    if (contact != null)
	                                    {
	                                        // Each contact is first saved as a vCard to a per-item
	                                        // file, read back as UTF-8 and put through one text
	                                        // replacement before it is appended to the combined
	                                        // file.
	                                        contact.Save(contactPath, Aspose.Email.Mapi.ContactSaveFormat.VCard);
	                                        string card = System.IO.File.ReadAllText(contactPath, System.Text.Encoding.UTF8);
	                                        card = card.Replace(StringTable.GetString1115(), StringTable.GetString1116());
	                                        lock (Progress.Listing.Context.Window.writerLock)
	                                        {
	                                            // Under writerLock the separator is appended before
	                                            // each card except the first, so cards in the
	                                            // combined file never start with a leading
	                                            // separator. The per-item file is deleted
	                                            // afterwards.
	                                            if (System.IO.File.Exists(combinedPath)) System.IO.File.AppendAllText(combinedPath, StringTable.CachedText781());
	                                            System.IO.File.AppendAllText(combinedPath, card);
	                                        }
	                                        try { System.IO.File.Delete(contactPath); } catch { }
	                                    }
	                                    // NextIndex is counted even when the conversion returns no
	                                    // contact and nothing is written.
	                                    Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                }
	                                catch
	                                {
	                                    if (!ProcessedIds.Contains(index))
	                                    {
	                                        ProcessedIds.Add(index);    // FAIL LOG START
	                                        Errors.Add(sourcePath);     // FAIL LOG END
	                                    }
	                                }
	                            }   // CONTACTS CONVERSION END
	                        }
	                        // BULK CSV BEGIN
	                        else if (Progress.Listing.Context.Offset == 19)
	                        {
	                            try
	                            {
	                                // Contacts and other messages go to two different CSV files in
	                                // ServerPath. The choice depends on MessageClass equalling
	                                // GetString1112.
	                                var csvPath = (mapi.MessageClass == StringTable.GetString1112())
	                                    ? System.IO.Path.Combine(Progress.Listing.Context.ServerPath, StringTable.GetString1118())  // contacts
	                                    : System.IO.Path.Combine(Progress.Listing.Context.ServerPath, StringTable.GetString1117()); // emails

	                                // The existence check, header write and row append all happen
	                                // under writerLock. Without it, two threads could both find
	                                // the file missing and both write a header.
	                                lock (Progress.Listing.Context.Window.writerLock)
	                                {
	                                    if (!System.IO.File.Exists(csvPath))
	                                    {
	                                        // A new file gets the header that matches its kind. An
	                                        // existing file keeps its header and only receives
	                                        // rows.
	                                        var csvHeader = (mapi.MessageClass == StringTable.GetString1112()) ? StringTable.GetString1120() : StringTable.GetString1119();
	                                        System.IO.File.WriteAllText(csvPath, csvHeader, System.Text.Encoding.UTF8);
	                                    }
	                                    var csvRow = (mapi.MessageClass == StringTable.GetString1112())
	                                        ? Progress.Listing.Context.Window.ExportContactCsv((Aspose.Email.Mapi.MapiContact)mapi.ToMapiMessageItem())
	                                        : Progress.Listing.Context.Window.BuildCsvRow(mapi, mail, Progress.Listing.Context.ServerPath);

	                                    // Each row is appended after the separator, so a new file
	                                    // looks like header, separator, row1, separator, row2.
	                                    System.IO.File.AppendAllText(csvPath, StringTable.CachedText781() + csvRow, System.Text.Encoding.UTF8);
	                                }

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);    // FAIL LOG START
	                                    Errors.Add(sourcePath);     // FAIL LOG END
	                                }
	                            }
	                        }   // BULK CSV END

	                        // HEADER + PLAIN BODY BEGIN
	                        else if (Progress.Listing.Context.Offset == 20)
	                        {
	                            // The branch sets UTF-8 body encoding and then builds the text
	                            // file in a working file inside ServerPath.
	                            try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }

	                            try
	                            {
	                                string tempTextPath = Progress.Listing.Context.ServerPath + StringTable.GetString1080() + itemNumber.ToString() + StringTable.GetString1121();

	                                string attaFilesString = string.Empty;
	                                foreach (Aspose.Email.Mapi.MapiAttachment att in mapi.Attachments)
	                                {
	                                    try
	                                    {
	                                        // IsInlineAttachment decides which attachments are
	                                        // part of the body. Those are skipped and neither
	                                        // saved nor listed.
	                                        if (IsInlineAttachment(att, mapi)) continue;

	                                        var name = string.Empty;
	                                        if (att.LongFileName != null) name = att.LongFileName;
	                                        else if (att.DisplayName != null) name = att.DisplayName;
	                                        else if (att.FileName != null) name = att.FileName;
	                                        foreach (char ch in System.IO.Path.GetInvalidFileNameChars()) name = name.Replace(ch, '_');

	                                        string attachmentFolder = Progress.Listing.Context.ServerPath + StringTable.GetString1088();
	                                        if (!Directory.Exists(attachmentFolder)) { Directory.CreateDirectory(attachmentFolder); }
	                                        string attachmentPath = attachmentFolder + StringTable.CachedString16() + name;
	                                        // Saved attachments use the same shared subfolder and
	                                        // item-number prefix rule as the DOC branch.
	                                        if (File.Exists(attachmentPath))
	                                        {
	                                            string uniqueName = itemNumber.ToString() + StringTable.CachedString93() + name;
	                                            name = uniqueName;
	                                            attachmentPath = attachmentFolder + StringTable.CachedString16() + name;
	                                        }
	                                        att.Save(attachmentPath);

	                                        if (name.Length > 0) { attaFilesString += name; attaFilesString += StringTable.CachedText774(); }
	                                    }
	                                    catch { }
	                                }

	                                // Build header
	                                string content = string.Empty;
	                                try
	                                {
	                                    // Header lines here are plain text ending in the
	                                    // separator, not markup, and they follow the same
	                                    // DeliveryTime-then-Date rule as the other branches.
	                                    if (mapi.DeliveryTime.ToString().Length > 0)
	                                        content = content + StringTable.GetString1122() + mapi.DeliveryTime.ToString() + StringTable.CachedText781();
	                                    else if (mail.Date.ToString().Length > 0)
	                                        content = content + StringTable.GetString1122() + mail.Date.ToString() + StringTable.CachedText781();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.From != null)
	                                    {
	                                        string from = mail.From.ToString();
	                                        from = from.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                        from = from.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                        if (mail.From.ToString().Length > 0) content = content + StringTable.GetString1123() + from + StringTable.CachedText781();
	                                    }
	                                }
	                                catch { }
	                                try
	                                {
	                                    // A null To throws inside the try and the To line is left
	                                    // out. Cc and Bcc are written without the removals applied
	                                    // to From and To.
	                                    string to = mail.To.ToString();
	                                    to = to.Replace(StringTable.CachedText742(), StringTable.CachedString1());
	                                    to = to.Replace(StringTable.CachedText744(), StringTable.CachedString1());
	                                    if (mail.To.ToString().Length > 0) content = content + StringTable.GetString1124() + to + StringTable.CachedText781();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.CC.Count > 0) content = content + StringTable.GetString1125() + mail.CC.ToString() + StringTable.CachedText781();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Bcc.Count > 0) content = content + StringTable.GetString1126() + mail.Bcc.ToString() + StringTable.CachedText781();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (mail.Subject.ToString().Length > 0) content = content + StringTable.GetString1127() + mail.Subject.ToString() + StringTable.CachedText781();
	                                }
	                                catch { }
	                                try
	                                {
	                                    if (attaFilesString.Length > 0) content = content + StringTable.GetString1128() + attaFilesString.ToString() + StringTable.CachedText781();
	                                }
	                                catch { }

	                                // An empty separator line divides the header from the body.
	                                content += StringTable.CachedText781();
	                                // mapi.Body supplies the plain-text body, and the whole file
	                                // is written as UTF-8 bytes.
	                                content += mapi.Body;              // raw body as-is (no encode/decode)
	                                File.WriteAllBytes(tempTextPath, System.Text.Encoding.UTF8.GetBytes(content));

	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + StringTable.GetString1121());
	                                if (File.Exists(targetPath))
	                                {
	                                    targetPath = System.IO.Path.Combine(
	                                        Progress.Listing.Context.ServerPath,
	                                        string.Format(StringTable.GetString1129(), baseName, itemNumber)
	                                    );
	                                }
	                                // Long paths are limited from the unsuffixed name, as in the
	                                // other file branches.
	                                if (targetPath.Length >= 245) { string limitedPath = PathLimiter.EnsureMaxPath(Progress.Listing.Context.ServerPath, (baseName + StringTable.GetString1121()), (Progress.Listing.Context.Window.outputDirectory), true); if (limitedPath.Length > 0) targetPath = limitedPath; }

	                                // The working file is copied over the target and then deleted,
	                                // so a failure in between leaves it in ServerPath.
	                                File.Copy(tempTextPath, targetPath, true);
	                                if (File.Exists(tempTextPath)) File.Delete(tempTextPath);

	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);    // FAIL LOG START
	                                    Errors.Add(sourcePath);     // FAIL LOG END
	                                }
	                            }
	                        }   // HEADER + PLAIN BODY END
	                        // ---------- MAILBOX UPLOAD (Gmail / IMAP) START ----------
	                        else if (Progress.Listing.Context.Offset == 21)
	                        {
	                            // Gmail import runs only for ConversionMode 14 or 34 with
	                            // anonymousCheckBox ticked. Otherwise pathCheckBox selects
	                            // Chilkat, and the remaining case chooses the Aspose or MailBee
	                            // IMAP client from connectionMode.
	                            if ((Progress.Listing.Context.Window.ConversionMode == 14 || Progress.Listing.Context.Window.ConversionMode == 34) && Progress.Listing.Context.Window.anonymousCheckBox.Checked)
	                            {
	                                bool keepTrying = true;
	                                bool failed = false;
	                                while (keepTrying)
	                                {
	                                    // threadSemaphore limits concurrent imports. As with the
	                                    // Graph branch, Wait sits before the try, so a cancelled
	                                    // wait skips the release.
	                                    Progress.Listing.Context.Window.threadSemaphore.Wait(CancelToken);
	                                    try
	                                    {
	                                        try
	                                        {
	                                            try
	                                            {
	                                                if (mail.From == null && mail.Sender == null)
	                                                {
	                                                    // A message with neither From nor Sender gets
	                                                    // Listing.PageToken as its From address. An
	                                                    // exception while doing so is ignored.
	                                                    mail.From = new Aspose.Email.MailAddress(Progress.Listing.PageToken);
	                                                }
	                                            }
	                                            catch { }

	                                            string raw;
	                                            try
	                                            {
	                                                using (var ms = new MemoryStream())
	                                                {
	                                                    mail.Save(ms, Aspose.Email.SaveOptions.DefaultEml);
	                                                    // The Gmail import call takes the raw message as
	                                                    // URL-safe base64, so the full EML bytes are encoded
	                                                    // with ToBase64Url.
	                                                    raw = ToBase64Url(ms.ToArray());
	                                                }
	                                            }
	                                            catch
	                                            {
	                                                // If the EML cannot be produced, the method returns
	                                                // at once. The finally releases the semaphore, but
	                                                // nothing is recorded in Errors or counted toward
	                                                // processedCount.
	                                                return;
	                                            }

	                                            // The message gets the listing's FolderName as its
	                                            // only label, or no label when that name is empty.
	                                            var labels = new List<string>();
	                                            if (!string.IsNullOrEmpty(Progress.Listing.FolderName)) labels.Add(Progress.Listing.FolderName);
	                                            var gmailMessage = new Google.Apis.Gmail.v1.Data.Message
	                                            {
	                                                Raw = raw,
	                                                LabelIds = labels
	                                            };
	                                            var importRequest = Progress.Listing.Gmail.Users.Messages.Import(gmailMessage, Progress.Listing.MessageListRequest.UserId);
	                                            // DateHeader tells Gmail to take the internal date
	                                            // from the message's Date header. NeverMarkSpam
	                                            // keeps the import out of spam, and Deleted false
	                                            // keeps it a normal message.
	                                            importRequest.InternalDateSource = Google.Apis.Gmail.v1.UsersResource.MessagesResource.ImportRequest.InternalDateSourceEnum.DateHeader;
	                                            importRequest.NeverMarkSpam = true;
	                                            importRequest.Deleted = false;
	                                            int attempt = 0;
	                                            int delay = 1000;
	                                            while (true)
	                                            {
	                                                try
	                                                {
	                                                    importRequest.Execute();
	                                                    Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                    keepTrying = false;
	                                                    failed = false;
	                                                    break;
	                                                }
	                                                catch (Google.GoogleApiException apiError)
	                                                {
	                                                    int status = (int)apiError.HttpStatusCode;
	                                                    // HTTP 429 and 5xx responses are retried while
	                                                    // attempt is below 6, so one message gets up to six
	                                                    // retries, seven calls in all.
	                                                    if ((status == 429 || status >= 500) && attempt < 6)
	                                                    {
	                                                        Thread.Sleep(delay);
	                                                        // The wait grows by a factor of 1.8 plus 200 to 599
	                                                        // ms of jitter, capped at 60000 ms. Starting at
	                                                        // 1000, the first retry waits 1000 ms, and the
	                                                        // second waits between 2000 and 2399 ms.
	                                                        delay = Math.Min(60000, (int)(delay * 1.8) + new Random().Next(200, 600));
	                                                        attempt++;
	                                                        continue;
	                                                    }
	                                                    // Other API errors, and transient ones after the
	                                                    // sixth retry, end the message. It is marked failed
	                                                    // only when Counter is 1, so for other Counter
	                                                    // values such an error is not recorded in Errors.
	                                                    keepTrying = false;
	                                                    if (Progress.Counter == 1) failed = true;
	                                                    break;
	                                                }
	                                                catch
	                                                {
	                                                    // A non-API exception checks connectivity. Choosing
	                                                    // Retry while offline leaves keepTrying set, so the
	                                                    // outer loop releases the semaphore, acquires it
	                                                    // again and rebuilds the whole request.
	                                                    if (!CanReachHost())
	                                                    {
	                                                        DialogResult answer = Progress.Listing.Context.Window.ShowTopMostMessage(StringTable.GetString1105(), Progress.Listing.Context.Window.messageCaption);
	                                                        if (answer == DialogResult.Abort)
	                                                        {
	                                                            keepTrying = false;
	                                                            Progress.Listing.Context.Window.cancelRequested = true;
	                                                        }
	                                                        else if (answer != DialogResult.Retry) { keepTrying = false; }
	                                                    }
	                                                    else keepTrying = false;
	                                                    if (Progress.Counter == 1) failed = true;
	                                                    break;
	                                                }
	                                            }
	                                        }
	                                        catch
	                                        {
	                                            // Exceptions outside the import loop get the same
	                                            // offline-dialog handling, and they mark the message
	                                            // failed only when Counter is 1.
	                                            if (!CanReachHost())
	                                            {
	                                                DialogResult answer = Progress.Listing.Context.Window.ShowTopMostMessage(StringTable.GetString1105(), Progress.Listing.Context.Window.messageCaption);
	                                                if (answer == DialogResult.Abort)
	                                                {
	                                                    keepTrying = false;
	                                                    Progress.Listing.Context.Window.cancelRequested = true;
	                                                }
	                                                else if (answer != DialogResult.Retry) { keepTrying = false; }
	                                            }
	                                            else keepTrying = false;
	                                            if (Progress.Counter == 1) failed = true;
	                                        }
	                                    }
	                                    finally
	                                    {
	                                        Progress.Listing.Context.Window.threadSemaphore.Release();
	                                    }
	                                }
	                                // A failed import is recorded once. When failed is false,
	                                // nothing is recorded, including for errors that were not
	                                // marked because Counter was not 1.
	                                if (failed)
	                                {
	                                    if (!ProcessedIds.Contains(index))
	                                    {
	                                        ProcessedIds.Add(index);
	                                        Errors.Add(sourcePath);
	                                    }
	                                }
	                            }
	                            else if (Progress.Listing.Context.Window.pathCheckBox.Checked)
	                            {
	                                bool smallEnough = false;
	                                // The message is saved as a temp EML named from itemNumber.
	                                // Its size decides whether it can be uploaded at all.
	                                string tempEmlPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, string.Format(StringTable.GetString1131(), itemNumber));
	                                bool appended;
	                                try
	                                {
	                                    mail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);
	                                    System.IO.FileInfo info = new System.IO.FileInfo(tempEmlPath);
	                                    // Only files under 26214400 bytes, that is 25 × 1024 ×
	                                    // 1024, are uploaded. A larger file or a failed save
	                                    // leaves smallEnough false, so every pass fails and goes
	                                    // straight to the dialog.
	                                    if (info.Length < 26214400L) smallEnough = true;
	                                }
	                                catch { }
	                                appended = false;
	                                // The loop repeats until the append succeeds or
	                                // cancelRequested is set. Each failed pass asks the user, and
	                                // only Retry keeps it going.
	                                while (!appended && !Progress.Listing.Context.Window.cancelRequested)
	                                {
	                                    try
	                                    {
	                                        if (smallEnough)
	                                        {
	                                            Chilkat.Email email = new Chilkat.Email();
	                                            if (email.LoadEml(tempEmlPath))
	                                            {
	                                                // Chilkat loads the temp EML and appends it to the
	                                                // ServerPath mailbox. A load failure leaves appended
	                                                // false.
	                                                appended = Progress.Listing.Context.ChilkatClient.AppendMail(Progress.Listing.Context.ServerPath, email);
	                                            }
	                                        }
	                                        // After a successful append, NextIndex is counted, the
	                                        // temp file is deleted and the loop ends.
	                                        if (appended)
	                                        {
	                                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                            try { System.IO.File.Delete(tempEmlPath); } catch { }
	                                            break;
	                                        }
	                                    }
	                                    catch
	                                    {
	                                        appended = false;
	                                    }
	                                    if (!appended)
	                                    {
	                                        // Abort sets cancelRequested and leaves. Retry
	                                        // reconnects and tries again. Ignore deletes the temp
	                                        // file and leaves without recording the message in
	                                        // Errors.
	                                        DialogResult answer = TopMostMessageBox.Show(StringTable.GetString1132(), Progress.Listing.Context.Window.messageCaption, MessageBoxButtons.AbortRetryIgnore);
	                                        if (answer == DialogResult.Abort)
	                                        {
	                                            Progress.Listing.Context.Window.cancelRequested = true;
	                                            break;
	                                        }
	                                        if (answer == DialogResult.Retry)
	                                        {
	                                            try { Progress.Listing.Context.ChilkatClient.Disconnect(); } catch { }
	                                            try
	                                            {
	                                                // The client is disconnected and connected again to
	                                                // imapServer, and it logs in only if Connect returns
	                                                // true. It is stored back on the window whether or
	                                                // not the login worked.
	                                                if (Progress.Listing.Context.ChilkatClient.Connect(Progress.Listing.Context.Window.imapServer)) Progress.Listing.Context.ChilkatClient.Login(Progress.Listing.Context.Window.imapUser, Progress.Listing.Context.Window.imapPassword);
	                                                Progress.Listing.Context.Window.chilkatImap = Progress.Listing.Context.ChilkatClient;
	                                            }
	                                            catch { }
	                                        }
	                                        else
	                                        {
	                                            try { System.IO.File.Delete(tempEmlPath); } catch { }
	                                            break;
	                                        }
	                                    }
	                                }
	                            }
	                            else
	                            {
	                                if (Progress.Listing.Context.Window.connectionMode == 0)
	                                {
	                                    bool smallEnough = false;
	                                    try
	                                    {
	                                        // The message is saved as a Unicode MSG only to
	                                        // measure its size against the same 26214400-byte
	                                        // limit, and the file is deleted at once. A message
	                                        // over the limit is neither uploaded nor recorded.
	                                        string tempMsgPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, string.Format(StringTable.GetString1092(), itemNumber));
	                                        mail.Save(tempMsgPath, Aspose.Email.SaveOptions.DefaultMsgUnicode);
	                                        System.IO.FileInfo info = new System.IO.FileInfo(tempMsgPath);
	                                        if (info.Length < 26214400L) smallEnough = true;
	                                        try { System.IO.File.Delete(tempMsgPath); } catch { }
	                                    }
	                                    catch { }
	                                    if (smallEnough)
	                                    {
	                                        try
	                                        {
	                                            // The Aspose IMAP client appends the message to the
	                                            // ServerPath folder. This path has no retry loop, so
	                                            // a failed message stays recorded even if the user
	                                            // reconnects.
	                                            Progress.Listing.Context.AsposeImapClient.AppendMessage(Progress.Listing.Context.ServerPath, mail);
	                                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                        }
	                                        catch (Exception)
	                                        {
	                                            // When the host is unreachable, an Abort answer sets
	                                            // cancelRequested. Any other answer falls through to
	                                            // the recording below.
	                                            if (!CanReachHost())
	                                            {
	                                                DialogResult answer = Progress.Listing.Context.Window.ShowTopMostMessage(StringTable.GetString1105(), Progress.Listing.Context.Window.messageCaption);
	                                                if (answer == DialogResult.Abort)
	                                                {
	                                                    Progress.Listing.Context.Window.cancelRequested = true;
	                                                }
	                                            }
	                                            // When Counter is 1 the failure is recorded without
	                                            // a prompt. Otherwise it is recorded, and the user
	                                            // chooses between Abort, Retry and Ignore.
	                                            if (Progress.Counter == 1)
	                                            {
	                                                if (!ProcessedIds.Contains(index))
	                                                {
	                                                    ProcessedIds.Add(index);
	                                                    Errors.Add(sourcePath);
	                                                }
	                                            }
	                                            else
	                                            {
	                                                if (!ProcessedIds.Contains(index))
	                                                {
	                                                    ProcessedIds.Add(index);
	                                                    Errors.Add(sourcePath);
	                                                }
	                                                DialogResult retryAnswer = TopMostMessageBox.Show(StringTable.GetString1132(), Progress.Listing.Context.Window.messageCaption, MessageBoxButtons.AbortRetryIgnore);
	                                                if (retryAnswer == DialogResult.Abort) Progress.Listing.Context.Window.cancelRequested = true;
	                                                else if (retryAnswer == DialogResult.Retry)
	                                                {
	                                                    // Retry disposes the old client and builds a new one
	                                                    // with the window's server, port and credentials,
	                                                    // automatic security, a Timeout of 400000 and
	                                                    // ServerPath selected. The new client is stored on
	                                                    // both the context and the window for the messages
	                                                    // that follow.
	                                                    try { Progress.Listing.Context.AsposeImapClient.Dispose(); } catch { }
	                                                    try
	                                                    {
	                                                        Progress.Listing.Context.AsposeImapClient = new Aspose.Email.Clients.Imap.ImapClient(Progress.Listing.Context.Window.imapServer, Progress.Listing.Context.Window.imapPort, Progress.Listing.Context.Window.imapUser, Progress.Listing.Context.Window.imapPassword);
	                                                        Progress.Listing.Context.AsposeImapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
	                                                        Progress.Listing.Context.AsposeImapClient.Timeout = 400000;
	                                                        Progress.Listing.Context.AsposeImapClient.SelectFolder(Progress.Listing.Context.ServerPath);
	                                                        Progress.Listing.Context.Window.asposeImapClient = Progress.Listing.Context.AsposeImapClient;
	                                                    }
	                                                    catch { }
	                                                }
	                                            }
	                                        }
	                                    }
	                                }
	                                else
	                                {
	                                    bool smallEnough = false;
	                                    // The MailBee path saves the temp EML, applies the same
	                                    // size limit and loops until the upload succeeds or
	                                    // cancelRequested is set.
	                                    string tempEmlPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, string.Format(StringTable.GetString1131(), itemNumber));
	                                    bool uploaded;
	                                    try
	                                    {
	                                        mail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);
	                                        System.IO.FileInfo info = new System.IO.FileInfo(tempEmlPath);
	                                        if (info.Length < 26214400L) smallEnough = true;
	                                    }
	                                    catch { }
	                                    uploaded = false;
	                                    while (!uploaded && !Progress.Listing.Context.Window.cancelRequested)
	                                    {
	                                        try
	                                        {
	                                            if (smallEnough)
	                                            {
	                                                MailBee.Mime.MailMessage mailBeeMessage = new MailBee.Mime.MailMessage();
	                                                if (mailBeeMessage.LoadMessage(tempEmlPath))
	                                                {
	                                                    // MailBee uploads the loaded message to ServerPath
	                                                    // with the Seen flag and the message's own date. A
	                                                    // false return leaves uploaded false.
	                                                    uploaded = Progress.Listing.Context.MailBeeClient.UploadMessage(mailBeeMessage, Progress.Listing.Context.ServerPath, MailBee.ImapMail.MessageFlagSet.SystemFlagsToString(MailBee.ImapMail.SystemMessageFlags.Seen), mailBeeMessage.Date);
	                                                }
	                                            }
	                                            if (uploaded)
	                                            {
	                                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                                break;
	                                            }
	                                        }
	                                        catch (Exception uploadError)
	                                        {
	                                            uploaded = false;
	                                            // An error whose message contains GetString1133
	                                            // reconnects only if the client reports it is
	                                            // disconnected. It then goes on to the failure
	                                            // handling below.
	                                            if (uploadError.Message.IndexOf(StringTable.GetString1133(), StringComparison.OrdinalIgnoreCase) != -1)
	                                            {
	                                                try
	                                                {
	                                                    if (!Progress.Listing.Context.MailBeeClient.IsConnected)
	                                                    {
	                                                        Progress.Listing.Context.MailBeeClient = new MailBee.ImapMail.Imap();
	                                                        if (Progress.Listing.Context.MailBeeClient.Connect(Progress.Listing.Context.Window.imapServer, Progress.Listing.Context.Window.imapPort) && Progress.Listing.Context.MailBeeClient.Login(Progress.Listing.Context.Window.imapUser, Progress.Listing.Context.Window.imapPassword))
	                                                        {
	                                                            Progress.Listing.Context.Window.mailBeeImap = Progress.Listing.Context.MailBeeClient;
	                                                            Progress.Listing.Context.MailBeeClient.SelectFolder(Progress.Listing.Context.ServerPath);
	                                                        }
	                                                    }
	                                                }
	                                                catch { }
	                                            }
	                                        }
	                                        // A failed upload first checks connectivity, where
	                                        // Abort ends the loop. When Counter is 1 the failure
	                                        // is recorded and the loop ends without a prompt.
	                                        if (!uploaded)
	                                        {
	                                            if (!CanReachHost())
	                                            {
	                                                DialogResult answer = Progress.Listing.Context.Window.ShowTopMostMessage(StringTable.GetString1105(), Progress.Listing.Context.Window.messageCaption);
	                                                if (answer == DialogResult.Abort)
	                                                {
	                                                    Progress.Listing.Context.Window.cancelRequested = true;
	                                                    break;
	                                                }
	                                            }
	                                            if (Progress.Counter == 1)
	                                            {
	                                                if (!ProcessedIds.Contains(index))
	                                                {
	                                                    ProcessedIds.Add(index);
	                                                    Errors.Add(sourcePath);
	                                                }
	                                                break;
	                                            }
	                                            // For other Counter values the failure is recorded
	                                            // before the user is asked. If a later Retry then
	                                            // succeeds, NextIndex is counted but the entry in
	                                            // Errors stays.
	                                            if (!ProcessedIds.Contains(index))
	                                            {
	                                                ProcessedIds.Add(index);
	                                                Errors.Add(sourcePath);
	                                            }
	                                            DialogResult retryAnswer = TopMostMessageBox.Show(StringTable.GetString1132(), Progress.Listing.Context.Window.messageCaption, MessageBoxButtons.AbortRetryIgnore);
	                                            if (retryAnswer == DialogResult.Abort)
	                                            {
	                                                Progress.Listing.Context.Window.cancelRequested = true;
	                                                break;
	                                            }
	                                            // Retry disconnects, builds a new MailBee client,
	                                            // connects, logs in and selects ServerPath, storing
	                                            // the client on the window only after a successful
	                                            // login. Any other answer ends the loop.
	                                            if (retryAnswer == DialogResult.Retry)
	                                            {
	                                                try { Progress.Listing.Context.MailBeeClient.Disconnect(); } catch { }
	                                                try
	                                                {
	                                                    Progress.Listing.Context.MailBeeClient = new MailBee.ImapMail.Imap();
	                                                    if (Progress.Listing.Context.MailBeeClient.Connect(Progress.Listing.Context.Window.imapServer, Progress.Listing.Context.Window.imapPort) && Progress.Listing.Context.MailBeeClient.Login(Progress.Listing.Context.Window.imapUser, Progress.Listing.Context.Window.imapPassword))
	                                                    {
	                                                        Progress.Listing.Context.Window.mailBeeImap = Progress.Listing.Context.MailBeeClient;
	                                                        Progress.Listing.Context.MailBeeClient.SelectFolder(Progress.Listing.Context.ServerPath);
	                                                    }
	                                                }
	                                                catch { }
	                                            }
	                                            else
	                                            {
	                                                break;
	                                            }
	                                        }
	                                    }
	                                    // The temp EML is deleted after the loop however the
	                                    // upload ended.
	                                    try { System.IO.File.Delete(tempEmlPath); } catch { }
	                                }
	                            }
	                        }   // ---------- MAILBOX UPLOAD (Gmail / IMAP) END ----------

	                        // ---------- MBOXRD file per folder BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 22)
	                        {
	                            try
	                            {
	                                // Each message is first written to its own temp MBOXRD file
	                                // named from itemNumber. Any leftover file with that name is
	                                // removed beforehand.
	                                string tempMboxPath = System.IO.Path.Combine(Progress.Listing.Context.Window.tempFolder, string.Format(StringTable.GetString1134(), itemNumber));
	                                try { if (System.IO.File.Exists(tempMboxPath)) System.IO.File.Delete(tempMboxPath); } catch { }

	                                // Disposing the writer here closes the temp file before it is
	                                // read back below.
	                                using (var mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(tempMboxPath, false))
	                                {
	                                    mboxWriter.WriteMessage(mail);
	                                }

	                                // The output file takes its name from the last
	                                // backslash-separated part of ServerPath. For example, a
	                                // ServerPath ending in \Inbox gives Inbox plus CachedText853,
	                                // placed inside that same folder.
	                                string folderName = Progress.Listing.Context.ServerPath;
	                                int position = Progress.Listing.Context.ServerPath.LastIndexOf('\\');
	                                if (position != -1) folderName = Progress.Listing.Context.ServerPath.Substring(position + 1);
	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, folderName + StringTable.CachedText853());

	                                lock (Progress.Listing.Context.Window.writerLock)
	                                {
	                                    // writerLock keeps concurrent messages from interleaving
	                                    // in the shared file. A new file is created, and an
	                                    // existing one is appended to.
	                                    using (var output = new FileStream(targetPath, System.IO.File.Exists(targetPath) ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read))
	                                    using (var reader = new StreamReader(tempMboxPath, System.Text.Encoding.UTF8, true))
	                                    using (var writer = new StreamWriter(output, System.Text.Encoding.UTF8))
	                                    {
	                                        string line;
	                                        // ReadLine strips each line ending, and the loop
	                                        // writes every line back with a single '\n', so CRLF
	                                        // lines in the temp file become LF lines in the
	                                        // output.
	                                        while ((line = reader.ReadLine()) != null)
	                                        {
	                                            // A new file starts with the UTF-8 preamble. An
	                                            // append to a non-empty file gets none, because
	                                            // StreamWriter writes the preamble only at position
	                                            // 0.
	                                            writer.Write(line);
	                                            writer.Write('\n');
	                                        }
	                                    }
	                                }

	                                try { System.IO.File.Delete(tempMboxPath); } catch { }
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }
	                        }   // ---------- MBOXRD file per folder END ----------

	                        // ---------- EXCHANGE upload BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 24)
	                        {
	                            try
	                            {
	                                // The size limit depends on Counter: 26214400, 20971520 or
	                                // 15728640 bytes for 1, 2 or any other value, that is 25, 20
	                                // or 15 × 1024 × 1024.
	                                long sizeLimit = Progress.Counter == 1 ? 26214400L : Progress.Counter == 2 ? 20971520L : 15728640L;
	                                System.IO.FileInfo sourceInfo = new System.IO.FileInfo(originalPath);
	                                // A source file at or over the limit has its attachments saved
	                                // under ServerPath through SaveAttachments and removed from
	                                // both mail and mapi, so only the message body is uploaded.
	                                // Errors in this step are ignored.
	                                if (sourceInfo.Exists && sourceInfo.Length >= sizeLimit)
	                                {
	                                    Progress.Listing.Context.Window.SaveAttachments(mapi, mail.Subject, Progress.Listing.Context.ServerPath);
	                                    mail.Attachments.Clear();
	                                    mapi.Attachments.Clear();
	                                }
	                            }
	                            catch { }

	                            // connectionSemaphore bounds concurrent Exchange calls. Wait sits
	                            // before the try, so a cancelled wait goes to the outer handler
	                            // without a release.
	                            Progress.Listing.Context.Window.connectionSemaphore.Wait(CancelToken);
	                            try
	                            {
	                                int attempt = 0;
	                                int delay = 800;
	                                while (true)
	                                {
	                                    try
	                                    {
	                                        // AppendMessage puts the message into the listing's
	                                        // Exchange folder and returns the new item id. Marking
	                                        // that item as read is attempted, and a failure there
	                                        // does not count as a failed upload.
	                                        string itemId = Progress.Listing.Context.Window.Client.AppendMessage(Progress.Listing.ExchangeFolder.Uri, mail);
	                                        try { Progress.Listing.Context.Window.Client.SetReadFlag(itemId, true); } catch { }
	                                        Interlocked.Increment(ref Progress.Listing.NextIndex);
	                                        break;
	                                    }
	                                    catch
	                                    {
	                                        // When Counter is 1, the first failure is recorded and
	                                        // no retry is made.
	                                        if (Progress.Counter == 1)
	                                        {
	                                            if (!ProcessedIds.Contains(index))
	                                            {
	                                                ProcessedIds.Add(index);
	                                                Errors.Add(sourcePath);
	                                            }
	                                            break;
	                                        }
	                                        // Otherwise attempt is checked and then raised, so
	                                        // five calls are made in all. The waits between them
	                                        // are 800, 1440, 2592 and 4665 ms, since each delay is
	                                        // 1.8 times the last and capped at 8000 ms; the fifth
	                                        // failure is recorded.
	                                        if (attempt++ >= 4)
	                                        {
	                                            if (!ProcessedIds.Contains(index))
	                                            {
	                                                ProcessedIds.Add(index);
	                                                Errors.Add(sourcePath);
	                                            }
	                                            break;
	                                        }
	                                        Thread.Sleep(delay);
	                                        delay = Math.Min(8000, (int)(delay * 1.8));
	                                    }
	                                }
	                            }
	                            finally
	                            {
	                                Progress.Listing.Context.Window.connectionSemaphore.Release();
	                            }
	                        }   // ---------- EXCHANGE upload END ----------

	                        // ---------- IMAGE BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 25)
	                        {
	                            try
	                            {
	                                try { mail.BodyEncoding = System.Text.Encoding.UTF8; } catch { }
	                                // The image branch writes its working HTML file into
	                                // ServerPath, named from itemNumber, and overwrites it later
	                                // with the wrapped page.
	                                string tempHtmlPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, string.Format(StringTable.GetString1135(), itemNumber));
	                                mail.Save(tempHtmlPath, Aspose.Email.SaveOptions.DefaultHtml);
	                                string baseName = Progress.Listing.Context.Window.BuildOutputFileName(mapi, mail, itemNumber, originalPath);

	                                string extension;
	                                // ConversionMode 16 to 19 choose specific extensions, and any
	                                // other mode uses a default. The same mode values pick the
	                                // image format in the second switch below, so both switches
	                                // must be changed together.
	                                switch (Progress.Listing.Context.Window.ConversionMode)
	                                {
	                                    case 16:
	                                        extension = StringTable.GetString1136();
	                                        break;
	                                    case 17:
	                                        extension = StringTable.GetString1137();
	                                        break;
	                                    case 18:
	                                        extension = StringTable.CachedText783();
	                                        break;
	                                    case 19:
	                                        extension = StringTable.CachedText784();
	                                        break;
	                                    default:
	                                        extension = StringTable.CachedText782();
	                                        break;
	                                }

	                                string targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, baseName + extension);
	                                // On a name clash, one alternative is built from baseName,
	                                // itemNumber and the extension. This branch has no path-length
	                                // limit.
	                                if (System.IO.File.Exists(targetPath)) targetPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, string.Format(StringTable.GetString1138(), baseName, itemNumber, extension));

	                                byte[] bodyBytes = System.IO.File.ReadAllBytes(tempHtmlPath);
	                                string html = StringTable.GetString1139();
	                                try
	                                {
	                                    string sent = StringTable.CachedString1();
	                                    try { sent = mapi.DeliveryTime.ToString(); }
	                                    catch { sent = mail.Date.ToString(); }
	                                    if (!string.IsNullOrEmpty(sent)) html = html + StringTable.GetString1051() + sent + StringTable.GetString1052();
	                                    // The address objects are formatted through string.Format,
	                                    // which calls their ToString. These values are not
	                                    // HtmlEncoded, and the From and To removals used elsewhere
	                                    // are not applied.
	                                    if (!string.IsNullOrEmpty(mail.From?.ToString())) html += string.Format(StringTable.GetString1140(), mail.From);
	                                    if (!string.IsNullOrEmpty(mail.To?.ToString())) html += string.Format(StringTable.GetString1141(), mail.To);
	                                    if (mail.CC != null && mail.CC.Count > 0) html += string.Format(StringTable.GetString1142(), mail.CC);
	                                    if (mail.Bcc != null && mail.Bcc.Count > 0) html += string.Format(StringTable.GetString1143(), mail.Bcc);
	                                    if (!string.IsNullOrEmpty(mail.Subject)) html = html + StringTable.GetString1057() + mail.Subject + StringTable.GetString1052();
	                                }
	                                catch { }

	                                try
	                                {
	                                    // Attachment names come from a fresh Unicode conversion of
	                                    // mail, with the same first-non-null rule as the HTML
	                                    // branch.
	                                    var attachmentSource = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
	                                    var attNames = new List<string>();
	                                    foreach (var att in attachmentSource.Attachments)
	                                    {
	                                        string name = att.LongFileName ?? att.DisplayName ?? att.FileName ?? StringTable.CachedString1();
	                                        if (!string.IsNullOrEmpty(name)) attNames.Add(name);
	                                    }
	                                    if (attNames.Count > 0) html = html + StringTable.GetString1058() + string.Join(StringTable.CachedText774(), attNames) + StringTable.GetString1052();
	                                }
	                                catch { }

	                                html += StringTable.CachedText781();
	                                html += System.Text.Encoding.UTF8.GetString(bodyBytes);
	                                html += StringTable.CachedText816();
	                                // The same replacement as in the HTML branch runs over the
	                                // whole page before it is written back as UTF-8.
	                                html = html.Replace(StringTable.GetString1059(), StringTable.GetString1060());
	                                System.IO.File.WriteAllText(tempHtmlPath, html, System.Text.Encoding.UTF8);

	                                // Aspose.Html loads the wrapped page from disk and converts it
	                                // to one image file at targetPath. The HTMLDocument is
	                                // disposed once the conversion returns.
	                                using (var htmlDocument = new Aspose.Html.HTMLDocument(tempHtmlPath))
	                                {
	                                    Aspose.Html.Saving.ImageSaveOptions imageOptions;
	                                    switch (Progress.Listing.Context.Window.ConversionMode)
	                                    {
	                                        case 16:
	                                            imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Webp);
	                                            break;
	                                        case 17:
	                                            imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Gif);
	                                            break;
	                                        case 18:
	                                            imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Tiff);
	                                            break;
	                                        case 19:
	                                            imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Png);
	                                            break;
	                                        default:
	                                            imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Bmp);
	                                            // Only the default format sets a white background,
	                                            // so the other formats use the renderer's default
	                                            // background.
	                                            imageOptions.BackgroundColor = System.Drawing.Color.White;
	                                            break;
	                                    }
	                                    // The working HTML file is deleted only after a successful
	                                    // conversion. A failure leaves it in ServerPath and
	                                    // records the message.
	                                    Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, targetPath);
	                                }

	                                try { System.IO.File.Delete(tempHtmlPath); } catch { }
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }
	                        }   // ---------- IMAGE END ----------

	                        // ---------- ADDRESS LIST BEGIN ----------
	                        else if (Progress.Listing.Context.Offset == 26)
	                        {
	                            try
	                            {
	                                // The address list shares its file name, GetString1117, with
	                                // the non-contact CSV of Offset 19.
	                                string listPath = System.IO.Path.Combine(Progress.Listing.Context.ServerPath, StringTable.GetString1117());
	                                lock (Progress.Listing.Context.Window.writerLock)
	                                {
	                                    if (!System.IO.File.Exists(listPath))
	                                    {
	                                        // The first writer under writerLock creates the file
	                                        // with its header line followed by the separator.
	                                        System.IO.File.WriteAllText(listPath, StringTable.GetString920(), System.Text.Encoding.UTF8);
	                                        System.IO.File.AppendAllText(listPath, StringTable.CachedText781(), System.Text.Encoding.UTF8);
	                                    }
	                                    // ExtractAddresses returns the text for this message,
	                                    // which is appended as it is; any separators must come
	                                    // from ExtractAddresses itself.
	                                    string addresses = Progress.Listing.Context.Window.ExtractAddresses(mapi, mail, Progress.Listing.Context.ServerPath);
	                                    System.IO.File.AppendAllText(listPath, addresses, System.Text.Encoding.UTF8);
	                                }
	                                Interlocked.Increment(ref Progress.Listing.NextIndex);
	                            }
	                            catch
	                            {
	                                if (!ProcessedIds.Contains(index))
	                                {
	                                    ProcessedIds.Add(index);
	                                    Errors.Add(sourcePath);
	                                }
	                            }
	                        }   // ---------- ADDRESS LIST END ----------

	                        else
	                        {
	                            // An Offset with no branch counts as a success without writing
	                            // anything.
	                            Interlocked.Increment(ref Progress.Listing.NextIndex);
	                        }
	                    }   // MAIN END
	                }
	                // processedCount counts every message that reaches this point, successes and
	                // failures recorded inside a branch alike. Every maxCount-th one forces a
	                // collection; with maxCount 100, the 100th, 200th and so on. A maxCount of 0
	                // makes the modulo throw DivideByZeroException, which the general handler
	                // records as a failure of this message.
	                if (Interlocked.Increment(ref Progress.Listing.Context.Window.processedCount) % Progress.Listing.Context.Window.maxCount == 0)
	                {
	                    // GC.Collect is followed by WaitForPendingFinalizers, so finalizers of the
	                    // released Aspose objects run before the thread moves on.
	                    GC.Collect();
	                    GC.WaitForPendingFinalizers();
	                }

	            }
	            catch (OperationCanceledException)
	            {
	                // A cancellation from ThrowIfCancelled or a semaphore Wait stops the loop, and
	                // the message is not recorded as failed.
	                loopState.Stop();
	            }
	            catch (Exception error)
	            {
	                // Uncaught exceptions from the branches without their own try (0, 1, 2, 3, 4,
	                // 9, 12, 13 and 16), and from loading or converting the file, end here. The
	                // message is recorded once. When Counter is not 1, a log line with the path
	                // and the exception message is also added.
	                if (Progress.Counter == 1)
	                {
	                    // FAIL LOG START
	                    if (!ProcessedIds.Contains(index))
	                    {
	                        ProcessedIds.Add(index);
	                        Errors.Add(sourcePath);
	                    }
	                    // FAIL LOG END
	                }
	                else
	                {
	                    // FAIL LOG START
	                    if (!ProcessedIds.Contains(index))
	                    {
	                        ProcessedIds.Add(index);
	                        Errors.Add(sourcePath);
	                    }
	                    // FAIL LOG END
	                    Progress.Listing.Context.Window.AppendLogLine(StringTable.GetString1144() + sourcePath + StringTable.GetString1145() + error.Message);
	                }
	            }
	        }
	    }
	}
}
