using Aspose.Email.Clients;
using Aspose.Email.Storage.Pst;
using Interop.NOTESLib;
using MailBee.ImapMail;
using MailBee.Mime;
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Net;                                       // For ServicePointManager
using System.Linq;                                      // For .Where() method
using Chilkat;                                          // Chilkat.Imap
using MailBee;
using System.Text.RegularExpressions;                   // For Regex.IsMatch
using Aspose.Email.Storage.Mbox;                        // Aspose.Email MBOX API import addition for Aspose.Email v24.2.0 and forward.
using Mail = MailBee.ImapMail.Mail;                     // MailBee.ImapMail.Mail is too long, this allows Mail instead.
using Attachment = MailBee.ImapMail.Attachment;         // MailBee.ImapMail.Attachment is too long, this allows Attachment instead.
using Imap = MailBee.ImapMail.Imap;                     // MailBee.ImapMail.Imap is too long, this allows Imap instead.
using Google.Apis.Gmail.v1;                             // Import library GmailService and members.
using Google.Apis.Services;                             // BaseClientService.Initializer
using Google.Apis.Auth.OAuth2;                          // GoogleWebAuthorizationBroker.AuthorizeAsync
using Google.Apis.Gmail.v1.Data;                        // Message, MessagePart, MessagePartBody, MessagePartHeader
using Thread = System.Threading.Thread;					// Added for chunked attachment download, progress, cancel and to avoid using System.Threading.Thread in the retrieval task.
using System.Threading;									// Added for chunked attachment download, progress, cancel and to avoid using System.Threading.Thread in the retrieval task.
using iTextSharp.text.pdf; 								// PdfReader, PdfContentStreamProcessor, DocumentFont
using iTextSharp.text.xml;								// XMLWorker
using iTextSharp.text;									// For Document, PdfWriter
using iTextSharp.text.io;								// For RandomAccessSourceFactory
using Environment = System.Environment;					// Using the assembly Environment as. Using System.Environment causes a conflict with PdfReader
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.MicrosoftExchange;
using Aspose.Pdf.Text; 									// For TextFragmentAbsorber
using System.Web.Http;
using System.Net.Http;                                  // For HttpClient
using Google.Apis.Util;                                 // For the Google.Apis.Util namespace in the Google API library
using Google.Apis.PeopleService.v1;                     // For the Google People API library
using Microsoft.Graph;                                  // For Microsoft Graph API library
using Microsoft.Identity.Client;                        // For Microsoft OAuth
using System.Security.Cryptography.X509Certificates;    // Certificate Validation Callback
using System.Net.Security;          // Certificate Validation Callback
using Azure.Identity;               // Certificate Validation Callback
using System.Media;
using Aspose.Email.Exchange;
using DocumentFormat.OpenXml.Drawing.Charts;
using Microsoft.Graph.Models.Security;
using Microsoft.Kiota.Abstractions;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        public static partial class PathLimiter
        {
            public static string EnsureMaxPath(string folderPath, string fileName, string strLogDirectoryPath, bool writeLog = false)
            {
                try
                {
                    // These throws land in the catch below, so callers get an empty string instead
                    // of an exception for blank input, and the same happens for any other failure
                    // in this method.
                    if (string.IsNullOrWhiteSpace(folderPath))
                        throw new ArgumentException("Folder path cannot be null or empty.", nameof(folderPath));
                    if (string.IsNullOrWhiteSpace(fileName))
                        throw new ArgumentException("File name cannot be null or empty.", nameof(fileName));
                    // Normalize folder path.
                    string normalizedFolderPath = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    // Sanitize file name.
                    string sanitizedFileName = SanitizeFileName(fileName);
                    // Combine path and file name.
                    string fullPath = Path.Combine(normalizedFolderPath, sanitizedFileName);
                    // Check if the path exceeds the maximum allowed length.
                    if (fullPath.Length <= MaxPathLength)
                    {
                        // Ensure the directory exists.
                        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                        // Short enough already, so only duplicate handling applies and no
                        // shortening is logged.
                        return GetUniqueFilePath(fullPath, strLogDirectoryPath, writeLog);
                    }
                    // Path exceeds the maximum length, so shorten it.
                    int maxFolderLength = MaxPathLength - 1 - sanitizedFileName.Length;
                    // Zero makes TruncatePathToLength return only the drive root, such as "C:", or
                    // the path unchanged when it has no root.
                    if (maxFolderLength < 0)
                        maxFolderLength = 0;    // If file name is longer than the max path, folder path will be set to a very short path.
                    string shortenedFolderPath = TruncatePathToLength(normalizedFolderPath, maxFolderLength);
                    if (shortenedFolderPath.EndsWith(Path.VolumeSeparatorChar.ToString()))
                        shortenedFolderPath += Path.DirectorySeparatorChar;
                    // Calculate the maximum allowed file name length based on the shortened folder path.
                    int maxFileNameLength = MaxPathLength - 1 - shortenedFolderPath.Length;
                    if (maxFileNameLength < 1)
                        maxFileNameLength = 1;  // Ensure at least one character to form a valid path.
                    // Truncate the file name while preserving the extension.
                    string truncatedFileName = TruncateFileName(sanitizedFileName, maxFileNameLength);
                    string finalPath = Path.Combine(shortenedFolderPath, truncatedFileName);
                    // Recalculate the maximum allowed file name length based on the shortened folder path.
                    if (finalPath.Length > MaxPathLength)
                    {
                        // This is a second pass with the same budget, measured against the
                        // shortened folder.
                        maxFileNameLength = Math.Max(1, MaxPathLength - 1 - shortenedFolderPath.Length);
                        truncatedFileName = TruncateFileName(truncatedFileName, maxFileNameLength);
                        finalPath = Path.Combine(shortenedFolderPath, truncatedFileName);
                        // If still too long, try shortening the folder path more.
                        if (finalPath.Length > MaxPathLength)
                        {
                            // Get the root of the folder path (for example, C:\).
                            string root = Path.GetPathRoot(shortenedFolderPath) ?? @"\";
                            // If the root is empty, treat it as the drive root.
                            shortenedFolderPath = root.Length == 0 ? @"\" : root;
                            // Adjust the file name to fit.
                            maxFileNameLength = Math.Max(1, MaxPathLength - 1 - shortenedFolderPath.Length);
                            truncatedFileName = TruncateFileName(truncatedFileName, maxFileNameLength);
                            finalPath = Path.Combine(shortenedFolderPath, truncatedFileName);
                        }
                    }
                    // Ensure the directory exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(finalPath));
                    // Apply duplicate file name handling
                    finalPath = GetUniqueFilePath(finalPath, strLogDirectoryPath, writeLog);
                    // The logged original path is the sanitized path as it was before shortening,
                    // so both forms appear side by side.
                    if (writeLog)
                    {
                        // Log the path shortening operation.
                        AppendLogLine("Original Path: " + Path.Combine(normalizedFolderPath, sanitizedFileName) +
                            "\r\nShortened Path: " + finalPath +
                            "\r\n" + $"Shortened directory path length: {shortenedFolderPath.Length}\r\nShortened file name path length: {Path.GetFileName(finalPath).Length}", strLogDirectoryPath);
                    }
                    // The directory already exists and the name has been made unique, but nothing
                    // creates the file here, so two calls can still return the same path.
                    return finalPath;
                }
                catch
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns the path unchanged when it is free; otherwise it adds "_N" and then falls
            /// back to a GUID fragment, keeping the result within about 245 characters.
            /// </summary>
            private static string GetUniqueFilePath(string originalPath, string strLogDirectoryPath, bool writeLog = false)
            {
                // A path that is not taken yet is returned unchanged, without a log entry.
                if (!File.Exists(originalPath))
                    return originalPath;
                string directory = Path.GetDirectoryName(originalPath);
                string fileName = Path.GetFileNameWithoutExtension(originalPath);
                string extension = Path.GetExtension(originalPath);
                const int maxPathLength = 244;
                // Counting starts at 1, so the first candidate is "name_1", never "name" again.
                int counter = 1;
                // Up to 9999 File.Exists probes run before the GUID fallback.
                while (counter <= 9999)
                {
                    string newFileName = $"_{counter}";
                    string baseName = fileName;
                    // Only the separator is left out of this budget, so the combined path can
                    // reach 245. For example, a 200-character folder, ".eml" and "_12" leave 37
                    // base characters: 200 + 1 + 37 + 3 + 4 = 245.
                    int availableSpaceInPath = maxPathLength - directory.Length - extension.Length - newFileName.Length;
                    if (availableSpaceInPath < 1)
                        availableSpaceInPath = 1; // always ensure at least 1 character for valid path
                    if (baseName.Length > availableSpaceInPath)
                        baseName = baseName.Substring(0, availableSpaceInPath);
                    string testFileName = Path.Combine(directory, baseName + newFileName + extension);
                    if (!File.Exists(testFileName))
                    {
                        // Only suffixes from "_2" up are logged; a rename to "_1" leaves no log
                        // line.
                        if (writeLog && counter > 1) // Log if the file was renamed by appending "_N"
                            AppendLogLine("Original file renamed by appending \"" + newFileName + "\": " + testFileName, strLogDirectoryPath);
                        return testFileName;
                    }
                    counter++;
                }
                // Append a UUID to make the file name unique.
                string uniquePath = Path.Combine(directory, $"{fileName}_" + Guid.NewGuid().ToString().Substring(0, 8) + extension);
                // If it exceeds the max length, truncate or reduce directory level
                if (uniquePath.Length > MaxPathLength)
                {
                    // Calculate length again
                    int availableNameLength = maxPathLength - directory.Length - extension.Length - 1 - 8; // " - 1" is for the "_", and account for 8 chars for the Guid
                    if (availableNameLength < 1) availableNameLength = 1;

                    // This takes a new GUID rather than reusing the one above.
                    uniquePath = Path.Combine(directory, fileName.Substring(0, Math.Min(availableNameLength, fileName.Length)) + $"_" + Guid.NewGuid().ToString().Substring(0, 8) + extension);
                }
                if (writeLog) // Log if the file was renamed by appending a UUID
                    AppendLogLine($"Original file renamed by appending a UUID: {uniquePath}", strLogDirectoryPath);
                return uniquePath;
            }
            /// <summary>
            /// Shortens a folder path so that its full length (including its root) is at most maxLength characters.
            /// It works by breaking the path into components and adding them one-by-one.
            /// Adding stops at the first component that together with previously added ones would exceed maxLength.
            /// Falls back to the root if no subfolder can be taken.
            /// </summary>
            private static string TruncatePathToLength(string folderPath, int maxLength)
            {
                // If the folder path is already short enough, return it unchanged.
                if (folderPath.Length <= maxLength)
                    return folderPath;
                // Split the path into its root (e.g., "C:\" for local drives or "\\share\" for UNC) and the remainder.
                string root = Path.GetPathRoot(folderPath) ?? "";  // might be like "C:\" or "\\server\share\"
                string rootTrimmed = root.TrimEnd('\\', '/'); // rootTrimmed ==  "C:" (or "\\server\share" for UNC).
                // If maxLength does not exceed the length of the root, return the root (or the unchanged path if there is no root).
                if (maxLength <= rootTrimmed.Length)
                    return rootTrimmed.Length > 0 ? rootTrimmed : folderPath;
                // Extract the rest of the path after the root.
                string remainder = folderPath.Substring(root.Length).Trim('\\', '/');
                // Split this remainder into its component folder names.
                string[] components = remainder.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                // Build the new path attempt‐by‐attempt.
                var candidateBuilder = new System.Text.StringBuilder();
                // Always include the drive root first.
                if (rootTrimmed.Length > 0)
                    candidateBuilder.Append(rootTrimmed);
                // Now add each folder component until we reach the maxLength.
                foreach (var part in components)
                {
                    // Build candidate: if nothing added, the candidate is the part alone;
                    // otherwise, candidate = current candidate + "\" + part.
                    string candidate = (candidateBuilder.Length == 0 ? "" : candidateBuilder.ToString()) + (candidateBuilder.Length == 0 ? "" : "\\")
                        + part;
                    // If including this part would exceed max allowed length, stop adding further components.
                    if (candidate.Length > maxLength)
                    {
                        // The loop stops at the first part that does not fit, even if a later part
                        // would. The result stays an ancestor of the original folder, with no
                        // gaps.
                        break;
                    }
                    // If candidateBuilder isn’t empty, separate with a backslash.
                    if (candidateBuilder.Length > 0)
                        candidateBuilder.Append('\\');
                    candidateBuilder.Append(part);
                }
                // If nothing got added, return the root (or the unchanged path if there is no root).
                if (candidateBuilder.Length == 0)
                    return rootTrimmed.Length > 0 ? rootTrimmed : folderPath;
                // The result has no trailing separator, which is how EnsureMaxPath measures its
                // length.
                return candidateBuilder.ToString();
            }
            /// <summary>
            /// Returns a name of at most maxLength characters, keeping the extension whenever it
            /// fits.
            /// </summary>
            private static string TruncateFileName(string fileName, int maxLength)
            {
                if (fileName.Length <= maxLength)
                    return fileName;
                string extension = Path.GetExtension(fileName);
                string baseName = Path.GetFileNameWithoutExtension(fileName);
                if (string.IsNullOrEmpty(extension))
                extension = "";
                // With room for a single character, the first character of the whole name is
                // returned and the extension is dropped.
                if(maxLength <= 1)
                return fileName.Substring(0, 1);
                else
                {
                    int allowedBaseLength = maxLength - extension.Length;
                    // The extension is longer than the room left. One base character is kept,
                    // followed by as much of the extension as fits, dot first. With maxLength 3
                    // and ".json" this gives the first base character plus ".j".
                    if (allowedBaseLength < 1)
                    {
                        allowedBaseLength = 1;
                        int availableSpaceForExtension = maxLength - allowedBaseLength;
                        if (availableSpaceForExtension <= 0)
                        {
                            return baseName.Substring(0, allowedBaseLength); // Not even enough room for the extension
                        }
                        // A single spare character would hold only the dot, so the dot is dropped.
                        // With maxLength 2 only one base character is returned.
                        if(availableSpaceForExtension == 1) return baseName.Substring(0, allowedBaseLength); 
                        return baseName.Substring(0, allowedBaseLength) + extension.Substring(0, availableSpaceForExtension);
                    }
                    // The extension is kept whole and only the base is cut. For "report-final.eml"
                    // with maxLength 10 the result is "report.eml".
                    if (baseName.Length > allowedBaseLength)
                        baseName = baseName.Substring(0, allowedBaseLength);
                    return baseName + extension;
                }
            }
            private static string SanitizeFileName(string fileName)
            {
                char[] invalidChars = Path.GetInvalidFileNameChars();
                StringBuilder sanitized = new StringBuilder(fileName.Length);
                foreach (char c in fileName)
                {
                    // Path.GetInvalidFileNameChars includes both directory separators, so a name
                    // can never add subfolders; every such character becomes '_', one for one.
                    sanitized.Append(invalidChars.Contains(c) ? '_' : c);
                }
                // The trim runs after replacement, so the length budgets below use the trimmed
                // name.
                return sanitized.ToString().Trim();
            }
            private static void AppendLogLine(string message, string strLogDirectoryPath)
            {
                // Logging errors are swallowed, so a missing or locked log directory never changes
                // the returned path.
                try
                {
                    StreamWriter w;
                    FileStream f = null;
                    FileInfo fi;
                    // The log file is always named PathHandling.log and sits directly inside the
                    // given directory.
                    string strLogFilePath = strLogDirectoryPath + @"\PathHandling.log";
                    fi = new FileInfo(strLogFilePath);
                    if (!fi.Exists)
                    {
                        // The log file is created on first use; later calls append to it.
                        f = fi.Create();
                    }
                    else
                    {
                        f = new FileStream(strLogFilePath, FileMode.Append);
                    }
                    w = new StreamWriter(f);
                    w.WriteLine(message);
                    // Closing the writer also closes the underlying FileStream.
                    w.Close();
                }
                catch { }
            }
        }
    }
}
