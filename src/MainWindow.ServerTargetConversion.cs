/*
 * Imports mailbox files into Exchange folders through the Aspose EWS client held in Client.
 * ConvertMailboxes2 walks srcMboxFiles in list order. In admin mode it maps each file's first path
 * segment to a mailbox address, impersonates that user and replaces mailboxInfo; otherwise it
 * creates one target folder under a single mailbox root before the loop. For each file it works
 * out the relative folder path, a per-directory serial number and a destination folder, which is
 * either an existing well-known folder or a created subfolder, and hands all of it to
 * ReadFolderStructure. Afterwards it writes the log, resets the controls, shows a summary and may
 * open the log file. SetFolderNames and MapFolderName switch between alternative folder-name sets
 * chosen by SavedComboIndex.
 */
using App.Text;

namespace EMLConverterWizard
{
    partial class MainWindow
	{
		/// <summary>
		/// Needs srcMboxFiles, strSourceDirectory and a connected Client before it runs; in
		/// non-admin mode mailboxInfo must already hold the target mailbox, because its RootUri is
		/// read before the loop. Exceptions inside the per-file blocks are swallowed, so one bad
		/// file does not end the run; only an exception escaping those blocks reaches the outer
		/// catch, which shows its message and resets the controls without the summary or log steps.
		/// </summary>
		private void ConvertMailboxes2()
		{
			try
			{
				// strMailbox starts as the output-path text and is turned into the name of the
				// top-level target folder.
				string strMailbox = outputPathTextBox.Text.ToString();
				string strFolderName = string.Empty;
				// Takes the last path segment of the source directory. For "C:\Mail\Archive" the
				// index is 7 and strFolderName becomes "Archive"; with no backslash the name stays
				// empty and only the separator is appended.
				int intIndex = strSourceDirectory.ToString().LastIndexOf('\\');
				if (intIndex != -1)
				{
					strFolderName = strSourceDirectory.ToString().Substring(intIndex + 1);
				}
				// The joined name is stored in baseFolderName so the non-flat branch further down
				// can nest every file's folder under it, even after strMailbox itself is no longer
				// used.
				strMailbox = strMailbox + StringTable.CachedText541() + strFolderName;
				baseFolderName = strMailbox;
				// In non-admin mode the folder is created once, up front, under the single mailbox
				// root. In admin mode the mailbox changes per file, so the folder is resolved
				// inside the loop after impersonation instead.
				if (!adminModeCheckBox.Checked)
				{					
					currentFolder = Client.CreateFolder(mailboxInfo.RootUri, strMailbox);
				}

				// strUser keeps the source segment of the current mailbox and strUseri the address
				// last impersonated; comparing against strUseri lets the user-change lines be
				// logged once per run of consecutive files for the same user.
				string strUser = string.Empty;
				string strUseri = string.Empty;
				bool boolFolderStructExists = true;
				// Offset used to cut the source root off each file path; it is recomputed per file
				// when rootPrefix is empty.
				int intFolderStructLength = strSourceDirectory.Length;
                string temporary = string.Empty;
				// Counts files within one parent directory; it restarts at 1 whenever the parent
				// changes, so the order of srcMboxFiles decides the numbers.
				int intSerialNum = 0;

				// Files are processed strictly in list order; both the serial numbering and the
				// once-per-user logging assume files of the same directory and the same user lie
				// next to each other.
				for(int k = 0; k < srcMboxFiles.Count; k++)
				{
					if(adminModeCheckBox.Checked)
					{							
						try
						{
							string nmail = string.Empty;
							// Strips the source root and its following backslash. With source
							// "C:\Src" and file "C:\Src\jdoe\Inbox\1.eml", Substring(7) gives
							// "jdoe\Inbox\1.eml" and the cut at the next backslash leaves "jdoe".
							string Mailb = string.Empty + srcMboxFiles[k].ToString();
							Mailb = Mailb.Substring(strSourceDirectory.Length+1);
							int l = Mailb.IndexOf('\\');
						
							if (l != -1)
							{
								Mailb = Mailb.Substring(0, l);
							}

							// A first segment equal to CachedString1 is skipped entirely; continue
							// jumps to the next file without importing.
							if(Mailb == StringTable.CachedString1())
							{
								continue;
							}

							// mailboxPrefixes and mailboxNames are parallel lists read at the same
							// index. The first prefix found at position 0 of the segment, ignoring
							// case, wins; with prefixes "jd" and "ab", the segment "jdoe" matches
							// index 0 and takes mailboxNames[0].
							for (int i = 0; i < mailboxPrefixes.Count; i++)
							{
                               try
								{
									if(Mailb.IndexOf(mailboxPrefixes[i],0,Mailb.Length, System.StringComparison.OrdinalIgnoreCase) == 0)				
									{
										nmail = mailboxNames[i];
										break;
									}
								}
								catch{}
							}
							
							// If no prefix matched, nmail stays empty. When nmail is empty or
							// equals CachedString105 the file is skipped without any import.
							if (nmail != StringTable.CachedString105() && nmail.Length > 0)
							{
								try
								{
                                    try
                                    {
                                        // Impersonation is tried twice at most. If the first call
                                        // throws, the code reconnects or waits and tries once
                                        // more; a second failure falls to the outer catch below,
                                        // which skips this file.
                                        Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.SmtpAddress, nmail);
                                        impersonatedUser = nmail;
                                    }
                                    catch (System.Exception impersonationError)
                                    {
                                        // Reconnects when the error text contains CachedText613,
                                        // or contains CachedText614 while ConversionMode is 31;
                                        // any other error gets a fixed 5000 ms pause before the
                                        // retry.
                                        if (impersonationError.Message.IndexOf(StringTable.CachedText613(), 0) != -1 || (impersonationError.Message.IndexOf(StringTable.CachedText614(), 0) != -1 && ConversionMode == 31))
                                        {
                                            ConnectToExchange();
                                        }
                                        else
                                        {
                                            System.Threading.Thread.Sleep(5000);
                                        }
                                        Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.SmtpAddress, nmail);
                                        impersonatedUser = nmail;
                                    }

                                    // The impersonated user's mailbox info replaces mailboxInfo,
                                    // so every RootUri, InboxUri and other folder URI used for
                                    // this file points into that user's mailbox.
                                    Aspose.Email.Clients.Exchange.ExchangeMailboxInfo inf = Client.GetMailboxInfo(nmail);
									mailboxInfo = inf;
									string strNewUser = nmail;
									// Logs the source segment and the new address only when the
									// address differs from the previous file's, so a block of
									// files for one user produces a single pair of lines.
									if (strNewUser != strUseri)
                                    {									
                                        if (strNewUser.Length > 0)
                                        {
                                            try
                                            {
                                                string strLog = string.Empty;
                                                strLog = StringTable.CachedText615() + StringTable.CachedText511() + Mailb;
                                                AppendErrorLine(strLog);
                                                strLog = StringTable.CachedText647() + StringTable.CachedText511() + strNewUser;
                                                AppendErrorLine(strLog);
                                            }
                                            catch { }
                                        }
                                        // strUser is later copied into currentRelativePath for
                                        // every file, including files of non-admin runs where it
                                        // stays empty.
                                        strUser = Mailb;
                                        strUseri = strNewUser;
                                    }
								}
								catch(System.Exception){ continue; }
							}
							else
							{
								continue;
							}

							// Local copies of the client and root URI used for choosing the
							// per-mailbox top folder below.
							Aspose.Email.Clients.Exchange.WebService.IEWSClient webServiceClient = Client;
							string exchMailboxInfoRootUri = mailboxInfo.RootUri;

							// Flat layout imports straight into the mailbox root; otherwise the
							// strMailbox folder under the root is looked up and created only when
							// missing.
							if(flatLayoutCheckBox.Checked)
							{
                                try
                                {
                                    string strTmpFolder = string.Empty;
                                    string strTmpPath = string.Empty;
                                    for (int i = 0; i < srcMboxFiles.Count; i++)
                                    {
                                        int n = srcMboxFiles[i].ToString().IndexOf('\\', intFolderStructLength);
                                        if (n != -1)
                                        {
                                            strTmpFolder = srcMboxFiles[i].ToString().Substring(n + 1);
                                            if (i > 0)
                                            {
                                                if (strTmpFolder.IndexOf(strTmpPath, 0) != 0)
                                                {
                                                    boolFolderStructExists = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                strTmpPath = strTmpFolder;
                                                n = strTmpPath.IndexOf(StringTable.CachedString16(), 0);
                                                if (n != -1)
                                                {
                                                    strTmpPath = strTmpPath.Substring(0, n);
                                                }
                                            }
                                        }
                                    }
                                } catch { }

								// In flat layout the top folder is the mailbox root itself, so
								// nothing is created at this level.
								currentFolder = webServiceClient.GetFolderInfo(exchMailboxInfoRootUri);
							}
							else
							{
								// FolderExists returns the match through its out argument; a null
								// result there is the signal to create the folder.
								webServiceClient.FolderExists(exchMailboxInfoRootUri, strMailbox, out currentFolder);
								if (currentFolder == null)
									currentFolder = webServiceClient.CreateFolder(exchMailboxInfoRootUri, strMailbox);								
							}
						}
                        catch { }
					}	

                    try
                    {					
				        // Cancellation is checked once per file before any work on it; breaking
				        // here still runs the summary, logging and reset steps after the loop.
				        if (cancelRequested)
					        break;

                        try
                        {
                            // With no rootPrefix the source root is recomputed per file as the
                            // path up to the first CachedString16 found from index 3 onward, so a
                            // match in the first three characters is ignored; with no match the
                            // first three characters become the root.
                            if (rootPrefix.Length == 0)
                            {
                                int iPathLen = srcMboxFiles[k].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (iPathLen != -1)
                                {
                                    string strPath = srcMboxFiles[k].ToString().Substring(0, iPathLen);
                                    strSourceDirectory = strPath;
                                    intFolderStructLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[k].ToString().Substring(0, 3);
                                    intFolderStructLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string searchfolder = string.Empty;
                        int m = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (m != -1)
                        {
                            searchfolder = strSourceDirectory.ToString().Substring(m + 1);
                        }

                        currentFolderPath = string.Empty;
                        // currentFolderPath2 is the file's parent directory for display in every
                        // branch; only the first branch also sets currentFolderPath, and that
                        // value is replaced again before the import call.
                        if ((intFolderStructLength + 1) < srcMboxFiles[k].ToString().Length)
                        {
                            string mPath = srcMboxFiles[k].ToString().Substring(intFolderStructLength + 1);
                            int n = mPath.LastIndexOf(StringTable.CachedString16());
                            if (n != -1)
                            {
                                mPath = mPath.Substring(0, n);
                                currentFolderPath = mPath;
                                // LastIndexOf returns -1 when the path has no backslash;
                                // Substring(0, -1) then throws and the catch after the import call
                                // skips the file.
                                int o = srcMboxFiles[k].ToString().LastIndexOf('\\');
                                currentFolderPath2 = srcMboxFiles[k].ToString().Substring(0, o);
                                string strSource = currentFolderPath2;
                                // Keeps only the last 40 characters and prefixes CachedString105.
                                // A 55-character parent path loses its first 15 characters,
                                // leaving 40 plus the prefix.
                                if (strSource.Length > 40)
                                {
                                    strSource = strSource.Remove(0, strSource.Length - 40);
                                    strSource = StringTable.CachedString105() + strSource;
                                }
                                currentFolderPath2 = strSource;
                            }
                            else
                            {
                                int o = srcMboxFiles[k].ToString().LastIndexOf('\\');
                                currentFolderPath2 = srcMboxFiles[k].ToString().Substring(0, o);
                                string strSource = currentFolderPath2;
                                if (strSource.Length > 40)
                                {
                                    strSource = strSource.Remove(0, strSource.Length - 40);
                                    strSource = StringTable.CachedString105() + strSource;
                                }
                                currentFolderPath2 = strSource;
                            }
                        }
                        else
                        {
                            int o = srcMboxFiles[k].ToString().LastIndexOf('\\');
                            currentFolderPath2 = srcMboxFiles[k].ToString().Substring(0, o);
                            string strSource = currentFolderPath2;
                            if (strSource.Length > 40)
                            {
                                strSource = strSource.Remove(0, strSource.Length - 40);
                                strSource = StringTable.CachedString105() + strSource;
                            }
                            currentFolderPath2 = strSource;
                        }

                        string strTmp = string.Empty;
                        // Serial numbering per parent directory: for files A\1, A\2, B\1 the
                        // numbers are 1, 2, 1. The first file counts as a match because temporary
                        // is still empty, so it gets 1; a path with no backslash takes its list
                        // index k instead.
                        int p = srcMboxFiles[k].ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            strTmp = srcMboxFiles[k].ToString().Substring(0, p);
                            if (strTmp == temporary || temporary.Length == 0)
                                intSerialNum++;
                            else
                                intSerialNum = 1;
                            temporary = strTmp;
                        }
                        else
                            intSerialNum = k;

                        // sFolder collects the directory segments of the path below the root,
                        // dropping the file name. For "Inbox\Sub\1.eml" it becomes "Inbox",
                        // CachedString16, "Sub".
                        string sFolder = string.Empty;
                        try
                        {
                            string strTmp1 = string.Empty;
                            strTmp1 = srcMboxFiles[k].ToString().Substring(intFolderStructLength + 1);

                            // The loop only starts when strSourceDirectory contains a backslash;
                            // inside, m is reused for positions within strTmp1, and the loop ends
                            // when no backslash remains.
                            m = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (m != -1)
                            {
                                while (m != -1)
                                {
                                    m = strTmp1.IndexOf('\\');

                                    if (m != -1)
                                    {
                                        string sTmpFolder = strTmp1.Substring(0, m);
                                        if (sFolder.Length == 0)
                                        {
                                            sFolder += sTmpFolder;
                                        }
                                        else
                                        {
                                            sFolder = sFolder + StringTable.CachedString16() + sTmpFolder;
                                        }

                                        // Removing the segment and its backslash shortens strTmp1
                                        // each pass, so the loop always ends.
                                        strTmp1 = strTmp1.Remove(0, m + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }

                        // A file lying directly in the source root has no segments; if the root is
                        // longer than three characters its last segment is used as the folder name
                        // instead.
                        if (sFolder.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            m = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (m != -1)
                            {
                                sFolder = strSourceDirectory.Substring(m + 1);
                            }
                        }

                        // currentFolderPath, currentFolderLeaf and currentRelativePath are
                        // assigned here, before ReadFolderStructure runs for this file.
                        currentFolderPath = sFolder;
                        // Whatever destinflder holds when a resolution step throws is what reaches
                        // ReadFolderStructure; if nothing assigned it, that is this fresh
                        // instance.
                        Aspose.Email.Clients.Exchange.ExchangeFolderInfo destinflder = new Aspose.Email.Clients.Exchange.ExchangeFolderInfo();
                        currentFolderLeaf = sFolder;
                        currentRelativePath = strUser;
                        try
                        {
                            string strTmp2 = sFolder;
                            if (flatLayoutCheckBox.Checked)
                            {
                                // Default names, which SetFolderNames replaces with the
                                // SavedComboIndex set when enableOptionCheck is checked. Only the
                                // inbox, deleted, drafts and sent names take part in the matching
                                // below.
                                string strDelete = StringTable.CachedText617();
                                string strInbox = StringTable.CachedText573();
                                string strOutbox = StringTable.CachedText618();
                                string strDraft = StringTable.CachedText619();
                                string strSent = StringTable.CachedText620();
                                string strSent1 = StringTable.CachedText621();
                                string strJunk = StringTable.CachedText622();

                                if (enableOptionCheck.Checked)
                                {
                                    SetFolderNames(ref strDelete, ref strInbox, ref strOutbox, ref strDraft, ref strSent, ref strSent1, ref strJunk);
                                }

                                try
                                {
                                    string strTmpPath = sFolder;
                                    // The path is lower-cased and tested for well-known folder
                                    // suffixes in a fixed order; the first match uses the
                                    // mailbox's existing special folder directly and creates
                                    // nothing.
                                    if (strTmpPath.ToLower().EndsWith(StringTable.CachedText623()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.NotesUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText624()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.TasksUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText573()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.InboxUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText617()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText619()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText620()) || strTmpPath.ToLower().EndsWith(StringTable.CachedText625()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText618()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                                    else if (strTmpPath.ToLower().EndsWith(StringTable.CachedText626()))
                                        destinflder = Client.GetFolderInfo(mailboxInfo.JournalUri);
                                    else
                                    {
                                        // Paths that contain a folder marker anywhere are placed
                                        // below the matching special folder: the marker text is
                                        // removed, CachedString16 separators are turned into
                                        // CachedText541, and the folder is found or created there.
                                        if (strTmp2.IndexOf(StringTable.CachedText627(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText628(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.NotesUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.NotesUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText629(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText630(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.TasksUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.TasksUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText631(), System.StringComparison.OrdinalIgnoreCase) != -1 || strTmp2.IndexOf(strInbox + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (strTmp2.IndexOf(strInbox + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                strTmp2 = strTmp2.Replace(strInbox + StringTable.CachedString16(), StringTable.CachedString1());
                                            }
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText632(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.InboxUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.InboxUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText633(), System.StringComparison.OrdinalIgnoreCase) != -1 || strTmp2.IndexOf(strDelete + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (strTmp2.IndexOf(strDelete + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                strTmp2 = strTmp2.Replace(strDelete + StringTable.CachedString16(), StringTable.CachedString1());
                                            }
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText634(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.DeletedItemsUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.DeletedItemsUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText635(), System.StringComparison.OrdinalIgnoreCase) != -1 || strTmp2.IndexOf(strDraft + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (strTmp2.IndexOf(strDraft + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                strTmp2 = strTmp2.Replace(strDraft + StringTable.CachedString16(), StringTable.CachedString1());
                                            }
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText636(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.DraftsUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.DraftsUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText637(), System.StringComparison.OrdinalIgnoreCase) != -1 || strTmp2.IndexOf(StringTable.CachedText638(), System.StringComparison.OrdinalIgnoreCase) != -1 || strTmp2.IndexOf(strSent + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (strTmp2.IndexOf(strSent + StringTable.CachedString16(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                strTmp2 = strTmp2.Replace(strSent + StringTable.CachedString16(), StringTable.CachedString1());
                                            }
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText639(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.SentItemsUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.SentItemsUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText640(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText641(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.OutboxUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.OutboxUri, strFolder);
                                        }
                                        else if (strTmp2.IndexOf(StringTable.CachedText642(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            strTmp2 = strTmp2.Replace(StringTable.CachedText643(), StringTable.CachedString1());
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.JournalUri, strFolder, out destinflder);
                                            if (destinflder == null)
                                                destinflder = Client.CreateFolder(mailboxInfo.JournalUri, strFolder);
                                        }
                                        else
                                        {
                                            // Anything without a recognised marker is created
                                            // under the mailbox root with its separators
                                            // converted; its own catch keeps a failure here from
                                            // reaching the outer catch.
                                            string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            try
                                            {
                                                Client.FolderExists(mailboxInfo.RootUri, strFolder, out destinflder);
                                                if (destinflder == null)
                                                    destinflder = Client.CreateFolder(mailboxInfo.RootUri, strFolder);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // The non-flat layout nests every path under baseFolderName. With
                                // base "Out" plus separator plus "Archive" and sFolder "Inbox",
                                // separator, "Sub", the folder path is the base, CachedText541,
                                // "Inbox", CachedText541, "Sub".
                                string strFolder = strTmp2.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                string strMailboxPrefixVariation = baseFolderName + StringTable.CachedText541() + strFolder;
                                Client.FolderExists(mailboxInfo.RootUri, strMailboxPrefixVariation, out destinflder);
                                if (destinflder == null)
                                    destinflder = Client.CreateFolder(mailboxInfo.RootUri, strMailboxPrefixVariation);
                            }
                        }
                        catch { }

                        // Hands the file to the import routine with its serial number and the
                        // resolved destination; an exception anywhere in this file's steps is
                        // swallowed by the catch below, and the loop moves on.
                        ReadFolderStructure(intSerialNum, 24, null, StringTable.CachedString1(), srcMboxFiles[k].ToString(), StringTable.CachedString1(), destinflder, null, null, null);
                    }
                    catch { }

		        }

                // The summary text depends on whether the loop ended through cancellation.
                string strToolStripStatusLabel = string.Empty;
                if (cancelRequested)
                    strToolStripStatusLabel = StringTable.CachedText575();
                else
                    strToolStripStatusLabel = StringTable.CachedText576();

		        string strTargetFolder = outputPathTextBox.Text.Trim();
		        // Flat layout leaves the output path out of the summary, since items went into
		        // mailbox roots rather than a named folder.
		        if (flatLayoutCheckBox.Checked)
		            strTargetFolder = string.Empty;
                strToolStripStatusLabel = strToolStripStatusLabel + StringTable.CachedText648() + strTargetFolder;

                try
                {
                    string strLog = StringTable.CachedText649() + strTargetFolder;
                    AppendErrorLine(strLog);
                    // lastMessage is written to the log after the target-folder line, followed by
                    // the cancelled or finished line.
                    AppendErrorLine(lastMessage);

                    if(cancelRequested) AppendErrorLine(StringTable.CachedText579());                        
                    else AppendErrorLine(StringTable.CachedText580());                        
                }
                catch { }

                // Controls are reset before the blocking message boxes, so the form is usable
                // again once they are closed.
                ResetControls();

                string strMessage = strToolStripStatusLabel;
                TopMostMessageBox.Show(strMessage, messageCaption);

                // showExtraMessage adds a second message box after the summary.
                if (showExtraMessage)
                {
                    strMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMessage, messageCaption);

                }

                // The log file is opened through CachedText582 only when it exists under
                // outputDirectory.
                string strLogfileLocation = outputDirectory + StringTable.CachedString50();
                if (System.IO.File.Exists(strLogfileLocation))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strLogfileLocation);
			}
			catch(System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				ResetControls();
			}
		}

        /// <summary>
        /// Overwrites the default names through ref arguments with the set chosen by
        /// SavedComboIndex. Values other than 1 to 8 leave the caller's defaults unchanged.
        /// </summary>
        private void SetFolderNames(ref string Delete, ref string Inbox, ref string Outbox, ref string Draft, ref string Sent, ref string Sent1, ref string Junk)
        {
            // Set 1 is the only one that also assigns Sent; sets 2 to 8 leave Sent as passed in
            // and change only Sent1.
            if (SavedComboIndex == 1)
            {
                Delete = StringTable.CachedText650();
                Inbox = StringTable.CachedText651();
                Outbox = StringTable.CachedText652();
                Draft = StringTable.CachedText653();
                Sent = StringTable.CachedText654();
                Junk = StringTable.CachedText656();
                Sent1 = StringTable.CachedText655();
            }
            else if (SavedComboIndex == 2)
            {
                // Set 2 takes its junk name from CachedString331 rather than a CachedText entry.
                Delete = StringTable.CachedText657();
                Inbox = StringTable.CachedText658();
                Outbox = StringTable.CachedText659();
                Draft = StringTable.CachedText660();
                Sent1 = StringTable.CachedText661();
                Junk = StringTable.CachedString331();
            }
            else if (SavedComboIndex == 3)
            {
                Delete = StringTable.CachedText662();
                Inbox = StringTable.CachedText663();
                Outbox = StringTable.CachedText664();
                Draft = StringTable.CachedText665();
                Sent1 = StringTable.CachedText666();
                Junk = StringTable.CachedText667();
            }
            else if (SavedComboIndex == 4)
            {
                Delete = StringTable.CachedText668();
                Inbox = StringTable.CachedText669();
                Outbox = StringTable.CachedText670();
                Draft = StringTable.CachedText671();
                Sent1 = StringTable.CachedText672();
                Junk = StringTable.CachedText673();
            }
            else if (SavedComboIndex == 5)
            {
                // Sets 5 and 6 share the Sent1 and Junk values, and set 3 shares the same Sent1
                // value as well.
                Delete = StringTable.CachedText674();
                Inbox = StringTable.CachedText675();
                Outbox = StringTable.CachedText676();
                Draft = StringTable.CachedText677();
                Sent1 = StringTable.CachedText666();
                Junk = StringTable.CachedText678();
            }
            else if (SavedComboIndex == 6)
            {
                Delete = StringTable.CachedText679();
                Inbox = StringTable.CachedText680();
                Outbox = StringTable.CachedText681();
                Draft = StringTable.CachedText682();
                Sent1 = StringTable.CachedText666();
                Junk = StringTable.CachedText678();
            }
            else if (SavedComboIndex == 7)
            {
                // Sets 4 and 7 share the Sent1 value CachedText672.
                Delete = StringTable.CachedText683();
                Inbox = StringTable.CachedText684();
                Outbox = StringTable.CachedText685();
                Draft = StringTable.CachedText686();
                Sent1 = StringTable.CachedText672();
                Junk = StringTable.CachedText687();
            }
            else if (SavedComboIndex == 8)
            {
                Delete = StringTable.CachedText688();
                Inbox = StringTable.CachedText689();
                Outbox = StringTable.CachedText690();
                Draft = StringTable.CachedText691();
                Sent1 = StringTable.CachedText692();
                Junk = StringTable.CachedText693();
            }
        }

        /// <summary>
        /// Two passes per set. The first rewrites strtmp2 through ref: when it ends with a name
        /// from the chosen set, the whole string becomes the matching default name. The second
        /// turns a default name into the chosen set's name, which is returned. Input in either form
        /// therefore yields the set's name; an unmatched suffix or a SavedComboIndex outside 1 to 8
        /// returns an empty string.
        /// </summary>
        private string MapFolderName(ref string strtmp2)
        {
            string strFolder = string.Empty;
            // The first pass uses EndsWith on the text as given, while the second lower-cases it
            // first, so only the second is insensitive to the caller's casing.
            if (SavedComboIndex == 1)
            {
                // The whole string is replaced, not only its suffix: a path ending with the set-1
                // inbox name comes back as just CachedText573.
                if (strtmp2.EndsWith(StringTable.CachedText650()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText651()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText652()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText653()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText654()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText656()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText655()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText694()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText695()))
                    strtmp2 = StringTable.CachedText623();

                // The second pass also treats a CachedText625 suffix as sent items, mapping it to
                // CachedText654 for set 1.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText650();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText651();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText652();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText653();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText654();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText656();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText655();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText694();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText695();
            }
            else if (SavedComboIndex == 2)
            {
                // Set 2 recognises CachedText696 as its sent name in the first pass and returns it
                // for sent items in the second.
                if (strtmp2.EndsWith(StringTable.CachedText657()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText658()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText659()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText660()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText696()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedString331()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText661()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText697()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText698()))
                    strtmp2 = StringTable.CachedText623();

                // The junk entry maps back to CachedString331, the value SetFolderNames also uses
                // for set 2.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText657();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText658();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText659();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText660();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText696();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedString331();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText661();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText697();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText698();
            }
            else if (SavedComboIndex == 3)
            {
                // Set 3 matches deleted items on CachedText699 and sent items on CachedText700;
                // CachedText666 stands for the Sent1 entry.
                if (strtmp2.EndsWith(StringTable.CachedText699()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText663()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText664()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText665()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText700()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText667()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText666()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText701()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText702()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 3, mapping each default name back to the same set-3 entries
                // as the first pass.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText699();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText663();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText664();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText665();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText700();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText667();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText666();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText701();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText702();
            }
            else if (SavedComboIndex == 4)
            {
                // Set 4 uses CachedText703 for sent items and CachedText672 for Sent1, the same
                // Sent1 value as set 7.
                if (strtmp2.EndsWith(StringTable.CachedText668()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText669()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText670()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText671()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText703()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText673()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText672()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText704()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText705()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 4, with both CachedText620 and CachedText625 suffixes mapped
                // to CachedText703.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText668();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText669();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText670();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText671();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText703();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText673();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText672();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText704();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText705();
            }
            else if (SavedComboIndex == 5)
            {
                // Set 5 uses CachedText706 for sent items; its junk and Sent1 entries are the same
                // values as set 6.
                if (strtmp2.EndsWith(StringTable.CachedText674()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText675()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText676()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText677()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText706()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText678()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText666()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText707()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText708()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 5, the same shape as the other sets with its own names.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText674();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText675();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText676();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText677();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText706();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText678();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText666();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText707();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText708();
            }
            else if (SavedComboIndex == 6)
            {
                // Set 6 uses CachedText709 for sent items and CachedText710 and CachedText711 for
                // the tasks and notes entries.
                if (strtmp2.EndsWith(StringTable.CachedText679()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText680()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText681()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText682()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText709()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText678()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText666()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText710()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText711()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 6; because junk and Sent1 share values with set 5, those two
                // map to identical results.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText679();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText680();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText681();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText682();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText709();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText678();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText666();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText710();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText711();
            }
            else if (SavedComboIndex == 7)
            {
                // Set 7 uses CachedText712 for sent items and CachedText687 for junk.
                if (strtmp2.EndsWith(StringTable.CachedText683()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText684()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText685()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText686()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText712()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText687()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText672()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText713()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText714()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 7, the same shape as the other sets.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText683();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText684();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText685();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText686();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText712();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText687();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText672();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText713();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText714();
            }
            else if (SavedComboIndex == 8)
            {
                // Set 8 uses CachedText715 for sent items and CachedText716 and CachedText717 for
                // the tasks and notes entries.
                if (strtmp2.EndsWith(StringTable.CachedText688()))
                    strtmp2 = StringTable.CachedText617();
                else if (strtmp2.EndsWith(StringTable.CachedText689()))
                    strtmp2 = StringTable.CachedText573();
                else if (strtmp2.EndsWith(StringTable.CachedText690()))
                    strtmp2 = StringTable.CachedText618();
                else if (strtmp2.EndsWith(StringTable.CachedText691()))
                    strtmp2 = StringTable.CachedText619();
                else if (strtmp2.EndsWith(StringTable.CachedText715()))
                    strtmp2 = StringTable.CachedText620();
                else if (strtmp2.EndsWith(StringTable.CachedText693()))
                    strtmp2 = StringTable.CachedText622();
                else if (strtmp2.EndsWith(StringTable.CachedText692()))
                    strtmp2 = StringTable.CachedText621();
                else if (strtmp2.EndsWith(StringTable.CachedText716()))
                    strtmp2 = StringTable.CachedText624();
                else if (strtmp2.EndsWith(StringTable.CachedText717()))
                    strtmp2 = StringTable.CachedText623();

                // Second pass for set 8; the first suffix that matches decides, so the order of
                // these tests matters when one name ends with another.
                if (strtmp2.ToLower().EndsWith(StringTable.CachedText617()))
                    strFolder = StringTable.CachedText688();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText573()))
                    strFolder = StringTable.CachedText689();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText618()))
                    strFolder = StringTable.CachedText690();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText619()))
                    strFolder = StringTable.CachedText691();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText620()) || strtmp2.ToLower().EndsWith(StringTable.CachedText625()))
                    strFolder = StringTable.CachedText715();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText622()))
                    strFolder = StringTable.CachedText693();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText621()))
                    strFolder = StringTable.CachedText692();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText624()))
                    strFolder = StringTable.CachedText716();
                else if (strtmp2.ToLower().EndsWith(StringTable.CachedText623()))
                    strFolder = StringTable.CachedText717();
            }
            // Empty when no default name matched in the second pass, even if strtmp2 was changed
            // in the first.
            return strFolder;
        }
    }
}
