using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using Xunit;

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// The upload jobs (modes 14, 15, 30-37). The edition list keeps only formats 0-20, so each
    /// test sets the window up as the start button's online branch does and calls the program's
    /// own entry for the mode.
    /// </summary>
    public class UploadTests : IClassFixture<Dovecot>
    {
        private static readonly string EwsRoot = StandIn("EWS_STANDIN_ROOT");
        private static readonly string GmailRoot = StandIn("GMAIL_STANDIN_ROOT");
        private readonly Dovecot server;

        public UploadTests(Dovecot server)
        {
            this.server = server;
            Environment.CurrentDirectory = Mail.NewFolder();
        }

        /// <summary>The Exchange and Gmail stand-ins keep their mailboxes in the folder that their variable names (read once per process).</summary>
        private static string StandIn(string variable)
        {
            string root = Mail.NewFolder();
            Environment.SetEnvironmentVariable(variable, root);
            return root;
        }

        /// <summary>
        /// Every stand-in folder as "mailbox/folder". Names are trimmed: the blank separator
        /// entries (CachedText541, 498, 499) add spaces to them.
        /// </summary>
        private static string[] EwsMailboxes()
        {
            return Directory.GetDirectories(EwsRoot).SelectMany(box => Directory.GetDirectories(box).Select(folder =>
                Uri.UnescapeDataString(Path.GetFileName(box)).Trim() + "/" + Path.GetFileName(folder).Trim())).ToArray();
        }

        private static string Source(params string[] names)
        {
            string source = Mail.NewFolder();
            foreach (string name in names) File.WriteAllText(Path.Combine(source, name + Mail.Ending), Mail.Message("Subject " + name));
            return source;
        }

        [Fact]
        public void Imap_upload_to_a_user_host_stores_the_messages_read_and_dated_in_the_named_folder()
        {
            string source = Source("m0", "m1");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending, "m1" + Mail.Ending);
                wizard.SignIn(Dovecot.User, Dovecot.Password, "127.0.0.1", server.Port.ToString());
                wizard.StartOnline(37, "Upload");
                // TryConnectImap logged in, so the MailBee route does the upload.
                Assert.Equal(1, wizard.Get<int>("connectionMode"));
                wizard.WaitForWorker();
                Assert.True(wizard.Control<TextBox>("userNameBox").Enabled);
            }
            using (var client = server.Connect(Dovecot.User))
            {
                IMailFolder folder = client.GetFolder("Upload");
                folder.Open(FolderAccess.ReadOnly);
                var items = folder.Fetch(0, -1, MessageSummaryItems.Envelope | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate);
                Assert.Equal(new[] { "Subject m0", "Subject m1" }, items.Select(i => i.Envelope.Subject).OrderBy(x => x));
                Assert.All(items, i => Assert.True(i.Flags.Value.HasFlag(MessageFlags.Seen)));
                Assert.All(items, i => Assert.Equal(new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero), i.InternalDate.Value));
            }
        }

        [Fact]
        public void Imap_upload_takes_the_Aspose_route_when_the_standard_folder_cannot_be_opened()
        {
            string source = Source("m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending);
                wizard.SignIn(Dovecot.NoSelectUser, Dovecot.Password, "127.0.0.1", server.Port.ToString());
                wizard.StartOnline(37, "Upload");
                // TryConnectImap cannot select the standard folder; GmailOption's probe only looks
                // it up, so the Aspose client does the upload.
                Assert.Equal(0, wizard.Get<int>("connectionMode"));
                wizard.WaitForWorker();
            }
            using (var client = server.Connect(Dovecot.NoSelectUser))
            {
                IMailFolder folder = client.GetFolder("Upload");
                folder.Open(FolderAccess.ReadOnly);
                var items = folder.Fetch(0, -1, MessageSummaryItems.Envelope | MessageSummaryItems.Flags);
                Assert.Equal("Subject m0", Assert.Single(items).Envelope.Subject);
                // The Aspose client appends without flags.
                Assert.False(items[0].Flags.Value.HasFlag(MessageFlags.Seen));
            }
        }

        [Fact]
        public void Imap_upload_through_Chilkat_stops_at_its_refused_licence_and_uploads_nothing()
        {
            string source = Source("m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending);
                wizard.SignIn(Dovecot.User, Dovecot.Password, "127.0.0.1", server.Port.ToString());
                wizard.Control<CheckBox>("pathCheckBox").Checked = true;
                int boxes = Wizard.BoxesAnswered;
                wizard.StartOnline(37, "Chilkat");
                Assert.Equal(1, Wizard.BoxesAnswered - boxes);
                Assert.Null(wizard.Get<Thread>("workerThread"));
                // The refused unlock returns without resetting the controls (IMAPOption); a
                // failed login would have reset them.
                Assert.False(wizard.Control<TextBox>("userNameBox").Enabled);
            }
            Assert.DoesNotContain("Chilkat", server.FolderNames(Dovecot.User));
        }

        [Fact]
        public void Gmail_api_import_signs_in_with_the_stored_token_and_imports_the_messages_under_the_output_label()
        {
            const string user = "gina@example.test";
            string source = Source("m0", "m1");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending, "m1" + Mail.Ending);
                wizard.SignIn(user, "");
                wizard.Control<CheckBox>("anonymousCheckBox").Checked = true;
                // Without a stored token the sign-in fails: a notice is shown, the controls are
                // reset and no worker starts.
                int boxes = Wizard.BoxesAnswered;
                wizard.StartOnline(34, "Refused");
                Assert.Null(wizard.Get<Thread>("workerThread"));
                Assert.True(Wizard.BoxesAnswered > boxes);
                Assert.Null(wizard.Get<object>("gmailService"));
                Assert.Empty(wizard.Get<System.Collections.IList>("addedAccounts"));
                Assert.True(wizard.Control<TextBox>("userNameBox").Enabled);
                Assert.True(wizard.Control<Button>("startButton").Enabled);

                // The token that a sign-in leaves in the program's token folder: the broker hands
                // the credential back without a browser.
                string token = Path.Combine(wizard.Get<string>("outputDirectory") + Wizard.Text("CachedText572"), "Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + user);
                File.WriteAllText(token, "{\"access_token\":\"a\",\"refresh_token\":\"r\",\"token_type\":\"Bearer\",\"expires_in\":3600}");
                try
                {
                    wizard.StartOnline(34, "Upload");
                    wizard.WaitForWorker();
                }
                finally
                {
                    File.Delete(token);
                }
                Assert.Equal(new[] { user }, wizard.Get<System.Collections.Generic.List<string>>("addedAccounts"));
            }
            string mailbox = Path.Combine(GmailRoot, Uri.EscapeDataString(user));
            string label = Assert.Single(Directory.GetDirectories(mailbox));
            Assert.Equal("Upload", Uri.UnescapeDataString(Path.GetFileName(label)));
            string[] imported = Directory.GetFiles(label);
            Assert.Equal(new[] { "Subject m0", "Subject m1" }, imported.Select(m => MimeKit.MimeMessage.Load(m).Subject).OrderBy(x => x));
            Assert.All(imported, m => Assert.Equal(new DateTime(2024, 1, 2, 10, 0, 0), File.GetLastWriteTimeUtc(m)));
        }

        [Fact]
        public void Graph_upload_without_a_Microsoft_sign_in_shows_a_message_and_resets_the_controls()
        {
            string source = Source("m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending);
                wizard.SignIn("someone@example.test", "pw");
                int boxes = Wizard.BoxesAnswered;
                wizard.StartOnline(30, "Upload");
                Assert.Equal(1, Wizard.BoxesAnswered - boxes);
                Assert.Null(wizard.Get<Thread>("workerThread"));
                Assert.Null(wizard.Get<object>("Client"));
                Assert.True(wizard.Control<TextBox>("userNameBox").Enabled);
                Assert.True(wizard.Control<ComboBox>("formatComboBox").Enabled);
            }
        }

        [Fact]
        public void Exchange_upload_signs_in_to_the_mailbox_and_creates_the_target_folder()
        {
            string source = Source("m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending);
                wizard.SignIn("carol@example.test", "pw", "exchange.test");
                wizard.StartOnline(32, "Carol");
                wizard.WaitForWorker();
                Assert.True(wizard.Control<TextBox>("userNameBox").Enabled);
                // A reconnect whose token refresh fails (no Microsoft sign-in here) leaves no
                // disposed client behind for the next file.
                wizard.Set("Client", Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(string.Empty, "carol@example.test", string.Empty));
                wizard.Call("ConnectToExchange");
                Assert.Null(wizard.Get<object>("Client"));
            }
            Assert.Contains("carol@example.test/Carol", EwsMailboxes());
            // The message itself is not uploaded on Linux: ConvertMailboxes2 cuts every source
            // path at its last '\\' (ServerTargetConversion) and skips the file when there is none, so
            // the uploaded item and its read flag (ConvertMessage) cannot be checked here.
        }

        [Fact]
        public void Admin_mapping_lists_the_source_top_folders_and_starts_with_the_mailbox_picked_in_the_row_menu()
        {
            foreach (string box in new[] { "dave@example.test", "erin@example.test" })
                Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(string.Empty, box, string.Empty).GetMailboxInfo();
            string source = Source("dave.m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "dave.m0" + Mail.Ending);
                wizard.SignIn("admin@example.test", "pw", "exchange.test");
                wizard.Control<CheckBox>("adminModeCheckBox").Checked = true;
                int boxes = Wizard.BoxesAnswered;
                wizard.StartOnline(32, "Mapped");
                // No worker yet: the mapping tab is shown with one row per source top folder,
                // matched to the mailbox named like it, and a menu entry per mailbox.
                Assert.Null(wizard.Get<Thread>("workerThread"));
                Assert.Equal(0, Wizard.BoxesAnswered - boxes);
                Assert.Same(wizard.Get<TabPage>("mappingTabPage"), wizard.Get<TabControl>("mainTabs").SelectedTab);
                DataGridView grid = wizard.Control<DataGridView>("fileGrid");
                Assert.Equal("dave.m0" + Mail.Ending, Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells[0].Value);
                Assert.Contains("dave@example.test", (string)grid.Rows[0].Cells[1].Value);
                ContextMenuStrip menu = wizard.Get<ContextMenuStrip>("gridContextMenu");
                wizard.Call("ShowRowContextMenu", grid, new DataGridViewCellEventArgs(2, 0));
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text.Contains("erin@example.test")).PerformClick();
                menu.Close();
                Assert.Contains("erin@example.test", (string)grid.Rows[0].Cells[1].Value);
                wizard.Click("nextButton");
                Assert.NotNull(wizard.Get<Thread>("workerThread"));
                wizard.WaitForWorker();

                // With 100 mailboxes or more, the search dialog is offered first; cancelled, every mailbox is listed.
                for (int i = 0; i < 100; i++) Directory.CreateDirectory(Path.Combine(EwsRoot, "box" + i));
                boxes = Wizard.BoxesAnswered;
                wizard.StartOnline(32, "Mapped");
                Assert.Equal(1, Wizard.BoxesAnswered - boxes);
                Assert.True(menu.Items.Count >= 103);
            }
            string[] mailboxes = EwsMailboxes();
            // The worker impersonated the mailbox picked in the menu and made the target folder in it.
            Assert.Contains("erin@example.test/Mapped", mailboxes);
            Assert.DoesNotContain(mailboxes, m => m.StartsWith("dave@example.test/Mapped"));
        }

        [Fact]
        public void Online_runs_do_not_start_without_their_sign_in_values_or_with_a_refused_login()
        {
            string source = Source("m0");
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, "m0" + Mail.Ending);
                string port = server.Port.ToString();
                string closedPort = Dovecot.FreePort().ToString();
                var cases = new (int Mode, string User, string Password, string Host, string Port, bool Gmail)[]
                {
                    (37, Dovecot.User, "", "127.0.0.1", port, false),
                    (37, Dovecot.User, Dovecot.Password, "127.0.0.1", "", false),
                    (37, Dovecot.User, Dovecot.Password, "", port, false),
                    (37, Dovecot.User, "wrong", "127.0.0.1", port, false),
                    (37, Dovecot.User, Dovecot.Password, "127.0.0.1", closedPort, false),
                    (34, "", "", "", "", true),
                    (32, "frank@example.test", "pw", "", "", false),
                    (30, "frank@example.test", "", "", "", false),
                };
                foreach (var c in cases)
                {
                    wizard.SignIn(c.User, c.Password, c.Host, c.Port);
                    wizard.Control<CheckBox>("anonymousCheckBox").Checked = c.Gmail;
                    int boxes = Wizard.BoxesAnswered;
                    wizard.StartOnline(c.Mode, "Refused");
                    Assert.True(Wizard.BoxesAnswered > boxes, "no message for case " + Array.IndexOf(cases, c));
                    Assert.Null(wizard.Get<Thread>("workerThread"));
                    Assert.True(wizard.Control<TextBox>("userNameBox").Enabled);
                }
            }
            Assert.DoesNotContain("Refused", server.FolderNames(Dovecot.User));
            Assert.DoesNotContain(EwsMailboxes(), m => m.StartsWith("frank@"));
        }
    }

    internal sealed partial class Wizard
    {
        /// <summary>Fills the sign-in fields of the online modes.</summary>
        public void SignIn(string user, string password, string host = "", string port = "")
        {
            Control<TextBox>("userNameBox").Text = user;
            Control<TextBox>("passwordBox").Text = password;
            Control<TextBox>("hostTextBox").Text = host;
            Control<TextBox>("portTextBox").Text = port;
        }

        /// <summary>
        /// What the start button does for an online mode (MainWindow.cs, online branch) with the
        /// custom name <paramref name="name"/>, then the worker's entry RunSelectedConversion.
        /// </summary>
        public void StartOnline(int mode, string name)
        {
            Set("ConversionMode", mode);
            Set("fileNamePrefix", name);
            Call("ResetSemaphores");
            Set("maxCount", (int)Control<NumericUpDown>("limitNumeric").Value);
            Set("collectEveryCount", (int)Control<NumericUpDown>("limitNumeric").Value);
            Call("StartTimer", Get<int>("selectedItemCount"));
            Set("desktopOutputPath", Mail.NewFolder());
            Control<TextBox>("outputPathTextBox").Text = name;
            Control<TextBox>("userNameBox").Enabled = false;
            Control<TextBox>("passwordBox").Enabled = false;
            Set("Client", null);
            Set("cancelRequested", false);
            Set("cancellationSource", new CancellationTokenSource());
            Control<ComboBox>("formatComboBox").Enabled = false;
            Call("RunSelectedConversion", null, null);
        }

        /// <summary>Waits until the upload worker, if one was started, has ended.</summary>
        public void WaitForWorker()
        {
            Thread worker = Get<Thread>("workerThread");
            Pump(() => worker == null || !worker.IsAlive, 120000);
        }
    }

    /// <summary>
    /// A dovecot IMAP server (Debian package dovecot-imapd) on 127.0.0.1 with two plain-text users,
    /// all of it in a temp folder.
    /// </summary>
    public sealed class Dovecot : IDisposable
    {
        public const string User = "ann";
        /// <summary>A user whose standard folder is listed but cannot be opened.</summary>
        public const string NoSelectUser = "bob";
        public const string Password = "secret";
        public readonly int Port;
        private readonly string root = Mail.NewFolder();
        private readonly string config;
        private readonly Process process;

        public Dovecot()
        {
            Port = FreePort();
            Directory.CreateDirectory(Path.Combine(root, "mail"));
            Process.Start("chmod", "-R 777 " + root).WaitForExit();
            File.WriteAllText(Path.Combine(root, "passwd"), User + ":{PLAIN}" + Password + "::::::nodelay\n" + NoSelectUser + ":{PLAIN}" + Password + "::::::nodelay\n");
            config = Path.Combine(root, "dovecot.conf");
            File.WriteAllText(config, string.Join("\n",
                "protocols = imap", "listen = 127.0.0.1", "base_dir = " + root + "/run", "state_dir = " + root + "/run",
                "log_path = " + root + "/log", "ssl = no", "disable_plaintext_auth = no", "auth_mechanisms = plain",
                "auth_failure_delay = 0", "login_trusted_networks = 127.0.0.0/8", "first_valid_uid = 1", "mail_location = maildir:" + root + "/mail/%u",
                "passdb {", " driver = passwd-file", " args = " + root + "/passwd", "}",
                "userdb {", " driver = static", " args = uid=65534 gid=65534 home=" + root + "/mail/%u", "}",
                "service imap-login {", " chroot =", " inet_listener imap {", "  address = 127.0.0.1", "  port = " + Port, " }",
                " inet_listener imaps {", "  port = 0", " }", "}", "service anvil {", " chroot =", " unix_listener anvil-auth-penalty {", "  mode = 0", " }", "}", ""));
            process = Process.Start(new ProcessStartInfo("dovecot", "-F -c " + config) { UseShellExecute = false });
            try
            {
                Wizard.Pump(() =>
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", Port)) return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }, 20000);
                // The login probes open the standard folder the string table names (TryConnectImap
                // selects CachedText567, GmailOption's probe looks up CachedText573); the users get it,
                // the second one with its folder closed to the server, so that it is listed but cannot be opened.
                var table = typeof(MainWindow).Assembly.GetType("App.Text.StringTable");
                foreach (string entry in new[] { "CachedText567", "CachedText573" })
                {
                    string name = (string)table.GetMethod(entry).Invoke(null, null);
                    Command(User, "CREATE \"" + name + "\"");
                    Command(NoSelectUser, "CREATE \"" + name + "\"");
                    Process.Start("chmod", "000 \"" + Path.Combine(root, "mail", NoSelectUser, "." + name) + "\"").WaitForExit();
                }
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Sends one IMAP command as the user (MailKit names no folder with its delimiter in it).</summary>
        private void Command(string user, string command)
        {
            using (var tcp = new TcpClient("127.0.0.1", Port))
            using (var reader = new StreamReader(tcp.GetStream()))
            using (var writer = new StreamWriter(tcp.GetStream()) { NewLine = "\r\n", AutoFlush = true })
            {
                reader.ReadLine();
                foreach (string line in new[] { "a LOGIN " + user + " " + Password, "b " + command, "c LOGOUT" })
                {
                    writer.WriteLine(line);
                    while (!reader.ReadLine().StartsWith(line.Substring(0, 2))) { }
                }
            }
        }

        /// <summary>A logged-in MailKit client.</summary>
        public MailKit.Net.Imap.ImapClient Connect(string user)
        {
            var client = new MailKit.Net.Imap.ImapClient();
            client.Connect("127.0.0.1", Port, MailKit.Security.SecureSocketOptions.None);
            client.Authenticate(user, Password);
            return client;
        }

        public string[] FolderNames(string user)
        {
            using (var client = Connect(user))
                return client.GetFolders(client.PersonalNamespaces[0]).Select(f => f.FullName).ToArray();
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on at the time of the call.</summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Process.Start("dovecot", "-c " + config + " stop").WaitForExit();
            if (!process.WaitForExit(10000)) process.Kill();
        }
    }
}
