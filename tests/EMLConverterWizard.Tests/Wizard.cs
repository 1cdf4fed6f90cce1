using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EMLConverterWizard;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// Drives the real MainWindow the way a user does: the window is shown, its handlers are
    /// called as the controls would call them, and every message box it opens is answered with
    /// <see cref="Answer"/> and counted.
    /// </summary>
    internal sealed partial class Wizard : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>The dialogs whose answer is queued and not yet given.</summary>
        private static readonly HashSet<Form> answering = new HashSet<Form>();
        /// <summary>While <see cref="Watch"/> runs: the captions of the dialogs answered, and its handler.</summary>
        private static List<string> watchSeen;
        private static Action<Form> watchHandle;

        /// <summary>The answer given to the next message boxes.</summary>
        public static DialogResult Answer = DialogResult.No;
        /// <summary>How many dialogs were answered.</summary>
        public static int BoxesAnswered;
        /// <summary>The file names a file dialog is given, in the folder it opens in; null cancels it.</summary>
        public static string[] FilesToPick;

        public readonly MainWindow Window;
        private readonly System.Windows.Forms.Timer answerer;

        public Wizard()
        {
            answerer = AnswerDialogs();
            Answer = DialogResult.No;
            Window = new MainWindow();
            Window.Show();
            Pump(() => Get<int>("wizardStep") == 1);
        }

        /// <summary>
        /// Starts a timer in this thread's message loop that answers the open dialogs
        /// (<see cref="AnswerOpenDialogs"/>). Disposing the timer stops it.
        /// </summary>
        public static System.Windows.Forms.Timer AnswerDialogs()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 10 };
            timer.Tick += (sender, e) => AnswerOpenDialogs();
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Answers each modal dialog other than the program's main windows once, on the dialog's own
        /// thread: a file dialog with <see cref="FilesToPick"/> when set, any other with
        /// <see cref="Answer"/>, both as they are when the dialog is first seen.
        /// </summary>
        private static void AnswerOpenDialogs()
        {
            List<Form> forms = CopyOpenForms();
            // A worker's window opened or closed meanwhile; the next call sees it.
            if (forms == null) return;
            foreach (Form form in forms)
            {
                if (form is MainWindow || !form.Modal || form.DialogResult != DialogResult.None) continue;
                lock (answering) if (!answering.Add(form)) continue;
                Interlocked.Increment(ref BoxesAnswered);
                List<System.Windows.Forms.Control> all = new List<System.Windows.Forms.Control>();
                Collect(form, all);
                watchSeen?.Add(string.Join("|", all.OfType<Button>().Select(b => b.Text)));
                DialogResult answer = Answer;
                string[] files = FilesToPick;
                Action<Form> handle = watchHandle;
                // Queued, so that a dialog the answer opens is answered by a later call.
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (handle != null) handle(form);
                        else if (files != null && form.GetType().DeclaringType == typeof(CommonDialog)) PickInFileDialog(form, files);
                        else form.DialogResult = answer;
                    }
                    catch
                    {
                        form.DialogResult = answer;
                    }
                    finally
                    {
                        lock (answering) answering.Remove(form);
                    }
                }));
            }
        }

        /// <summary>Types the names into the file dialog's name box and presses its open button.</summary>
        private static void PickInFileDialog(Form dialog, string[] names)
        {
            List<System.Windows.Forms.Control> controls = new List<System.Windows.Forms.Control>();
            Collect(dialog, controls);
            ComboBox nameBox = controls.Find(c => c is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDown && box.GetType() == typeof(ComboBox)) as ComboBox;
            nameBox.Text = names.Length == 1 ? names[0] : "\"" + string.Join("\" \"", names) + "\"";
            // Mono's file dialog holds its cancel button first and its open button second.
            Button open = (Button)controls.FindAll(c => c is Button)[1];
            open.PerformClick();
            // A name the dialog refused leaves it open: it is cancelled rather than left waiting.
            if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Cancel;
        }

        private static void Collect(System.Windows.Forms.Control parent, List<System.Windows.Forms.Control> all)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                all.Add(child);
                Collect(child, all);
            }
        }

        /// <summary>Whether a window that another thread made is open, or the list changed as it was read.</summary>
        private static bool WorkerWindowOpen() => CopyOpenForms()?.Any(form => form.InvokeRequired) ?? true;

        /// <summary>The open forms, or null when a worker's window opened or closed while they were read.</summary>
        private static List<Form> CopyOpenForms()
        {
            List<Form> forms = new List<Form>();
            try
            {
                foreach (Form form in Application.OpenForms) forms.Add(form);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return forms;
        }

        public T Get<T>(string name) => (T)Field(name).GetValue(Window);

        public void Set(string name, object value) => Field(name).SetValue(Window, value);

        public T Control<T>(string name) where T : System.Windows.Forms.Control => Get<T>(name);

        public object Call(string name, params object[] args)
        {
            try
            {
                return typeof(MainWindow).GetMethod(name, Members).Invoke(Window, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Clicks a control through its Click handlers.</summary>
        public void Click(string buttonName) => Control<Button>(buttonName).PerformClick();

        private static FieldInfo Field(string name)
        {
            for (Type type = typeof(MainWindow); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null) return field;
            }
            throw new MissingFieldException(typeof(MainWindow).Name, name);
        }

        /// <summary>
        /// Runs the message loop until the condition holds, failing after the timeout. While a
        /// worker thread has a window of its own open (the program's closing notices), this thread
        /// only answers its dialogs: Mono's WinForms is not thread-safe, and the worker's modal loop
        /// makes this thread's windows repaint while it works on them, which corrupts the heap.
        /// </summary>
        public static void Pump(Func<bool> until, int timeoutMs = 60000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                if (WorkerWindowOpen()) AnswerOpenDialogs();
                else Application.DoEvents();
                Thread.Sleep(10);
                if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException("The window did not get there in time.");
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Walks the wizard from step 1 to step 4 with the given source folder, ticking every
        /// node of the scanned tree. With file names, they are picked in that folder through the
        /// pick-files button first, and the folder is typed into the source box, as the code
        /// finds no folder in a path without backslashes.
        /// </summary>
        public void GoToOptions(string sourceFolder, params string[] pickedFiles)
        {
            Click("startButton");
            if (pickedFiles.Length > 0)
            {
                Get<OpenFileDialog>("openMboxDialog").InitialDirectory = sourceFolder;
                FilesToPick = pickedFiles;
                try
                {
                    Click("browseFilesButton");
                }
                finally
                {
                    FilesToPick = null;
                }
            }
            Control<TextBox>("folderTextBox").Text = sourceFolder;
            Click("startButton");
            Pump(() => !Control<GroupBox>("loadingGroup").Visible && Control<TreeView>("folderTree").Nodes.Count > 0);
            foreach (TreeNode node in Control<TreeView>("folderTree").Nodes) CheckAll(node);
            Click("startButton");
            Assert.Equal(4, Get<int>("wizardStep"));
        }

        private static void CheckAll(TreeNode node)
        {
            node.Checked = true;
            foreach (TreeNode child in node.Nodes) CheckAll(child);
        }

        /// <summary>Selects an output format, sets the output folder and starts the run, then waits for its end.</summary>
        public void Run(int format, string outputFolder, Action<Wizard> options = null)
        {
            Control<ComboBox>("formatComboBox").SelectedIndex = format;
            Control<TextBox>("outputPathTextBox").Text = outputFolder;
            options?.Invoke(this);
            Click("startButton");
            // The worker clears its field before its closing message boxes, so the thread itself
            // is waited for; online formats run on scanWorker, which starts the thread later.
            Thread worker = Get<Thread>("workerThread");
            Pump(() => (worker = Get<Thread>("workerThread") ?? worker) == null ? !Get<System.ComponentModel.BackgroundWorker>("scanWorker").IsBusy
                : !worker.IsAlive && !Get<System.ComponentModel.BackgroundWorker>("scanWorker").IsBusy, 300000);
        }

        /// <summary>
        /// For a format the edition list removed: does what the forward button does before it
        /// starts a worker (MainWindow.cs), then runs the program's worker for the format on its
        /// own thread and waits for its end.
        /// </summary>
        public void RunWorker(int format, string worker, string outputFolder, Action<Wizard> options = null)
        {
            Set("ConversionMode", format);
            Control<TextBox>("outputPathTextBox").Text = outputFolder;
            options?.Invoke(this);
            Set("rootPrefix", Get<string>("strSourceDirectory"));
            Call("ResetSemaphores");
            Set("maxCount", (int)Control<NumericUpDown>("limitNumeric").Value);
            Set("collectEveryCount", (int)Control<NumericUpDown>("limitNumeric").Value);
            Directory.CreateDirectory(Control<TextBox>("outputPathTextBox").Text);
            Set("cancelRequested", false);
            Set("cancellationSource", new CancellationTokenSource());
            Thread thread = new Thread(() => Call(worker));
            Set("workerThread", thread);
            thread.Start();
            Pump(() => !thread.IsAlive, 120000);
        }

        /// <summary>The value of a string-table accessor, as the program gets it.</summary>
        public static string Text(string accessor) => (string)typeof(MainWindow).Assembly.GetType("App.Text.StringTable").GetMethod(accessor).Invoke(null, null);

        public void Dispose()
        {
            // The shared source setting outlives the window; Mono keeps a disposed box's binding.
            Control<TextBox>("folderTextBox").DataBindings.Clear();
            Window.Dispose();
            Application.DoEvents();
            answerer.Dispose();
        }
    }

    /// <summary>Source folders of mail files for the tests.</summary>
    internal static partial class Mail
    {
        /// <summary>
        /// The blank string-table placeholder makes the mail file endings four, five and seven
        /// spaces, so the test files end with four spaces.
        /// </summary>
        public const string Ending = "    ";

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "emlwiz-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string Message(string subject, string from = "Ann Sender <ann@example.test>", string to = "Bob <bob@example.test>", string body = "Hello there.", string date = "Tue, 02 Jan 2024 10:00:00 +0000")
        {
            return "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nDate: " + date
                + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@example.test>\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n";
        }

        /// <summary>Writes the messages as m0, m1 … with the mail ending into a new folder.</summary>
        public static string Pick(params string[] messages)
        {
            string folder = NewFolder();
            for (int i = 0; i < messages.Length; i++) File.WriteAllText(Path.Combine(folder, "m" + i + Ending), messages[i]);
            return folder;
        }

        /// <summary>The file names in the folder, in name order.</summary>
        public static string[] Picked(string folder) => Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();

        /// <summary>A message with a text body and one attached file.</summary>
        public static string WithAttachment(string subject, string fileName, string content)
        {
            return "From: Ann Sender <ann@example.test>\r\nTo: Bob <bob@example.test>\r\nSubject: " + subject
                + "\r\nDate: Tue, 02 Jan 2024 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n"
                + "--b1\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nHello there.\r\n"
                + "--b1\r\nContent-Type: text/plain; name=\"" + fileName + "\"\r\nContent-Disposition: attachment; filename=\"" + fileName
                + "\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" + Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) + "\r\n--b1--\r\n";
        }
    }
}
