/*
 * Finds Microsoft Graph mail folders by display name and posts converted messages into a chosen
 * folder or the inbox of a target mailbox. Every call picks its route from mailboxCheckBox. When
 * it is checked, requests go through Users[id] and a matching error is answered with
 * RefreshAdminTargetTok. Otherwise they go through Me and RefreshOTar. FindFolderOut and
 * GetFolderID read folder lists page by page with blocking .Result calls and follow OdataNextLink
 * until they find a match or reach the last page. CreateGraphMessageDraft and CreateGraphMessage
 * await PostAsync on the shared Constants.graphClientTarget, retry once after a successful
 * refresh, and write outcome lines to the report file at strReportPath.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using App.Strings;

namespace EMLConverterWizard {
    public partial class MainWindow : System.Windows.Forms.Form {

/// <summary>
/// Returns the folder whose display name equals dir, ignoring case. It searches the top-level
/// folders when folderID equals CachedString1, and the direct children of folderID otherwise. It
/// returns null when nothing matches, when a refresh fails, or when requests keep failing. Request
/// failures are written to strReportPath instead of being thrown to the caller.
/// </summary>
public MailFolder FindFolderOut(
    string dir,
    string folderID,
    string strReportPath,
    string id,
    string strUserEmailAdd)
{
    string fullfolder = dir;
    // CachedString1 marks the root-level call. Any other folderID value is treated as a parent
    // folder id by the child branch below.
    if (folderID == StringTable.CachedString1()) //first call from rootdir entry
    {//top level
        // Stays null if the first request fails with error text that matches none of the
        // substrings, or if the retry after a refresh also fails. In both cases the paging loop is
        // skipped and the method returns null.
        MailFolderCollectionResponse folders = null;
        try
        {
                // Checked addresses the target mailbox by id under Users. Unchecked uses the
                // signed-in account through Me. Every request and refresh in this method follows
                // the same switch.
                if (mailboxCheckBox.Checked)
                {
                    folders = Constants.graphClientTarget.Users[id].MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                // Requests pages of at most 100 folders, starting from the first.
                                // Later pages come from OdataNextLink, which carries its own
                                // paging, so Top and Skip are set only on this first request.
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;;
                }
                else
                {
                    folders = Constants.graphClientTarget.Me.MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;;
                }
        }
        catch (System.Exception ex)
        {

            // The formatted text is both logged and searched. Because the request is blocked on
            // with .Result, ex arrives as an AggregateException wrapping the Graph error.
            string error = string.Format(Constants.TWELVE, ex);
            AppendLineToFile(StringTable.CachedString18() + error + StringTable.GetString741(), strReportPath);
            // Seven StringTable substrings decide whether the failure leads to a refresh and
            // retry. The paging catches further down test only four of them (746, 747, 748 and
            // 749).
            if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                || (error.IndexOf(StringTable.GetString749(), 0) != -1))
            {
                // The refresh routine is chosen by the same switch as the request path, so the
                // retry goes through the path that was just refreshed.
                if (mailboxCheckBox.Checked)
                {
                    if (!RefreshAdminTargetTok())
                    {
                        AppendLineToFile(StringTable.GetString761(), strReportPath);
                        // A failed refresh ends the search at once with null, after one extra
                        // report line.
                        return null;
                    }
                }
                else
                {
                    if (!RefreshOTar(strUserEmailAdd))
                    {
                        AppendLineToFile(StringTable.GetString761(), strReportPath);
                        return null;
                    }
                }
                // Exactly one retry follows a successful refresh. If it fails, it is logged with
                // the GetString751 suffix and folders stays null.
                try
                {
                    if (mailboxCheckBox.Checked)
                    {
                        folders = Constants.graphClientTarget.Users[id].MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
                    }
                    else
                    {
                        folders = Constants.graphClientTarget.Me.MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
                    }
                }
                catch (System.Exception ex2)
                {
                    // No further retry or refresh happens after this second failure.
                    string error2 = string.Format(Constants.TWELVE, ex2);
                    AppendLineToFile(StringTable.CachedString18() + error2 + StringTable.GetString751(), strReportPath);
                }
            }
        }

        // Runs once per page. folders is null here when both attempts failed or when the first
        // error text matched no substring.
        while (folders != null && folders.Value != null)
        {
            for (int i = 0; i < folders.Value.Count; ++i)
            {
                // Compares each folder on the current page. The first match is returned at once,
                // so later pages are never fetched.
                foreach (Microsoft.Graph.Models.MailFolder folder in folders.Value)
                {
                    // Both sides are lowercased with the current culture, so a dir of "Inbox"
                    // matches a folder named "INBOX". GetFolderID compares exactly instead.
                    if (dir.ToLower() == folder.DisplayName.ToLower())
                    {
                        return folder;
                    }
                }
            }
            // A null or empty OdataNextLink marks the last page. The loop then breaks and the
            // method returns null.
            if (!String.IsNullOrEmpty(folders.OdataNextLink))
            {
                try
                {
                    if (mailboxCheckBox.Checked)
                    {
                        // WithUrl replays the service-provided next link unchanged, so the paging
                        // options are not set again.
                        folders = Constants.graphClientTarget.Users[id].MailFolders
                            .WithUrl(folders.OdataNextLink)
                            .GetAsync().Result;
                    }
                    else
                    {
                        folders = Constants.graphClientTarget.Me.MailFolders
                            .WithUrl(folders.OdataNextLink)
                            .GetAsync().Result;
                    }
                }
                catch (System.Exception ex)
                {
                    // Paging errors use the GetString762 suffix for the first failure and again
                    // for the retry failure.
                    string error = string.Format(Constants.TWELVE, ex);
                    AppendLineToFile(StringTable.CachedString18() + error + StringTable.GetString762(), strReportPath);
                    // On a match the token is refreshed and the same next link is requested once
                    // more. Without a match nothing is retried.
                    if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    {
                        if (mailboxCheckBox.Checked)
                        {
                            if (!RefreshAdminTargetTok())
                            {
                                AppendLineToFile(StringTable.GetString763(), strReportPath);
                                // break leaves the while loop, so control falls through to the
                                // final return null.
                                break;
                            }
                        }
                        else
                        {
                            if (!RefreshOTar(strUserEmailAdd))
                            {
                                AppendLineToFile(StringTable.GetString763(), strReportPath);
                                break;
                            }
                        }
                        try
                        {
                            if (mailboxCheckBox.Checked)
                            {
                                // Requests folders.OdataNextLink again, because folders still
                                // holds the page whose link failed.
                                folders = Constants.graphClientTarget.Users[id].MailFolders
                                .WithUrl(folders.OdataNextLink).GetAsync().Result;
                            }
                            else
                            {
                                folders = Constants.graphClientTarget.Me.MailFolders
                                .WithUrl(folders.OdataNextLink).GetAsync().Result;
                            }
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(Constants.TWELVE, ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2 + StringTable.GetString762(), strReportPath);
                            break;
                        }
                    }
                    // This break runs after every caught paging error, whether or not the refresh
                    // branch ran. Any exception on a next-page request therefore ends the search
                    // with null.
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }//end Top
    else
    {
        // The child-level search lists only the direct subfolders of folderID, one level deep.
        MailFolderCollectionResponse folders2 = null;
        try
        {
            if (mailboxCheckBox.Checked)
            {
                folders2 = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
            }
            else
            {
                // The Me path addresses the same folderID under the signed-in account.
                folders2 = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
            }
        }
        catch (System.Exception errorAuth)
        {
            // Unlike the top-level branch, every failure path in this catch returns null. The loop
            // below is therefore reached only after a request completed without an exception.
            string error = string.Format(Constants.TWELVE, errorAuth);
            AppendLineToFile(StringTable.CachedString18() + error + StringTable.GetString741(), strReportPath);
            if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                || (error.IndexOf(StringTable.GetString749(), 0) != -1))
            {
                if (mailboxCheckBox.Checked)
                {
                    if (!RefreshAdminTargetTok())
                    {
                        // The Users path and the Me path log different StringTable lines for a
                        // failed refresh (750 and 764).
                        AppendLineToFile(StringTable.GetString750(), strReportPath);
                        return null;
                    }
                }
                else
                {
                    if (!RefreshOTar(strUserEmailAdd))
                    {
                        AppendLineToFile(StringTable.GetString764(), strReportPath);
                        return null;
                    }
                }
                try
                {
                    if (mailboxCheckBox.Checked)
                    {
                        // This is the single retry after a successful refresh. It uses the same
                        // page options as the first attempt.
                        folders2 = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
                    }
                    else
                    {
                        folders2 = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
                    }
                }
                catch (System.Exception errorAfterAuth)
                {
                    string error2 = string.Format(Constants.TWELVE, errorAfterAuth);
                    AppendLineToFile(StringTable.CachedString18() + error2 + StringTable.GetString751(), strReportPath);
                    return null;
                }
            }
            else
            {
                // Error text that matches none of the substrings ends the search without a refresh
                // or retry.
                return null;
            }
        }
       
        // Same page scan as the top-level loop, limited to the children of folderID.
        while (folders2.Value != null)
        {
            for (int i = 0; i < folders2.Value.Count; ++i)
            {
                foreach (Microsoft.Graph.Models.MailFolder folder in folders2.Value)
                {
                    // For example, a dir of "Archive" matches a child named "archive". A folder
                    // with the same name deeper down is not found.
                    if (dir.ToLower() == folder.DisplayName.ToLower())
                    {
                        return folder;
                    }
                }
            }
            // Paging stops when the service returns no next link.
            if (!String.IsNullOrEmpty(folders2.OdataNextLink))
            {
                try
                {
                    if (mailboxCheckBox.Checked)
                    {
                        folders2 = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders
                        .WithUrl(folders2.OdataNextLink).GetAsync().Result;
                    }
                    else
                    {
                        folders2 = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders
                        .WithUrl(folders2.OdataNextLink).GetAsync().Result;
                    }
                }
                catch (System.Exception ex)
                {
                    // Same handling as the top-level paging catch: four substrings, one refresh,
                    // one retry.
                    string error = string.Format(Constants.TWELVE, ex);
                    AppendLineToFile(StringTable.CachedString18() + error + StringTable.GetString762(), strReportPath);
                    if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    {
                        if (mailboxCheckBox.Checked)
                        {
                            if (!RefreshAdminTargetTok())
                            {
                                // The Users path reuses GetString750 here, while the Me path logs
                                // GetString765.
                                AppendLineToFile(StringTable.GetString750(), strReportPath);
                                break;
                            }
                        }
                        else
                        {
                            if (!RefreshOTar(strUserEmailAdd))
                            {
                                AppendLineToFile(StringTable.GetString765(), strReportPath);
                                break;
                            }
                        }
                        try
                        {
                            if (mailboxCheckBox.Checked)
                            {
                                folders2 = Constants.graphClientTarget.Users[id].MailFolders[folderID].ChildFolders
                                    .WithUrl(folders2.OdataNextLink).GetAsync().Result;
                            }
                            else
                            {
                                folders2 = Constants.graphClientTarget.Me.MailFolders[folderID].ChildFolders
                                    .WithUrl(folders2.OdataNextLink).GetAsync().Result;
                            }
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(Constants.TWELVE, ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2 + StringTable.GetString762(), strReportPath);
                            break;
                        }
                    }
                    // As at the top level, any caught paging error ends the loop here.
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }//end level > top
// Reached when every page was scanned without a match, or when paging stopped on an error.
return null;
}

/// <summary>
/// Returns the id of the folder whose name equals FolderName exactly. It searches the top-level
/// folders when RootID is empty and the direct children of RootID otherwise. "Not found" and any
/// exception both give string.Empty, so the result alone cannot tell them apart. Exceptions are
/// only visible in the report file.
/// </summary>
public string GetFolderID(string FolderName, string RootID, string strReportPath, string id)
{
// One try covers every request, so there is no refresh or retry here. The first failure on any
// page abandons the whole lookup.
try
{
    Microsoft.Graph.Models.MailFolderCollectionResponse folders;

        // A null RootID throws at .Length, and the catch turns that into string.Empty as well.
        if (RootID.Length == 0)
        {
            // The mailbox switch works as in FindFolderOut: Users[id] when checked, Me otherwise.
            if (mailboxCheckBox.Checked)//Exchange
            {
                folders = Constants.graphClientTarget.Users[id].MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
            }
            else//Outlook
            {
                folders = Constants.graphClientTarget.Me.MailFolders
                            .GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 100;
                                requestConfiguration.QueryParameters.Skip = 0;
                            }).Result;
            }

            // A null Value ends the scan without a match.
            while (folders.Value != null)
            {
                for (int i = 0; i < folders.Value.Count; ++i)
                {
                    Microsoft.Graph.Models.MailFolder folder = folders.Value[i];
                    // The comparison is exact and case-sensitive, so "inbox" does not match
                    // "Inbox" here, although FindFolderOut would match it.
                    if (folder.DisplayName == FolderName)
                    {
                        return folder.Id;
                    }
                }
                // Follows OdataNextLink page by page until the last page. A failed request on any
                // page jumps straight to the catch.
                if (!String.IsNullOrEmpty(folders.OdataNextLink))
                {
                    if (mailboxCheckBox.Checked)
                    {
                        folders = Constants.graphClientTarget.Users[id].MailFolders
                        .WithUrl(folders.OdataNextLink)
                        .GetAsync()
                        .Result;
                    }
                    else
                    {
                        folders = Constants.graphClientTarget.Me.MailFolders
                        .WithUrl(folders.OdataNextLink)
                        .GetAsync()
                        .Result;
                    }
                    
                }
                else
                {
                    break;
                }
            }
        }//root folder topmost
        else//childfolder level
        {
            if (mailboxCheckBox.Checked)//Exchange
            {
                // RootID must be an id or name that the service accepts as a parent folder,
                // because it is placed directly into the request path.
                folders = Constants.graphClientTarget.Users[id].MailFolders[RootID].ChildFolders
                                .GetAsync((requestConfiguration) =>
                                {
                                    requestConfiguration.QueryParameters.Top = 100;
                                    requestConfiguration.QueryParameters.Skip = 0;
                                }).Result;
            }
            else//Outlook
            {
                folders = Constants.graphClientTarget.Me.MailFolders[RootID].ChildFolders
                                .GetAsync((requestConfiguration) =>
                                {
                                    requestConfiguration.QueryParameters.Top = 100;
                                    requestConfiguration.QueryParameters.Skip = 0;
                                }).Result;
            }
            // Same scan as the top-level loop, limited to the direct children of RootID. Deeper
            // folders are never visited.
            while (folders.Value != null)
            {
                for (int i = 0; i < folders.Value.Count; ++i)
                {
                    Microsoft.Graph.Models.MailFolder folder = folders.Value[i];
                    if (folder.DisplayName == FolderName)
                    {
                        return folder.Id;
                    }
                }
                if (!String.IsNullOrEmpty(folders.OdataNextLink))
                {
                    if (mailboxCheckBox.Checked)
                    {
                        folders = Constants.graphClientTarget.Users[id].MailFolders[RootID].ChildFolders
                                    .WithUrl(folders.OdataNextLink)
                                    .GetAsync()
                                    .Result;
                    }
                    else
                    {
                        folders = Constants.graphClientTarget.Me.MailFolders[RootID].ChildFolders
                                    .WithUrl(folders.OdataNextLink)
                                    .GetAsync()
                                    .Result;
                    }
                    
                }
                else
                {
                    break;
                }
            }
        }//else level childfolder
    }//end try
    catch (System.Exception ex)
    {
        // Uses the GetString752 format rather than the Constants.TWELVE format used by
        // FindFolderOut.
        string error = string.Format(StringTable.GetString752(), ex);
        AppendLineToFile(StringTable.CachedString18() + error + StringTable.GetString766(), strReportPath);
    }//end catch
    // Reached both when no page holds FolderName and after a logged exception.
    return string.Empty;
}//end of GetFolderID

/// <summary>
/// Posts mailMessage, converted to a Graph Message, into folderID. When folderID is empty it posts
/// into the inbox through CreateGraphMessage instead. Returns the created message, or null. An
/// error whose text matches the listed substrings triggers one refresh and one retry. A failed
/// refresh returns null at once.
/// </summary>
public async System.Threading.Tasks.Task<Microsoft.Graph.Models.Message> CreateGraphMessageDraft(Microsoft.Graph.GraphServiceClient graphClientTarget,
    Aspose.Email.MailMessage mailMessage, string folderID, bool flag,
    string strTargetOutlookUserName, string id, string strReportPath)
    {
        // Stays null when both attempts fail. The retry's result replaces it when the retry
        // succeeds.
        Microsoft.Graph.Models.Message createdMessage=null;
        // Set to 1 whenever the first attempt threw, whether or not a retry ran. The closing
        // report line is written only while it stays 0.
        int referError=0;
        // A non-empty folderID is posted to directly. An empty one is handed to
        // CreateGraphMessage.
        if(folderID.Length > 0){//send to folder
            // Converted once, outside any try, so the retry posts the same body. A conversion
            // failure is not caught by this method and faults the returned task.
            Microsoft.Graph.Models.Message mailMailPostRequestBody = ConvertMailMessageToMessage(mailMessage);
            if(mailboxCheckBox.Checked){//Exchange
                try{
                    // Posts through the shared Constants.graphClientTarget rather than the
                    // graphClientTarget parameter. The retry therefore uses whatever that field
                    // holds after the refresh.
                    createdMessage = await Constants.graphClientTarget.Users[id]
                        .MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                }catch (System.Exception ex){
                    string error = string.Format(StringTable.GetString752(), ex);
                    AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                    // The Users[id] path tests seven substrings. The Me path below tests four.
                    if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                    {
                        if(!RefreshAdminTargetTok()){
                            // Constants.P is the report line for a failed refresh on this path.
                            // The method returns null without retrying.
                            AppendLineToFile(Constants.P, strReportPath);
                            return null;
                        }
                        try
                        {
                            createdMessage = await Constants.graphClientTarget.Users[id]
                            .MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(StringTable.GetString752(), ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2, strReportPath); 
                        }
                        // Marks that the first post threw. This suppresses the report line below
                        // even when the retry succeeded.
                        referError=1;
                    }
                    else
                    {
                       referError=1; 
                    }
                }
                // Written only when the first post raised no exception, whether createdMessage is
                // null or not.
                if(referError!=1)
                {//block two start
                    if (createdMessage==null)
                    {
                        AppendLineToFile(Constants.OF  + Constants.OG + strTargetOutlookUserName, strReportPath); 
                    }
                    else
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                }//block two end
            }else{// folderID>0 Outlook
                try{
                    // The Me path posts into folderID under the signed-in account.
                    createdMessage = await Constants.graphClientTarget.Me.MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                }catch (System.Exception ex){
                    string error = string.Format(StringTable.GetString752(), ex);
                    AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                    if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    {
                        // The refresh on the Me path takes the target user name, while
                        // FindFolderOut passes the mailbox email address.
                        if(!RefreshOTar(strTargetOutlookUserName)){
                            AppendLineToFile(Constants.Q, strReportPath);
                            return null;
                        }
                        try
                        {
                            // This retry reuses the body converted before the first attempt.
                            createdMessage = await Constants.graphClientTarget.Me.MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(StringTable.GetString752(), ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                        }
                        referError=1;
                    }
                    else
                    {
                        referError=1;
                    }
                }
                if(referError!=1){
                    if (createdMessage==null)
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                    else
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                }
            }
        } else{ //default send to inbox root folder
            if(mailboxCheckBox.Checked){//Exchange
                try{
                    // An empty folder id sends CreateGraphMessage to its own inbox branch, which
                    // calls itself again with "inbox". The chain for an empty folderID is: this
                    // call, then CreateGraphMessage(""), then CreateGraphMessage("inbox"), which
                    // runs PostAsync on MailFolders["inbox"].
                    createdMessage = await CreateGraphMessage
                    (graphClientTarget, mailMessage, "", flag, strTargetOutlookUserName, id, strReportPath);
                }catch (System.Exception ex){
                    // CreateGraphMessage logs its own PostAsync errors and does not rethrow them.
                    // This catch only sees exceptions that escape it, such as one from
                    // ConvertMailMessageToMessage, which it calls outside any try.
                    string error = string.Format(StringTable.GetString752(), ex);
                    AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                    if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                    {
                        if(!RefreshAdminTargetTok()){
                            AppendLineToFile(Constants.R, strReportPath);
                            return null;
                        }
                        try
                        {
                            // If the nested call returns null without throwing, no retry happens
                            // at this level.
                            createdMessage = await CreateGraphMessage
                            (graphClientTarget, mailMessage, "", flag, strTargetOutlookUserName, id, strReportPath);
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(StringTable.GetString752(), ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                        }
                        referError=1;
                    }
                    else
                    {
                      referError=1;  
                    }
                }
                // After a successful inbox post, each level writes its own line: the innermost
                // CreateGraphMessage, the outer one, and this method. One post therefore yields
                // three report lines.
                if(referError!=1){
                    if (createdMessage==null)
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                    else
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                }
            }else{
                try{
                    createdMessage = await CreateGraphMessage
                    (graphClientTarget, mailMessage, "", flag, strTargetOutlookUserName, id, strReportPath);
                }catch (System.Exception ex){
                    string error = string.Format(StringTable.GetString752(), ex);
                    AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                    if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                        || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                        || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    {
                        if(!RefreshOTar(strTargetOutlookUserName)){
                            AppendLineToFile(Constants.S, strReportPath);
                            return null;
                        }
                        try
                        {
                            // The Me path gets the same single retry after RefreshOTar succeeds.
                            createdMessage = await CreateGraphMessage
                            (graphClientTarget, mailMessage, "", flag, strTargetOutlookUserName, id, strReportPath);
                        }
                        catch (System.Exception ex2)
                        {
                            string error2 = string.Format(StringTable.GetString752(), ex2);
                            AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                        }
                        referError=1;
                    }
                    else
                    {
                        referError=1;
                    }
                }  
                if(referError!=1){
                    if (createdMessage==null)
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                    else
                    {
                        AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
                    }
                }
            }
        }
    return createdMessage;
}// end CreateGraphMessageDraft

/// <summary>
/// Posts mailMessage to folderID, or to the inbox when folderID is empty by calling itself with
/// "inbox". Unlike CreateGraphMessageDraft, it writes its report line after every attempt, failed
/// ones included, unless a failed refresh already returned null.
/// </summary>
public async System.Threading.Tasks.Task<Microsoft.Graph.Models.Message> CreateGraphMessage(Microsoft.Graph.GraphServiceClient graphClientTarget,
    Aspose.Email.MailMessage mailMessage, string folderID, bool flag,
    string strTargetOutlookUserName, string id, string strReportPath)
    {
    Microsoft.Graph.Models.Message createdMessage=null;

    // "inbox" is not empty, so the recursive call takes this branch and posts to the inbox folder.
    // The recursion is therefore only one level deep.
    if(folderID.Length > 0){//send to folder

        // Conversion runs outside the try blocks, so its exceptions propagate to the caller.
        Microsoft.Graph.Models.Message mailMailPostRequestBody = ConvertMailMessageToMessage(mailMessage);

        if(mailboxCheckBox.Checked){//Exchange
            try{
                // The shared client is used here too, not the graphClientTarget parameter.
                createdMessage = await Constants.graphClientTarget.Users[id]
                        .MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
            }catch (System.Exception ex){
                string error = string.Format(StringTable.GetString752(), ex);
                AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                {
                    if(!RefreshAdminTargetTok()){
                        // Constants.U reports a failed refresh on this path. No message report
                        // line follows, because the method returns here.
                        AppendLineToFile(Constants.U, strReportPath);
                        return null;
                    }
                    try
                    {
                        createdMessage = await Constants.graphClientTarget.Users[id]
                        .MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                    }
                    catch (System.Exception ex2)
                    {
                        string error2 = string.Format(StringTable.GetString752(), ex2);
                        AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                    }
                    
                }
            }
            // Written after success and failure alike. Callers must check the returned message to
            // know which happened.
            if (createdMessage==null)
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
            else
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
        }else{// folderID>0 Outlook
            try{
                createdMessage = await Constants.graphClientTarget.Me.MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
            }catch (System.Exception ex){
                string error = string.Format(StringTable.GetString752(), ex);
                AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                    || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                {
                    // The Me path refreshes with the target user name before its single retry.
                    if(!RefreshOTar(strTargetOutlookUserName)){
                        AppendLineToFile(Constants.V, strReportPath);
                        return null;
                    }
                    try
                    {
                        createdMessage = await Constants.graphClientTarget.Me.MailFolders[folderID].Messages.PostAsync(mailMailPostRequestBody);
                    }
                    catch (System.Exception ex2)
                    {
                        string error2 = string.Format(StringTable.GetString752(), ex2);
                        AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                    }
                }
            }
            if (createdMessage==null)
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
            else
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
        }
    } else{ //default send to inbox root folder
        
        // The Users[id] or Me switch is tested again inside the recursive call, which does the
        // actual posting. A catch here only sees exceptions that escape that call.
        if(mailboxCheckBox.Checked){//Exchange
            try{
                // A null result from the nested call, for example after its own refresh failed, is
                // not an exception, so no retry happens at this level.
                createdMessage = await CreateGraphMessage
                (graphClientTarget, mailMessage, "inbox", flag, strTargetOutlookUserName, id, strReportPath);
            }catch (System.Exception ex){
                string error = string.Format(StringTable.GetString752(), ex);
                AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                if (((error.IndexOf(StringTable.GetString743(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString744(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString745(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString746(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                    || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                {
                    if(!RefreshAdminTargetTok()){
                        AppendLineToFile(Constants.W, strReportPath);
                        return null;
                    }
                    try
                    {
                        createdMessage = await CreateGraphMessage
                        (graphClientTarget, mailMessage, "inbox", flag, strTargetOutlookUserName, id, strReportPath);
                    }
                    catch (System.Exception ex2)
                    {
                        string error2 = string.Format(StringTable.GetString752(), ex2);
                        AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                    }
                }
            }
            // Adds a second report line on top of the one the nested call already wrote.
            if (createdMessage==null)
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
            else
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
        }else{
            
            try{
                createdMessage = await CreateGraphMessage
                (graphClientTarget, mailMessage, "inbox", flag, strTargetOutlookUserName, id, strReportPath);
            }catch (System.Exception ex){
                string error = string.Format(StringTable.GetString752(), ex);
                AppendLineToFile(StringTable.CachedString18() + error, strReportPath);
                if (((error.IndexOf(StringTable.GetString746(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString747(), 0) != -1)
                    || (error.IndexOf(StringTable.GetString749(), 0) != -1))
                    || (error.IndexOf(StringTable.GetString748(), 0) != -1))
                {
                    if(!RefreshOTar(strTargetOutlookUserName)){
                        AppendLineToFile(Constants.X, strReportPath);
                        return null;
                    }
                    
                    try
                    {
                        // This retry calls the whole nested chain again, including a fresh
                        // conversion of mailMessage.
                        createdMessage = await CreateGraphMessage
                        (graphClientTarget, mailMessage, "inbox", flag, strTargetOutlookUserName, id, strReportPath);
                    }
                    catch (System.Exception ex2)
                    {
                        string error2 = string.Format(StringTable.GetString752(), ex2);
                        AppendLineToFile(StringTable.CachedString18() + error2, strReportPath);
                    }
                }
            }
            if (createdMessage==null)
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
            else
            {
                AppendLineToFile(Constants.OF + Constants.OG + strTargetOutlookUserName, strReportPath);
            }
        }
    }
// Null means the post failed, or a refresh failed at this level or in the nested call.
return createdMessage;
}// end CreateGraphMessage
}//end partial class MainWindow
}
