/*
 * Gathers the wizard form's dialog helpers, settings import and export, option-panel handlers and
 * the Microsoft Graph sign-in types. Settings travel as a base64 file of separator-joined tokens.
 * OnExportClick writes a marker, then for each of eight options a checked or unchecked token and,
 * for most options, a value. OnImportClick reads them back at the same positions, so both methods
 * must keep the same option order. TopMostMessageBox keeps a static Ignore All state that lasts
 * across calls until ResetIgnoreAll clears it. The two token providers each cache an access token
 * and refresh it through shared static results in Constants, with one field for the source account
 * and one for the target.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Text;
using AEC = Aspose.Email.Clients;
using Resources = App.Text;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Case-insensitive set of three file extensions, so a lookup matches whatever letter case
		/// the file name uses.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<string> MailExtensions = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase) { Resources.StringTable.CachedText855(), Resources.StringTable.CachedText856(), Resources.StringTable.CachedText857() };

		/// <summary>
		/// Each field pattern is built once when the type initializes. Singleline lets a dot match
		/// newlines, so a match can span multi-line values. A bad pattern string would surface as a
		/// TypeInitializationException on first use of MainWindow.
		/// </summary>
		private static readonly Regex DateFieldPattern = new Regex(Resources.StringTable.GetString899(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex FromFieldPattern = new Regex(Resources.StringTable.GetString900(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex ToFieldPattern = new Regex(Resources.StringTable.GetString901(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex CcFieldPattern = new Regex(Resources.StringTable.GetString902(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex SubjectFieldPattern = new Regex(Resources.StringTable.GetString903(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex BodyFieldPattern = new Regex(Resources.StringTable.GetString904(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex AttachmentFieldPattern = new Regex(Resources.StringTable.GetString905(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex HeaderFieldPattern = new Regex(Resources.StringTable.GetString906(), RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// Adds the prepared root node, then expands it and its first child. rootNode must already
		/// hold at least one child, and the tree should be empty first, since Nodes[0] otherwise
		/// names whichever node came first.
		/// </summary>
		private void LoadRootNode()
		{
			folderTree.Nodes.Add(rootNode);
			folderTree.Nodes[0].Expand();
			folderTree.Nodes[0].Nodes[0].Expand();
		}

		internal static bool IsUncPath(string path)
		{
			// Null or empty input is never UNC. Otherwise either the fixed prefix test or an
			// absolute Uri whose IsUnc flag is set is enough, so a drive-letter path gives false
			// through the Uri test.
			return !string.IsNullOrEmpty(path) && (path.StartsWith(Resources.StringTable.GetString907()) || Uri.TryCreate(path, UriKind.Absolute, out var uri) && uri.IsUnc);
		}
		/// <summary>
		/// Null or empty input returns the same value that replaces each occurrence of the two
		/// tokens, so callers always get a string back and never null.
		/// </summary>
		internal static string NormalizePath(string s) => string.IsNullOrEmpty(s) ? Resources.StringTable.CachedString1() : s.Replace(Resources.StringTable.CachedText742(), Resources.StringTable.CachedString1()).Replace(Resources.StringTable.CachedText744(), Resources.StringTable.CachedString1());

		/// <summary>
		/// Invoke runs the action synchronously on the control's thread, so a worker thread waits
		/// here until the action finishes.
		/// </summary>
		private void RunOnUiThread(System.Action action)
		{
			if (this.InvokeRequired) this.Invoke(action); else action();
		}

		/// <summary>
		/// Must be paired with EndTreeUpdate. The tree stops repainting between the two calls, and
		/// an unbalanced call leaves it frozen.
		/// </summary>
		private void BeginTreeUpdate()
		{
			folderTree.BeginUpdate(); 
		}

		private void AddLocalMachineNode()
		{
			// Passes a null parent along with this computer's name to AddTreeNode.
			AddTreeNode(null, System.Environment.MachineName, 0, 0);
		}

		private void EndTreeUpdate()
		{
			folderTree.EndUpdate(); 
		}

		public static class TopMostMessageBox
		{
			/// <summary>
			/// Shared by every caller in the process. Once set, later Abort/Retry/Ignore prompts
			/// are answered with Ignore, without showing anything, until ResetIgnoreAll runs.
			/// </summary>
			private static bool ignoreAllRequested = false;
			public static void ResetIgnoreAll()
			{
				ignoreAllRequested = false;
			}

			public static DialogResult Show(string message)
			{
				return Show(message, string.Empty, MessageBoxButtons.OK);
			}

			public static DialogResult Show(string message, string title)
			{
				return Show(message, title, MessageBoxButtons.OK);
			}

			/// <summary>
			/// With Ignore All recorded, an Abort/Retry/Ignore request returns Ignore at once,
			/// while other button sets still show. A 1x1 owner form is placed just past the
			/// bottom-right corner of the whole virtual screen so it stays out of view. It is shown
			/// and made TopMost so the owned dialog opens above other windows, and it is disposed
			/// once the dialog closes.
			/// </summary>
			public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
			{
				if (ignoreAllRequested && buttons == MessageBoxButtons.AbortRetryIgnore) return DialogResult.Ignore;

				Form owner = new Form() { Size = new Size(1, 1), StartPosition = FormStartPosition.Manual };
				Rectangle rect = SystemInformation.VirtualScreen;
				owner.Location = new Point(rect.Right + 10, rect.Bottom + 10);
				owner.Show(); owner.TopMost = true;

				DialogResult result;
				if (buttons == MessageBoxButtons.AbortRetryIgnore)
				{
					// Because of the early return above, ignoreAllRequested is false here, so the
					// custom dialog always offers the Ignore All button on this path.
					using (var meForm = new AbortRetryIgnoreExDialog(message, title, ignoreAllRequested))
					{
						result = meForm.ShowDialog(owner);
						// Recorded only after the dialog closes; the call still returns Ignore as
						// the dialog result.
						if (meForm.IgnoreAllPressed) ignoreAllRequested = true;
					}
				}
				else
				{
					result = MessageBox.Show(owner, message, title, buttons);
				}
				owner.Dispose();
				return result;
			}
			public static bool IsIgnoreAllSelected
			{
				get { return ignoreAllRequested; }
			}
		}

		/// <summary>
		/// Modal replacement for an Abort/Retry/Ignore box with an extra Ignore All choice. The
		/// three standard buttons close the form through their DialogResult values. Ignore All has
		/// no such value, so its click handler sets the result and the IgnoreAllPressed flag
		/// itself.
		/// </summary>
		public class AbortRetryIgnoreExDialog : Form
		{
			public bool IgnoreAllPressed { get; private set; } = false;

			public AbortRetryIgnoreExDialog(string message, string caption, bool ignoreAllAlreadySet)
			{
				this.Text = caption;
				this.Width = 420;
				this.Height = 160;
				StartPosition = FormStartPosition.CenterScreen;
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false; MinimizeBox = false; TopMost = true; ShowInTaskbar = false;

				var lbl = new Label() { Text = message, Left = 12, Top = 12, Width = 380 };
				var btnAbort = new Button() { Text = Resources.StringTable.GetString1012(), DialogResult = DialogResult.Abort, Left = 20, Width = 80, Top = 70 };
				var btnRetry = new Button() { Text = Resources.StringTable.GetString1013(), DialogResult = DialogResult.Retry, Left = 110, Width = 80, Top = 70 };
				var btnIgnore = new Button() { Text = Resources.StringTable.GetString1014(), DialogResult = DialogResult.Ignore, Left = 200, Width = 80, Top = 70 };

				Controls.Add(lbl); Controls.Add(btnAbort); Controls.Add(btnRetry); Controls.Add(btnIgnore);

				if (!ignoreAllAlreadySet)
				{
					var btnIgnoreAll = new Button() { Text = Resources.StringTable.GetString1015(), Left = 290, Width = 100, Top = 70 };
					btnIgnoreAll.Click += (_, __) => { IgnoreAllPressed = true; DialogResult = DialogResult.Ignore; Close(); };
					Controls.Add(btnIgnoreAll);
				}

				// Enter triggers Retry, and Escape or the close box yields Abort.
				AcceptButton = btnRetry;
				CancelButton = btnAbort;
			}
		}

		/// <summary>
		/// Reverses OnExportClick: the file bytes are read as UTF-8, base64-decoded and read as
		/// UTF-8 again, and the marker must then appear somewhere in the text. Any exception, such
		/// as bad base64, a missing entry or an unparsable date, lands in the catch and shows the
		/// same error as a missing marker. Controls already set before the failure keep their new
		/// values.
		/// </summary>
		private void OnImportClick(object sender, EventArgs e)
		{
			DialogResult ret = importOpenDialog.ShowDialog();
			if (ret != DialogResult.Cancel)
			{
				try
				{

				string fileForbitRead = this.importOpenDialog.FileName;
				byte[] fileBytes = File.ReadAllBytes(fileForbitRead);
				string fileasString = Encoding.UTF8.GetString(fileBytes);
				byte[] stringBytes = Convert.FromBase64String(fileasString);
				string decodedString = Encoding.UTF8.GetString(stringBytes);

				if (decodedString.IndexOf(Resources.StringTable.GetString887(), 0) == -1)
				{
					string errormsg = Resources.StringTable.GetString888();
					MessageBox.Show(errormsg, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// Split treats each character of the separator as a delimiter and drops empty
				// entries, so a blank value contributes no entry. Index 0 is the marker slot, so
				// reading starts at 1.
				string[] tmpval = decodedString.Split(Resources.StringTable.CachedText781().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				int tmpct = 1;


				// Each option is either a checked token followed by its value or values, or a
				// single other token. Example: with dates checked, entries 1 to 3 are the token,
				// start date and end date, and the next option's token is read at index 4; with
				// dates unchecked, the next token is at index 2.
				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					dateCheckBox.Checked = true;
					// The first date goes to the start picker and the second to the end picker,
					// matching the order OnExportClick writes them.
					DateTime tDate = System.Convert.ToDateTime(tmpval[tmpct]);
					tmpct++;
					DateTime fDate = System.Convert.ToDateTime(tmpval[tmpct]);
					tmpct++;
					startDatePicker.Value = tDate;
					endDatePicker.Value = fDate;
				}
				else
				{
					tmpct++;
					dateCheckBox.Checked = false;
				}

				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					dateCheck.Checked = true;
						string outCsvPath = tmpval[tmpct];
						tmpct++;
						fromTextBox.Text = outCsvPath;
				}
				else
				{
					tmpct++;
					dateCheck.Checked = false;
				}


				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					attachmentsCheck.Checked = true;
						string actPath = tmpval[tmpct];
						tmpct++;
						bodyTextBox.Text = actPath;
				}
				else
				{
					tmpct++;
					attachmentsCheck.Checked = false;
				}

				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					ccCheckBox.Checked = true;
						string exchUsers = tmpval[tmpct];
						tmpct++;
						subjectFilterBox.Text = exchUsers;
				}
				else
				{
					tmpct++;
					ccCheckBox.Checked = false;
				}				

				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					ccFilterCheck.Checked = true;
						string remDupDetails = tmpval[tmpct];
						tmpct++;
						ccFilterBox.Text = remDupDetails;
				}
				else
				{
					tmpct++;
					ccFilterCheck.Checked = false;
				}

				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					bccFilterCheck.Checked = true;
						string outCsv = tmpval[tmpct];
						tmpct++;
						bccFilterBox.Text = outCsv;
				}
				else
				{
					tmpct++;
					bccFilterCheck.Checked = false;
				}

				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					customNameCheck.Checked = true;
						string customName = tmpval[tmpct];
						tmpct++;
						customNameBox.Text = customName;
				}
				else
				{
					tmpct++;
					customNameCheck.Checked = false;
				}

				// The last option carries a token only and no value.
				if (tmpval[tmpct] == Resources.StringTable.GetString889())
				{
					tmpct++;
					flagCheckBox.Checked = true;
					
				}
				else
				{
					tmpct++;
					flagCheckBox.Checked = false;
				}

				string MsgPrt = Resources.StringTable.GetString890();
				MessageBox.Show(MsgPrt, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch
				{
					string errormsg = Resources.StringTable.GetString888();
					MessageBox.Show(errormsg, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Builds the settings text as the marker and a separator, then each option in a fixed
		/// order. A checked option adds the checked token and its value or values, each followed by
		/// the separator; an unchecked one adds the other token and a separator. This order must
		/// match the reads in OnImportClick.
		/// </summary>
		private void OnExportClick(object sender, EventArgs e)
		{
			try
			{
          
            // The suggested file name is the current time in a fixed format plus a fixed suffix.
            string dt = System.DateTime.Now.ToString(Resources.StringTable.CachedString51());
            dt = dt + Resources.StringTable.GetString891();
            string filenm = dt;
            exportSaveDialog.FileName = filenm;
			if (exportSaveDialog.ShowDialog() == DialogResult.OK)
			{

			string saveSavPath = exportSaveDialog.FileName;

			string filetext = Resources.StringTable.GetString887();
			filetext += Resources.StringTable.CachedText781();
			// Each option block has its own empty catch, so a failure in one block does not stop
			// later blocks from being appended.
			try
			{
				if (dateCheckBox.Checked)
				{
					filetext = filetext + Resources.StringTable.GetString889();
					filetext = filetext + Resources.StringTable.CachedText781();

					DateTime tDate = startDatePicker.Value;
					DateTime fDate = endDatePicker.Value;
					// Dates are written with the default DateTime.ToString form of the current
					// culture, which OnImportClick parses back with Convert.ToDateTime.
					filetext = filetext + tDate.ToString();
					filetext = filetext + Resources.StringTable.CachedText781();
					filetext = filetext + fDate.ToString();
					filetext = filetext + Resources.StringTable.CachedText781();
				}
				else
				{
					filetext = filetext + Resources.StringTable.GetString892();
					filetext = filetext + Resources.StringTable.CachedText781();
				}
			}
				catch 
				{
					
				}
				try
				{
					if (dateCheck.Checked)            
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

	
						string tmp_path = fromTextBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}
				try
				{
					if (attachmentsCheck.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

						string tmp_path = bodyTextBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}

				try
				{
					if (ccCheckBox.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

						string tmp_path = subjectFilterBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}

				try
				{
					if (ccFilterCheck.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

						string tmp_path = ccFilterBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}
				try
				{
					if (bccFilterCheck.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

						string tmp_path = bccFilterBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}

				try
				{
					if (customNameCheck.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();

						string tmp_path = customNameBox.Text.ToString();
						filetext = filetext + tmp_path.ToString();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}

				try
				{
					if (flagCheckBox.Checked)
					{
						filetext = filetext + Resources.StringTable.GetString889();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
					else
					{
						filetext = filetext + Resources.StringTable.GetString892();
						filetext = filetext + Resources.StringTable.CachedText781();
					}
				}
				catch
				{

				}

				try
				{
					// The text is UTF-8 encoded and turned into base64, and that base64 text is
					// saved as UTF-8 bytes. A write failure shows the exception message and
					// returns before the success message.
					byte[] tempb = Encoding.UTF8.GetBytes(filetext);
					filetext = System.Convert.ToBase64String(tempb);

					System.IO.File.WriteAllBytes(saveSavPath, Encoding.UTF8.GetBytes(filetext));
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				string MsgPrt = Resources.StringTable.GetString893();

				System.Windows.Forms.MessageBox.Show(MsgPrt, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Both branches build the file name as prefix, joiner and a timestamp. Checked clears the
		/// folder selection and sets the output path to the desktop plus that name without an
		/// extension. Unchecked sets the desktop path plus the name and the extra suffix
		/// CachedText461.
		/// </summary>
		private void OnDesktopCheckChanged(object sender, EventArgs e)
		{
			if (desktopCheckBox.Checked)
			{
				outputPathTextBox.Text = string.Empty;
				folderBrowser.SelectedPath = string.Empty;

				string strSaveFileNamelocalv = System.DateTime.Now.ToString(Resources.StringTable.CachedText574());
				string strSaveFileName = fileNamePrefix + Resources.StringTable.CachedString93() + strSaveFileNamelocalv;

				outputFileDialog.FileName = strSaveFileName;

				string path_desk = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				path_desk = path_desk + Resources.StringTable.CachedString16() + fileNamePrefix + Resources.StringTable.CachedString93() + strSaveFileNamelocalv;

				outputPathTextBox.Text = path_desk;

				statusText = Resources.StringTable.CachedString100();
			}
			else
			{
				statusText = Resources.StringTable.CachedString100();

				string strSaveFileNamelocalv = System.DateTime.Now.ToString(Resources.StringTable.CachedText574());
				string strSaveFileName = fileNamePrefix + Resources.StringTable.CachedString93() + strSaveFileNamelocalv;

				outputFileDialog.FileName = strSaveFileName;

				outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

				outputPathTextBox.Text = outputPathTextBox.Text + Resources.StringTable.CachedString16() + strSaveFileName + Resources.StringTable.CachedText461();
			}
		}

		private void OnLoadFoldersClick(object sender, System.EventArgs e)
		{
			ResetControls2();
		}

		private void OnOpenHelpClick(object sender, EventArgs e)
		{
			// Chooses the help resource by conversion mode. Modes 22 and 15 each have their own
			// resource, 14 and 34 pick one by the anonymous check box, and any other mode uses the
			// default.
			if (ConversionMode == 22)
			{
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringTable.GetString894()));
			}
			else if (ConversionMode == 15)
			{
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringTable.CachedText565()));
			}
			else if (ConversionMode == 14 || ConversionMode == 34)
			{
				if (anonymousCheckBox.Checked)
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringTable.GetString895()));	
				else
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringTable.CachedText563()));
			}
			else
			{
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringTable.GetString896()));
			}

		}

		/// <summary>
		/// Sets all six extraction options to the state of extractEnabled; each assignment can
		/// raise that box's own CheckedChanged handler.
		/// </summary>
		private void OnSelectAllChanged(object sender, System.EventArgs e)
		{
			if (extractEnabled.Checked)
			{
				contactsCheckBox.Checked = true;
				calendarCheckBox.Checked = true;
				includeCc.Checked = true;
				includeBcc.Checked = true;
				extractFromBody.Checked = true;
				remindersCheckBox.Checked = true;
			}
			else
			{
				contactsCheckBox.Checked = false;
				calendarCheckBox.Checked = false;
				includeCc.Checked = false;
				includeBcc.Checked = false;
				extractFromBody.Checked = false;
				remindersCheckBox.Checked = false;
			}
		}
		/// <summary>
		/// Anonymous mode hides the path check, password and caption controls and shows only the
		/// info label. Otherwise the info label hides, the other controls return, and the caption
		/// text depends on whether the mode is 34.
		/// </summary>
		private void OnWebCheckChanged(object sender, System.EventArgs e)
		{
			if (anonymousCheckBox.Checked)
			{
				pathCheckBox.Visible = false;
				passwordLabel.Visible = false;
                                passwordBox.Visible = false;
				hintLabel2.Visible = false;
				captionLabel.Visible = false;

				infoLabel.Visible = true;
			}
			else
			{
				infoLabel.Visible = false;
				pathCheckBox.Visible = true;
				passwordLabel.Visible = true;
                                passwordBox.Visible = true;

				passwordLabel.Text = Resources.StringTable.CachedString184();
				captionLabel.Visible = true;
				hintLabel2.Visible = true;
                                if (ConversionMode == 34)
                                    captionLabel.Text = Resources.StringTable.GetString897();
                                else
				    captionLabel.Text = Resources.StringTable.CachedText463();
				hintLabel2.Visible = true;
				hintLabel2.Text = Resources.StringTable.CachedText464();

			}
		}

		private void OnOpenWebPageClick(object sender, System.EventArgs e)
		{
			Process.Start(new ProcessStartInfo(Resources.StringTable.GetString895()));
		}
		/// <summary>
		/// Disabling the panel disables every control inside it as well.
		/// </summary>
		private void OnOptionsCheckChanged(object sender, System.EventArgs e)
		{
			if (optionsCheckBox.Checked)
			{
				optionsPanel.Enabled = true;
			}
			else
			{
				optionsPanel.Enabled = false;
				
			}
		}
		private void OnPlaceholderClick(object sender, System.EventArgs e)
		{
		}
		private void OnOpenSupportPageClick(object sender, System.EventArgs e)
		{
			Process.Start(new ProcessStartInfo(Resources.StringTable.GetString898()));
		}
		private void OnOpenProjectLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(new ProcessStartInfo(Resources.StringTable.CachedText460()));
		}

		/// <summary>
		/// The path is joined by plain concatenation, so any separator must come from one of the
		/// two parts. The file is opened with a fixed program, and the path is quoted so spaces
		/// stay in one argument. A missing file does nothing.
		/// </summary>
		private void OnOpenReportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string strSearch = outputDirectory + Resources.StringTable.CachedString50();
			if (System.IO.File.Exists(strSearch) == true)
                System.Diagnostics.Process.Start(Resources.StringTable.CachedText582(), "\"" + strSearch + "\"");
		}
		private void OnOpenLogLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string strSearch = outputDirectory + Resources.StringTable.CachedString92();
			if (System.IO.File.Exists(strSearch) == true)
				System.Diagnostics.Process.Start(Resources.StringTable.CachedText582(), "\"" + strSearch + "\"");
		}

		public partial class GraphTokenProviderTarget : AEC.ITokenProvider, IDisposable
		{
			// The MSAL Public client app
			private readonly Microsoft.Identity.Client.IPublicClientApplication targetClientApp;

			/// <summary>
			/// Holds the access parameters' API URL as a one-element array.
			/// </summary>
			private readonly string[] targetApiUrls;

			/// <summary>
			/// Token from the last acquire or refresh; once set, GetAccessToken(false) returns it
			/// without contacting the service.
			/// </summary>
			private string cachedAccessToken;

			/// <summary>
			/// Eight scope strings sent with each silent refresh.
			/// </summary>
			public string[] scope1 = new string[]
		{
			Resources.StringTable.GetString1016(),
			Resources.StringTable.GetString1017(),
			Resources.StringTable.GetString1018(),
			Resources.StringTable.GetString1019(),
			Resources.StringTable.GetString1020(),
			Resources.StringTable.GetString1021(),
			Resources.StringTable.GetString1022(),
			Resources.StringTable.GetString1023()
		};

			/// <summary>
			/// Builds the client for the public Azure cloud with the tenant from CachedText532, and
			/// the final true turns on authority validation. Constants.RedirectUri is read here, so
			/// Constants' static fields are initialized by this point.
			/// </summary>
			public GraphTokenProviderTarget(AccessParameters accessParams)
			{
				// Initialize the MSAL library by building a public client application
				targetClientApp = Microsoft.Identity.Client.PublicClientApplicationBuilder
					.Create(accessParams.ClientId)
					.WithRedirectUri(Constants.RedirectUri)
					.WithAuthority(Microsoft.Identity.Client.AzureCloudInstance.AzurePublic, Resources.StringTable.CachedText532(), true)
					.Build();
				targetApiUrls = new[] { accessParams.ApiUrl };
			}

			public void Dispose()
			{
			}

			public AEC.OAuthToken GetAccessToken()
			{
				return GetAccessToken(false);
			}

			/// <summary>
			/// With a cached token and ignoreExistingToken false, the cache is reused. Otherwise
			/// the call blocks on AcquireTokenAsync and stores its result before wrapping it.
			/// </summary>
			public AEC.OAuthToken GetAccessToken(bool ignoreExistingToken)
			{
				if (ignoreExistingToken == false && cachedAccessToken != null)
				{
					return new AEC.OAuthToken(cachedAccessToken);
				}

				cachedAccessToken = AcquireTokenAsync().GetAwaiter().GetResult();
				return new AEC.OAuthToken(cachedAccessToken);
			}

			/// <summary>
			/// Runs synchronously, blocking until the forced silent refresh ends. It needs
			/// Constants.resultTarget from an earlier sign-in, because its Account is the account
			/// refreshed. Only an MsalServiceException whose message contains the GetString1026
			/// text is caught; that case clears resultTarget and yields null, while any other
			/// exception reaches the caller. On success the new token replaces the cache and
			/// iAsyncThreadRet becomes 1.
			/// </summary>
			public string GetRefreshAccessTokenAsync()
			{
				try
				{
					var accounts = Constants.resultTarget.Account;

					Constants.resultTarget = targetClientApp.AcquireTokenSilent(scope1, accounts)
						.WithForceRefresh(true)
						.ExecuteAsync().GetAwaiter().GetResult();
					Console.WriteLine(Resources.StringTable.GetString1025());
				}
				catch (Microsoft.Identity.Client.MsalServiceException ex) when (ex.Message.Contains(Resources.StringTable.GetString1026()))
				{
					Console.WriteLine(Resources.StringTable.GetString1027());
					Constants.resultTarget = null;
				}
				if (Constants.resultTarget == null)
					return null;
				cachedAccessToken = Constants.resultTarget.AccessToken;
				Constants.iAsyncThreadRet = 1;

				return Constants.resultTarget.AccessToken;
			}

		}
		public partial class GraphTokenProvider : AEC.ITokenProvider, IDisposable
		{
			// The MSAL Public client app
			private readonly Microsoft.Identity.Client.IPublicClientApplication clientApp;
			private readonly string[] apiUrls;
			private string cachedAccessToken;

			public string[] scope1 = new string[]
			{
			Resources.StringTable.GetString1016(),
			Resources.StringTable.GetString1017(),
			Resources.StringTable.GetString1018(),
			Resources.StringTable.GetString1019(),
			Resources.StringTable.GetString1020(),
			Resources.StringTable.GetString1021(),
			Resources.StringTable.GetString1022(),
			Resources.StringTable.GetString1023()
			};

			public GraphTokenProvider(AccessParameters accessParams)
			{
				// Initialize the MSAL library by building a public client application
				clientApp = Microsoft.Identity.Client.PublicClientApplicationBuilder
					.Create(accessParams.ClientId)
					.WithRedirectUri(Constants.RedirectUri)
					.WithAuthority(Microsoft.Identity.Client.AzureCloudInstance.AzurePublic, Resources.StringTable.CachedText532(), true)
					.Build();
				apiUrls = new[] { accessParams.ApiUrl };
			}

			public void Dispose()
			{
			}

			public AEC.OAuthToken GetAccessToken()
			{
				return GetAccessToken(false);
			}

			/// <summary>
			/// Same caching rule as the target provider: a stored token is reused unless
			/// ignoreExistingToken is true.
			/// </summary>
			public AEC.OAuthToken GetAccessToken(bool ignoreExistingToken)
			{
				if (ignoreExistingToken == false && cachedAccessToken != null)
				{
					return new AEC.OAuthToken(cachedAccessToken);
				}

				cachedAccessToken = AcquireTokenAsync().GetAwaiter().GetResult();
				return new AEC.OAuthToken(cachedAccessToken);
			}

			/// <summary>
			/// Mirrors the target provider's refresh but reads and writes Constants.result, the
			/// source account's shared result, so this refresh leaves resultTarget untouched.
			/// </summary>
			public string GetRefreshAccessTokenAsync()
			{
				try
				{
					var accounts = Constants.result.Account;

					Constants.result = clientApp.AcquireTokenSilent(scope1, accounts)
						.WithForceRefresh(true)
						.ExecuteAsync().GetAwaiter().GetResult();
					Console.WriteLine(Resources.StringTable.GetString1025());
				}
				catch (Microsoft.Identity.Client.MsalServiceException ex) when (ex.Message.Contains(Resources.StringTable.GetString1026()))
				{
					Console.WriteLine(Resources.StringTable.GetString1027());
					Constants.result = null;
				}
				if (Constants.result == null)
					return null;
				cachedAccessToken = Constants.result.AccessToken;
				Constants.iAsyncThreadRet = 1;

				return Constants.result.AccessToken;
			}

		}

		/// <summary>
		/// Plain holder for sign-in settings; Authority and ApiUrl are fixed and do not use the
		/// stored tenant or client values.
		/// </summary>
		public class AccessParameters
		{
			private string tenantId;
			public string TenantId
			{
				get { return tenantId; }
				set { tenantId = value; }
			}
			private string clientId;
			public string ClientId
			{
				get { return clientId; }
				set { clientId = value; }
			}
			private string clientSecret;
			public string ClientSecret
			{
				get { return clientSecret; }
				set { clientSecret = value; }
			}
			private string userId;
			public string UserId
			{
				get { return userId; }
				set { userId = value; }
			}
			public Uri Authority
			{
				get 
				{ 
					// Each read creates a new Uri instance.
					return new Uri(Resources.StringTable.GetString1028()); 
				}
			}

			public string ApiUrl
			{
				// Same string as the single entry in Constants.scopes.
				get { return Resources.StringTable.GetString1029(); }
			}
		}
	
		public partial class Constants
		{
			/// <summary>
			/// Process-wide state shared by the providers and their callers. Source and target each
			/// have their own result, client and tenant field, so the two sessions stay apart.
			/// </summary>
			public static GraphTokenProvider tokenProviderSource;
			public static GraphTokenProviderTarget tokenProviderTarget;
			public Constants()
			{

			}
			public static Microsoft.Identity.Client.AuthenticationResult result = null;
			public static Microsoft.Identity.Client.AuthenticationResult resultTarget = null;
			/// <summary>
			/// Set to 1 after each successful refresh by either provider.
			/// </summary>
			public static int iAsyncThreadRet = 0;
			public static Aspose.Email.Clients.Graph.IGraphClient client = null;
			public static Aspose.Email.Clients.Graph.IGraphClient clientTarget = null;
			public static Microsoft.Graph.GraphServiceClient graphClientTarget = null;
			public static Microsoft.Graph.GraphServiceClient clientAdmin = null;
			public static String StoredSetting = Resources.StringTable.GetString1030();
			public static string AdminTenantID = string.Empty;
			public static string AdminTenantTargetID = string.Empty;
			public static string[] scopes = new string[] { Resources.StringTable.GetString1029() };
			public static string RedirectUri = Resources.StringTable.GetString1024();

			public static string TWELVE = Resources.StringTable.CachedText798();
		}
		/// <summary>
		/// Wraps one fixed access token as an Azure.Core credential. Both GetToken overloads ignore
		/// the request context and cancellation token and return the same token on each call, so it
		/// is never refreshed. The string constructor stamps the expiry as DateTimeOffset.MinValue.
		/// </summary>
		internal class AccessTokenCredential : Azure.Core.TokenCredential
		{
			private Azure.Core.AccessToken token;

			public AccessTokenCredential(string accessToken) : this(new Azure.Core.AccessToken(accessToken, DateTimeOffset.MinValue))
			{
			}

			public AccessTokenCredential(Azure.Core.AccessToken accessToken)
			{
				token = accessToken;
			}

			public override Azure.Core.AccessToken GetToken(Azure.Core.TokenRequestContext requestContext, System.Threading.CancellationToken cancellationToken)
			{
				return token;
			}

			public override System.Threading.Tasks.ValueTask<Azure.Core.AccessToken> GetTokenAsync(Azure.Core.TokenRequestContext requestContext, System.Threading.CancellationToken cancellationToken)
			{
				return new System.Threading.Tasks.ValueTask<Azure.Core.AccessToken>(token);
			}
		}

	    public static partial class PathLimiter
	    {
	        // Kept below the Windows 260-character MAX_PATH. GetUniqueFilePath's own maxPathLength
	        // is one less, so change the two together.
	        private const int MaxPathLength = 245;
	    }
    }
}
