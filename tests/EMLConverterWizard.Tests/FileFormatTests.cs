using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MimeKit;
using Xunit;

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// The mail-file output formats, driven through the window with picked files: each run's
    /// files are read back with MimeKit, MsgReader or SharpZipLib.
    /// </summary>
    public class FileFormatTests
    {
        /// <summary>Job 15: format 0 writes the store file at the output path with the message in it.</summary>
        [Fact]
        public void Format_0_writes_a_store_holding_the_message()
        {
            string store = Path.Combine(Mail.NewFolder(), "out.pst");
            // One picked file: with '/' paths every file takes the default-folder branch
            // (ConvertMailboxes), whose second CreatePredefinedFolder throws, so only the first
            // picked file reaches the store.
            Convert(0, store, null, Mail.Message("First"));
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(store))
            {
                var entry = Assert.Single(archive.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>(), e => e.IsFile && e.Size > 0 && e.Name.EndsWith(".eml"));
                using (Stream stream = archive.GetInputStream(entry))
                    Assert.Equal("First", MimeMessage.Load(stream).Subject);
            }
        }

        /// <summary>Job 16: format 1 writes one MSG file per message.</summary>
        [Fact]
        public void Format_1_writes_one_msg_per_message()
        {
            string outDir = Convert(1, null, Pattern(1), Mail.Message("First"), Mail.Message("Second", body: "Second body."));
            string[] files = Directory.GetFiles(outDir);
            Assert.Equal(2, files.Length);
            string second = files.Single(f => Path.GetFileName(f).StartsWith("Second"));
            using (var msg = new MsgReader.Outlook.Storage.Message(second))
            {
                Assert.Equal("Second", msg.Subject);
                Assert.Equal("ann@example.test", msg.Sender.Email);
                Assert.Contains("Second body.", msg.BodyText);
            }
        }

        /// <summary>Job 17: formats 2, 11 and 3 write one EML file per message.</summary>
        [Fact]
        public void Formats_2_11_and_3_write_one_eml_per_message()
        {
            string source = Mail.Pick(Mail.Message("First"), Mail.Message("Second"));
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                foreach (int format in new[] { 2, 11, 3 })
                {
                    string outDir = Mail.NewFolder();
                    wizard.Run(format, outDir, Pattern(1));
                    string[] subjects = Directory.GetFiles(outDir).Select(f => MimeMessage.Load(f).Subject).OrderBy(s => s).ToArray();
                    Assert.Equal(new[] { "First", "Second" }, subjects);
                }
            }
        }

        /// <summary>Job 18: format 4 writes the header and body as text and saves the attachment beside it.</summary>
        [Fact]
        public void Format_4_writes_text_files_and_saves_attachments()
        {
            string outDir = Convert(4, null, Pattern(1), Mail.WithAttachment("Report", "notes.txt", "attached text"));
            string text = File.ReadAllText(Assert.Single(Directory.GetFiles(outDir)));
            Assert.Contains("Report", text);
            Assert.Contains("ann@example.test", text);
            Assert.Contains("Hello there.", text);
            Assert.Contains("notes.txt", text);
            // The attachments folder is the output path plus a blank placeholder name, so the
            // attachment lands beside the output folder.
            string attachment = Assert.Single(Beside(outDir), f => f.EndsWith("notes.txt"));
            Assert.Equal("attached text", File.ReadAllText(attachment));
        }

        /// <summary>Job 19: format 5 writes the picked folder's messages into one mboxrd file.</summary>
        [Fact]
        public void Format_5_writes_one_mboxrd_file_per_source_folder()
        {
            string outDir = Convert(5, null, null, Mail.Message("First"), Mail.Message("Second", body: "From here on.\r\nBye."));
            // The file is named from the output path, a separator and the folder's last
            // backslash segment, which a '/' path does not have.
            string mbox = Assert.Single(Beside(outDir));
            var messages = new List<MimeMessage>();
            using (FileStream stream = File.OpenRead(mbox))
            {
                var parser = new MimeParser(stream, MimeFormat.Mbox);
                while (!parser.IsEndOfStream) messages.Add(parser.ParseMessage());
            }
            Assert.Equal(new[] { "First", "Second" }, messages.Select(m => m.Subject).OrderBy(s => s).ToArray());
            Assert.Contains(">From here on.", File.ReadAllText(mbox));
        }

        /// <summary>Job 20: format 7 writes one MHTML file per message.</summary>
        [Fact]
        public void Format_7_writes_one_mhtml_per_message()
        {
            // Format 6 (HTML) cannot run under the blank string table: ConvertMessage
            // replaces an empty placeholder text, which throws for every message.
            string outDir = Convert(7, null, Pattern(1), Mail.Message("First", body: "Plain words."));
            MimeMessage mhtml = MimeMessage.Load(Assert.Single(Directory.GetFiles(outDir)));
            Assert.Equal("First", mhtml.Subject);
            Assert.IsType<MultipartRelated>(mhtml.Body);
            Assert.Contains("Plain words.", mhtml.HtmlBody);
        }

        /// <summary>Job 30: format 25 (behind the edition list) copies each message named by number, pattern name and size.</summary>
        [Fact]
        public void Format_25_writes_eml_copies_named_by_number_pattern_and_size()
        {
            string source = Mail.Pick(Mail.Message("First"), Mail.Message("Second"));
            string outDir = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                // Format 25's run set-up is format 2's page with a naming pattern.
                wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 2;
                Pattern(1)(wizard);
                wizard.RunWorker(25, "ExportMailboxesTypeSixteen", outDir);
            }
            string[] copies = Beside(outDir).ToArray();
            Assert.Equal(2, copies.Length);
            foreach (string copy in copies)
            {
                string[] parts = Path.GetFileName(copy).Substring(Path.GetFileName(outDir).Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string subject = MimeMessage.Load(copy).Subject;
                Assert.Equal(subject == "First" ? "1" : "2", parts[0]);
                Assert.Equal(subject, parts[1]);
                Assert.Equal(new FileInfo(copy).Length.ToString(), parts.Last());
            }
        }

        /// <summary>Naming patterns of formatCombo, as BuildOutputFileName applies them to the written files.</summary>
        [Fact]
        public void The_naming_patterns_build_the_file_names_from_subject_sender_date_and_number()
        {
            string source = Mail.Pick(Mail.Message("Budget"));
            var expected = new Dictionary<int, string>
            {
                { 1, "Budget 2 1 2024" },
                { 2, "_Ann Sender_ _ann@example.test_ Budget 2024 1 2" },
                { 4, "2 1 2024 _Ann Sender_ _ann@example.test_ Budget" },
                { 8, "1 2 2024 Budget _Ann Sender_ _ann@example.test_" },
                { 10, "1" },
            };
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                foreach (KeyValuePair<int, string> pattern in expected)
                {
                    string outDir = Mail.NewFolder();
                    wizard.Run(2, outDir, Pattern(pattern.Key));
                    string name = Path.GetFileName(Assert.Single(Directory.GetFiles(outDir)));
                    Assert.Equal(pattern.Value, string.Join(" ", name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
                }
            }
        }

        /// <summary>The subject, sender, recipient and date filters each drop the message that fails them.</summary>
        [Fact]
        public void The_filters_drop_messages_that_do_not_match()
        {
            string outDir = Convert(2, null, w =>
            {
                Pattern(1)(w);
                w.Control<CheckBox>("advancedCheck").Checked = true;
                w.Control<CheckBox>("ccCheckBox").Checked = true;
                w.Control<TextBox>("subjectFilterBox").Text = "KEEP";
                w.Control<CheckBox>("dateCheck").Checked = true;
                w.Control<TextBox>("fromTextBox").Text = "ann@";
                w.Control<CheckBox>("attachmentsCheck").Checked = true;
                w.Control<TextBox>("bodyTextBox").Text = "bob";
                w.Control<CheckBox>("dateCheckBox").Checked = true;
                w.Control<DateTimePicker>("startDatePicker").Value = new DateTime(2024, 1, 1);
                w.Control<DateTimePicker>("endDatePicker").Value = new DateTime(2024, 2, 1);
            },
                Mail.Message("keep this"),
                Mail.Message("other subject"),
                Mail.Message("keep sender", from: "Carl <carl@example.test>"),
                Mail.Message("keep recipient", to: "Dora <dora@example.test>"),
                Mail.Message("keep date", date: "Fri, 02 Feb 2024 10:00:00 +0000"));
            Assert.Equal("keep this", MimeMessage.Load(Assert.Single(Directory.GetFiles(outDir))).Subject);

            // A subject rule holding a character that the subject loses to '_' still matches.
            outDir = Convert(2, null, w =>
            {
                Pattern(1)(w);
                w.Control<CheckBox>("advancedCheck").Checked = true;
                w.Control<CheckBox>("ccCheckBox").Checked = true;
                w.Control<TextBox>("subjectFilterBox").Text = "Re: keep";
            }, Mail.Message("Re: keep this"), Mail.Message("Re keep that"));
            Assert.Equal("Re: keep this", MimeMessage.Load(Assert.Single(Directory.GetFiles(outDir))).Subject);
        }

        /// <summary>A message that fails is tried again on two more passes and then listed; the good one is written once.</summary>
        [Fact]
        public void A_failing_message_is_retried_on_two_more_passes()
        {
            string source = Mail.Pick(Mail.Message("Good"), string.Empty);
            string bad = Path.Combine(source, Mail.Picked(source)[1]);
            string outDir = Mail.NewFolder();
            string logFolder;
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                wizard.Run(2, outDir, Pattern(1));
                logFolder = wizard.Get<string>("outputDirectory");
            }
            Assert.Equal("Good", MimeMessage.Load(Assert.Single(Directory.GetFiles(outDir))).Subject);
            // Passes 2 and 3 log the path followed by the error; the end of the run lists it once more.
            string[] lines = Directory.GetFiles(logFolder).Where(f => Path.GetFileName(f).Trim().Length == 0)
                .SelectMany(File.ReadAllLines).Where(l => l.Contains(bad)).ToArray();
            Assert.Equal(2, lines.Count(l => l.Substring(l.IndexOf(bad) + bad.Length).Trim().Length > 0));
        }

        /// <summary>Picks a naming pattern in formatCombo.</summary>
        private static Action<Wizard> Pattern(int index) => w => w.Control<ComboBox>("formatCombo").SelectedIndex = index;

        /// <summary>Picks the messages as files, runs the format into a new folder (or the given path) and returns the output path.</summary>
        private static string Convert(int format, string output, Action<Wizard> options, params string[] messages)
        {
            string source = Mail.Pick(messages);
            output = output ?? Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                wizard.Run(format, output, options);
            }
            return output;
        }


        /// <summary>What was written beside the folder: paths that start with its path.</summary>
        private static IEnumerable<string> Beside(string folder) =>
            Directory.GetFileSystemEntries(Path.GetDirectoryName(folder), Path.GetFileName(folder) + "*").Where(p => p != folder);
    }
}
