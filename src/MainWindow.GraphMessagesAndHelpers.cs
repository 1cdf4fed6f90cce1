/*
 * Finds and creates mail items in a target mailbox through Microsoft Graph, and holds text,
 * document, threading and cleanup helpers used during a conversion run. The folder lookups read
 * MailFolders, or a folder's ChildFolders, in pages of 100 and follow OdataNextLink until they
 * find a display name. The message creators turn an Aspose.Email MailMessage into a Graph Message
 * and post it into a folder id. Lookups and sender queries go through Users[id] when
 * adminModeCheckBox is checked and through Me otherwise, while the message posts always use
 * Users[id]. In FindFolderOut and the message creators, an exception whose text holds an
 * authorization or HTTP marker triggers RefreshAdminTargetTok or RefreshOTar and one retry; other
 * failures are logged through AppendLogLine and give back null. The remaining helpers clean HTML
 * bodies, prune images, stamp PDFs, size worker pools, check cancellation and release clients and
 * memory.
 */
using App.Text;
using Google.Apis.Gmail.v1.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using System.Net.Http.Headers;
using Microsoft.Kiota.Abstractions.Serialization;
using Aspose.Email.Clients.Exchange.WebService;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        #region FolderHandling
        /// <summary>
        /// Returns the first folder whose display name equals dir, ignoring case, or null when
        /// nothing matches or the requests fail. It searches the mailbox's top-level folders when
        /// folderID equals StringTable.CachedString1() and folderID's child folders otherwise. Each
        /// page is read by blocking on Result, and the next page is fetched only while no match has
        /// been found. For example, with 230 top-level folders and the match on the third page,
        /// three requests are made.
        /// </summary>
        public Microsoft.Graph.Models.MailFolder FindFolderOut(string dir, string folderID, string strReportPath, string id, string strUserEmailAdd)
        {
            string tempdir = dir;
            // The cached string selects the top-level listing; any other folderID is used as the
            // id of the parent folder.
            if (folderID == StringTable.CachedString1())
            {
                Microsoft.Graph.Models.MailFolderCollectionResponse Folders = null;
                try
                {
                    // Admin mode addresses the mailbox by id; otherwise the signed-in account's
                    // own mailbox (Me) is read.
                    if (adminModeCheckBox.Checked)
                    {
                        // Top = 100 asks for at most 100 folders per page; any further folders
                        // arrive through OdataNextLink.
                        Folders = Constants.graphClientTarget.Users[id].MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                    else
                    {
                        Folders = Constants.graphClientTarget.Me.MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                }
                catch (Exception ex1)
                {
                    // The exception is formatted whole, with its inner exceptions and stack trace,
                    // and that same text is searched for the markers below.
                    string strErr = string.Format(Constants.TWELVE, ex1);
                    AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                    // Only these substrings count as recoverable, and they lead to a token refresh
                    // and one repeat of the request. Any other error leaves Folders null, so the
                    // paging loop is skipped and null is returned.
                    if (strErr.IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || strErr.IndexOf("Unable to acquire a new token because your credentials are incorrect", 0) != -1 || strErr.IndexOf("Unauthorized", 0) != -1 || strErr.IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || strErr.IndexOf("Internal Server Error", 0) != -1 || strErr.IndexOf("Act as user is not valid", 0) != -1)
                    {
                        if (adminModeCheckBox.Checked)
                        {
                            // If the refresh fails, the lookup ends with null instead of repeating
                            // the request with the old token.
                            if (!RefreshAdminTargetTok())
                            {
                                AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");
                                return null;
                            }
                        }
                        else
                        {
                            if (!RefreshOTar(strUserEmailAdd))
                            {
                                AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");
                                return null;
                            }
                        }

                        // The one retry sends the same query. If it throws too, the error is
                        // logged, Folders stays null and the method returns null.
                        try
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                Folders = Constants.graphClientTarget.Users[id].MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                            }
                        }
                        catch (Exception ex2)
                        {
                            string strErr2 = string.Format(Constants.TWELVE, ex2);
                            AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);
                        }
                    }
                }

                // Folders is null here only when the first request failed and either the error was
                // not recoverable or the retry also failed.
                while (Folders != null && Folders.Value != null)
                {
                    for (int i = 0; i < Folders.Value.Count; i++)
                    {
                        foreach (Microsoft.Graph.Models.MailFolder mf in Folders.Value)
                        {
                            // ToLower on both sides makes the comparison case-insensitive, so a
                            // dir of inbox matches a folder named Inbox.
                            if (dir.ToLower() == mf.DisplayName.ToLower())
                            {
                                return mf;
                            }
                        }
                    }
                    // A non-empty OdataNextLink means more pages remain. The next page replaces
                    // Folders, and the outer loop scans it.
                    if (!string.IsNullOrEmpty(Folders.OdataNextLink))
                    {
                        try
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                Folders = Constants.graphClientTarget.Users[id].MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;
                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;
                            }
                        }
                        catch (Exception ex1)
                        {
                            string strErr = string.Format(Constants.TWELVE, ex1);
                            AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                            // Paging errors are retried only for these markers. Any other error
                            // breaks out of the loop, and null is returned.
                            if (strErr.IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || strErr.IndexOf("Unauthorized", 0) != -1 || strErr.IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || strErr.IndexOf("Internal Server Error", 0) != -1 || strErr.IndexOf("Act as user is not valid", 0) != -1)
                            {
                                if (adminModeCheckBox.Checked)
                                {
                                    if (!RefreshAdminTargetTok())
                                    {
                                        AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");

                                        // break leaves the paging loop and falls through to return
                                        // null.
                                        break;
                                    }
                                }
                                else
                                {
                                    if (!RefreshOTar(strUserEmailAdd))
                                    {
                                        AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");

                                        break;
                                    }
                                }

                                try
                                {
                                    if (adminModeCheckBox.Checked)
                                    {
                                        // The retry reuses the OdataNextLink of the page already
                                        // held, so the search resumes at the page that failed.
                                        Folders = Constants.graphClientTarget.Users[id].MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                                    }
                                    else
                                    {
                                        Folders = Constants.graphClientTarget.Me.MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    string strErr2 = string.Format(Constants.TWELVE, ex2);
                                    AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);

                                    break;
                                }

                            }
                            else
                                break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return null;
            }
            else
            {
                // Child-folder branch: the same flow as above, but it lists the ChildFolders of
                // folderID.
                Microsoft.Graph.Models.MailFolderCollectionResponse Folders = null;
                try
                {
                    if (adminModeCheckBox.Checked)
                    {
                        Folders = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                    else
                    {
                        Folders = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                }
                catch (Exception ex1)
                {
                    string strErr = string.Format(Constants.TWELVE, ex1);
                    AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                    // In this branch an unrecoverable error, a failed refresh or a failed retry
                    // each return null at once.
                    if (strErr.IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || strErr.IndexOf("Unable to acquire a new token because your credentials are incorrect", 0) != -1 || strErr.IndexOf("Unauthorized", 0) != -1 || strErr.IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || strErr.IndexOf("Internal Server Error", 0) != -1 || strErr.IndexOf("Act as user is not valid", 0) != -1)
                    {
                        if (adminModeCheckBox.Checked)
                        {
                            if (!RefreshAdminTargetTok())
                            {
                                AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");
                                return null;
                            }
                        }
                        else
                        {
                            if (!RefreshOTar(strUserEmailAdd))
                            {
                                AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");
                                return null;
                            }
                        }

                        try
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                Folders = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                            }
                        }
                        catch (Exception ex2)
                        {
                            string strErr2 = string.Format(Constants.TWELVE, ex2);
                            AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);
                            return null;
                        }

                    }
                    else
                        return null;
                }

                // Folders is non-null at this point, because every failure path above has already
                // returned.
                while (Folders.Value != null)
                {
                    for (int i = 0; i < Folders.Value.Count; i++)
                    {
                        foreach (Microsoft.Graph.Models.MailFolder mf in Folders.Value)
                        {
                            if (dir.ToLower() == mf.DisplayName.ToLower())
                            {
                                return mf;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(Folders.OdataNextLink))
                    {
                        try
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                // Each next page is requested by its full link through WithUrl.
                                Folders = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                        }
                        catch (Exception ex1)
                        {
                            string strErr = string.Format(Constants.TWELVE, ex1);
                            AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                            if (strErr.IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || strErr.IndexOf("Unauthorized", 0) != -1 || strErr.IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || strErr.IndexOf("Internal Server Error", 0) != -1 || strErr.IndexOf("Act as user is not valid", 0) != -1)
                            {
                                if (adminModeCheckBox.Checked)
                                {
                                    if (!RefreshAdminTargetTok())
                                    {
                                        AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");

                                        break;
                                    }
                                }
                                else
                                {
                                    if (!RefreshOTar(strUserEmailAdd))
                                    {
                                        AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");

                                        break;
                                    }
                                }

                                try
                                {
                                    if (adminModeCheckBox.Checked)
                                    {
                                        Folders = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                                    }
                                    else
                                    {
                                        Folders = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                                    }
                                }
                                catch (Exception ex2)
                                {
                                    string strErr2 = string.Format(Constants.TWELVE, ex2);
                                    AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);

                                    break;
                                }

                            }
                            else
                                break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return null;
            }
        }
        //helper function
        public string GetFolderID(string FolderName, string RootID, string strReportPath, string id)
        {
            // Returns the id of the folder whose DisplayName equals FolderName. The comparison is
            // exact and case-sensitive, unlike FindFolderOut. It searches RootID's child folders
            // or, when RootID is empty, the top-level folders, and returns string.Empty when
            // nothing matches. No token refresh is tried: any exception, including one thrown
            // while paging, is logged with StringTable.CachedText798() and gives string.Empty. A
            // null RootID throws on Length inside the try and also gives string.Empty.
            try
            {
                Microsoft.Graph.Models.MailFolderCollectionResponse Folders = null;

                if (RootID.Length > 0)
                {
                    if (adminModeCheckBox.Checked)
                    {
                        Folders = Constants.graphClientTarget.Users[id].MailFolders[RootID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                    else
                    {
                        Folders = Constants.graphClientTarget.Me.MailFolders[RootID].ChildFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }

                    // Pages of up to 100 are scanned in order, so when several folders share a
                    // name the first one listed wins.
                    while (Folders.Value != null)
                    {
                        for (int i = 0; i < Folders.Value.Count; i++)
                        {
                            Microsoft.Graph.Models.MailFolder Item = Folders.Value[i];
                            if (Item.DisplayName == FolderName)
                            {
                                return Item.Id;
                            }
                        }
                        if (!string.IsNullOrEmpty(Folders.OdataNextLink))
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                Folders = Constants.graphClientTarget.Users[id].MailFolders[RootID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders[RootID].ChildFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    if (adminModeCheckBox.Checked)
                    {
                        Folders = Constants.graphClientTarget.Users[id].MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                    else
                    {
                        Folders = Constants.graphClientTarget.Me.MailFolders.GetAsync(requestConfiguration => requestConfiguration.QueryParameters.Top = 100).Result;
                    }
                    // RootFolder First
                    while (Folders.Value != null)
                    {
                        // Only the top-level list is searched in this branch; nested folders are
                        // not visited.
                        for (int i = 0; i < Folders.Value.Count; i++)
                        {
                            Microsoft.Graph.Models.MailFolder Item = Folders.Value[i];
                            if (Item.DisplayName == FolderName)
                            {
                                return Item.Id;
                            }
                        }

                        if (!string.IsNullOrEmpty(Folders.OdataNextLink))
                        {
                            if (adminModeCheckBox.Checked)
                            {
                                Folders = Constants.graphClientTarget.Users[id].MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                            else
                            {
                                Folders = Constants.graphClientTarget.Me.MailFolders.WithUrl(Folders.OdataNextLink).GetAsync().Result;

                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strErr = string.Format(StringTable.CachedText798(), ex);
                AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
            }
            // Reached when no page matched or an exception was caught, so callers must treat an
            // empty string as meaning no id.
            return string.Empty;
        }
        #endregion FolderHandling
        /// <summary>
        /// Posts the message built by Constants.GraphMessage(mailMessage) into folderID of the
        /// mailbox Users[id], in admin and non-admin mode alike, and returns the created Message or
        /// null. When flag is true the post is awaited. Otherwise Result blocks the calling thread
        /// until the post completes, and the task returned by the method is already finished.
        /// </summary>
        public async Task<Microsoft.Graph.Models.Message> CreateGraphMessageDraft(Microsoft.Graph.GraphServiceClient graphClientTarget, Aspose.Email.MailMessage mailMessage, string folderID, bool flag, string strTargetOutlookUserName, string id, string strReportPath)
        {
            try
            {
                if (flag)
                {
                    var req = graphClientTarget.Users[id].MailFolders[folderID].Messages.PostAsync(Constants.GraphMessage(mailMessage));
                    return await req;
                }
                else
                {
                    var req = graphClientTarget.Users[id].MailFolders[folderID].Messages.PostAsync(Constants.GraphMessage(mailMessage));
                    return req.Result;
                }
            }
            catch (Exception ex1)
            {
                string strErr = string.Format(Constants.TWELVE, ex1);
                AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                // The exception's ToString text is checked for the same markers as in the folder
                // lookups. On a match the token is refreshed and the post is repeated once,
                // blocking.
                if (ex1.ToString().IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || ex1.ToString().IndexOf("Unauthorized", 0) != -1 || ex1.ToString().IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || ex1.ToString().IndexOf("Internal Server Error", 0) != -1 || ex1.ToString().IndexOf("Act as user is not valid", 0) != -1)
                {
                    if (adminModeCheckBox.Checked)
                    {
                        if (!RefreshAdminTargetTok())
                        {
                            AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");
                            return default(Microsoft.Graph.Models.Message);
                        }
                    }
                    else
                    {
                        // strUserEmailAdd is a member of this class, not a parameter of this
                        // method.
                        if (!RefreshOTar(strUserEmailAdd))
                        {
                            AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");
                            return default(Microsoft.Graph.Models.Message);
                        }
                    }

                    try
                    {
                        var req = graphClientTarget.Users[id].MailFolders[folderID].Messages.PostAsync(Constants.GraphMessage(mailMessage));
                        return req.Result;
                    }
                    catch (Exception ex2)
                    {
                        // A failed retry is logged with Constants.TWO_FIVE instead of
                        // Constants.TWELVE, and null is returned.
                        string strErr2 = string.Format(Constants.TWO_FIVE, ex2);
                        AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);

                    }
                }
                return default(Microsoft.Graph.Models.Message);
            }
        }

        /// <summary>
        /// Converts dt to UTC text of the form yyyy-MM-ddTHH:mm:ss followed by a literal Z.
        /// ToUniversalTime treats a value whose Kind is Local or Unspecified as local time and
        /// shifts it, and keeps a Utc value as it is.
        /// </summary>
        static string FormatUtcTimestamp(DateTime dt)
        {
            // Checking Year == 1 also catches values a few hours past MinValue, such as a default
            // value with a time added. Both cases are replaced by the current UTC time.
            if (dt == DateTime.MinValue || dt.Year == 1)
                dt = DateTime.UtcNow; // choose your fallback

            // Server expects: yyyy-MM-ddTHH:mm:ss[Z]
            return dt.ToUniversalTime().ToString(@"yyyy-MM-ddTHH:mm:ss\Z");
        }

        /// <summary>
        /// Builds a Graph Message from mailMessage, posts it into folderID of Users[id], and
        /// returns the created Message or null. The body is sent as HTML taken from HtmlBody, and
        /// IsRead follows flag. The sender address is the target mailbox's own Mail property,
        /// looked up through Me or Users[id] depending on admin mode, while the sender name is kept
        /// from the source message.
        /// </summary>
        public async Task<Microsoft.Graph.Models.Message> CreateGraphMessage(Microsoft.Graph.GraphServiceClient graphClientTarget, Aspose.Email.MailMessage mailMessage, string folderID, bool flag, string strTargetOutlookUserName, string id, string strReportPath)
        {
            try
            {
                Microsoft.Graph.Models.FileAttachment fileAttachment = new Microsoft.Graph.Models.FileAttachment();

                Microsoft.Graph.Models.ItemBody body = new Microsoft.Graph.Models.ItemBody
                {
                    ContentType = Microsoft.Graph.Models.BodyType.Html,
                    Content = mailMessage.HtmlBody
                };
                Microsoft.Graph.Models.Recipient from = new Microsoft.Graph.Models.Recipient()
                {
                    EmailAddress = new Microsoft.Graph.Models.EmailAddress
                    {
                        Address = !adminModeCheckBox.Checked ? graphClientTarget.Me.GetAsync().Result.Mail : graphClientTarget.Users[id].GetAsync().Result.Mail,
                        Name = mailMessage.From[0].DisplayName
                    }
                };

                // The sender address lookup is a blocking Graph call made on every invocation.
                // mailMessage.From[0] must exist; otherwise the exception goes to the outer catch,
                // and null is returned.
                Microsoft.Graph.Models.Message message = new Microsoft.Graph.Models.Message
                {
                    Body = new Microsoft.Graph.Models.ItemBody
                            {
                                Content = mailMessage.HtmlBody,
                                ContentType = Microsoft.Graph.Models.BodyType.Html
                            },
                    From = new Microsoft.Graph.Models.Recipient()
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                                        {
                                            Address = !adminModeCheckBox.Checked ? graphClientTarget.Me.GetAsync().Result.Mail : graphClientTarget.Users[id].GetAsync().Result.Mail,
                                            Name = mailMessage.From[0].DisplayName
                                        }
                    },
                    Importance = Microsoft.Graph.Models.Importance.Normal,
                    IsRead = flag,
                    Subject = mailMessage.Subject,
                    ToRecipients = new List<Microsoft.Graph.Models.Recipient>()
                };

                // Each To address is copied with surrounding whitespace trimmed. An entry with no
                // display name gets its trimmed address as the name as well.
                foreach (var cSentToAddress in mailMessage.To)
                {
                    message.ToRecipients.Add(new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Name = !string.IsNullOrEmpty(cSentToAddress.DisplayName) ? cSentToAddress.DisplayName.ToString().Trim() : cSentToAddress.Address.Trim(),
                            Address = cSentToAddress.Address.ToString().Trim()
                        }
                    });
                }
                // Cc and Bcc are filled the same way as To, with the same trimming and the same
                // fallback from name to address.
                message.CcRecipients = new List<Microsoft.Graph.Models.Recipient>();

                foreach (var cCcToAddress in mailMessage.CC)
                {
                    message.CcRecipients.Add(new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Name = !string.IsNullOrEmpty(cCcToAddress.DisplayName) ? cCcToAddress.DisplayName.ToString().Trim() : cCcToAddress.Address.Trim(),
                            Address = cCcToAddress.Address.ToString().Trim()
                        }
                    });
                }

                message.BccRecipients = new List<Microsoft.Graph.Models.Recipient>();

                foreach (var cBccToAddress in mailMessage.Bcc)
                {
                    message.BccRecipients.Add(new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Name = !string.IsNullOrEmpty(cBccToAddress.DisplayName) ? cBccToAddress.DisplayName.ToString().Trim() : cBccToAddress.Address.Trim(),
                            Address = cBccToAddress.Address.ToString().Trim()
                        }
                    });
                }

                // A source message with no To entries gets its original sender as the only To
                // recipient, so the created item always has at least one recipient.
                if (mailMessage.To.Count == 0)
                {
                    message.ToRecipients.Add(new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Address = mailMessage.From[0].Address,
                            Name = mailMessage.From[0].DisplayName
                        }
                    });
                }
                message.Categories = mailMessage.Categories;
                message.Attachments = new List<Microsoft.Graph.Models.Attachment>();

                Microsoft.Graph.Models.AttachmentCollectionResponse attachments = new Microsoft.Graph.Models.AttachmentCollectionResponse();
                // If the post itself fails, a message box shows Constants.TWO_EIGHT, the error is
                // logged with Constants.TWO_NINE, and null is returned. This path never reaches
                // the outer token-refresh handling.
                try
                {
                    var req = graphClientTarget.Users[id].MailFolders[folderID].Messages.PostAsync(message);
                    return await req;
                }
                catch (Exception exg2)
                {
                    // MessageBox.Show blocks this thread until the user dismisses the box.
                    MessageBox.Show(Constants.TWO_EIGHT);
                    AppendLogLine(string.Format(Constants.TWO_NINE, exg2));
                    COLWebServices c1 = new COLWebServices(Client, strReportPath);
                }

                return default(Microsoft.Graph.Models.Message);
            }
            catch (Exception ex1)
            {
                // Reached for failures while the message is being built, such as a failed sender
                // lookup or a missing From entry. On a recognised marker the token is refreshed,
                // but no post is repeated here: every path of this handler returns null.
                string strErr = string.Format(Constants.TWELVE, ex1);
                AppendLogLine(Environment.NewLine + strErr + Environment.NewLine);
                if (ex1.ToString().IndexOf("HttpStatusCode: Unauthorized", 0) != -1 || ex1.ToString().IndexOf("Unauthorized", 0) != -1 || ex1.ToString().IndexOf("Unable to acquire a new token because your credentials are incorrect", 0) != -1 || ex1.ToString().IndexOf("System.Net.Http.HttpRequestException", 0) != -1 || ex1.ToString().IndexOf("Internal Server Error", 0) != -1 || ex1.ToString().IndexOf("Act as user is not valid", 0) != -1)
                {
                    if (adminModeCheckBox.Checked)
                    {
                        if (!RefreshAdminTargetTok())
                        {
                            AppendLogLine("Authentication error. Please ensure the Account has Administrative Access rights.");

                            return default(Microsoft.Graph.Models.Message);
                        }
                    }
                    else
                    {
                        if (!RefreshOTar(strUserEmailAdd))
                        {
                            AppendLogLine("Authentication error. Please ensure target user's Account has Administrative Access rights.");

                            return default(Microsoft.Graph.Models.Message);
                        }
                    }

                    try
                    {
                        return default(Microsoft.Graph.Models.Message);
                    }
                    catch (Exception ex2)
                    {
                        string strErr2 = string.Format(Constants.TWO_FIVE, ex2);
                        AppendLogLine(Environment.NewLine + strErr2 + Environment.NewLine);
                    }

                }
                return default(Microsoft.Graph.Models.Message);
            }
        }

        // Removes a leading BOM or zero-width space
        private static string StripByteOrderMark(string value)
        {
            // Only one leading character is removed, so text that starts with a byte order mark
            // followed by a zero-width space loses only the mark. Null and empty input come back
            // unchanged.
            if (string.IsNullOrEmpty(value))
                return value;
            if (value.Length > 0 && (value[0] == '\uFEFF' || value[0] == '\u200B'))
                return value.Substring(1);
            return value;
        }

        /// <summary>
        /// Deletes every match of the Cc, Subject, Body and Attachment field patterns, in that
        /// order, then replaces HeaderFieldPattern matches with StringTable.CachedText814(). Each
        /// pattern runs on the output of the one before it, so reordering them can change what the
        /// later patterns match. Null or empty input is returned as it is.
        /// </summary>
        private static string CleanText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            text = CcFieldPattern.Replace(text, string.Empty);
            text = SubjectFieldPattern.Replace(text, string.Empty);
            text = BodyFieldPattern.Replace(text, string.Empty);
            text = AttachmentFieldPattern.Replace(text, string.Empty);
            text = HeaderFieldPattern.Replace(text, StringTable.CachedText814());
            return text;
        }

        private static string ExtractBody(string html)
        {
            // Returns the first capture group of the first ToFieldPattern match, or the whole
            // input when nothing matches, so unmatched HTML passes through unchanged. Regex.Match
            // throws on a null input.
            Match match = ToFieldPattern.Match(html);
            return match.Success ? match.Groups[1].Value : html;
        }

        private static string BuildMessageBody(string header, string html)
        {
            // Strips a leading mark, deletes the Date and From field matches, runs CleanText and
            // extracts the body, then wraps header and body between StringTable.CachedText815()
            // and StringTable.CachedText816(). ExtractBody therefore sees text from which all
            // field matches are already gone. header and html must be non-null, because
            // header.Length and Regex.Replace both throw on null.
            string cleaned = StripByteOrderMark(html);
            cleaned = DateFieldPattern.Replace(cleaned, string.Empty);
            cleaned = FromFieldPattern.Replace(cleaned, string.Empty);
            cleaned = CleanText(cleaned);
            string body = ExtractBody(cleaned);

            // The capacity only pre-sizes the builder and is capped at 1,000,000 characters. For
            // example, a 5,000-character body with a 300-character header gives 5,556, and longer
            // content still fits because the builder grows.
            StringBuilder builder = new StringBuilder(Math.Min(1000000, body.Length + header.Length + 256));
            builder.Append(StringTable.CachedText815());
            builder.Append(header);
            builder.Append(body);
            builder.Append(StringTable.CachedText816());
            return builder.ToString();
        }

        // Drops shapes without an image, with an excluded image source or with no image data
        private static void RemoveUnusableShapes(Aspose.Words.Document document)
        {
            // Passing true collects shapes at every depth. Walking from the last index down means
            // that removing a shape never shifts a shape that has not been visited yet.
            Aspose.Words.NodeCollection shapes = document.GetChildNodes(Aspose.Words.NodeType.Shape, true);
            for (int i = shapes.Count - 1; i >= 0; i--)
            {
                Aspose.Words.Drawing.Shape shape = (Aspose.Words.Drawing.Shape)shapes[i];
                if (!shape.HasImage)
                {
                    shape.Remove();
                    continue;
                }

                // If reading SourceFullName throws, the shape is treated as having no source,
                // which does not count as excluded.
                string source = string.Empty;
                try
                {
                    source = shape.ImageData.SourceFullName ?? string.Empty;
                }
                catch { }

                // A source that starts with any of the three StringTable prefixes, compared
                // ignoring case, marks the image as excluded.
                bool excludedSource = source.StartsWith(StringTable.CachedText817(), StringComparison.OrdinalIgnoreCase)
                    || source.StartsWith(StringTable.CachedText818(), StringComparison.OrdinalIgnoreCase)
                    || source.StartsWith(StringTable.CachedText819(), StringComparison.OrdinalIgnoreCase);

                byte[] imageBytes = null;
                // ImageBytes is tried first and ToByteArray second. If both throw, imageBytes
                // stays null, and the shape counts as having no data.
                try
                {
                    imageBytes = shape.ImageData.ImageBytes;
                }
                catch
                {
                    try
                    {
                        imageBytes = shape.ImageData.ToByteArray();
                    }
                    catch { }
                }

                bool noData = imageBytes == null || imageBytes.Length == 0;
                // A shape is kept only if it has an image, a source that is not excluded, and at
                // least one byte of image data.
                if (excludedSource | noData)
                    shape.Remove();
            }
        }

        /// <summary>
        /// Opens the PDF at pdfPath, adds the same centered, rotated text stamp to every page, and
        /// saves the result over the same file. When onTop is false, Background is set so the stamp
        /// is drawn behind the page content. opacity runs from 0 to 1, and angle is in degrees.
        /// </summary>
        private static void AddWatermarkToPdf(string pdfPath, string text = "Order Licensed Version to Remove Watermark", float fontSize = 48f, double opacity = 0.35, double angle = 45d, bool onTop = true)
        {
            using (Aspose.Pdf.Document pdf = new Aspose.Pdf.Document(pdfPath))
            {
                Aspose.Pdf.TextStamp stamp = new Aspose.Pdf.TextStamp(text);
                stamp.Background = !onTop;
                stamp.Opacity = opacity;
                stamp.HorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center;
                stamp.VerticalAlignment = Aspose.Pdf.VerticalAlignment.Center;
                stamp.RotateAngle = angle;
                stamp.TextState.Font = Aspose.Pdf.Text.FontRepository.FindFont(StringTable.CachedText820());
                stamp.TextState.FontSize = fontSize;
                stamp.TextState.ForegroundColor = Aspose.Pdf.Color.Blue;

                foreach (Aspose.Pdf.Page page in pdf.Pages)
                    page.AddStamp(stamp);

                pdf.Save(pdfPath);
            }
        }

        /// <summary>
        /// Caps the worker count at the processor count: 6 when either path is a UNC network path,
        /// 8 otherwise, and 6 if the check throws. For example, 12 processors give 6 for a network
        /// path and 8 for local paths, while 4 processors give 4 either way.
        /// </summary>
        private int GetThreadCount(string lhsPath, string rhsPath)
        {
            try
            {
                // Fewer workers when either side is a network path
                if (IsUncPath(lhsPath) || IsUncPath(rhsPath)) return Math.Min(Environment.ProcessorCount, 6);

                // Otherwise allow up to 8 workers (but never exceed CPU count)
                return Math.Min(Environment.ProcessorCount, 8);
            }
            catch
            {
                return Math.Min(Environment.ProcessorCount, 6); // safe default
            }
        }

        // Base64url without padding
        static string ToBase64Url(byte[] data)
        {
            // Switches to the URL-safe alphabet by mapping plus to minus and slash to underscore,
            // then drops the trailing equals padding. For example, the bytes FB FF encode as
            // "+/8=" and come out as "-_8". An empty array gives an empty string, and null throws.
            var s = Convert.ToBase64String(data);
            s = s.Replace('+', '-').Replace('/', '_');
            return s.TrimEnd('=');
        }

        /// <summary>
        /// Throws OperationCanceledException carrying ct when either the token or the
        /// cancelRequested flag is set. Volatile.Read ensures that a flag written by another thread
        /// is seen instead of a cached value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void ThrowIfCancelled(CancellationToken ct)
        {
            if (ct.IsCancellationRequested || Volatile.Read(ref cancelRequested))
                throw new OperationCanceledException(ct);
        }

        /// <summary>
        /// Each IMAP client field is disconnected if connected, disposed and then set to null.
        /// Every step has its own try, so a failure in one client cannot stop the others. A
        /// repeated call finds the fields null and does nothing.
        /// </summary>
        private void DisposeMailClients()
        {
            // Mail SDKs
            try { asposeImapClient?.Dispose(); } catch { }
            asposeImapClient = null;

            // Disconnect is attempted only while the client reports a connection, and always
            // before Dispose.
            try { if (chilkatImap != null && chilkatImap.IsConnected()) chilkatImap.Disconnect(); } catch { }
            try { chilkatImap?.Dispose(); } catch { }
            chilkatImap = null;

            try { if (mailBeeImap != null && mailBeeImap.IsConnected) mailBeeImap.Disconnect(); } catch { }
            try { mailBeeImap?.Dispose(); } catch { }
            mailBeeImap = null;
        }
        /// <summary>
        /// gmailService is only cleared, not disposed, while Client is disposed and then cleared.
        /// Each part has its own guard, so an exception in one does not skip the other.
        /// </summary>
        private void ReleaseGraphClients()
        {
            try
            {
                if (gmailService != null)
                {
                    gmailService = null;
                }
            }
            catch { }
            try
            {
                if (Client != null)
                {
                    Client.Dispose();
                    Client = null;
                }
            }
            catch { }
        }
        /// <summary>
        /// prog is the running item count. A pass runs only when prog is a positive multiple of
        /// collectEveryCount: with collectEveryCount 250, prog 500 qualifies and prog 501 does not.
        /// </summary>
        private void CollectGarbagePeriodically(int prog)
        {
            try
            {
                // Only act every N items (cheap no-ops most of the time)
                if (prog <= 0) return;
                if (collectEveryCount <= 0) return;
                if (prog % collectEveryCount != 0) return;

                // Time-gate to avoid hammering the GC
                long now = DateTime.UtcNow.Ticks;
                // A lastCollectTicks of 0 means no pass has run yet, so the first eligible call
                // skips the time check. A pass at prog 500 followed 5 seconds later by prog 750
                // skips the second one, because 5 is less than 8, and nothing runs again until the
                // next multiple.
                if (lastCollectTicks != 0)
                {
                    // at least 8 seconds between GC passes
                    long elapsedSec = (now - lastCollectTicks) / TimeSpan.TicksPerSecond;
                    if (elapsedSec < 8) return;
                }
                // The timestamp is stored before collecting, so even a collection that throws
                // starts a new 8-second window.
                lastCollectTicks = now;

                // Let GC compact the LOH once if needed
                try { GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce; } catch { }

                // Blocking: run generation-2 collection and wait for finalizers
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, blocking: true, compacting: true);
                GC.WaitForPendingFinalizers();

                // One more quick pass to clear finalization-promoted objects
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, blocking: true, compacting: true);
            }
            catch { /* swallow */ }
        }
        /// <summary>
        /// Sends a GET to the URL from StringTable.CachedText821() and returns true only for a
        /// success status code. A timeout after 3 seconds, a failed connection or any other
        /// exception gives false. The call blocks on Result, so the caller's thread waits up to the
        /// timeout.
        /// </summary>
        private static bool CanReachHost()
        {
            try
            {
                using (var http = new System.Net.Http.HttpClient())
                {
                    http.Timeout = TimeSpan.FromSeconds(3);
                    var resp = http.GetAsync(StringTable.CachedText821()).Result;
                    return resp.IsSuccessStatusCode;
                }
            }
            catch { return false; }
        }
        /// <summary>
        /// Shows an Abort/Retry/Ignore box through TopMostMessageBox and returns the user's choice.
        /// It returns Ignore without showing anything when the form is disposed or
        /// TopMostMessageBox.IsIgnoreAllSelected is set. When called from a worker thread, the box
        /// is shown on the UI thread through Invoke, and the worker waits for the answer.
        /// </summary>
        DialogResult ShowTopMostMessage(string text, string caption)
        {
            if (this == null || this.IsDisposed) return DialogResult.Ignore;
            if (TopMostMessageBox.IsIgnoreAllSelected) return DialogResult.Ignore;

            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new Func<DialogResult>(() =>
                    TopMostMessageBox.Show(text, caption, MessageBoxButtons.AbortRetryIgnore)));
            }
            return TopMostMessageBox.Show(text, caption, MessageBoxButtons.AbortRetryIgnore);
        }
    }
}
