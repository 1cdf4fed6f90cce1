/*
 * Builds a Microsoft Graph message from an Aspose.Email MailMessage, posts it into a folder of the
 * target mailbox, and then uploads the source's linked resources as attachments on the message it
 * created. MigrateEmail converts each part (body, recipients, date, attachments, sender, subject)
 * inside its own try, so a failure in one part is logged and the rest still run. The admin-mode
 * checkbox is read on every post, choosing between the mailbox of targetAccountId and the
 * signed-in user's own mailbox. When a post fails with a token-like error, the client is renewed
 * through static state in Constants and the same request is retried once. Linked resources can
 * only be uploaded after the message exists, because each upload is addressed by the Id the
 * service returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Text;
using Aspose.Email;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        // migration code

        public async Task<Microsoft.Graph.Models.Message> MigrateEmail(MailMessage msg, Microsoft.Graph.GraphServiceClient graphClient,
            string targetAccountId, string targetRootFolder, bool markEmailAsRead, string sourceAccount)
        {
            // Treats an exception as a token problem when its message contains any one of seven
            // table strings; only these failures trigger a client renewal and retry.
            bool IsTokenError(Exception error) =>
                error.Message.IndexOf(StringTable.CachedText789(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText790(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText791(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText792(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText793(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText794(), 0) != -1 ||
                error.Message.IndexOf(StringTable.CachedText795(), 0) != -1;

            // Returns false only when admin-mode renewal fails, and callers then abandon the whole
            // migration with null; every other path returns true and the caller retries once.
            bool RenewTargetClient(string failureMessage)
            {
                // Admin mode renews through a separate routine and leaves graphClient as it is, so
                // the retry uses the same client object.
                if (adminModeCheckBox.Checked)
                {
                    if (!RefreshAdminTargetTok())
                    {
                        // The caller passes its own failure text, so the log shows which post
                        // (message, top-level resource or alternate-view resource) lost its token.
                        AppendLogLine(failureMessage);
                        return false;
                    }
                }
                else
                {
                    // The user path refreshes the token for sourceAccount, and then rebuilds the
                    // Graph client from Constants.resultTarget, which that refresh is expected to
                    // fill.
                    RefreshTargetAccessToken(sourceAccount);
                    // clientTarget is pointed at sourceAccount and made to list folders before the
                    // new Graph client is built.
                    Constants.clientTarget.ResourceId = sourceAccount;
                    Constants.clientTarget.ListFolders();
                    // The new client is also stored in Constants.graphClientTarget, so later calls
                    // outside this method use the renewed token too.
                    Constants.graphClientTarget = new Microsoft.Graph.GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken));
                    // Assigning the parameter changes the variable captured by PostMessageAsync
                    // and PostAttachmentAsync, so the retry that follows goes through the new
                    // client.
                    graphClient = Constants.graphClientTarget;
                }

                return true;
            }

            // The checkbox is read when the post is made, not when the migration begins, so both
            // the first attempt and the retry follow its current state.
            Task<Microsoft.Graph.Models.Message> PostMessageAsync(Microsoft.Graph.Models.Message message) =>
                adminModeCheckBox.Checked
                    ? graphClient.Users[targetAccountId].MailFolders[targetRootFolder].Messages.PostAsync(message)
                    : graphClient.Me.MailFolders[targetRootFolder].Messages.PostAsync(message);

            // The attachment is addressed by message.Id, so this works only with the message that
            // PostMessageAsync returned, never with the unsent newMsg.
            Task<Microsoft.Graph.Models.Attachment> PostAttachmentAsync(Microsoft.Graph.Models.Message message, Microsoft.Graph.Models.Attachment attachment) =>
                adminModeCheckBox.Checked
                    ? graphClient.Users[targetAccountId].MailFolders[targetRootFolder].Messages[message.Id].Attachments.PostAsync(attachment)
                    : graphClient.Me.MailFolders[targetRootFolder].Messages[message.Id].Attachments.PostAsync(attachment);

            // Declared outside the outer try because it is set during conversion and read again
            // after the message has been posted.
            var hasLinkedResources = false;
            try
            {
                string messageSubject;
                var messageContent = string.Empty;
                // Html is the default, so a body type other than the three checked below leaves an
                // empty Html body.
                var messageContentType = Microsoft.Graph.Models.BodyType.Html;
                try
                {
                    // Plain text and RTF both take msg.Body and are posted as Text; only an HTML
                    // body takes HtmlBody.
                    if (msg.BodyType == Aspose.Email.Mapi.BodyContentType.PlainText)
                    {
                        messageContent = msg.Body;
                        messageContentType = Microsoft.Graph.Models.BodyType.Text;
                    }
                    else if (msg.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        messageContent = msg.HtmlBody;
                        messageContentType = Microsoft.Graph.Models.BodyType.Html;
                    }
                    else if (msg.BodyType == Aspose.Email.Mapi.BodyContentType.Rtf)
                    {
                        messageContent = msg.Body;
                        messageContentType = Microsoft.Graph.Models.BodyType.Text;
                    }
                }
                catch (Exception exc)
                {
                    // A failure here is logged and the message is still built, with whatever
                    // content and type were set before the exception.
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, exc), StringTable.GetString1149()));
                }

                // Each recipient list has one try around its whole loop, so if one address throws,
                // the addresses added before it are kept and the rest are dropped.
                var toRecipients = new List<Microsoft.Graph.Models.Recipient>();
                try
                {
                    // Each address becomes a Graph Recipient carrying the same Address and
                    // DisplayName; the display name is not filled in when blank.
                    foreach (var address in msg.To)
                        toRecipients.Add(new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress { Address = address.Address, Name = address.DisplayName }
                        });
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1150()));
                }

                // Cc is filled the same way as To, with its own log text when it fails.
                var ccRecipients = new List<Microsoft.Graph.Models.Recipient>();
                try
                {
                    foreach (var address in msg.CC)
                        ccRecipients.Add(new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress { Address = address.Address, Name = address.DisplayName }
                        });
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1151()));
                }

                // Bcc is copied as well, so hidden recipients of the source message stay on the
                // migrated copy.
                var bccRecipients = new List<Microsoft.Graph.Models.Recipient>();
                try
                {
                    foreach (var address in msg.Bcc)
                        bccRecipients.Add(new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress { Address = address.Address, Name = address.DisplayName }
                        });
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1152()));
                }

                // Reply-to addresses go into Graph's ReplyTo list and follow the same pattern.
                var replyTo = new List<Microsoft.Graph.Models.Recipient>();
                try
                {
                    foreach (var address in msg.ReplyToList)
                        replyTo.Add(new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress { Address = address.Address, Name = address.DisplayName }
                        });
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1153()));
                }

                // Each date part is turned into a string, and a single character gets a table
                // prefix: month 3 gives "3" and then the prefix plus "3", while month 11 stays
                // "11".
                var dtMonth = string.Empty;
                try
                {
                    dtMonth = msg.Date.Month.ToString();
                    if (dtMonth.Length == 1)
                        dtMonth = StringTable.CachedString142() + dtMonth;
                    if (dtMonth.Length == 0)
                        dtMonth = StringTable.CachedText504();
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1154()));
                    // On failure the month falls back to a fixed table string so that it is never
                    // left empty.
                    dtMonth = StringTable.CachedText504();
                }

                // The day follows the same rule: day 7 gets the prefix, day 24 does not.
                var dtDay = string.Empty;
                try
                {
                    dtDay = msg.Date.Day.ToString();
                    if (dtDay.Length == 1)
                        dtDay = StringTable.CachedString142() + dtDay;
                    if (dtDay.Length == 0)
                        dtDay = StringTable.CachedText504();
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1155()));
                    dtDay = StringTable.CachedText504();
                }

                // Hour comes from msg.Date as it is, with no time-zone conversion at this step.
                var dtHour = string.Empty;
                try
                {
                    dtHour = msg.Date.Hour.ToString();
                    if (dtHour.Length == 1)
                        dtHour = StringTable.CachedString142() + dtHour;
                    if (dtHour.Length == 0)
                        dtHour = StringTable.CachedText504();
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1156()));
                    dtHour = StringTable.CachedText504();
                }

                // Minute is formatted like hour and falls back to the same table string when it
                // fails.
                var dtMinute = string.Empty;
                try
                {
                    dtMinute = msg.Date.Minute.ToString();
                    if (dtMinute.Length == 1)
                        dtMinute = StringTable.CachedString142() + dtMinute;
                    if (dtMinute.Length == 0)
                        dtMinute = StringTable.CachedText504();
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1157()));
                    dtMinute = StringTable.CachedText504();
                }

                // Unlike the other parts, this catch only logs and leaves dtSecond as it was when
                // the exception was thrown.
                var dtSecond = string.Empty;
                try
                {
                    dtSecond = msg.Date.Second.ToString();
                    if (dtSecond.Length == 1)
                        dtSecond = StringTable.CachedString142() + dtSecond;
                    if (dtSecond.Length == 0)
                        dtSecond = StringTable.CachedText504();
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1158()));
                }

                // This is the one timestamp written into the message; a null msg falls back to
                // DateTime.MinValue before FormatUtcTimestamp runs.
                var dtGeneral = FormatUtcTimestamp(msg?.Date ?? DateTime.MinValue);
                var emailHasAttachments = false;
                // HasAttachments is taken from the source's attachment count, so it stays true
                // even when every attachment below fails to convert.
                var msgAttachmentCount = msg.Attachments.Count;
                if (msgAttachmentCount > 0)
                    emailHasAttachments = true;

                var attachments = new List<Microsoft.Graph.Models.Attachment>();
                // Each attachment has its own try, so a failure on one is logged and drops only
                // that attachment.
                if (msgAttachmentCount > 0)
                {
                    // Each attachment is converted to a FileAttachment whose bytes are sent inline
                    // with the message in the same post.
                    var attachments2 = msg.Attachments;
                    foreach (var attachment in attachments2)
                    {
                        try
                        {
                            var contentType = attachment.ContentType;
                            var contentStream = attachment.ContentStream;
                            // Rewinding lets the stream be read even if it was consumed earlier.
                            // Setting Position on a non-seekable stream throws
                            // NotSupportedException, which skips this attachment.
                            contentStream.Position = 0;
                            byte[] byteArray = null;
                            // The name falls back from Name to the Content-Disposition file name
                            // and then to the Content-Type name; a null at any step throws and
                            // drops this attachment.
                            var attachmentFilename = attachment.Name;
                            if (attachmentFilename.Length == 0)
                            {
                                attachmentFilename = attachment.ContentDisposition.FileName;
                                if (attachmentFilename.Length == 0)
                                    attachmentFilename = attachment.ContentType.Name;
                            }
                            // For a media type that contains the table string, the table suffix is
                            // added unless it is already within the last four characters: "ab" is
                            // shorter than 4, so it becomes "ab" plus the suffix.
                            if (attachment.ContentType.MediaType.IndexOf(StringTable.GetString1159()) != -1)
                                if (attachmentFilename.Length < 4 || attachmentFilename.IndexOf(StringTable.CachedText855(), attachmentFilename.Length - 4) == -1)
                                    attachmentFilename = attachmentFilename + StringTable.CachedText855();
                            // Top-level attachments and linked resources both use this OData type
                            // string.
                            var attachmentOdataType = StringTable.GetString1160();
                            using (var ms = new MemoryStream())
                            {
                                // The stream is copied in full from position 0 into memory,
                                // because ContentBytes needs a byte array.
                                contentStream.CopyTo(ms);
                                byteArray = ms.ToArray();
                            }

                            var mediaType = attachment.ContentType?.MediaType;
                            // A blank or missing media type is replaced with a default from the
                            // table, so ContentType is never empty.
                            mediaType = string.IsNullOrWhiteSpace(mediaType) ? StringTable.GetString1161() : mediaType;
                            // IsInline is false when there is no Content-Disposition; Size is the
                            // stream length cast to int.
                            attachments.Add(new Microsoft.Graph.Models.FileAttachment
                            {
                                Name = attachmentFilename,
                                ContentId = attachment.ContentId,
                                ContentBytes = byteArray,
                                ContentType = mediaType,
                                OdataType = attachmentOdataType,
                                IsInline = attachment.ContentDisposition?.Inline ?? false,
                                Size = (int)attachment.ContentStream.Length
                            });
                        }
                        catch (Exception exc)
                        {
                            // The logged failure drops only this attachment; the loop goes on to
                            // the next one.
                            AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1162()));
                        }
                    }
                }

                try
                {
                    // Linked resources are only counted here and not put into the message body;
                    // they are uploaded separately once the message exists.
                    var linkedResourcesCount = msg.LinkedResources.Count;
                    if (linkedResourcesCount > 0)
                        hasLinkedResources = true;
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1163()));
                }

                try
                {
                    // Resources inside alternate views also count, so a message whose only
                    // embedded items sit in an alternate view still reaches the upload stage.
                    var alternateViewCount = msg.AlternateViews.Count;
                    if (alternateViewCount > 0)
                    {
                        var alternateViewArray = msg.AlternateViews;
                        foreach (var alternateView in alternateViewArray)
                        {
                            if (alternateView.LinkedResources.Count > 0)
                                hasLinkedResources = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1164()));
                }

                Microsoft.Graph.Models.Recipient from = null;
                Microsoft.Graph.Models.Recipient sender = null;
                try
                {
                    // The source sender is used when it has a non-blank address, with the address
                    // also used as the display name when the name is blank.
                    if (msg?.From != null && !string.IsNullOrWhiteSpace(msg.From.Address))
                    {
                        var effectiveFromAddress = msg.From.Address;
                        var effectiveDisplayName = string.IsNullOrWhiteSpace(msg.From.DisplayName) ? effectiveFromAddress : msg.From.DisplayName;
                        from = new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress
                            {
                                Address = effectiveFromAddress,
                                Name = effectiveDisplayName
                            }
                        };
                        sender = from;
                    }
                    else if (!string.IsNullOrWhiteSpace(sourceAccount))
                    {
                        from = new Microsoft.Graph.Models.Recipient
                        {
                            EmailAddress = new Microsoft.Graph.Models.EmailAddress
                            {
                                Address = sourceAccount,
                                Name = sourceAccount
                            }
                        };
                        // From and Sender point at the same Recipient object.
                        sender = from;
                    }
                }
                catch
                {
                }

                var strPriority = string.Empty;
                // A null Subject makes the IndexOf below throw; that is caught and logged, and the
                // message is still built.
                messageSubject = msg.Subject;
                try
                {
                    // The table marker may appear anywhere in the subject, yet the first four
                    // characters are always removed: with the marker found, a subject of 10
                    // characters leaves 6.
                    var iLetterPos = msg.Subject.IndexOf(StringTable.GetString1165(), 0);
                    if (iLetterPos != -1)
                    {
                        strPriority = StringTable.GetString1165();
                        messageSubject = msg.Subject.Remove(0, 4);
                    }

                    // The second marker is checked against the original subject, so when both
                    // appear this one decides strPriority and the trimmed text.
                    iLetterPos = msg.Subject.IndexOf(StringTable.GetString1166(), 0);
                    if (iLetterPos != -1)
                    {
                        strPriority = StringTable.GetString1166();
                        messageSubject = msg.Subject.Remove(0, 4);
                    }

                    // This can only set the flag to true; it was already true whenever the source
                    // had attachments.
                    if (attachments.Count > 0)
                        emailHasAttachments = true;
                }
                catch (Exception exc)
                {
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1167()));
                }

                Microsoft.Graph.Models.Message newMsg = null;
                try
                {
                    // The Subject given to the new message is msg.Subject as it was received.
                    newMsg = new Microsoft.Graph.Models.Message
                    {
                        Subject = msg.Subject,
                        Body = new Microsoft.Graph.Models.ItemBody
                        {
                            ContentType = messageContentType,
                            Content = messageContent
                        },
                        IsRead = markEmailAsRead,
                        ToRecipients = toRecipients,
                        CcRecipients = ccRecipients,
                        BccRecipients = bccRecipients,
                        ReplyTo = replyTo,
                        From = from,
                        Sender = sender,
                        HasAttachments = emailHasAttachments,
                        Attachments = attachments,
                        SingleValueExtendedProperties = new List<Microsoft.Graph.Models.SingleValueLegacyExtendedProperty>
                        {
                            new Microsoft.Graph.Models.SingleValueLegacyExtendedProperty
                            {
                                Id = StringTable.GetString1168(),
                                Value = StringTable.GetString1169()
                            },

                            new Microsoft.Graph.Models.SingleValueLegacyExtendedProperty
                            {
                                Id = StringTable.GetString1170(),
                                Value = dtGeneral
                            },

                            new Microsoft.Graph.Models.SingleValueLegacyExtendedProperty
                            {
                                Id = StringTable.GetString1171(),
                                Value = dtGeneral
                            }
                        }
                    };
                }
                catch (Exception exc)
                {
                    // If building fails, newMsg stays null, nothing is posted, and the method
                    // returns null at the check below.
                    AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1172()));
                }

                Microsoft.Graph.Models.Message sentMessage = null;
                if (newMsg != null)
                {
                    try
                    {
                        // The message and its top-level attachments go in this single post; the
                        // returned message carries the Id that the resource uploads need.
                        sentMessage = await PostMessageAsync(newMsg);
                    }
                    catch (Exception exc)
                    {
                        AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, exc), StringTable.GetString1173()));
                        // Only token-like failures are retried, and only once; any other failure
                        // leaves sentMessage null.
                        if (IsTokenError(exc))
                        {
                            // If renewal fails the method returns null at once; the outer catch is
                            // not involved.
                            if (!RenewTargetClient(StringTable.GetString1174()))
                                return null;

                            try
                            {
                                sentMessage = await PostMessageAsync(newMsg);
                            }
                            catch (Exception exc2)
                            {
                                // A failed retry is logged and sentMessage stays null, which ends
                                // the method at the next check.
                                AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, exc2), StringTable.GetString1175()));
                            }
                        }
                    }
                }

                // A message that was not created, or that has no linked resources, is returned
                // here, so the uploads below always have a valid Id.
                if (sentMessage == null || !hasLinkedResources)
                    return sentMessage;

                try
                {
                    var linkedAttachments = new List<Microsoft.Graph.Models.Attachment>();
                    // Top-level linked resources are uploaded one post at a time, each to the
                    // message that was just created.
                    if (msg.LinkedResources.Count > 0)
                    {
                        foreach (var linkedResource in msg.LinkedResources)
                        {
                            var linkedStream = linkedResource.ContentStream;
                            // This rewind is outside the inner try, so a stream that cannot seek
                            // goes to the catch further down and stops all remaining top-level
                            // resources.
                            linkedStream.Position = 0;
                            byte[] linkedBytes = null;
                            try
                            {
                                using (var ms = new MemoryStream())
                                {
                                    linkedStream.CopyTo(ms);
                                    linkedBytes = ms.ToArray();
                                }
                            }
                            catch (Exception exc)
                            {
                                // A failed copy is logged, linkedBytes stays null, and the
                                // attachment is still posted with no content.
                                AppendLogLine(string.Concat(StringTable.GetString1176(), string.Format(StringTable.CachedText798(), exc)));
                            }

                            // Unlike top-level attachments there is no fallback to a Name
                            // property, and a missing Content-Disposition throws here.
                            var linkedName = linkedResource.ContentDisposition.FileName;
                            if (linkedName.Length == 0)
                                linkedName = linkedResource.ContentType.Name;

                            // AdditionalData adds two extra keys, one holding its own key as value
                            // and one holding the media type, which go out with the post.
                            var fileAttachment = new Microsoft.Graph.Models.FileAttachment
                            {
                                Name = linkedName,
                                ContentId = linkedResource.ContentId,
                                ContentBytes = linkedBytes,
                                ContentType = linkedResource.ContentType.MediaType,
                                OdataType = StringTable.GetString1160(),
                                IsInline = linkedResource.ContentDisposition.Inline,
                                Size = (int)linkedResource.ContentStream.Length,
                                AdditionalData = new Dictionary<string, object>
                                {
                                    { StringTable.GetString1177(), StringTable.GetString1177() },
                                    { StringTable.GetString1178(), linkedResource.ContentType.MediaType }
                                }
                            };

                            try
                            {
                                await PostAttachmentAsync(sentMessage, fileAttachment);
                            }
                            catch (Exception exc)
                            {
                                AppendLogLine(string.Concat(StringTable.GetString1176(), string.Format(StringTable.CachedText798(), exc)));
                                // A token failure gets one renewal and one retry; any other
                                // failure only logs and the loop moves on to the next resource.
                                if (IsTokenError(exc))
                                {
                                    // Returning null here means the caller gets null even though
                                    // the message has already been created in the target folder.
                                    if (!RenewTargetClient(StringTable.GetString1179()))
                                        return null;

                                    try
                                    {
                                        await PostAttachmentAsync(sentMessage, fileAttachment);
                                    }
                                    catch (Exception exc2)
                                    {
                                        AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, exc2), StringTable.GetString1175()));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception that escapes the loop ends the top-level uploads, but
                    // alternate-view uploads below still run.
                    AppendLogLine(string.Concat(StringTable.GetString1176(), string.Format(StringTable.CachedText798(), exc)));
                }

                try
                {
                    // Resources of each alternate view are uploaded to the same created message as
                    // the top-level ones.
                    if (msg.AlternateViews.Count > 0)
                    {
                        foreach (var alternateView in msg.AlternateViews)
                        {
                            if (alternateView.LinkedResources.Count == 0)
                                continue;

                            foreach (var linkedResource in alternateView.LinkedResources)
                            {
                                byte[] linkedBytes = null;
                                var linkedStream = linkedResource.ContentStream;
                                // Rewind and copy have no inner try here, so a stream error skips
                                // every remaining alternate-view resource, not just this one.
                                linkedStream.Position = 0;
                                using (var ms = new MemoryStream())
                                {
                                    linkedStream.CopyTo(ms);
                                    linkedBytes = ms.ToArray();
                                }

                                var linkedName = linkedResource.ContentDisposition.FileName;
                                if (linkedName.Length == 0)
                                    linkedName = linkedResource.ContentType.Name;

                                // It is built exactly like the top-level linked attachment,
                                // including the two AdditionalData entries.
                                var fileAttachment = new Microsoft.Graph.Models.FileAttachment
                                {
                                    Name = linkedName,
                                    ContentId = linkedResource.ContentId,
                                    ContentBytes = linkedBytes,
                                    ContentType = linkedResource.ContentType.MediaType,
                                    OdataType = StringTable.GetString1160(),
                                    IsInline = linkedResource.ContentDisposition.Inline,
                                    Size = (int)linkedResource.ContentStream.Length,
                                    AdditionalData = new Dictionary<string, object>
                                    {
                                        { StringTable.GetString1177(), StringTable.GetString1177() },
                                        { StringTable.GetString1178(), linkedResource.ContentType.MediaType }
                                    }
                                };

                                try
                                {
                                    await PostAttachmentAsync(sentMessage, fileAttachment);
                                }
                                catch (Exception exc)
                                {
                                    AppendLogLine(string.Concat(StringTable.GetString1176(), string.Format(StringTable.CachedText798(), exc)));
                                    if (IsTokenError(exc))
                                    {
                                        // This renewal has its own failure text, so the log shows
                                        // that the token was lost during alternate-view uploads.
                                        if (!RenewTargetClient(StringTable.GetString1180()))
                                            return null;

                                        try
                                        {
                                            await PostAttachmentAsync(sentMessage, fileAttachment);
                                        }
                                        catch (Exception exc2)
                                        {
                                            AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(Constants.TWELVE, exc2), StringTable.GetString1175()));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Failures here are logged and the created message is still returned.
                    AppendLogLine(string.Concat(StringTable.GetString1176(), string.Format(StringTable.CachedText798(), exc)));
                }

                // The message is returned whether or not every linked resource was uploaded.
                return sentMessage;
            }
            catch (Exception exc)
            {
                // Anything not caught further in, such as a null msg or a null Attachments
                // collection, ends up here and gives null.
                AppendLogLine(string.Concat(StringTable.CachedString18(), string.Format(StringTable.CachedText798(), exc), StringTable.GetString1181()));
            }

            return null;
        }
    }
}
