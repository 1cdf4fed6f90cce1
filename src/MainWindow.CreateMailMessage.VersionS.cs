/*
 * Converts one parsed email (an Aspose.Email MailMessage) into a Microsoft Graph Message and
 * creates it in a mailbox folder through the Graph client. CreateMailMessage first gathers the
 * body, recipients, a formatted date stamp, file attachments and a flag for inline resources, each
 * in its own try block so that a failure is logged and leaves that field at its default. It then
 * posts the message either to a named user's folder or to the signed-in user's folder, as
 * mailboxCheckBox decides. When the message is created, each linked resource is posted separately
 * as an attachment, because those posts need the new message's Id. Any post whose error text
 * matches one of seven StringTable strings refreshes credentials and retries once, which can
 * replace the shared Constants.graphClientTarget.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Strings;
using Aspose.Email;
using Microsoft.Graph;
using Attachment = Aspose.Email.Attachment;
using BodyContentType = Aspose.Email.Mapi.BodyContentType;
using BodyType = Microsoft.Graph.Models.BodyType;
using EmailAddress = Microsoft.Graph.Models.EmailAddress;
using FileAttachment = Microsoft.Graph.Models.FileAttachment;
using ItemBody = Microsoft.Graph.Models.ItemBody;
using LinkedResource = Aspose.Email.LinkedResource;
using MailMessage = Aspose.Email.MailMessage;
using Message = Microsoft.Graph.Models.Message;
using Recipient = Microsoft.Graph.Models.Recipient;
using SingleValueLegacyExtendedProperty = Microsoft.Graph.Models.SingleValueLegacyExtendedProperty;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the Message that Graph created, or null when the Message could not be built, the
        /// post failed even after its retry, an admin token refresh failed, or an unexpected
        /// exception reached the outer catch. targetAccount is used only when mailboxCheckBox is
        /// checked. authorityTarget feeds the non-admin token refresh. Every error goes through
        /// AppendLineToFile to logPath rather than being thrown to the caller.
        /// </summary>
        private async Task<Message> CreateMailMessage(MailMessage o, GraphServiceClient graphClient, String targetAccount, String folder, bool isRead, String authorityTarget, String logPath)
        {
            // Holds the formatted exception text. Each catch block below reuses it before
            // appending a line to the log.
            string logmessage;
            // Set when the source has linked resources, either at the top level or inside any
            // alternate view. Only then does the second phase post inline attachments after the
            // message is created.
            Boolean hasInlineResources = false;

            try
            {
                // Stays null if building the Graph Message throws. In that case nothing is posted
                // and the method returns null.
                Message message = null;
                String bodyContent = String.Empty;

                //Checks whether the body is text or HTML
                BodyType bodyContentType = BodyType.Html;
                // Plain text and RTF both send o.Body as a Graph Text body, and HTML sends
                // o.HtmlBody. Any other body type keeps the Html default with empty content. An
                // exception here is logged, and the message is still built with the defaults.
                try
                {
                    if (o.BodyType == BodyContentType.PlainText)
                    {
                        bodyContent = o.Body;
                        bodyContentType = BodyType.Text;
                    }
                    else if (o.BodyType == BodyContentType.Html)
                    {
                        bodyContent = o.HtmlBody;
                        bodyContentType = BodyType.Html;
                    }
                    else if (o.BodyType == BodyContentType.Rtf)
                    {
                        bodyContent = o.Body;
                        bodyContentType = BodyType.Text;
                    }
                }
                catch (Exception e) { logmessage = string.Format(Constants.TWELVE, e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1014(), logPath); }

                // Each recipient maps to a Graph Recipient with the address and display name. If
                // enumeration throws partway, the recipients added so far are kept and the error
                // is logged.
                List<Recipient> toRecipients = new List<Recipient>();
                try
                {
                    foreach (MailAddress to in o.To)
                    {
                        String address = to.Address;
                        toRecipients.Add(new Recipient { EmailAddress = new EmailAddress { Address = address, Name = to.DisplayName } });
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1015(), logPath); }

                // Uses the same mapping as the To list, with its own log suffix so a failure can
                // be told apart in the log.
                List<Recipient> ccRecipients = new List<Recipient>();
                try
                {
                    foreach (MailAddress cc in o.CC)
                    {
                        String address = cc.Address;
                        ccRecipients.Add(new Recipient { EmailAddress = new EmailAddress { Address = address, Name = cc.DisplayName } });
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1016(), logPath); }

                // Uses the same mapping for Bcc. Graph accepts Bcc on a created message, so these
                // addresses are carried into the mailbox item.
                List<Recipient> bccRecipients = new List<Recipient>();
                try
                {
                    foreach (MailAddress bcc in o.Bcc)
                    {
                        String address = bcc.Address;
                        bccRecipients.Add(new Recipient { EmailAddress = new EmailAddress { Address = address, Name = bcc.DisplayName } });
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1017(), logPath); }

                // Reply-to addresses become Graph ReplyTo recipients using the same mapping.
                List<Recipient> replyTos = new List<Recipient>();
                try
                {
                    foreach (MailAddress replyTo in o.ReplyToList)
                    {
                        String address = replyTo.Address;
                        replyTos.Add(new Recipient { EmailAddress = new EmailAddress { Address = address, Name = replyTo.DisplayName } });
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1018(), logPath); }

                // year takes the month of o.Date, not the year, and pads it to two characters. The
                // year itself is added directly when dateStamp is assembled.
                String year = String.Empty;
                try
                {
                    var m = o.Date.Month;
                    year = m.ToString();
                    // A single-digit value gets the CachedString141 prefix. For example, month 3
                    // gives "3", which has length 1, so the prefix is applied; month 11 stays
                    // "11".
                    if (year.Length == 1)
                    {
                        year = StringTable.CachedString141() + year;
                    }
                    if (year.Length == 0)
                    {
                        year = StringTable.LookupString1019();
                    }
                }
                catch (Exception e)
                {
                    // If reading the date throws, the field falls back to LookupString1019 so that
                    // dateStamp can still be assembled.
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1020(), logPath);
                    year = StringTable.LookupString1019();
                }

                // day is padded the same way from o.Date.Day, with the same fallback on error.
                String day = String.Empty;

                try
                {
                    var m = o.Date.Day;
                    day = m.ToString();
                    if (day.Length == 1)
                    {
                        day = StringTable.CachedString141() + day;
                    }
                    if (day.Length == 0)
                    {
                        day = StringTable.LookupString1019();
                    }
                }

                catch (Exception e)
                {
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1021(), logPath);
                    day = StringTable.LookupString1019();
                }

                // hour comes from o.Date.Hour, which for a .NET DateTime is in the 0–23 range, and
                // is padded the same way.
                String hour = String.Empty;

                try
                {
                    var m = o.Date.Hour;
                    hour = m.ToString();
                    if (hour.Length == 1)
                    {
                        hour = StringTable.CachedString141() + hour;
                    }
                    if (hour.Length == 0)
                    {
                        hour = StringTable.LookupString1019();
                    }
                }
                catch (Exception e)
                {
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1022(), logPath);
                    hour = StringTable.LookupString1019();
                }

                // minute comes from o.Date.Minute and uses the same two-character padding and
                // fallback.
                String minute = String.Empty;

                try
                {
                    var m = o.Date.Minute;
                    minute = m.ToString();

                    if (minute.Length == 1)
                    {
                        minute = StringTable.CachedString141() + minute;
                    }
                    if (minute.Length == 0)
                    {
                        minute = StringTable.LookupString1019();
                    }
                }
                catch (Exception e)
                {
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1023(), logPath);
                    minute = StringTable.LookupString1019();
                }

                // second comes from o.Date.Second and is padded the same way as the other parts.
                String second = String.Empty;

                try
                {
                    var m = o.Date.Second;
                    second = m.ToString();
                    if (second.Length == 1)
                    {
                        second = StringTable.CachedString141() + second;
                    }
                    if (second.Length == 0)
                    {
                        second = StringTable.LookupString1019();
                    }
                }
                catch (Exception e)
                {
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1024(), logPath);
                }

                // Builds the stamp as year, separator, padded month, separator, day, then
                // GetString714, then hour, minute and second joined by GetString715. This single
                // string is later stored in two of the extended properties.
                String dateStamp = o.Date.Year.ToString() + StringTable.CachedString352() + year + StringTable.CachedString352() + day + StringTable.GetString714() + hour + StringTable.GetString715() + minute + StringTable.GetString715() + second;

                // hasAttach becomes true when the source has any attachment. It is later also set
                // when at least one Graph attachment was built.
                Boolean hasAttach = false;

                int attachCount = o.Attachments.Count;
                if (attachCount > 0)
                {
                    hasAttach = true;
                }

                // File attachments are collected here and sent inside the Message in a single
                // post. Linked resources are not in this list and are posted later, one at a time.
                List<Microsoft.Graph.Models.Attachment> attachments = new List<Microsoft.Graph.Models.Attachment>();

                // Each attachment has its own try. An exception on one is logged and skips only
                // that attachment; the others are still sent with the message.
                if (attachCount > 0)
                {
                    AttachmentCollection attache = o.Attachments;
                    foreach (Attachment o_attach in attache)
                    {
                        try
                        {
                            var oattachContentType = o_attach.ContentType;
                            // The stream is rewound because CopyTo reads from the current
                            // position. A stream that was already read would otherwise copy zero
                            // bytes.
                            Stream st = o_attach.ContentStream;
                            st.Position = 0;
                            byte[] oattachBytes = null;
                            // An empty name falls back first to the content-disposition file name
                            // and then to the content-type name.
                            String oattachName = o_attach.Name;

                            // Populating the MIME related fields from the .EML attachment, replace the "not set" values with the populated values
                            if (oattachName.Length <= 0) { oattachName = o_attach.ContentDisposition.FileName; }
                            if (oattachName.Length <= 0) { oattachName = o_attach.ContentType.Name; }

                            // For media types that contain LookupString1025, GetString783 is
                            // appended unless it already appears in the last four characters. For
                            // a 6-character name, the search starts at index 2. Math.Max keeps the
                            // start index at 0 for names shorter than four characters.
                            if ((o_attach.ContentType.MediaType.IndexOf(StringTable.LookupString1025()) != -1))
                            {
                                if (oattachName.IndexOf(StringTable.GetString783(), Math.Max(0, oattachName.Length - 4)) == -1) { oattachName = oattachName + StringTable.GetString783(); }
                            }

                            // The OData type string marks the entry as a file attachment for Graph
                            // serialization. The same value is used later for inline resources.
                            String oattachOdata = StringTable.LookupString1026();

                            // Change the input stream to raw bytes for Graph API object type: Attachment

                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Copies the whole attachment into memory because Graph's
                                // FileAttachment carries its content as a byte array.
                                st.CopyTo(ms);
                                oattachBytes = ms.ToArray();
                            }

                            // IsInline and ContentId are copied from the source so that inline
                            // parts keep their content ids. Size is the source stream length cast
                            // to int.
                            attachments.Add(new FileAttachment
                            {
                                Name = oattachName,
                                ContentId = o_attach.ContentId,
                                ContentBytes = oattachBytes,
                                ContentType = o_attach.ContentType.MediaType,
                                OdataType = oattachOdata,
                                IsInline = o_attach.ContentDisposition.Inline,
                                Size = (int)o_attach.ContentStream.Length
                            });

                        }
                        catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1027(), logPath); }
                    }
                }

                try
                {
                    // Only counts the top-level linked resources. Their content is read after the
                    // message has been created.
                    var linkedResourceCount = o.LinkedResources.Count;
                    if (linkedResourceCount > 0)
                    {
                        hasInlineResources = true;
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1028(), logPath); }

                try
                {
                    // Linked resources can also sit inside alternate views, so each view is
                    // checked. Any view with at least one resource sets hasInlineResources.
                    var altViewCount = o.AlternateViews.Count;
                    if (altViewCount > 0)
                    {
                        AlternateViewCollection altView = o.AlternateViews;
                        foreach (AlternateView view in altView)
                        {
                            if (view.LinkedResources.Count > 0)
                            {
                                hasInlineResources = true;
                            }
                        }
                    }

                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1029(), logPath); }

                // If the subject contains LookupString1030 or LookupString1031, mID takes that
                // string and subject drops its first four characters. When both match, the second
                // check wins.
                String mID = String.Empty;
                String subject = o.Subject;
                try
                {
                    int meetingSubject = o.Subject.IndexOf(StringTable.LookupString1030(), 0);
                    if (meetingSubject != -1)
                    {
                        mID = StringTable.LookupString1030();
                        subject = o.Subject.Remove(0, 4);
                    }
                    int apptSubject = o.Subject.IndexOf(StringTable.LookupString1031(), 0);
                    if (apptSubject != -1)
                    {
                        mID = StringTable.LookupString1031();
                        subject = o.Subject.Remove(0, 4);
                    }
                    // Confirms hasAttach when at least one Graph attachment was built, even though
                    // the source count already set it above.
                    if (attachments.Count > 0)
                    {
                        hasAttach = true;
                    }
                }
                catch (Exception e) { logmessage = string.Format(StringTable.GetString752(), e); AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1032(), logPath); }


                try
                {
                    // Builds the Graph Message from the collected parts. The subject comes from
                    // o.Subject. Sender carries only the From address, while From also carries the
                    // display name. If o.From is null, this throws and is caught below, and
                    // message stays null.
                    message = new Message
                    {
                        Subject = o.Subject,
                        Body = new ItemBody
                        {
                            ContentType = bodyContentType,
                            Content = bodyContent
                        },
                        IsRead = isRead,

                        ToRecipients = toRecipients,
                        CcRecipients = ccRecipients,
                        BccRecipients = bccRecipients,
                        ReplyTo = replyTos,
                        Sender = new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = o.From.Address.ToString()
                            }
                        },


                        From = new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = o.From.Address.ToString(),

                                Name = o.From.DisplayName
                            },
                        },


                        HasAttachments = hasAttach,
                        Attachments = attachments,

                        SingleValueExtendedProperties = new List<SingleValueLegacyExtendedProperty>()
                        {
                            new SingleValueLegacyExtendedProperty {
                                // Three single-value extended properties are set. The first is a
                                // fixed id and value pair from StringTable. The other two both
                                // store dateStamp under different ids.
                                Id = StringTable.LookupString1033(),
                                Value = StringTable.LookupString1034()
                            },
                            new SingleValueLegacyExtendedProperty {
                                Id = StringTable.LookupString1035(),
                                Value = dateStamp
                            },
                            new SingleValueLegacyExtendedProperty {
                                Id = StringTable.LookupString1036(),
                                Value = dateStamp
                            }
                        }
                    };
                }
                catch (Exception e)
                {
                    logmessage = string.Format(StringTable.GetString752(), e);
                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1037(), logPath);
                }

                // Holds the message that Graph returns. It stays null if both the first post and
                // its retry fail.
                Message pResult = null;


                // Nothing is posted when building the Message failed.
                if (message != null)
                {
                    try
                    {
                        // When checked, the message goes to the folder of targetAccount through
                        // Users[...]. Otherwise it goes to the signed-in user's folder through Me.
                        if (this.mailboxCheckBox.Checked)
                        {
                            pResult = await graphClient.Users[targetAccount].MailFolders[folder].Messages.PostAsync(message);
                        }
                        else
                        {
                            pResult = await graphClient.Me.MailFolders[folder].Messages.PostAsync(message);
                        }
                    }
                    catch (Exception e)
                    {
                        // The failure is logged first. Then the exception text is searched for any
                        // of seven StringTable strings, and only those matches lead to a
                        // credential refresh and a second attempt.
                        logmessage = string.Format(Constants.TWELVE, e);
                        AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1038(), logPath);

                        if (e.Message.IndexOf(StringTable.GetString743(), 0) != -1 || e.Message.IndexOf(StringTable.GetString744(), 0) != -1 ||
                            e.Message.IndexOf(StringTable.GetString745(), 0) != -1 || e.Message.IndexOf(StringTable.GetString746(), 0) != -1 ||
                            e.Message.IndexOf(StringTable.GetString747(), 0) != -1 || e.Message.IndexOf(StringTable.GetString748(), 0) != -1 ||
                            e.Message.IndexOf(StringTable.GetString749(), 0) != -1
                            )
                        {
                            // In mailbox mode, a failed admin token refresh ends the method with
                            // null after logging LookupString1039, so no retry is made.
                            if (mailboxCheckBox.Checked)
                            {
                                // If logon fails with Target, do not proceed for the Target
                                if (!RefreshAdminTargetTok())
                                {
                                    AppendLineToFile(StringTable.LookupString1039(), logPath);

                                    return null;
                                }
                            }
                            else
                            {
                                // In the non-admin path, the token is refreshed for
                                // authorityTarget and Constants.clientTarget is updated. A new
                                // client built from Constants.resultTarget.AccessToken then
                                // replaces both the shared Constants.graphClientTarget and the
                                // local graphClient, so all later posts in this call use it.
                                RefreshAccessToken(authorityTarget);
                                Constants.clientTarget.ResourceId = authorityTarget;
                                Constants.clientTarget.ListFolders();

                                Constants.graphClientTarget = new GraphServiceClient(
                                    new AccessTokenCredential(Constants.resultTarget.AccessToken));

                                graphClient = Constants.graphClientTarget;
                            }

                            // Retries the same post exactly once. A second failure is only logged,
                            // and pResult stays null.
                            try
                            {
                                if (mailboxCheckBox.Checked)
                                {
                                    pResult = await graphClient.Users[targetAccount].MailFolders[folder].Messages.PostAsync(message);
                                }
                                else
                                {
                                    pResult = await graphClient.Me.MailFolders[folder].Messages.PostAsync(message);
                                }
                            }
                            catch (Exception ex)
                            {
                                logmessage = string.Format(Constants.TWELVE, ex);
                                AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1040(), logPath);
                            }

                        }

                    }


                    // Inline resources need the Id of the created message, so they are only sent
                    // after a successful post.
                    if (pResult != null)
                    { //if message post to mailbox is successful, then add attachments

                        // The top-level and alternate-view resources are sent in two separate
                        // blocks. A failure in one block does not stop the other.
                        if (hasInlineResources)
                        {
                            try
                            {
                                List<Microsoft.Graph.Models.Attachment> mAttachments = new List<Microsoft.Graph.Models.Attachment>();
                                int linkedResourceCount = o.LinkedResources.Count;
                                if (linkedResourceCount > 0)
                                {
                                    // Each top-level linked resource becomes its own attachment
                                    // post against Messages[pResult.Id].
                                    LinkedResourceCollection linkedResource = o.LinkedResources;
                                    foreach (LinkedResource view in linkedResource)
                                    {
                                        byte[] oattachBytes = null;
                                        Stream st = view.ContentStream;
                                        // The stream is rewound for the same reason as for file
                                        // attachments.
                                        st.Position = 0;

                                        // If the copy throws, the error is logged and oattachBytes
                                        // stays null for the attachment built below.
                                        try
                                        {
                                            using (MemoryStream ms = new MemoryStream())
                                            {
                                                st.CopyTo(ms);
                                                oattachBytes = ms.ToArray();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            logmessage = string.Format(StringTable.GetString752(), e);
                                            AppendLineToFile(StringTable.LookupString1041() + logmessage, logPath);
                                        }

                                        // The name falls back to the content-type name when the
                                        // disposition has no file name. Unlike file attachments,
                                        // o_attach-style Name is not consulted here.
                                        String oattachName = view.ContentDisposition.FileName;

                                        if (oattachName.Length <= 0)
                                        {
                                            oattachName = view.ContentType.Name;
                                        }

                                        // Built like a file attachment, plus two AdditionalData
                                        // entries taken from StringTable. The second entry repeats
                                        // the resource's media type.
                                        FileAttachment imgAttachment = new FileAttachment
                                        {
                                            Name = oattachName,
                                            ContentId = view.ContentId,
                                            ContentBytes = oattachBytes,
                                            ContentType = view.ContentType.MediaType,
                                            OdataType = StringTable.LookupString1026(),
                                            IsInline = view.ContentDisposition.Inline,
                                            Size = (int)view.ContentStream.Length,
                                            AdditionalData = new Dictionary<string, object> {
                                                {StringTable.LookupString1042(), StringTable.LookupString1042() },
                                                {StringTable.LookupString1043(), view.ContentType.MediaType }
                                            }

                                        };

                                        // The target folder path follows mailboxCheckBox, the same
                                        // way as the message post. The returned attachment is not
                                        // used further.
                                        try
                                        {

                                            if (mailboxCheckBox.Checked)
                                            {
                                                Microsoft.Graph.Models.Attachment result = await graphClient.Users[targetAccount].MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                            }
                                            else
                                            {
                                                Microsoft.Graph.Models.Attachment result = await graphClient.Me.MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            logmessage = string.Format(StringTable.GetString752(), e);
                                            AppendLineToFile(StringTable.LookupString1041() + logmessage, logPath);

                                            // Uses the same seven-string test and refresh path as
                                            // the message post. A failed admin refresh here
                                            // returns null even though the message already exists
                                            // in the mailbox.
                                            if (e.Message.IndexOf(StringTable.GetString743(), 0) != -1 || e.Message.IndexOf(StringTable.GetString744(), 0) != -1 ||
                                                e.Message.IndexOf(StringTable.GetString745(), 0) != -1 || e.Message.IndexOf(StringTable.GetString746(), 0) != -1 ||
                                                e.Message.IndexOf(StringTable.GetString747(), 0) != -1 || e.Message.IndexOf(StringTable.GetString748(), 0) != -1 ||
                                                e.Message.IndexOf(StringTable.GetString749(), 0) != -1
                                                )
                                            {
                                                if (mailboxCheckBox.Checked)
                                                {
                                                    // If logon fails with Target, do not proceed for the Target
                                                    if (!RefreshAdminTargetTok())
                                                    {
                                                        AppendLineToFile(StringTable.LookupString1044(), logPath);

                                                        return null;
                                                    }
                                                }
                                                else
                                                {
                                                    RefreshAccessToken(authorityTarget);
                                                    Constants.clientTarget.ResourceId = authorityTarget;
                                                    Constants.clientTarget.ListFolders();

                                                    Constants.graphClientTarget = new GraphServiceClient(
                                                        new AccessTokenCredential(Constants.resultTarget.AccessToken));

                                                    graphClient = Constants.graphClientTarget;
                                                }
                                                // Retries this one attachment once with the possibly
                                                // refreshed client. A second failure is logged, and
                                                // the loop moves on to the next resource.
                                                try
                                                {

                                                    if (mailboxCheckBox.Checked)
                                                    {
                                                        Microsoft.Graph.Models.Attachment result = await graphClient.Users[targetAccount].MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                    }
                                                    else
                                                    {
                                                        Microsoft.Graph.Models.Attachment result = await graphClient.Me.MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    logmessage = string.Format(Constants.TWELVE, ex);
                                                    AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1040(), logPath);
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Catches errors outside the per-resource post, for example while
                                // reading names or building the attachment, and ends the top-level
                                // resource loop.
                                logmessage = string.Format(StringTable.GetString752(), e);
                                AppendLineToFile(StringTable.LookupString1041() + logmessage, logPath);
                            }

                            // Repeats the inline upload for resources nested in each alternate
                            // view.
                            try
                            {
                                int altViewCount = o.AlternateViews.Count;
                                if (altViewCount > 0)
                                {
                                    AlternateViewCollection altView = o.AlternateViews;
                                    foreach (AlternateView view in altView)
                                    {
                                        if (view.LinkedResources.Count > 0)
                                        {
                                            LinkedResourceCollection linkedResource2 = view.LinkedResources;
                                            foreach (LinkedResource view2 in linkedResource2)
                                            {
                                                // This copy has no try of its own, so an exception
                                                // here jumps to the catch at the end of this block.
                                                // The resources after it in any view are then not
                                                // posted.
                                                byte[] oattachBytes = null;
                                                Stream st = view2.ContentStream;
                                                st.Position = 0;

                                                using (MemoryStream ms = new MemoryStream())
                                                {
                                                    st.CopyTo(ms);
                                                    oattachBytes = ms.ToArray();
                                                }

                                                String oattachName = view2.ContentDisposition.FileName;
                                                if (oattachName.Length <= 0)
                                                {
                                                    oattachName = view2.ContentType.Name;
                                                }

                                                // Uses the same attachment shape as for top-level
                                                // resources, including the two AdditionalData
                                                // entries.
                                                FileAttachment imgAttachment = new FileAttachment
                                                {

                                                    Name = oattachName,
                                                    ContentId = view2.ContentId,
                                                    ContentBytes = oattachBytes,
                                                    ContentType = view2.ContentType.MediaType,
                                                    OdataType = StringTable.LookupString1026(),
                                                    IsInline = view2.ContentDisposition.Inline,
                                                    Size = (int)view2.ContentStream.Length,
                                                    AdditionalData = new Dictionary<string, object> {
                                                        {StringTable.LookupString1042(), StringTable.LookupString1042() },
                                                        {StringTable.LookupString1043(), view2.ContentType.MediaType }
                                                    }
                                                };

                                                // Posts to the created message along the path chosen
                                                // by mailboxCheckBox, using graphClient, which may
                                                // already have been replaced by an earlier refresh.
                                                try
                                                {

                                                    if (mailboxCheckBox.Checked)
                                                    {
                                                        Microsoft.Graph.Models.Attachment result = await graphClient.Users[targetAccount].MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                    }
                                                    else
                                                    {
                                                        Microsoft.Graph.Models.Attachment result = await graphClient.Me.MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    logmessage = string.Format(StringTable.GetString752(), e);
                                                    AppendLineToFile(StringTable.LookupString1041() + logmessage, logPath);

                                                    // Uses the same error-text test. The admin-refresh
                                                    // failure logs LookupString1045 and returns null.
                                                    // Otherwise, the token is refreshed and the post is
                                                    // retried once.
                                                    if (e.Message.IndexOf(StringTable.GetString743(), 0) != -1 || e.Message.IndexOf(StringTable.GetString744(), 0) != -1 ||
                                                        e.Message.IndexOf(StringTable.GetString745(), 0) != -1 || e.Message.IndexOf(StringTable.GetString746(), 0) != -1 ||
                                                        e.Message.IndexOf(StringTable.GetString747(), 0) != -1 || e.Message.IndexOf(StringTable.GetString748(), 0) != -1 ||
                                                        e.Message.IndexOf(StringTable.GetString749(), 0) != -1
                                                        )
                                                    {
                                                        if (mailboxCheckBox.Checked)
                                                        {
                                                            // If logon fails with Target, do not proceed for the Target
                                                            if (!RefreshAdminTargetTok())
                                                            {
                                                                AppendLineToFile(StringTable.LookupString1045(), logPath);

                                                                return null;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            RefreshAccessToken(authorityTarget);
                                                            Constants.clientTarget.ResourceId = authorityTarget;
                                                            Constants.clientTarget.ListFolders();

                                                            Constants.graphClientTarget = new GraphServiceClient(
                                                                new AccessTokenCredential(Constants.resultTarget.AccessToken));

                                                            graphClient = Constants.graphClientTarget;
                                                        }
                                                        try
                                                        {
                                                            if (mailboxCheckBox.Checked)
                                                            {
                                                                Microsoft.Graph.Models.Attachment result = await graphClient.Users[targetAccount].MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                            }
                                                            else
                                                            {
                                                                Microsoft.Graph.Models.Attachment result = await graphClient.Me.MailFolders[folder].Messages[pResult.Id].Attachments.PostAsync(imgAttachment);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            logmessage = string.Format(Constants.TWELVE, ex);
                                                            AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1040(), logPath);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any uncaught error in the alternate-view phase is logged with
                                // the LookupString1041 prefix. The created message is still
                                // returned.
                                logmessage = string.Format(StringTable.GetString752(), e);
                                AppendLineToFile(StringTable.LookupString1041() + logmessage, logPath);

                            }

                        }
                    }
                }
                // Returns the created message whether or not the inline attachments were all
                // posted, or null if the post never succeeded.
                return pResult;
            }
            catch (Exception e)
            {
                // Catches anything not handled by the inner blocks, such as a null Attachments
                // collection. It is logged with its own suffix, and the method falls through to
                // return null.
                logmessage = string.Format(StringTable.GetString752(), e);
                AppendLineToFile(StringTable.CachedString19() + logmessage + StringTable.LookupString1046(), logPath);
            }
            // Reached only after the outer catch has run.
            return null;
        }
    }
}
