using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using Xunit;
using Xunit.Abstractions;

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// The document and archive outputs. Formats 21-29 are beyond the edition's format list, so
    /// their tests call the program's worker after the forward button's set-up.
    /// </summary>
    public class DocumentFormatTests
    {
        private readonly ITestOutputHelper output;
        public DocumentFormatTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Format_22_writes_one_pdf_per_message_with_its_header_and_the_attachment_embedded()
        {
            string pdf = RunPdf(null);

            string text = PageText(pdf);
            Assert.Contains("First", text);
            Assert.Contains("ann@example.test", text);
            Assert.Contains("bob@example.test", text);
            Assert.Contains("notes.txt", text);
            // The body is cut out of the saved HTML by patterns from the string table; blank, they
            // keep nothing of it, so the body text is not checked. The trial watermark's text is a
            // string-table entry too (blank), so the stamp draws nothing that could be read back.
            using (PdfReader reader = new PdfReader(pdf))
            {
                PdfArray names = reader.Catalog.GetAsDict(PdfName.Names).GetAsDict(PdfName.Embeddedfiles).GetAsArray(PdfName.Names);
                Assert.Equal("notes.txt", names.GetAsString(0).ToUnicodeString());
                PdfDictionary spec = names.GetAsDict(1);
                PrStream file = (PrStream)PdfReader.GetPdfObject(spec.GetAsDict(new PdfName("EF")).Get(PdfName.F));
                Assert.Equal("attached text", Encoding.UTF8.GetString(PdfReader.GetStreamBytes(file)));
            }
        }

        [Fact]
        public void Format_22_header_options_leave_out_the_ticked_lines()
        {
            // Sender and subject ticked off; the recipient line stays.
            string text = PageText(RunPdf(w =>
            {
                w.Control<CheckBox>("contactsCheckBox").Checked = true;
                w.Control<CheckBox>("extractFromBody").Checked = true;
            }));
            Assert.DoesNotContain("ann@example.test", text);
            Assert.DoesNotContain("First", text);
            Assert.Contains("bob@example.test", text);
        }

        [Fact]
        public void Format_24_keeps_the_eml_files_when_the_tar_component_refuses_its_key()
        {
            string source = Mail.Pick(Mail.Message("First"));
            string outDir = Path.Combine(Mail.NewFolder(), "out");
            Environment.CurrentDirectory = Mail.NewFolder();
            string archive = null, work = null;
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                wizard.RunWorker(24, "ExportMboxToTarGz", outDir, w =>
                {
                    w.NameByNumber();
                    // As the forward button does for format 24 (MainWindow.cs): the archive path, and
                    // the work folder the EML files go to.
                    archive = outDir + Wizard.Text("CachedString16") + DateTime.Now.ToString(Wizard.Text("CachedString95")) + Wizard.Text("CachedString96");
                    w.Set("archivePath", archive);
                    work = outDir + Wizard.Text("CachedString97");
                    w.Control<TextBox>("outputPathTextBox").Text = work;
                });
            }
            // UnlockComponent refuses, so no archive is written and the work folder is not deleted.
            Assert.False(File.Exists(archive));
            string eml = Path.Combine(work, "1" + Mail.Ending);
            Assert.Equal("First", MimeKit.MimeMessage.Load(eml).Subject);
            Assert.Equal(new DateTime(2024, 1, 2, 10, 0, 0, DateTimeKind.Utc), File.GetLastWriteTimeUtc(eml));
        }

        [Fact]
        public void Format_28_builds_the_package_folder_and_keeps_it_when_the_zip_component_refuses_its_key()
        {
            string source = Mail.Pick(Mail.Message("First"), Mail.Message("Second"));
            string parent = Mail.NewFolder();
            string outDir = Path.Combine(parent, "out");
            Environment.CurrentDirectory = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                wizard.RunWorker(28, "ExportMailboxesToZip", outDir);
            }
            // The record lists the package's items in the order they were made (the mbox once per
            // picked file); its names are output path + blank table texts, so all lie beside it.
            string[] record = File.ReadAllLines(Path.Combine(parent, ".opim")).Distinct().ToArray();
            Assert.Equal(new[] { "Text", "Directory", "Info", "PkgInfo", "Directory", "MBox" }, record.Select(line => line.Split('\t')[0]));
            // The messages go to the mailbox folder's path + the mbox ending (ExportState; the
            // recorded name, cut at a backslash in ReadFolderStructure, differs on Linux paths).
            string mbox = outDir + Wizard.Text("CachedText870") + Wizard.Text("CachedText853");
            using (FileStream stream = File.OpenRead(mbox))
            {
                MimeKit.MimeParser parser = new MimeKit.MimeParser(stream, MimeKit.MimeFormat.Mbox);
                Assert.Equal(new[] { "First", "Second" }, new[] { parser.ParseMessage().Subject, parser.ParseMessage().Subject }.OrderBy(x => x));
            }
            // UnlockComponent refuses: no zip, and the package folder stays.
            Assert.False(File.Exists(outDir + Wizard.Text("CachedText871")));
            Assert.True(Directory.Exists(outDir));
        }

        /// <summary>Runs format 22 over one message with an attached file; returns the PDF's path.</summary>
        private static string RunPdf(Action<Wizard> options)
        {
            string source = Mail.Pick(Mail.WithAttachment("First", "notes.txt", "attached text"));
            string outDir = Path.Combine(Mail.NewFolder(), "out");
            Environment.CurrentDirectory = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.GoToOptions(source, Mail.Picked(source));
                string temp = wizard.Get<string>("tempFolder");
                Directory.CreateDirectory(temp);
                try
                {
                    wizard.RunWorker(22, "ConvertMboxesMode5", outDir, w =>
                    {
                        w.NameByNumber();
                        options?.Invoke(w);
                    });
                }
                finally
                {
                    Directory.Delete(temp, true);
                }
            }
            // Naming pattern 10 names it after the item number; the ending is blank.
            string pdf = Path.Combine(outDir, "1");
            Assert.True(File.Exists(pdf));
            return pdf;
        }

        /// <summary>The text the page draws (the stand-in writes plain WinAnsi strings, uncompressed).</summary>
        private static string PageText(string pdf)
        {
            using (PdfReader reader = new PdfReader(pdf))
            {
                string content = Encoding.GetEncoding(28591).GetString(reader.GetPageContent(1));
                return string.Concat(System.Text.RegularExpressions.Regex.Matches(content, @"\((.*)\) ?Tj").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
            }
        }
    }
    internal sealed partial class Wizard
    {
        /// <summary>Picks naming pattern 10 (the item number), which names outputs despite the blank table.</summary>
        public void NameByNumber() => Control<ComboBox>("formatCombo").SelectedIndex = 10;
    }
}
