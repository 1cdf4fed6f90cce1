/*
 * Converts an Aspose.Email MailMessage into a Microsoft Graph message and creates it in a
 * destination mail folder. The mailbox is chosen by mailboxCheckBox: the mailbox named by userId,
 * or the signed-in user's own mailbox. The method first builds the body, the recipient lists, a
 * timestamp string and the regular file attachments, then posts the message. If the post fails
 * with an error whose text contains none of seven known fragments, it refreshes credentials and
 * posts once more. When the message or any alternate view carries linked resources, each one is
 * then posted as an inline attachment to the created message, using the same single-retry rule; a
 * refresh in the own-mailbox path replaces the static Constants.graphClientTarget.
 */
#pragma warning disable 1591
#pragma warning disable 618
#pragma warning disable 626

namespace EMLConverterWizard
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Aspose.Email;
    using Microsoft.Graph;
    using App.Strings;
    using GraphModel = Microsoft.Graph.Models;

    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns the message Graph created. Returns null when the Graph message cannot be built,
        /// when both post attempts fail, when a credential refresh in the userId path fails, or
        /// when an exception reaches the outer catch. Failed inline uploads are only logged, and
        /// the created message is still returned. isRead is copied onto the message, accountId is
        /// used only for own-mailbox token refreshes, and every logged failure goes to logFile.
        /// </summary>
        private async Task<GraphModel.Message> saveObjectUnAdmin(GraphServiceClient graphClient, MailMessage message, string destFolder, bool isRead, string accountId, string userId, string logFile)
        {
            // Set once any linked resource is found on the message or on an alternate view. After
            // the message is created, it decides whether the inline upload phase runs at all.
            bool hasInlineResources = false;
            try
            {
                // Body stays empty with HTML type when BodyType is none of the three handled
                // values, or when reading it throws, because the catch below swallows the error.
                string body = string.Empty;
                GraphModel.BodyType bodyType = GraphModel.BodyType.Html;
                try
                {
                    if (message.BodyType == Aspose.Email.Mapi.BodyContentType.PlainText)
                    {
                        body = message.Body;
                        bodyType = GraphModel.BodyType.Text;
                    }
                    else if (message.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        body = message.HtmlBody;
                        bodyType = GraphModel.BodyType.Html;
                    }
                    else if (message.BodyType == Aspose.Email.Mapi.BodyContentType.Rtf)
                    {
                        // RTF content is sent as the plain Body text with the Text type, so Graph
                        // receives no RTF markup.
                        body = message.Body;
                        bodyType = GraphModel.BodyType.Text;
                    }
                }
                catch (Exception)
                {
                }

                // Each recipient list is filled inside its own try. A throw while enumerating
                // keeps the entries already added and leaves the other lists untouched. Only
                // Address and DisplayName are copied.
                List<GraphModel.Recipient> toRecipients = new List<GraphModel.Recipient>();
                try
                {
                    foreach (MailAddress mailAddress in message.To)
                    {
                        toRecipients.Add(new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = mailAddress.Address,
                                Name = mailAddress.DisplayName
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }
                // Built the same way as the To list; a failure here yields a partial or empty CC
                // list but does not stop the conversion.
                List<GraphModel.Recipient> ccRecipients = new List<GraphModel.Recipient>();
                try
                {
                    foreach (MailAddress mailAddress in message.CC)
                    {
                        ccRecipients.Add(new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = mailAddress.Address,
                                Name = mailAddress.DisplayName
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }
                // Bcc follows the same per-list rule as To and CC.
                List<GraphModel.Recipient> bccRecipients = new List<GraphModel.Recipient>();
                try
                {
                    foreach (MailAddress mailAddress in message.Bcc)
                    {
                        bccRecipients.Add(new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = mailAddress.Address,
                                Name = mailAddress.DisplayName
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }
                // Reply-to addresses become the Graph ReplyTo list, again with failures swallowed
                // per list.
                List<GraphModel.Recipient> replyToRecipients = new List<GraphModel.Recipient>();
                try
                {
                    foreach (MailAddress mailAddress in message.ReplyToList)
                    {
                        replyToRecipients.Add(new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = mailAddress.Address,
                                Name = mailAddress.DisplayName
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }

                // Each date part becomes a two-character string by prefixing
                // StringTable.CachedString141() when ToString yields one digit. For example, month
                // 3 gives "3" (length 1), so the prefix is concatenated; month 11 gives "11" and
                // is left as is.
                string month = string.Empty;
                try
                {
                    month = message.Date.Month.ToString();
                    if (month.Length == 1)
                    {
                        month = string.Concat(StringTable.CachedString141(), month);
                    }
                    if (month.Length == 0)
                    {
                        month = StringTable.LookupString1019();
                    }
                }
                catch (Exception)
                {
                    // A throw while reading the date replaces this part with the LookupString1019
                    // fallback instead of leaving it empty.
                    month = StringTable.LookupString1019();
                }
                string day = string.Empty;
                try
                {
                    day = message.Date.Day.ToString();
                    if (day.Length == 1)
                    {
                        day = string.Concat(StringTable.CachedString141(), day);
                    }
                    if (day.Length == 0)
                    {
                        day = StringTable.LookupString1019();
                    }
                }
                catch (Exception)
                {
                    day = StringTable.LookupString1019();
                }
                string hour = string.Empty;
                try
                {
                    hour = message.Date.Hour.ToString();
                    if (hour.Length == 1)
                    {
                        hour = string.Concat(StringTable.CachedString141(), hour);
                    }
                    if (hour.Length == 0)
                    {
                        hour = StringTable.LookupString1019();
                    }
                }
                catch (Exception)
                {
                    hour = StringTable.LookupString1019();
                }
                string minute = string.Empty;
                try
                {
                    minute = message.Date.Minute.ToString();
                    if (minute.Length == 1)
                    {
                        minute = string.Concat(StringTable.CachedString141(), minute);
                    }
                    if (minute.Length == 0)
                    {
                        minute = StringTable.LookupString1019();
                    }
                }
                catch (Exception)
                {
                    minute = StringTable.LookupString1019();
                }
                // Unlike the other parts, the catch for seconds assigns no fallback, so a throw
                // leaves second at its last assigned value.
                string second = string.Empty;
                try
                {
                    second = message.Date.Second.ToString();
                    if (second.Length == 1)
                    {
                        second = string.Concat(StringTable.CachedString141(), second);
                    }
                    if (second.Length == 0)
                    {
                        second = StringTable.LookupString1019();
                    }
                }
                catch (Exception)
                {
                }
                // Joins year, month, day, hour, minute and second with separators from
                // StringTable. The year is not padded and is read outside any inner try, so a
                // throw from message.Date here reaches the outer catch and the method returns
                // null.
                string timestamp = string.Concat(new string[]
                {
                    message.Date.Year.ToString(),
                    StringTable.CachedString352(),
                    month,
                    StringTable.CachedString352(),
                    day,
                    StringTable.GetString714(),
                    hour,
                    StringTable.GetString715(),
                    minute,
                    StringTable.GetString715(),
                    second
                });

                // HasAttachments reflects only the source count; it stays true even if every
                // attachment later fails to convert.
                bool hasAttachments = false;
                // Read outside any inner try, so a throw from Attachments ends the whole
                // conversion through the outer catch.
                int count = message.Attachments.Count;
                if (count > 0)
                {
                    hasAttachments = true;
                }
                List<GraphModel.Attachment> attachments = new List<GraphModel.Attachment>();
                // Each attachment has its own try. A throw on one is logged and skips only that
                // attachment; the message is posted with the others.
                if (count > 0)
                {
                    foreach (Attachment attachment in message.Attachments)
                    {
                        try
                        {
                            Stream contentStream = attachment.ContentStream;
                            // The stream is rewound before copying so the full content is captured
                            // even if it was read earlier. Setting Position throws on a
                            // non-seekable stream, which skips this attachment.
                            contentStream.Position = 0L;
                            byte[] contentBytes = null;
                            // The name is taken from Name, then ContentDisposition.FileName, then
                            // ContentType.Name, each time only when the previous one is empty. A
                            // null at any step throws on Length, which is caught per attachment.
                            string name = attachment.Name;
                            if (!(name.Length > 0))
                            {
                                name = attachment.ContentDisposition.FileName;
                                if (!(name.Length > 0))
                                {
                                    name = attachment.ContentType.Name;
                                }
                            }
                            // When the media type contains LookupString1025, the name must end
                            // with GetString783. The search starts four characters from the end,
                            // so an occurrence earlier in the name does not count; for a
                            // 10-character name it begins at index 6, and Math.Max keeps the start
                            // at 0 for names shorter than four characters.
                            if (attachment.ContentType.MediaType.IndexOf(StringTable.LookupString1025()) != -1)
                            {
                                if (name.IndexOf(StringTable.GetString783(), Math.Max(0, name.Length - 4)) == -1)
                                {
                                    name += StringTable.GetString783();
                                }
                            }
                            // The same OdataType string is later set on the inline attachments as
                            // well.
                            string odataType = StringTable.LookupString1026();
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // CopyTo reads from the rewound position to the end of the stream,
                                // so contentBytes holds the whole attachment.
                                contentStream.CopyTo(memoryStream);
                                contentBytes = memoryStream.ToArray();
                            }
                            // Size comes from the source stream's Length rather than from
                            // contentBytes. IsInline is copied from the content disposition, so
                            // inline parts listed under Attachments keep their flag.
                            attachments.Add(new GraphModel.FileAttachment
                            {
                                Name = name,
                                ContentId = attachment.ContentId,
                                ContentBytes = contentBytes,
                                ContentType = attachment.ContentType.MediaType,
                                OdataType = odataType,
                                IsInline = attachment.ContentDisposition.Inline,
                                Size = (int)attachment.ContentStream.Length
                            });
                        }
                        catch (Exception ex)
                        {
                            // Logs the failure with the exception text, then the loop moves on to
                            // the next attachment.
                            this.AppendLineToFile(string.Concat(StringTable.CachedString19(), string.Format(StringTable.GetString752(), ex), StringTable.LookupString1027()), logFile);
                        }
                    }
                }
                // Top-level linked resources are checked in their own try, so a throw here does
                // not prevent the alternate view check below.
                try
                {
                    if (message.LinkedResources.Count > 0)
                    {
                        hasInlineResources = true;
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    if (message.AlternateViews.Count > 0)
                    {
                        // Any alternate view with at least one linked resource sets the flag. The
                        // views themselves are not used for the body.
                        foreach (AlternateView alternateView in message.AlternateViews)
                        {
                            if (alternateView.LinkedResources.Count > 0)
                            {
                                hasInlineResources = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                GraphModel.Message graphMessage = null;
                try
                {
                    // Sender and From both use message.From. If message.From or its Address is
                    // null, the dereference throws, graphMessage becomes null and the method
                    // returns null without logging.
                    graphMessage = new GraphModel.Message
                    {
                        Subject = message.Subject,
                        Body = new GraphModel.ItemBody
                        {
                            ContentType = bodyType,
                            Content = body
                        },
                        IsRead = isRead,
                        ToRecipients = toRecipients,
                        CcRecipients = ccRecipients,
                        BccRecipients = bccRecipients,
                        ReplyTo = replyToRecipients,
                        Sender = new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = message.From.Address.ToString()
                            }
                        },
                        From = new GraphModel.Recipient
                        {
                            EmailAddress = new GraphModel.EmailAddress
                            {
                                Address = message.From.Address.ToString(),
                                Name = message.From.DisplayName
                            }
                        },
                        HasAttachments = hasAttachments,
                        Attachments = attachments
                    };
                    // Both extended properties receive the same timestamp string; their ids come
                    // from StringTable.
                    graphMessage.SingleValueExtendedProperties = new List<GraphModel.SingleValueLegacyExtendedProperty>
                    {
                        new GraphModel.SingleValueLegacyExtendedProperty
                        {
                            Id = StringTable.LookupString1035(),
                            Value = timestamp
                        },
                        new GraphModel.SingleValueLegacyExtendedProperty
                        {
                            Id = StringTable.LookupString1036(),
                            Value = timestamp
                        }
                    };
                }
                catch (Exception)
                {
                    graphMessage = null;
                }

                GraphModel.Message result = null;
                if (graphMessage == null)
                {
                    return null;
                }
                // The first post's exception is kept in this variable, and the retry decision is
                // made after the try.
                Exception postError = null;
                try
                {
                    // A checked mailboxCheckBox targets Users[userId]; otherwise the request goes
                    // to Me, the mailbox behind the current token.
                    if (this.mailboxCheckBox.Checked)
                    {
                        result = await graphClient.Users[userId].MailFolders[destFolder].Messages.PostAsync(graphMessage, null, default);
                    }
                    else
                    {
                        result = await graphClient.Me.MailFolders[destFolder].Messages.PostAsync(graphMessage, null, default);
                    }
                }
                catch (Exception ex)
                {
                    postError = ex;
                }
                if (postError != null)
                {
                    // Every first failure is logged, whether or not a retry follows.
                    this.AppendLineToFile(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, postError), StringTable.LookupString1038()), logFile);
                    // A retry happens only when the error text contains none of GetString743
                    // through GetString749. If any one matches, there is no retry, result stays
                    // null, and the method returns null below.
                    if (postError.Message.IndexOf(StringTable.GetString743(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString744(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString745(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString746(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString747(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString748(), 0) == -1
                        && postError.Message.IndexOf(StringTable.GetString749(), 0) == -1)
                    {
                        if (this.mailboxCheckBox.Checked)
                        {
                            // When RefreshAdminTargetTok returns false, the failure is logged and
                            // the method returns null. When it succeeds, graphClient is not
                            // replaced in this branch, so the retry uses the same client object.
                            if (!this.RefreshAdminTargetTok())
                            {
                                this.AppendLineToFile(StringTable.LookupString1039(), logFile);
                                return null;
                            }
                        }
                        else
                        {
                            // Refreshes the token for accountId, sets ResourceId on
                            // Constants.clientTarget and calls ListFolders. The new client is then
                            // built from Constants.resultTarget.AccessToken as it stands after
                            // these calls.
                            this.RefreshAccessToken(accountId);
                            Constants.clientTarget.ResourceId = accountId;
                            Constants.clientTarget.ListFolders();
                            Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken), null, null);
                            // Reassigning the local graphClient makes the retry and all later
                            // inline uploads in this call use the new client.
                            graphClient = Constants.graphClientTarget;
                        }
                        // Only one retry. If it fails, it is logged with LookupString1047, result
                        // stays null, and the method returns null.
                        try
                        {
                            if (this.mailboxCheckBox.Checked)
                            {
                                result = await graphClient.Users[userId].MailFolders[destFolder].Messages.PostAsync(graphMessage, null, default);
                            }
                            else
                            {
                                result = await graphClient.Me.MailFolders[destFolder].Messages.PostAsync(graphMessage, null, default);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.AppendLineToFile(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, ex), StringTable.LookupString1047()), logFile);
                        }
                    }
                }

                // With no created message there is nothing to attach inline resources to.
                if (result == null)
                {
                    return null;
                }
                // Without linked resources the created message is returned right away, skipping
                // both upload loops.
                if (!hasInlineResources)
                {
                    return result;
                }

                // The whole top-level loop sits in one try. A throw outside the per-item tries,
                // such as from setting Position or from a null name, ends this loop and is logged
                // with LookupString1041, and the alternate views below are still processed.
                try
                {
                    if (message.LinkedResources.Count > 0)
                    {
                        foreach (LinkedResource linkedResource in message.LinkedResources)
                        {
                            Stream contentStream = linkedResource.ContentStream;
                            contentStream.Position = 0L;
                            byte[] contentBytes = null;
                            // A failed copy is swallowed and contentBytes stays null; the
                            // attachment is still posted with that value.
                            try
                            {
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    contentStream.CopyTo(memoryStream);
                                    contentBytes = memoryStream.ToArray();
                                }
                            }
                            catch (Exception)
                            {
                            }
                            // Only FileName and then ContentType.Name are tried here;
                            // LinkedResource has no Name fallback in this code.
                            string name = linkedResource.ContentDisposition.FileName;
                            if (!(name.Length > 0))
                            {
                                name = linkedResource.ContentType.Name;
                            }
                            // AdditionalData adds two entries with keys from StringTable. The
                            // first entry's value is its own key string, and the second carries
                            // the resource's media type.
                            GraphModel.FileAttachment inlineAttachment = new GraphModel.FileAttachment
                            {
                                Name = name,
                                ContentId = linkedResource.ContentId,
                                ContentBytes = contentBytes,
                                ContentType = linkedResource.ContentType.MediaType,
                                OdataType = StringTable.LookupString1026(),
                                IsInline = linkedResource.ContentDisposition.Inline,
                                Size = (int)linkedResource.ContentStream.Length,
                                AdditionalData = new Dictionary<string, object>
                                {
                                    { StringTable.LookupString1042(), StringTable.LookupString1042() },
                                    { StringTable.LookupString1043(), linkedResource.ContentType.MediaType }
                                }
                            };
                            Exception uploadError = null;
                            try
                            {
                                if (this.mailboxCheckBox.Checked)
                                {
                                    // Posting under Messages[result.Id] attaches the resource to
                                    // the message created above, in the same folder.
                                    await graphClient.Users[userId].MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                }
                                else
                                {
                                    await graphClient.Me.MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                }
                            }
                            catch (Exception ex)
                            {
                                uploadError = ex;
                            }
                            // A successful upload moves straight to the next resource.
                            if (uploadError == null)
                            {
                                continue;
                            }
                            this.AppendLineToFile(string.Concat(StringTable.LookupString1041(), string.Format(StringTable.GetString752(), uploadError)), logFile);
                            // Uses the same seven-fragment rule as the message post: any match
                            // means the resource is skipped without a retry.
                            if (uploadError.Message.IndexOf(StringTable.GetString743(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString744(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString745(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString746(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString747(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString748(), 0) == -1
                                && uploadError.Message.IndexOf(StringTable.GetString749(), 0) == -1)
                            {
                                if (this.mailboxCheckBox.Checked)
                                {
                                    if (!this.RefreshAdminTargetTok())
                                    {
                                        // Returning null here discards result even though the
                                        // message already exists and earlier inline uploads have
                                        // already been posted to it.
                                        this.AppendLineToFile(StringTable.LookupString1044(), logFile);
                                        return null;
                                    }
                                }
                                else
                                {
                                    this.RefreshAccessToken(accountId);
                                    Constants.clientTarget.ResourceId = accountId;
                                    Constants.clientTarget.ListFolders();
                                    Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken), null, null);
                                    graphClient = Constants.graphClientTarget;
                                }
                                // A single retry per resource. If it fails, it is logged with
                                // LookupString1048 and the loop continues with the next resource.
                                try
                                {
                                    if (this.mailboxCheckBox.Checked)
                                    {
                                        await graphClient.Users[userId].MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                    }
                                    else
                                    {
                                        await graphClient.Me.MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.AppendLineToFile(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, ex), StringTable.LookupString1048()), logFile);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.AppendLineToFile(string.Concat(StringTable.LookupString1041(), string.Format(StringTable.GetString752(), ex)), logFile);
                }

                // Alternate view resources are uploaded after the top-level ones. Here the stream
                // copy has no try of its own, so one failing copy ends processing of all remaining
                // views through the catch below.
                try
                {
                    if (message.AlternateViews.Count > 0)
                    {
                        foreach (AlternateView alternateView in message.AlternateViews)
                        {
                            // Views without linked resources are skipped; a view's own content is
                            // never uploaded.
                            if (!(alternateView.LinkedResources.Count > 0))
                            {
                                continue;
                            }
                            foreach (LinkedResource linkedResource in alternateView.LinkedResources)
                            {
                                byte[] contentBytes = null;
                                Stream contentStream = linkedResource.ContentStream;
                                contentStream.Position = 0L;
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    contentStream.CopyTo(memoryStream);
                                    contentBytes = memoryStream.ToArray();
                                }
                                // The name falls back from FileName to ContentType.Name, as for
                                // top-level resources.
                                string name = linkedResource.ContentDisposition.FileName;
                                if (!(name.Length > 0))
                                {
                                    name = linkedResource.ContentType.Name;
                                }
                                // Built exactly like the top-level inline attachments, including
                                // the two AdditionalData entries.
                                GraphModel.FileAttachment inlineAttachment = new GraphModel.FileAttachment
                                {
                                    Name = name,
                                    ContentId = linkedResource.ContentId,
                                    ContentBytes = contentBytes,
                                    ContentType = linkedResource.ContentType.MediaType,
                                    OdataType = StringTable.LookupString1026(),
                                    IsInline = linkedResource.ContentDisposition.Inline,
                                    Size = (int)linkedResource.ContentStream.Length,
                                    AdditionalData = new Dictionary<string, object>
                                    {
                                        { StringTable.LookupString1042(), StringTable.LookupString1042() },
                                        { StringTable.LookupString1043(), linkedResource.ContentType.MediaType }
                                    }
                                };
                                // The error is captured so the retry decision below runs after the
                                // try, as in the top-level loop.
                                Exception uploadError = null;
                                try
                                {
                                    if (this.mailboxCheckBox.Checked)
                                    {
                                        await graphClient.Users[userId].MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                    }
                                    else
                                    {
                                        await graphClient.Me.MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    uploadError = ex;
                                }
                                if (uploadError == null)
                                {
                                    continue;
                                }
                                // Logged with the LookupString1041 prefix before the retry
                                // decision.
                                this.AppendLineToFile(string.Concat(StringTable.LookupString1041(), string.Format(StringTable.GetString752(), uploadError)), logFile);
                                // Same seven-fragment check: a match skips the retry for this
                                // resource only.
                                if (uploadError.Message.IndexOf(StringTable.GetString743(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString744(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString745(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString746(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString747(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString748(), 0) == -1
                                    && uploadError.Message.IndexOf(StringTable.GetString749(), 0) == -1)
                                {
                                    if (this.mailboxCheckBox.Checked)
                                    {
                                        if (!this.RefreshAdminTargetTok())
                                        {
                                            // A failed admin refresh returns null, even though the
                                            // message has been created.
                                            this.AppendLineToFile(StringTable.LookupString1045(), logFile);
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        this.RefreshAccessToken(accountId);
                                        Constants.clientTarget.ResourceId = accountId;
                                        Constants.clientTarget.ListFolders();
                                        Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken), null, null);
                                        graphClient = Constants.graphClientTarget;
                                    }
                                    // One retry, using the refreshed client in the own-mailbox
                                    // path.
                                    try
                                    {
                                        if (this.mailboxCheckBox.Checked)
                                        {
                                            await graphClient.Users[userId].MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                        }
                                        else
                                        {
                                            await graphClient.Me.MailFolders[destFolder].Messages[result.Id].Attachments.PostAsync(inlineAttachment, null, default);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged with LookupString1049; processing continues with
                                        // the next resource in the view.
                                        this.AppendLineToFile(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, ex), StringTable.LookupString1049()), logFile);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.AppendLineToFile(string.Concat(StringTable.LookupString1041(), string.Format(StringTable.GetString752(), ex)), logFile);
                }
                // Reached once the message exists; failed inline uploads along the way do not
                // change the returned message.
                return result;
            }
            catch (Exception ex)
            {
                // Logs any exception not handled above with LookupString1046 and falls through to
                // return null.
                this.AppendLineToFile(string.Concat(StringTable.CachedString18(), string.Format(StringTable.GetString752(), ex), StringTable.LookupString1046()), logFile);
            }
            return null;
        }
    }
}

#pragma warning restore 1591
#pragma warning restore 626
#pragma warning restore 618
