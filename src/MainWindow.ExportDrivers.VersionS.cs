/*
 * Exports the mbox files listed in srcMboxFiles to the folder in outputPathTextBox, with one
 * method per output variant. The variants differ mainly in the mode number they pass to
 * ReadFolderStructure and in what runs after the loop. Each method takes the list in order. For
 * each file it works out a source root, mirrors the file's source subfolders under the output
 * path, numbers the file within its parent directory, and hands it to ReadFolderStructure. The
 * fields strSourceDirectory and currentMboxDirectory are rewritten per file, and cancelRequested
 * is read before each file. After the loop, each method logs the result, shows dialogs and opens
 * the totals file and the output folder; ArchiveMboxFiles also seeds marker files and zips its
 * output, and ConvertMboxFilesTimestamped builds an index file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App.Strings;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Passes each listed file to ReadFolderStructure with mode 2, using a destination folder
		/// that mirrors the file's source subfolders under the output path, then reports the
		/// outcome. An error on one file is swallowed so the batch goes on. An exception outside
		/// the per-file and logging blocks ends the run with a message box showing its text.
		/// </summary>
		private void ConvertMboxFiles()
		{
			try
			{
				// srcLength is the number of leading characters of each source path that count as
				// the source root and are skipped when subfolders are mirrored. It is recomputed
				// for each file when sourceRootPrefix is empty.
				int srcLength = strSourceDirectory.Length;
				// priorDirectory and directorySequence number the files within one parent
				// directory. For paths A\x, A\y and B\z, the numbers passed on are 1, 2 and 1.
				string priorDirectory = String.Empty;
				int directorySequence = 0;
				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						// Cancellation is checked only here, before each file. A file already
						// handed to ReadFolderStructure runs to completion, the rest of the list
						// is skipped, and the summary below still runs.
						if(cancelRequested)
						{
							break;
						}

						try
						{
							// With no root prefix, the root is taken from each file's own path. It
							// is the text before the first CachedString15 match at or after index
							// 3, or else the first three characters. This overwrites the shared
							// field strSourceDirectory, which the destination steps below read. A
							// path too short for either call throws into the empty catch and
							// leaves the previous root in place.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory has no value
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}

						string currentMboxFile = String.Empty;
						// Splits the path at its last backslash into a file name and a parent
						// directory. currentMboxDirectory is a field, so the shortened directory
						// text stays set after this method moves on.
						int lastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (lastPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(lastPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastPos);
							string _folderSpacing = currentMboxDirectory;
							// A long parent path is cut to its last 40 characters, with the
							// CachedString104 text put in front. A 55-character directory loses
							// its first 15 characters.
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							// Only the last dot is stripped, so mail.old.mbox becomes mail.old; a
							// name with no dot is kept whole.
							lastPos = currentMboxFile.ToString().LastIndexOf('.');
							if(lastPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, lastPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;
						// The destination root is the last segment of strSourceDirectory joined
						// onto the output path and created if missing. If creation fails, the
						// error is swallowed and the joined name is still used. If the root has no
						// backslash, files go straight into the output path.
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						if(srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								destinationDirectory = outputPathTextBox.Text + StringTable.CachedString15() + destinationDirectory;
								if(!Directory.Exists(destinationDirectory))
								{
									DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
								}
							}
							catch
							{
								// too Long for Windows 7
							}
						}
						else
						{
							destinationDirectory = outputPathTextBox.Text;
						}

						// A three-character root such as D:\ is counted as 2, so
						// Substring(srcLength + 1) starts at index 3, just after the backslash. A
						// longer root such as D:\mail (length 7) gives Substring(8), which skips
						// D:\mail and the backslash after it.
						if(srcLength == 3)
							srcLength = 2;

						// Walks the relative path one folder at a time. For a remainder of
						// a\b\c.mbox it creates or reuses a, then a\b under the destination, and
						// ends with c.mbox left over. The walk runs only when strSourceDirectory
						// itself contains a backslash; otherwise the file lands in the destination
						// root. srcLastPos doubles as the loop variable, holding first the root's
						// backslash position and then each index found.
						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										// Removing the folder name and its trailing backslash lets
										// the next IndexOf find the next level down.
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string currentDirectory = String.Empty;
						// The count restarts at 1 when the parent directory changes. The first
						// file goes from 0 to 1 because priorDirectory starts empty. A path with
						// no backslash uses its list index instead.
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							if(currentDirectory == priorDirectory || priorDirectory.Length == 0)
								directorySequence++;
							else
								directorySequence = 1;
							priorDirectory = currentDirectory;
						}
						else
							directorySequence = i;
						// The mode argument 2 is the only value here that differs from
						// ConvertMboxFilesFlat, ConvertMboxFilesNested and
						// ConvertMboxFilesCompact, which pass 16, 18 and 19.
						ReadFolderStructure(directorySequence, 2, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);


					}
					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					// The index advances outside the inner try, so a file that throws is skipped
					// rather than retried.
					i += 1;
				}

				string msg;
				// The headline text depends on whether the loop ended by cancellation, and the
				// trimmed output path is added after the GetString531 text.
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				try
				{
					// Records the output path and the finished or cancelled status through
					// AppendLineToLog before WriteToConversionLog runs. Logging errors are ignored
					// so the dialogs still appear.
					string reportLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();

					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				// WriteDirectory gets the untrimmed output path in both branches.
				string WriteDirectory;
				if (cancelRequested)
					WriteDirectory = outputPathTextBox.Text;
				else
					WriteDirectory = outputPathTextBox.Text;
				// The log is written before the blocking message box. When showCompletionNotice is
				// set, a second notice follows it.
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);

				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}

				// The totals file under LogFolder and the output folder are each opened with the
				// program named by GetString536, and only if they exist at this point.
				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				if(System.IO.Directory.Exists(WriteDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), WriteDirectory);

			}
			catch (Exception exc)
			{
				// Only exceptions outside the per-file and logging catches reach here, for example
				// from WriteToConversionLog or Process.Start; the raw exception message is shown.
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}
		

		/// <summary>
		/// Runs the same per-file walk as ConvertMboxFiles with mode 22, but writes under a
		/// subfolder of the output path and tags each folder it creates with OpimMarkers.WriteOPIM.
		/// Before the walk it seeds the output path with a readme and two info files when they are
		/// absent. Afterwards it zips part of the output, and only if zipping fully succeeds does
		/// it delete the output folder and report the folder's parent instead.
		/// </summary>
		private void ArchiveMboxFiles()
		{
			try
			{
				int srcLength = strSourceDirectory.Length;
				string priorDirectory = String.Empty;
				int directorySequence = 0;

				// archiveDirectory takes three values in turn: the output path, that path plus
				// GetString867, and the output path plus GetString872, which is the root the files
				// are written under.
				string archiveDirectory = outputPathTextBox.Text;

				// The readme text from Dialogs.B() is written only when no file exists at that
				// path, so a rerun into the same output keeps the earlier copy; the file is then
				// tagged as Text.
				if (!System.IO.File.Exists(archiveDirectory + StringTable.GetString866()))
				{
					StreamWriter readmeWriter = new StreamWriter(archiveDirectory + StringTable.GetString866());
					readmeWriter.Write(Dialogs.B());
					readmeWriter.Flush();
					readmeWriter.Close();

					OpimMarkers.WriteOPIM(archiveDirectory + StringTable.GetString866(), OPIMType.Text);
				}

				archiveDirectory += StringTable.GetString867();
				// Each folder this method creates gets a Directory marker right after creation;
				// folders that already exist are left untagged.
				if (!Directory.Exists(archiveDirectory))
				{
					Directory.CreateDirectory(archiveDirectory);
					OpimMarkers.WriteOPIM(archiveDirectory, OPIMType.Directory);
				}

				// Generate folder-level opim id for this conversion
				string gmailFolderOpimPath = archiveDirectory + StringTable.CachedString15() + StringTable.GetString868();
				// The write runs only when the GetString868 path is absent. The bytes from
				// Dialogs.K() go to the GetString869 path, where FileMode.Create replaces any
				// existing file, and that file is tagged as Info.
				if (!System.IO.File.Exists(gmailFolderOpimPath))
				{
					FileStream gmailFirstOPIMFile = new FileStream (archiveDirectory + StringTable.GetString869(), System.IO.FileMode.Create, System.IO.FileAccess.Write);
					gmailFirstOPIMFile.Write (Dialogs.K(), 0, Dialogs.K().Length);
					gmailFirstOPIMFile.Close();

					OpimMarkers.WriteOPIM(archiveDirectory + StringTable.GetString869(), OPIMType.Info);
				}
				
				// Generate folder-level pkg_info file for this conversion
				gmailFolderOpimPath = archiveDirectory + StringTable.CachedString15() + StringTable.GetString870();
				// Same pattern for the bytes from Dialogs.l(): presence is checked at the
				// GetString870 path, the bytes are written to the GetString871 path, and the file
				// is tagged PkgInfo.
				if (!System.IO.File.Exists(gmailFolderOpimPath))
				{
					FileStream gmailFolder_pkg_info_File = new FileStream (archiveDirectory + StringTable.GetString871(), System.IO.FileMode.Create, System.IO.FileAccess.Write);
					gmailFolder_pkg_info_File.Write (Dialogs.l(), 0, Dialogs.l().Length);
					gmailFolder_pkg_info_File.Close();

					OpimMarkers.WriteOPIM(archiveDirectory + StringTable.GetString871(), OPIMType.PkgInfo);
				}

				// From here on, the per-file destination folders are built under the GetString872
				// subfolder instead of directly under the output path.
				archiveDirectory = outputPathTextBox.Text;
				archiveDirectory += StringTable.GetString872();
				if(!Directory.Exists(archiveDirectory))
				{
					Directory.CreateDirectory(archiveDirectory);
					OpimMarkers.WriteOPIM(archiveDirectory, OPIMType.Directory);
				}

				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						if(cancelRequested)
						{
							break;
						}

						try
						{
							// Same per-file root derivation as in ConvertMboxFiles: it overwrites
							// strSourceDirectory and srcLength, and a path too short for the calls
							// falls into the empty catch.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory is empty
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}

						string currentMboxFile = String.Empty;
						// periodPos first holds the last backslash and only later the last dot;
						// otherwise the split matches the other methods.
						int periodPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (periodPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(periodPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, periodPos);
							string _folderSpacing = currentMboxDirectory;
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							periodPos = currentMboxFile.ToString().LastIndexOf('.');
							if(periodPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, periodPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;
						// The mirrored root folder is created under archiveDirectory, not the
						// output path, and is tagged as a Directory when newly made.
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						if (srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								destinationDirectory = archiveDirectory + StringTable.CachedString15() + destinationDirectory;
								if (!Directory.Exists(destinationDirectory))
								{
									Directory.CreateDirectory(destinationDirectory);
									OpimMarkers.WriteOPIM(destinationDirectory, OPIMType.Directory);
								}
							}
							catch
							{
								// too Long for Windows 7
							}
						}
						else
						{
							destinationDirectory = archiveDirectory;
						}

						if(srcLength == 3)
							srcLength = 2;

						// Same subfolder walk as in ConvertMboxFiles, with a Directory marker
						// added only for folders the walk creates.
						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											Directory.CreateDirectory(destinationDirectory);
											OpimMarkers.WriteOPIM(destinationDirectory, OPIMType.Directory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string currentDirectory = String.Empty;
						// Sequence numbering restarts at 1 per parent directory, as in the other
						// methods.
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							if(currentDirectory == priorDirectory || priorDirectory.Length == 0)
								directorySequence++;
							else
								directorySequence = 1;
							priorDirectory = currentDirectory;
						}
						else
							directorySequence = i;

						// Mode 22 is passed for this variant, with the same remaining arguments as
						// the other methods.
						ReadFolderStructure(directorySequence, 22, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
					}

					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					// The index advances even after a swallowed error, so each list entry is tried
					// once.
					i += 1;
				}


				// This flag is set only when the folder was appended to the zip and the zip was written. It decides
				// whether the output folder is deleted and which folder is reported and opened
				// afterwards.
				bool gmailZipped = false;
				// The zip file path is the output path plus GetString873, while the folder
				// appended to it is the output path plus GetString874.
				string gmailFile = outputPathTextBox.Text + StringTable.GetString873();
				
				try
				{
					ShowConversionX(-1);

					Chilkat.Zip zip = new Chilkat.Zip();
					// Each Chilkat step runs only after the previous one reports success. If
					// unlocking fails, nothing is written and gmailZipped stays false.
					bool success = zip.UnlockComponent(StringTable.GetString504());
					if (success == true)
					{
						success = zip.NewZip(gmailFile);
						
						if (success == true)
						{
							bool recurse = true;
							string sourceDirectory = outputPathTextBox.Text + StringTable.GetString874();
							success = zip.AppendFiles(sourceDirectory, recurse);
							if (success == true)
							{
								gmailZipped = true;
							}
						}

						// The zip is written and closed even when appending failed, but deletion
						// runs only after a successful append and a successful write.
						success = zip.WriteZipAndClose();
						gmailZipped = gmailZipped && success;
						if (gmailZipped == true)
						{
							ShowConversionX(-2);
							try
							{
								// Deletes the whole output folder and everything under it; a
								// failure is ignored, and the later Directory.Exists check decides
								// whether any folder is opened.
								System.IO.Directory.Delete(outputPathTextBox.Text, true);
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
					// Any exception from the zip steps shows the GetString875 message. The method
					// then moves on to the summary with gmailZipped at its last value.
					System.Windows.Forms.MessageBox.Show(StringTable.GetString875());
				}

				string msg;
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				// The message names the output path even when that folder was deleted after
				// zipping.
				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				string totalsDirectory = String.Empty;
														  
				// After zipping, the folder to report is the output path cut after its last
				// backslash, so C:\out\run becomes C:\out\. Substring(0) copies the whole text
				// before the cut. With no backslash, totalsDirectory stays empty.
				if(gmailZipped == true)
				{
					int pos = outputPathTextBox.Text.LastIndexOf('\\');
					if(pos != -1)
					{
						totalsDirectory = outputPathTextBox.Text.Substring(0);
						totalsDirectory = totalsDirectory.Remove(pos + 1);
					}
				}
				else
				{
					totalsDirectory = outputPathTextBox.Text;
				}

				try
				{
					// The log line names totalsDirectory, so after a successful zip it points at
					// the parent folder rather than the deleted one.
					string reportLine = StringTable.GetString532() + totalsDirectory;
					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				// The order of conversion log, message box and optional notice matches the other
				// methods.
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);

				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}

				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				// Directory.Exists returns false for an empty string, so no folder is opened when
				// totalsDirectory could not be derived.
				if(System.IO.Directory.Exists(totalsDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsDirectory);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}


		/// <summary>
		/// Runs the same loop and summary as ConvertMboxFiles; the only difference is mode 16
		/// passed to ReadFolderStructure.
		/// </summary>
		private void ConvertMboxFilesFlat()
		{
			try
			{
				int srcLength = strSourceDirectory.Length;
				string priorDirectory = String.Empty;
				int directorySequence = 0;
				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						if(cancelRequested)
						{
							break;
						}
						
						try
						{
							// Derives the root from each file's path when sourceRootPrefix is
							// empty, overwriting strSourceDirectory and srcLength for this and
							// later files.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory is empty
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}
						
						string currentMboxFile = String.Empty;
						// The parent directory text stored in currentMboxDirectory is shortened to
						// 40 characters plus the CachedString104 prefix when longer.
						int lastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (lastPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(lastPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastPos);
							string _folderSpacing = currentMboxDirectory;
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							lastPos = currentMboxFile.ToString().LastIndexOf('.');
							if(lastPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, lastPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;


						// The last segment of the root becomes a folder under the output path. If
						// the root has no backslash, the output path itself is the destination.
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						if(srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								destinationDirectory = outputPathTextBox.Text + StringTable.CachedString15() + destinationDirectory;
								if(!Directory.Exists(destinationDirectory))
								{
									DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
								}
							}
							catch
							{
								// too Long for Windows 7
							}
						}
						else
						{
							destinationDirectory = outputPathTextBox.Text;
						}

						// Counting a three-character drive root as 2 makes the relative path start
						// at index 3, just as in ConvertMboxFiles.
						if(srcLength == 3)
							srcLength = 2;

						// Creates or reuses each intermediate folder of the relative path and
						// leaves the file name, so a\b\c.mbox ends with destination\a\b.
						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						// Files sharing a parent directory get consecutive numbers starting at 1;
						// a path without a backslash uses the list index.
						string currentDirectory = String.Empty;
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							if(currentDirectory == priorDirectory || priorDirectory.Length == 0)
								directorySequence++;
							else
								directorySequence = 1;
							priorDirectory = currentDirectory;
						}
						else
							directorySequence = i;
						// Mode 16 is what sets this method apart from ConvertMboxFiles.
						ReadFolderStructure(directorySequence, 16, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

						
					}
					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					// Advancing here keeps a failing file from stopping the batch.
					i += 1;
				}

				string msg;
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				// Logging failures are swallowed so the completion dialogs and folder opening
				// still happen.
				try
				{
					string reportLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();

					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				string WriteDirectory;
				if (cancelRequested)
					WriteDirectory = outputPathTextBox.Text;
				else
					WriteDirectory = outputPathTextBox.Text;
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);

				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}

				// Opens the totals file and the output folder only if each exists.
				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				if(System.IO.Directory.Exists(WriteDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), WriteDirectory);

			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}
		

		/// <summary>
		/// Runs the same per-file walk as ConvertMboxFiles with mode 13, except that the mirrored
		/// root folder is joined to the output path with the GetString876 text. After the walk it
		/// builds an index file with a timestamped name in the output path through CreateIndexFile,
		/// then deletes one folder under the output path, before the usual summary. The index step
		/// and the deletion run after a cancelled loop as well.
		/// </summary>
		private void ConvertMboxFilesTimestamped()
		{
			try
			{
				int srcLength = strSourceDirectory.Length;
				string existingDirectory = String.Empty;
				int fileSequence = 0;
				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						if(cancelRequested)
						{
							break;
						}

						try
						{
							// Same root derivation from each file's own path when no root prefix
							// is set; a too-short path leaves the previous root.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory is empty
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}

						string currentMboxFile = String.Empty;
						// Stores the shortened parent directory in the currentMboxDirectory field
						// and strips the last extension from the file name.
						int lastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (lastPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(lastPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastPos);
							string _folderSpacing = currentMboxDirectory;
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							lastPos = currentMboxFile.ToString().LastIndexOf('.');
							if(lastPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, lastPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						if(srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								// This join uses GetString876, while the subfolder steps below and
								// the other methods use the CachedString15 text.
								destinationDirectory = outputPathTextBox.Text + StringTable.GetString876() + destinationDirectory;
								if(!Directory.Exists(destinationDirectory))
								{
									DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
								}
							}
							catch
							{
								// too Long for Windows 7
							}
						}
						else
						{
							destinationDirectory = outputPathTextBox.Text;
						}

						// Treats a three-character drive root as length 2 so the relative path
						// begins at index 3.
						if(srcLength == 3)
							srcLength = 2;

						// Mirrors each folder level of the relative path under the destination,
						// creating the ones that are missing.
						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string currentDirectory = String.Empty;
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							// existingDirectory and fileSequence play the same roles as
							// priorDirectory and directorySequence elsewhere: 1, 2, 1 for A\x,
							// A\y, B\z.
							if(currentDirectory == existingDirectory || existingDirectory.Length == 0)
								fileSequence++;
							else
								fileSequence = 1;
							existingDirectory = currentDirectory;
						}
						else
							fileSequence = i;
						// Mode 13 is passed for this variant.
						ReadFolderStructure(fileSequence, 13, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

					}
					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					i += 1;
				}

				try
				{
					// The file name is GetString877, then the local time formatted with
					// CachedString51, then GetString878. CreateIndexFile receives the output
					// folder and this full path, and any error it raises is ignored.
					string fileTimeStamp = System.DateTime.Now.ToString(StringTable.CachedString51());
					string fastaFileName = StringTable.GetString877() + fileTimeStamp + StringTable.GetString878();
					string source = this.outputPathTextBox.Text.ToString() + StringTable.CachedString15() + fastaFileName;

					CreateIndexFile(this.outputPathTextBox.Text.ToString(), source);
				}
				catch
				{
					// should not encounter any error creating the Fasta file
				}

				try
				{
					// The folder at the output path plus GetString879 is deleted recursively after
					// ShowConversionX(-2). Any failure, including the folder not existing, is
					// ignored.
					string fastaDirectory = this.outputPathTextBox.Text.ToString() + StringTable.CachedString15() + StringTable.GetString879();
					ShowConversionX(-2);
					System.IO.Directory.Delete(fastaDirectory, true);
				}
				catch
				{
				}

				string msg;
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				// The summary, logging and folder-opening steps match ConvertMboxFiles.
				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				try
				{
					string reportLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();

					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				string WriteDirectory;
				if (cancelRequested)
					WriteDirectory = outputPathTextBox.Text;
				else
					WriteDirectory = outputPathTextBox.Text;
				// The conversion log is written before the dialogs; the totals file and output
				// folder are opened afterwards if they exist.
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				
				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}
				
				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				if(System.IO.Directory.Exists(WriteDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), WriteDirectory);
				
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}
		
		
		/// <summary>
		/// Runs the same loop and summary as ConvertMboxFiles; the only difference is mode 18
		/// passed to ReadFolderStructure.
		/// </summary>
		private void ConvertMboxFilesNested()
		{
			try
			{
				int srcLength = strSourceDirectory.Length;
				string priorDirectory = String.Empty;
				int directorySequence = 0;
				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						if(cancelRequested)
						{
							break;
						}
						
						try
						{
							// When sourceRootPrefix is empty, each file supplies its own root,
							// which rewrites strSourceDirectory for the destination steps below.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory is empty
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}
						
						string currentMboxFile = String.Empty;
						int lastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (lastPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(lastPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastPos);
							string _folderSpacing = currentMboxDirectory;
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							lastPos = currentMboxFile.ToString().LastIndexOf('.');
							if(lastPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, lastPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;
						// The destination root is the output path plus the last segment of
						// strSourceDirectory. Creation errors are swallowed and the joined name is
						// kept.
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						if(srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								destinationDirectory = outputPathTextBox.Text + StringTable.CachedString15() + destinationDirectory;
								if(!Directory.Exists(destinationDirectory))
								{
									DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
								}
							}
							catch
                            {
                                // too Long for Windows 7
                            }
						}
						else
						{
							destinationDirectory = outputPathTextBox.Text;
						}

						// With a three-character root counted as 2, Substring(3) drops D:\ from a
						// path such as D:\a\b.mbox, leaving a\b.mbox.
						if(srcLength == 3)
							srcLength = 2;

						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							// Each loop pass takes the text before the next backslash as a folder
							// name, creates it if missing, and removes it from the remainder.
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
                                    }
									else
									{
										break;
                                    }
								}
                            }
						}

						string currentDirectory = String.Empty;
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							// Restarts numbering at 1 when the parent directory changes from the
							// previous file's.
							if(currentDirectory == priorDirectory || priorDirectory.Length == 0)
								directorySequence++;
							else
								directorySequence = 1;
							priorDirectory = currentDirectory;
                        }
						else
							directorySequence = i;
						// Mode 18 is passed for this variant.
						ReadFolderStructure(directorySequence, 18, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

						
					}
					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					i += 1;
				}

				string msg;
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				try
				{
					// Records the trimmed output path and the finished or cancelled status; errors
					// here are ignored.
					string reportLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();

					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				string WriteDirectory;
				if (cancelRequested)
					WriteDirectory = outputPathTextBox.Text;
				else
					WriteDirectory = outputPathTextBox.Text;
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);

				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}

				// Opens the totals file and then the output folder, each only if it exists.
				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				if(System.IO.Directory.Exists(WriteDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), WriteDirectory);

			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}


		/// <summary>
		/// Runs the same loop and summary as ConvertMboxFiles; the only difference is mode 19
		/// passed to ReadFolderStructure.
		/// </summary>
		private void ConvertMboxFilesCompact()
		{
			try
			{
				int srcLength = strSourceDirectory.Length;
				string priorDirectory = String.Empty;
				int directorySequence = 0;
				int i = 0;
				while(i < srcMboxFiles.Count)
				{
					try
					{
						if(cancelRequested)
						{
							break;
						}
						
						try
						{
							// Takes each file's root from its own path when no root prefix is set.
							// A path too short for IndexOf or Substring leaves the earlier root in
							// place.
							if(sourceRootPrefix.Length == 0)
							{
								// we are dealing with a user selected directory List - therefore strSourceDirectory is empty
								int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
								if(pos != -1)
								{
									string driveString = srcMboxFiles[i].ToString().Substring(0, pos);
									strSourceDirectory = driveString;
									srcLength = strSourceDirectory.Length;
								}
								else
								{
									// get Drive and colon
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									srcLength = strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}

						string currentMboxFile = String.Empty;
						int lastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (lastPos != -1)
						{
							currentMboxFile = srcMboxFiles[i].ToString().Substring(lastPos + 1);
							currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastPos);
							string _folderSpacing = currentMboxDirectory;
							// Keeps only the last 40 characters of a long parent directory, with
							// the CachedString104 text in front.
							if(_folderSpacing.Length > 40)
							{
								_folderSpacing = _folderSpacing.Remove(0, _folderSpacing.Length - 40);
								_folderSpacing = StringTable.CachedString104() + _folderSpacing;
							}
							currentMboxDirectory = _folderSpacing;
							lastPos = currentMboxFile.ToString().LastIndexOf('.');
							if(lastPos != -1)
								currentMboxFile = currentMboxFile.ToString().Substring(0, lastPos);
						}

						string destinationDirectory = String.Empty;
						string destinationDirectoryAndFile = String.Empty;
						int srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
						// If strSourceDirectory has no backslash, as with a bare drive root,
						// everything goes directly into the output path.
						if(srcLastPos != -1)
						{
							destinationDirectoryAndFile = strSourceDirectory.ToString().Substring(srcLastPos + 1);
							destinationDirectory = destinationDirectoryAndFile;
							try
							{
								destinationDirectory = outputPathTextBox.Text + StringTable.CachedString15() + destinationDirectory;
								if(!Directory.Exists(destinationDirectory))
								{
									DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
								}
							}
							catch
							{
								// too Long for Windows 7
							}
						}
						else
						{
							destinationDirectory = outputPathTextBox.Text;
						}

						if(srcLength == 3)
							srcLength = 2;

						// The subfolder walk runs only if the path is longer than the skipped root
						// plus one character and the root contains a backslash.
						if(srcLength + 1 < srcMboxFiles[i].ToString().Length)
						{
							string fileDirectory = srcMboxFiles[i].ToString().Substring(srcLength + 1);
							srcLastPos = strSourceDirectory.ToString().LastIndexOf('\\');
							if(srcLastPos != -1)
							{
								while (srcLastPos != -1)
								{
									srcLastPos = fileDirectory.IndexOf('\\');
									if(srcLastPos != -1)
									{
										string subDirectory = fileDirectory.Substring(0, srcLastPos);
										if(!Directory.Exists(destinationDirectory + StringTable.CachedString15() + subDirectory))
										{
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
											DirectoryInfo dir = Directory.CreateDirectory(destinationDirectory);
										}
										else
											destinationDirectory = destinationDirectory + StringTable.CachedString15() + subDirectory;
										fileDirectory = fileDirectory.Remove(0, srcLastPos + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string currentDirectory = String.Empty;
						int statusLastPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if(statusLastPos != -1)
						{
							currentDirectory = srcMboxFiles[i].ToString().Substring(0, statusLastPos);
							// The first file and each file in the same directory as its
							// predecessor increase the count; a new directory resets it to 1.
							if(currentDirectory == priorDirectory || priorDirectory.Length == 0)
								directorySequence++;
							else
								directorySequence = 1;
							priorDirectory = currentDirectory;
						}
						else
							directorySequence = i;
						// Mode 19 is passed for this variant.
						ReadFolderStructure(directorySequence, 19, null, destinationDirectory, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

						
					}
					catch
					{
						// this big block of
						// code can fail when
						// processing a clean directory
						// (like the System volume)
					}
					// The index advances after a swallowed error, so each list entry is attempted
					// once.
					i += 1;
				}

				string msg;
				if(cancelRequested)
					msg = StringTable.GetString529();
				else
					msg = StringTable.GetString530();

				msg = msg + StringTable.GetString531() + outputPathTextBox.Text.Trim();

				try
				{
					string reportLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();

					AppendLineToLog(reportLine);
					if(cancelRequested)
						AppendLineToLog(StringTable.GetString533());
					else
						AppendLineToLog(StringTable.GetString534());
				}
				catch
				{
				}

				string WriteDirectory;
				if (cancelRequested)
					WriteDirectory = outputPathTextBox.Text;
				else
					WriteDirectory = outputPathTextBox.Text;
				// Writes the conversion log, then shows the result and the optional completion
				// notice.
				WriteToConversionLog();
				MainWindow.TopMostMessageBox.Show(msg, dialogTitle);

				if(showCompletionNotice)
				{
					msg = StringTable.GetString535();
					MainWindow.TopMostMessageBox.Show(msg, dialogTitle);
				}

				string totalsFileName = LogFolder + StringTable.CachedString50();
				if (System.IO.File.Exists(totalsFileName) == true)
					System.Diagnostics.Process.Start(StringTable.GetString536(), totalsFileName);

				if(System.IO.Directory.Exists(WriteDirectory))
					System.Diagnostics.Process.Start(StringTable.GetString536(), WriteDirectory);

			}
			catch (Exception exc)
			{
				// Exceptions from the summary steps outside their own catch blocks end the method
				// with the exception text in a message box.
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}
	}
}
