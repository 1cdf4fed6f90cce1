/*
 * Runs the converter wizard's page flow. NavigateNext checks the page being moved to. Entering
 * step 3 clears the source tree and starts scanWorker. Entering step 4 turns checked tree nodes,
 * found by the recursive CollectCheckedPaths, into srcMboxFiles and mailboxNames. On the last page
 * it checks the options, writes a log header and starts a conversion, either on conversionWorker
 * or on a new workerThread picked by formatIndex. GoBack and the action-button branch both pause
 * workerThread while a dialog is open. PrepareTempDirectory makes a timestamped temp folder and
 * then runs the setup calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using App.Strings;

namespace EMLConverterWizard;

public partial class MainWindow : Form
{
	/// <summary>
	/// Each branch tests the page being moved to (currentStep + 1). Step 3 needs a source folder
	/// and step 4 needs checked nodes. Any other target below 5 simply advances, and 5 or more
	/// means the final page's action button was pressed.
	/// </summary>
	private void NavigateNext(object sender, EventArgs e)
	{
		// With no source folder, currentStep is left unchanged, so the wizard stays on its page
		// and only the tab caption and a warning change.
		if (currentStep + 1 == 3 && folderTextBox.Text.Length == 0)
		{
			mainTabs.SelectedTab.Text = StringTable.CachedString33();
			string text = StringTable.CachedString39();
			MessageBoxButtons buttons = MessageBoxButtons.OK;
			MessageBox.Show(text, dialogTitle, buttons, MessageBoxIcon.Exclamation);
		}
		else if (currentStep + 1 == 4)
		{
			// Moving onto step 4 rebuilds the selection lists from the checked tree nodes and then
			// advances currentStep and shows the step.
			List<string> list = CollectCheckedPaths(sourceTreeView.Nodes);
			// With nothing checked, the method returns before the lists are touched, so earlier
			// selections stay as they were.
			if (list.Count == 0)
			{
				string noSelectionMessage = StringTable.CachedString40();
				MessageBoxButtons noSelectionButtons = MessageBoxButtons.OK;
				MessageBox.Show(noSelectionMessage, dialogTitle, noSelectionButtons, MessageBoxIcon.Exclamation);
				return;
			}
			// Both lists are cleared first so that going Back and Next again does not add the same
			// entries twice.
			mailboxNames.Clear();
			srcMboxFiles.Clear();
			strSourceDirectory = folderTextBox.Text;
			ListSelectedPath = list;
			for (int i = 0; i < list.Count; i++)
			{
				srcMboxFiles.Add(list[i].ToString());
				try
				{
					string mailboxName = list[i].ToString();
					// Keeps only the first path part below the source folder. For example, with
					// source "C:\Mail" and path "C:\Mail\Inbox\a.mbox", Substring(8) gives
					// "Inbox\a.mbox" and the cut at the backslash leaves "Inbox". If the path
					// equals the source folder, the start index is past the end, Substring throws,
					// and the catch skips the name while the file stays listed.
					mailboxName = mailboxName.Substring(strSourceDirectory.Length + 1);
					int num = mailboxName.IndexOf('\\');
					if (num != -1)
					{
						mailboxName = mailboxName.Substring(0, num);
					}
					bool flag = false;
					for (int j = 0; j < mailboxNames.Count; j++)
					{
						try
						{
							// A match at index 0 with equal lengths amounts to a case-insensitive
							// equality test, so "inbox" and "Inbox" give one mailbox entry.
							if (mailboxName.IndexOf(mailboxNames[j], 0, mailboxName.Length, StringComparison.OrdinalIgnoreCase) == 0 && mailboxNames[j].Length == mailboxName.Length)
							{
								flag = true;
								break;
							}
						}
						catch
						{
						}
					}
					// Empty names are never added, and duplicates are blocked by the flag set
					// above.
					if (!flag && mailboxName.Length > 0)
					{
						mailboxNames.Add(mailboxName);
					}
				}
				catch
				{
				}
			}
			currentStep++;
			ShowStep(currentStep);
		}
		else
		{
			if (currentStep + 1 < 5)
			{
				currentStep++;
				ShowStep(currentStep);
				// Entering step 3 drops the old tree and mailbox names and rescans in the
				// background. RunWorkerAsync throws if scanWorker is still busy from an earlier
				// entry.
				if (currentStep == 3)
				{
					treeLoaded = false;
					if (rootNode != null)
					{
						rootNode.Nodes.Clear();
					}
					if (sourceTreeView != null)
					{
						sourceTreeView.Nodes.Clear();
					}
					mailboxNames.Clear();
					folderGroup.Visible = true;
					toggleButton.Visible = true;
					scanWorker.RunWorkerAsync();
				}
				return;
			}
			try
			{
				// The action button is given this text whenever a run starts, so a match means a
				// conversion is in progress. The worker is paused during the question, and the
				// answer is only recorded in cancelRequested; the thread is resumed either way.
				if (actionButton.Text == StringTable.CachedString41())
				{
					if (workerThread != null)
					{
						workerThread.Suspend();
					}
					string cancelQuestion = StringTable.CachedString42();
					MessageBoxButtons cancelButtons = MessageBoxButtons.YesNo;
					if (MessageBox.Show(cancelQuestion, dialogTitle, cancelButtons, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						cancelRequested = true;
					}
					else
					{
						cancelRequested = false;
					}
					if (workerThread != null)
					{
						workerThread.Resume();
					}
					return;
				}
				sourceRootPrefix = strSourceDirectory;
				// The progress bar gets one unit per selected source file, and an empty list stops
				// here before any log or output folder is made.
				progressBar.Maximum = srcMboxFiles.Count;
				if (srcMboxFiles.Count == 0)
				{
					string noFilesMessage = StringTable.CachedString43();
					MessageBoxButtons noFilesButtons = MessageBoxButtons.OK;
					MessageBox.Show(noFilesMessage, dialogTitle, noFilesButtons, MessageBoxIcon.Exclamation);
					return;
				}
				// baseFileName starts at the default string and is replaced only by a non-empty
				// custom folder name. Later steps compare against this default to decide whether a
				// timestamp is appended.
				baseFileName = StringTable.CachedString0();
				// These checks apply only when customFolderCheckBox is set. Each enabled option
				// with empty text aborts the run before logging or thread start.
				if (customFolderCheckBox.Checked)
				{
					if (SubjectFilterCheck.Checked && SubjectFilterBox.Text.Length == 0)
					{
						string subjectFilterMessage = StringTable.CachedString44();
						MessageBoxButtons subjectFilterButtons = MessageBoxButtons.OK;
						MessageBox.Show(subjectFilterMessage, dialogTitle, subjectFilterButtons, MessageBoxIcon.Exclamation);
						return;
					}
					if (FolderFilterCheck.Checked && FolderFilterBox.Text.Length == 0)
					{
						string folderFilterMessage = StringTable.CachedString45();
						MessageBoxButtons folderFilterButtons = MessageBoxButtons.OK;
						MessageBox.Show(folderFilterMessage, dialogTitle, folderFilterButtons, MessageBoxIcon.Exclamation);
						return;
					}
					if (RecipientFilterCheck.Checked && RecipientFilterBox.Text.Length == 0)
					{
						string recipientFilterMessage = StringTable.CachedString46();
						MessageBoxButtons recipientFilterButtons = MessageBoxButtons.OK;
						MessageBox.Show(recipientFilterMessage, dialogTitle, recipientFilterButtons, MessageBoxIcon.Exclamation);
						return;
					}
					if (prefixCheckBox.Checked && prefixTextBox.Text.Length == 0)
					{
						string prefixMessage = StringTable.CachedString47();
						MessageBoxButtons prefixButtons = MessageBoxButtons.OK;
						MessageBox.Show(prefixMessage, dialogTitle, prefixButtons, MessageBoxIcon.Exclamation);
						return;
					}
					if (suffixCheckBox.Checked && suffixTextBox.Text.Length == 0)
					{
						string suffixMessage = StringTable.CachedString48();
						MessageBoxButtons suffixButtons = MessageBoxButtons.OK;
						MessageBox.Show(suffixMessage, dialogTitle, suffixButtons, MessageBoxIcon.Exclamation);
						return;
					}
					if (customFolderCheckBox2.Checked)
					{
						if (customFolderTextBox.Text.Length == 0)
						{
							string customFolderMessage = StringTable.CachedString49();
							MessageBoxButtons customFolderButtons = MessageBoxButtons.OK;
							MessageBox.Show(customFolderMessage, dialogTitle, customFolderButtons, MessageBoxIcon.Exclamation);
							return;
						}
						baseFileName = customFolderTextBox.Text;
					}
				}
				try
				{
					// If the log file already exists, two separator lines are written so that this
					// run's block is set apart from earlier ones.
					string path = LogFolder + StringTable.CachedString50();
					if (File.Exists(path))
					{
						AppendLineToLog(StringTable.CachedString1());
						AppendLineToLog(StringTable.CachedString1());
					}
					string logTimestamp = DateTime.Now.ToString(StringTable.CachedString51());
					// The header timestamp is kept in the timestamp field; formats 26 and 27 reuse
					// it below to name their export file and folder, so those names match the log
					// entry.
					timestamp = logTimestamp;
					string logHeader = StringTable.CachedString52() + logTimestamp;
					AppendLineToLog(StringTable.CachedString53());
					AppendLineToLog(logHeader);
					AppendLineToLog(StringTable.CachedString53());
					// Writes one line naming the chosen format for indexes 0 to 37; any other
					// index writes nothing. Any failure in this logging block is swallowed so that
					// it never blocks the run.
					switch (formatIndex)
					{
					case 0:
						AppendLineToLog(StringTable.CachedString54());
						break;
					case 1:
						AppendLineToLog(StringTable.CachedString55());
						break;
					case 2:
						AppendLineToLog(StringTable.CachedString56());
						break;
					case 3:
						AppendLineToLog(StringTable.CachedString57());
						break;
					case 4:
						AppendLineToLog(StringTable.CachedString58());
						break;
					case 5:
						AppendLineToLog(StringTable.CachedString59());
						break;
					case 6:
						AppendLineToLog(StringTable.CachedString60());
						break;
					case 7:
						AppendLineToLog(StringTable.CachedString61());
						break;
					case 8:
						AppendLineToLog(StringTable.CachedString62());
						break;
					case 9:
						AppendLineToLog(StringTable.CachedString63());
						break;
					case 10:
						AppendLineToLog(StringTable.CachedString64());
						break;
					case 11:
						AppendLineToLog(StringTable.CachedString65());
						break;
					case 12:
						AppendLineToLog(StringTable.CachedString66());
						break;
					case 13:
						AppendLineToLog(StringTable.CachedString67());
						break;
					case 14:
						AppendLineToLog(StringTable.CachedString68());
						break;
					case 15:
						AppendLineToLog(StringTable.CachedString69());
						break;
					case 16:
						AppendLineToLog(StringTable.CachedString70());
						break;
					case 17:
						AppendLineToLog(StringTable.CachedString71());
						break;
					case 18:
						AppendLineToLog(StringTable.CachedString72());
						break;
					case 19:
						AppendLineToLog(StringTable.CachedString73());
						break;
					case 20:
						AppendLineToLog(StringTable.CachedString74());
						break;
					case 21:
						AppendLineToLog(StringTable.CachedString75());
						break;
					case 22:
						AppendLineToLog(StringTable.CachedString76());
						break;
					case 23:
						AppendLineToLog(StringTable.CachedString77());
						break;
					case 24:
						AppendLineToLog(StringTable.CachedString78());
						break;
					case 25:
						AppendLineToLog(StringTable.CachedString79());
						break;
					case 26:
						AppendLineToLog(StringTable.CachedString80());
						break;
					case 27:
						AppendLineToLog(StringTable.CachedString81());
						break;
					case 28:
						AppendLineToLog(StringTable.CachedString82());
						break;
					case 29:
						AppendLineToLog(StringTable.CachedString83());
						break;
					case 30:
						AppendLineToLog(StringTable.CachedString84());
						break;
					case 31:
						AppendLineToLog(StringTable.CachedString85());
						break;
					case 32:
						AppendLineToLog(StringTable.CachedString86());
						break;
					case 33:
						AppendLineToLog(StringTable.CachedString87());
						break;
					case 34:
						AppendLineToLog(StringTable.CachedString88());
						break;
					case 35:
						AppendLineToLog(StringTable.CachedString89());
						break;
					case 36:
						AppendLineToLog(StringTable.CachedString90());
						break;
					case 37:
						AppendLineToLog(StringTable.CachedString91());
						break;
					}
				}
				catch
				{
				}
				UpdateStatus(-1);
				string folderTimestamp = DateTime.Now.ToString(StringTable.CachedString51());
				outputDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				// The condition is true when baseFileName is still the default, and then the
				// timestamp is appended. For example, the default name gives Desktop + separator +
				// name + separator + time, while a custom name is used as it stands.
				outputDirectory = ((!(baseFileName != StringTable.CachedString0())) ? (outputDirectory + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + folderTimestamp) : (outputDirectory + StringTable.CachedString15() + baseFileName));
				// These ten indexes run on conversionWorker instead of a Thread. The output name,
				// with a timestamp only for the default name, goes into outputPathTextBox, the
				// credential boxes are locked and trimmed, Client is cleared, and the method
				// returns before the output-path check below.
				if (formatIndex == 14 || formatIndex == 15 || formatIndex == 30 || formatIndex == 31 || formatIndex == 32 || formatIndex == 33 || formatIndex == 34 || formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
				{
					string outputTimestamp = DateTime.Now.ToString(StringTable.CachedString51());
					outputPathTextBox.Text = ((!(baseFileName != StringTable.CachedString0())) ? (baseFileName + StringTable.CachedString92() + outputTimestamp) : baseFileName);
					actionButton.Text = StringTable.CachedString41();
					UserNameBox.Enabled = false;
					passwordTextBox.Enabled = false;
					Client = null;
					try
					{
						UserNameBox.Text = UserNameBox.Text.Trim();
						passwordTextBox.Text = passwordTextBox.Text.Trim();
					}
					catch
					{
					}
					conversionWorker.RunWorkerAsync();
					return;
				}
				if (outputPathTextBox.Text.Trim() == string.Empty)
				{
					// ResetControls runs before the warning, so the form is back in its idle state
					// when the user returns to it.
					ResetControls();
					string noOutputMessage = StringTable.CachedString100();
					MessageBoxButtons noOutputButtons = MessageBoxButtons.OK;
					MessageBox.Show(noOutputMessage, dialogTitle, noOutputButtons, MessageBoxIcon.Exclamation);
					return;
				}
				if (outputMode == StringTable.CachedString93())
				{
					// Format 26 is excluded because it builds its own folder under exportRoot
					// below.
					if (!Directory.Exists(outputPathTextBox.Text) && formatIndex != 26)
					{
						Directory.CreateDirectory(outputPathTextBox.Text);
					}
					// Maps formatIndex to the method the new thread runs; some entries share one
					// method, such as 2, 3 and 11, or 16 to 20.
					switch (formatIndex)
					{
					case 2:
					case 3:
						workerThread = new Thread(ConvertMboxFiles);
						break;
					case 1:
						workerThread = new Thread(ConvertFormat1);
						break;
					case 4:
						workerThread = new Thread(ConvertFormat4);
						break;
					case 5:
						workerThread = new Thread(ConvertFormat5);
						break;
					case 6:
					case 7:
						workerThread = new Thread(ConvertFormat6);
						break;
					case 8:
						workerThread = new Thread(ConvertFormat8);
						break;
					case 9:
						workerThread = new Thread(ConvertFormat9);
						break;
					case 10:
						workerThread = new Thread(ConvertFormat10);
						break;
					case 11:
						workerThread = new Thread(ConvertMboxFiles);
						break;
					case 12:
						workerThread = new Thread(ConvertMboxFilesCompact);
						break;
					case 13:
						workerThread = new Thread(ConvertMboxFilesNested);
						break;
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
						workerThread = new Thread(ExportMboxFilesToFolders);
						break;
					case 21:
						workerThread = new Thread(ConvertFormat21);
						break;
					case 22:
						workerThread = new Thread(ConvertFormat22);
						break;
					case 24:
					{
						// The archive path uses its own timestamp format plus a fixed suffix, and
						// the staging folder is the output path with another suffix appended,
						// created before the thread starts.
						string archiveTimestamp = DateTime.Now.ToString(StringTable.CachedString94());
						archivePath = outputPathTextBox.Text;
						archivePath = archivePath + StringTable.CachedString15() + archiveTimestamp + StringTable.CachedString95();
						outputPathTextBox.Text += StringTable.CachedString96();
						Directory.CreateDirectory(outputPathTextBox.Text);
						workerThread = new Thread(ArchiveMboxFilesToTarGz);
						break;
					}
					case 25:
						workerThread = new Thread(ConvertMboxFilesFlat);
						break;
					case 26:
					case 27:
					{
						formatComboBox.Enabled = false;
						// A failure to create exportRoot is ignored. Then a file named with the
						// log timestamp and a folder with an extra suffix are both created there,
						// and that folder becomes the output path.
						if (!Directory.Exists(exportRoot))
						{
							try
							{
								Directory.CreateDirectory(exportRoot);
							}
							catch
							{
							}
						}
						string exportTimestamp = timestamp;
						exportFolder = exportRoot + StringTable.CachedString15() + StringTable.CachedString97() + exportTimestamp;
						File.Create(exportFolder);
						exportFolder = exportRoot + StringTable.CachedString15() + StringTable.CachedString97() + exportTimestamp + StringTable.CachedString98();
						Directory.CreateDirectory(exportFolder);
						outputPathTextBox.Text = exportFolder;
						workerThread = new Thread(ConvertFormat26);
						break;
					}
					case 28:
						workerThread = new Thread(ArchiveMboxFiles);
						break;
					case 29:
						workerThread = new Thread(ConvertMboxFilesTimestamped);
						break;
					}
					// The controls are locked only when a thread was chosen, and the button text
					// marks the run as active for the next click.
					if (workerThread != null)
					{
						actionButton.Text = StringTable.CachedString41();
						browseButton.Enabled = false;
						formatComboBox.Enabled = false;
						fileFormatComboBox.Enabled = false;
					}
					workerThread.Start();
				}
				else
				{
					// Any other output mode returns without starting work. In this mode only
					// indexes 0 and 23 choose a thread.
					if (!(outputMode == StringTable.CachedString99()))
					{
						return;
					}
					if (formatIndex == 0)
					{
						workerThread = new Thread(ConvertFormat0);
					}
					else if (formatIndex == 23)
					{
						workerThread = new Thread(ConvertToNotes);
					}
					if (workerThread != null)
					{
						actionButton.Text = StringTable.CachedString41();
						formatComboBox.Enabled = false;
						fileFormatComboBox.Enabled = false;
					}
					workerThread.Start();
				}
			}
			catch (Exception ex)
			{
				// Any exception while setting up the run is shown in full in a plain message box.
				MessageBox.Show(ex.ToString());
			}
		}
	}

	/// <summary>
	/// While workerThread has been assigned, going back is refused. The thread is paused only while
	/// the warning is open and only if it is still alive.
	/// </summary>
	private void GoBack(object sender, EventArgs e)
	{
		if (workerThread != null)
		{
			if (workerThread != null && workerThread.IsAlive)
			{
				workerThread.Suspend();
			}
			string text = StringTable.CachedString101();
			MessageBoxButtons buttons = MessageBoxButtons.OK;
			MessageBox.Show(text, dialogTitle, buttons, MessageBoxIcon.Exclamation);
			if (workerThread != null && workerThread.IsAlive)
			{
				workerThread.Resume();
			}
		}
		else
		{
			string goBackQuestion = StringTable.CachedString102();
			MessageBoxButtons goBackButtons = MessageBoxButtons.YesNo;
			// Without a worker, going back needs a Yes, and then the previous step is shown.
			if (MessageBox.Show(goBackQuestion, dialogTitle, goBackButtons, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				currentStep--;
				ShowStep(currentStep);
			}
		}
	}

	private void OpenHelpLink(object sender, EventArgs e)
	{
		// Hands the stored string to Process.Start through a ProcessStartInfo.
		Process.Start(new ProcessStartInfo(StringTable.CachedString103()));
	}

	/// <summary>
	/// Builds a root node named after the machine with one child for the chosen folder. The child's
	/// Tag holds the path that CollectCheckedPaths reads, and a placeholder child makes it
	/// expandable. Invoke runs ShowSourceTree on the thread that owns the form.
	/// </summary>
	private void BuildSourceTree()
	{
		rootNode = new TreeNode(Environment.MachineName, 0, 0);
		TreeNode treeNode = new TreeNode(folderTextBox.Text, 2, 2);
		treeNode.Tag = folderTextBox.Text;
		treeNode.Text = folderTextBox.Text;
		treeNode.Nodes.Add(StringTable.CachedString104());
		rootNode.Nodes.Add(treeNode);
		Invoke(new MethodInvoker(ShowSourceTree));
	}

	/// <summary>
	/// Depth-first walk that recurses into every node, checked or not, so checked children under
	/// unchecked parents are still found. When isDefaultName is set, only files are kept; otherwise
	/// only directories are kept, and with the pattern option set only those with a top-level
	/// match. Nodes with a null Tag, such as placeholders, or with paths that no longer exist throw
	/// and are skipped by the catch.
	/// </summary>
	private List<string> CollectCheckedPaths(TreeNodeCollection nodes)
	{
		List<string> list = new List<string>();
		if (nodes != null)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Checked)
				{
					try
					{
						string text = node.Tag.ToString();
						if (text != null)
						{
							FileAttributes attributes = File.GetAttributes(text);
							if (isDefaultName)
							{
								if ((attributes & FileAttributes.Directory) != FileAttributes.Directory)
								{
									list.Add(text);
								}
							}
							else if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
							{
								string[] array = new string[Controls.Count];
								if (customFolderCheckBox.Checked && searchPatternCheckBox.Checked)
								{
									try
									{
										array = Directory.GetFiles(text, StringTable.CachedString105(), SearchOption.TopDirectoryOnly);
									}
									catch
									{
									}
									if (array.Length != 0)
									{
										list.Add(text);
									}
								}
								else
								{
									list.Add(text);
								}
							}
						}
					}
					catch
					{
					}
				}
				list.AddRange(CollectCheckedPaths(node.Nodes));
			}
		}
		return list;
	}

	protected override void Dispose(bool disposing)
	{
		// Only managed components are released when disposing is true; the base Form then disposes
		// its own resources.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void HandleLoad(object sender, EventArgs e)
	{
	}

	private void HandleFileDrop(object sender, DragEventArgs e)
	{
		// Exactly one dropped item is accepted. Its trimmed path is stored on the shared settings
		// instance, and any other count shows a message instead.
		string[] array = (string[])e.Data.GetData(DataFormats.FileDrop, autoConvert: false);
		if (array.Length != 1)
		{
			MessageBox.Show(this, Dialogs.SingleFileExpected());
		}
		else
		{
			AppSettings.GetInstance().DroppedPath = array[0].Trim();
		}
	}

	private void HandleFileDragEnter(object sender, DragEventArgs e)
	{
		// Offering Copy only for file-drop data is what allows HandleFileDrop to receive the drop;
		// other data shows the no-drop cursor.
		if (e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			e.Effect = DragDropEffects.Copy;
		}
		else
		{
			e.Effect = DragDropEffects.None;
		}
	}

	public static void BypassCertificateError()
	{
		// The lambda is added to any existing callback with Delegate.Combine, and it accepts a
		// certificate only when there are no SSL policy errors. For a combined delegate with a
		// return value, the result of the last delegate invoked is the one returned. Each call
		// adds one more copy.
		ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, (RemoteCertificateValidationCallback)((object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None));
	}

	private void PrepareTempDirectory(object sender, EventArgs e)
	{
		tempDirectory = Path.GetTempPath();
		try
		{
			string text = DateTime.Now.ToString(StringTable.CachedString51());
			// The folder name joins the temp path, a fixed name, a separator and the current time.
			// An existing folder of that name is deleted and recreated so that it starts empty,
			// and failures are ignored.
			tempDirectory = tempDirectory + StringTable.CachedString106() + StringTable.CachedString92() + text;
			try
			{
				if (!Directory.Exists(tempDirectory))
				{
					Directory.CreateDirectory(tempDirectory);
				}
				else
				{
					Directory.Delete(tempDirectory, recursive: true);
					Directory.CreateDirectory(tempDirectory);
				}
			}
			catch
			{
			}
			// A trailing separator is added so that callers can append file names directly.
			tempDirectory += StringTable.CachedString15();
		}
		catch
		{
		}
		// The setup calls run even if the temp folder could not be made; configuration loads after
		// the wizard is initialised, and the certificate callback is registered last.
		InitializeWizard();
		LoadConfiguration();
		BypassCertificateError();
	}
}
