/*
 * Helpers on the main form that decide whether a MAPI attachment is inline, keep an output folder
 * path within 230 characters, probe for network access with an HTTP HEAD request, and copy a file
 * into a shallower folder. The path and copy helpers report what they did through the form's
 * AppendErrorLine and AppendLogLine. Both of them fall back to a safe return value on any
 * exception: the input folder for the path helper and an empty string for the copy helper.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// The decision depends on the message body type: plain-text bodies never have inline
        /// attachments, HTML bodies rely on attachment flags, content id, content location or
        /// extension, and RTF bodies rely only on the attach method.
        /// </summary>
        public static bool IsInlineAttachment(MapiAttachment att, MapiMessage msg)
        {
            // ALTERNATE is the bit tested against the value of the ATTACH_FLAGS property, while
            // the other constants are MAPI property tags in their ANSI (A) and Unicode (W) forms.
            const int ALTERNATE = 0x0004;
            const long ATTACH_FLAGS = 0x37140003L;
            const long ATTACH_CONTENT_LOCATION_A = 0x3713001EL;
            const long ATTACH_CONTENT_LOCATION_W = 0x3713001FL;
            const long ATTACH_EXTENSION_A = 0x3703001EL;
            const long ATTACH_EXTENSION_W = 0x3703001FL;
            switch (msg.BodyType)
            {
                case BodyContentType.PlainText:
                    return false;
                case BodyContentType.Html:
                    if (att.Properties.ContainsKey(ATTACH_FLAGS))
                    {
                        long? aFlags = att.GetPropertyLong(ATTACH_FLAGS);
                        // A null or missing flags value skips this branch and moves on to the
                        // extension checks below.
                        if (aFlags != null && (aFlags & ALTERNATE) == ALTERNATE)
                        {
                            // When both the ANSI and Unicode content ids exist, the ANSI one is
                            // preferred, and the attachment counts as inline only if that id
                            // appears somewhere in the HTML body text.
                            if (att.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ||
                                 att.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                            {
                                string cid = att.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID)
                                    ? att.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString()
                                    : att.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                if (msg.BodyHtml.Contains(cid))
                                {
                                    return true;
                                }
                            }
                            // A content location marks the attachment as inline even when the
                            // content-id check did not match.
                            if (att.Properties.ContainsKey(ATTACH_CONTENT_LOCATION_A) ||
                                att.Properties.ContainsKey(ATTACH_CONTENT_LOCATION_W))
                            {
                                return true;
                            }
                        }
                        else if (att.Properties.ContainsKey(ATTACH_EXTENSION_W) && att.GetPropertyString(ATTACH_EXTENSION_W) == StringTable.CachedText822())
                        {
                            // This extension check is reached only when the flags property exists
                            // but lacks the ALTERNATE bit. If the bit is set and neither the
                            // content-id test nor the content-location test succeeds, control
                            // drops straight to return false without ever looking at the
                            // extension.
                            return true;
                        }
                        else if (att.Properties.ContainsKey(ATTACH_EXTENSION_A) && att.GetPropertyString(ATTACH_EXTENSION_A) == StringTable.CachedText822())
                        {
                            return true;
                        }
                    }
                    else if (att.Properties.ContainsKey(ATTACH_EXTENSION_W) && att.GetPropertyString(ATTACH_EXTENSION_W) == StringTable.CachedText822())
                    {
                        // These extension checks serve attachments that have no flags property at
                        // all, testing the Unicode tag first and then the ANSI one.
                        return true;
                    }
                    else if (att.Properties.ContainsKey(ATTACH_EXTENSION_A) && att.GetPropertyString(ATTACH_EXTENSION_A) == StringTable.CachedText822())
                    {
                        return true;
                    }
                    return false;
                case BodyContentType.Rtf:
                    if (att.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_METHOD))
                    {
                        long? attachMethod = att.GetPropertyLong(MapiPropertyTag.PR_ATTACH_METHOD);
                        // For RTF bodies only the attach-method value is compared, against 6; a
                        // missing property or any other value yields false.
                        if (attachMethod != null && attachMethod == 6)
                        {
                            return true;
                        }
                    }
                    return false;
                default:
                    // Body types other than PlainText, Html and Rtf are not expected here and
                    // raise an exception instead of returning.
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Utility: Ensure folder path is no more than 230 chars
        public string EnsureMaxFolderPathOneLevelUp(string folderPath, string strFolderName)
        {
            try
            {
                // This flag records whether the path was changed, and only then is a log line
                // written. The first numeric-name loop below does not set it, so that rename alone
                // is logged only if step 1 has already fired.
                bool wasHandled = false;

                if (string.IsNullOrWhiteSpace(folderPath))
                    throw new ArgumentException(StringTable.CachedText823(), StringTable.CachedText824());
                if (string.IsNullOrWhiteSpace(strFolderName))
                    throw new ArgumentException(StringTable.CachedText825(), StringTable.CachedText826());

                // Resolve to full path, trim trailing separators for accurate length math
                string fullPathInput = System.IO.Path.GetFullPath(folderPath);
                // Trimming the trailing separator keeps Length consistent with Path.Combine, which
                // puts exactly one separator back when the name is appended.
                string currentFolderPath = fullPathInput.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                string newFolderPath = currentFolderPath;
                string targetFolderName;
                string workingCandidate;

                // Step 1: If we are already deeper than 220 characters, fall back one level
                if (currentFolderPath.Length > 220)
                {
                    // Worked example: with a 250-character path, the first 220 characters are kept
                    // and then cut back to the last separator inside them, so the result ends on a
                    // whole folder name.
                    string newCurrentFolderPath = currentFolderPath.Substring(0, 220);
                    int lastSepIndex = newCurrentFolderPath.LastIndexOfAny(new[] { '\\', '/' });
                    // The index must be above 0: a separator at position 0, or no separator at
                    // all, leaves the 220-character prefix uncut.
                    if (lastSepIndex > 0)
                        newCurrentFolderPath = newCurrentFolderPath.Substring(0, lastSepIndex);
                    // If the cut produced nothing usable, the real parent directory is used
                    // instead, or the path itself when it has no parent.
                    if (string.IsNullOrWhiteSpace(newCurrentFolderPath))
                    {
                        var dirInfoCurrent = new System.IO.DirectoryInfo(currentFolderPath);
                        if (dirInfoCurrent.Parent != null)
                            newCurrentFolderPath = dirInfoCurrent.Parent.FullName;
                        else
                            newCurrentFolderPath = currentFolderPath;
                    }
                    newFolderPath = newCurrentFolderPath
                        .TrimEnd(new[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar });
                    wasHandled = true;
                }

                // Step 2: Try to keep the last folder name intact by shortening the rest of the path
                targetFolderName = strFolderName;
                // Once any trailing separator has been trimmed, the candidate length is
                // newFolderPath.Length + 1 + name length, and it must come to 230 or less.
                workingCandidate = System.IO.Path.Combine(newFolderPath, targetFolderName);
                if (workingCandidate.Length > 230)
                {
                    bool formed = false;
                    // Try numeric sibling names first (1..999)
                    for (int i = 1; i <= 999; i++)
                    {
                        // Numbers only get longer as i grows, so in practice "1" decides the loop:
                        // it fits exactly when newFolderPath is at most 228 characters, and if it
                        // does not fit, no later number will.
                        targetFolderName = i.ToString();
                        workingCandidate = System.IO.Path.Combine(newFolderPath, targetFolderName);
                        if (workingCandidate.Length <= 230)
                        {
                            formed = true;
                            break;
                        }
                    }

                    if (!formed)
                    {
                        // Continue shortening ancestors with numeric folder names
                        string ancestorCandidate = newFolderPath;
                        bool resolved = false;
                        while (!resolved)
                        {
                            int lastSepIndexAncestor = ancestorCandidate.LastIndexOfAny(new[] { '\\', '/' });
                            // A separator index of 0 or below means there is no parent left to
                            // climb to, and the loop stops with resolved still false.
                            if (lastSepIndexAncestor <= 0)
                            {
                                // We've reached what we consider a root/drive; stop shortening ancestors
                                break;
                            }
                            // Each pass drops the last folder segment and tries the numeric names
                            // against that shorter ancestor.
                            ancestorCandidate = ancestorCandidate.Substring(0, lastSepIndexAncestor)
                                .TrimEnd(new[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar });
                            for (int i = 1; i <= 999; i++)
                            {
                                targetFolderName = i.ToString();
                                workingCandidate = System.IO.Path.Combine(ancestorCandidate, targetFolderName);
                                if (workingCandidate.Length <= 230)
                                {
                                    newFolderPath = ancestorCandidate;
                                    resolved = true;
                                    wasHandled = true;
                                    break;
                                }
                            }
                            if (resolved) break;
                        }

                        // If still unresolved, use a fallback folder name and truncate it if it overflows
                        if (!resolved)
                        {
                            // The anchor is the last ancestor reached, or the working folder if
                            // stripping left an empty string.
                            string anchorBase = ancestorCandidate.Length > 0 ? ancestorCandidate : newFolderPath;

                            // Compute maximum total length for name so that anchorBase + separator + name <= 230
                            int maxNameLen = 230 - (anchorBase.Length + 1);
                            // Worked example: a 200-character anchor gives maxNameLen = 230 - 201
                            // = 29, so the fallback name is cut to its first 29 characters.
                            if (maxNameLen > 0)
                            {
                                targetFolderName = StringTable.CachedString17();

                                // If still too long, preserve the FIRST maxNameLen characters (deterministic across runs)
                                if (targetFolderName.Length > maxNameLen)
                                {
                                    // Math.Max guarantees at least one character is kept, although
                                    // maxNameLen is already positive on this branch.
                                    targetFolderName = targetFolderName.Substring(0, System.Math.Max(1, maxNameLen));
                                }

                                workingCandidate = System.IO.Path.Combine(anchorBase, targetFolderName);
                                newFolderPath = anchorBase;
                                wasHandled = true;
                            }
                            else
                            {
                                // Anchor base is so long that even 1 char won't fit; anchor at drive root
                                string rootPath = System.IO.Path.GetPathRoot(fullPathInput) ?? StringTable.CachedText827();

                                // Anchoring at the root of the original full path gives the
                                // shortest possible base, with the full fallback name left uncut.
                                targetFolderName = StringTable.CachedString17();
                                workingCandidate = System.IO.Path.Combine(rootPath.TrimEnd(System.IO.Path.DirectorySeparatorChar), targetFolderName);
                                newFolderPath = rootPath.TrimEnd(System.IO.Path.DirectorySeparatorChar);
                                wasHandled = true;
                            }
                        }
                    }
                }

                // The log line records the input folder, the requested name, the final candidate
                // and the chosen base folder.
                if (wasHandled)
                {
                    string outputNewPath = newFolderPath;
                    string currentFolderPathLog = StringTable.CachedText828() + folderPath + StringTable.CachedString16() + strFolderName + StringTable.CachedText829() + workingCandidate + (StringTable.CachedText830() + outputNewPath + StringTable.CachedText831());
                    AppendErrorLine(currentFolderPathLog);
                }
                // The returned value is the combined path of base plus chosen name, not the base
                // folder alone.
                return workingCandidate.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            }
            catch
            {
                // On any failure, including the argument checks above, the caller receives the
                // folder path unchanged and no log line is written.
                return folderPath;
            }
        }

        // Check if there is an active internet connection
        public async Task<HttpResponseMessage> CheckInternetConnection()
        {
            // The client is disposed when the method ends, but the returned response object stays
            // with the caller, who must dispose of it.
            using (HttpClient client = new HttpClient())
            {
                // A server that does not answer within 10 seconds makes SendAsync throw a
                // cancellation exception instead of returning a response.
                client.Timeout = TimeSpan.FromSeconds(10);
                
                string url = StringTable.CachedText860();
                
                // A HEAD request asks only for headers, so no response body is downloaded.
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, url);
                
                HttpResponseMessage response = await client.SendAsync(request);
                
                // Non-success status codes come back as an ordinary response, so callers must
                // check the status themselves; only network errors and timeouts throw.
                return response;
            }
        }

        // Utility: copy the file to a shorter local path to avoid long paths
        public string ShortPath(string original)
        {
            try
            {
                string pstFolderPath = System.IO.Path.GetDirectoryName(original);
                if (pstFolderPath != null)
                {
                    // The copy goes to the parent of the file's own folder, one level up, which
                    // shortens the path by that folder's name.
                    string parentFrom = System.IO.Path.GetDirectoryName(pstFolderPath);
                    if (parentFrom != null)
                    {
                        // CreateDirectory has no effect when the folder already exists, so a
                        // missing parent is the only case where it changes anything.
                        Directory.CreateDirectory(parentFrom);
                        string fileName = System.IO.Path.GetFileName(original);
                        string tempPath = System.IO.Path.Combine(parentFrom, fileName);
                        // If a file with the same name already sits in the parent, a new name
                        // built from the original name, a fresh Guid and the extension avoids
                        // overwriting it.
                        if (File.Exists(tempPath))
                        {
                            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                            string ext = System.IO.Path.GetExtension(fileName);
                            tempPath = System.IO.Path.Combine(parentFrom, string.Format(StringTable.CachedText832(), name, Guid.NewGuid(), ext));
                        }
                        // Overwrite is enabled, so an existing file at the Guid-based path would
                        // be replaced rather than raise an error.
                        File.Copy(original, tempPath, true);
                        // The log records the original path's length next to the original and new
                        // paths.
                        AppendLogLine(string.Format(StringTable.CachedText834(), original.Length) + StringTable.CachedText835() + original + StringTable.CachedText836() + tempPath);
                        return tempPath;
                    }
                }
            }
            catch (Exception ex)
            {
                AppendLogLine(StringTable.CachedText837() + original + StringTable.CachedText838() + ex.Message);
            }
            // An empty string means nothing was copied: either the copy failed, or the file sits
            // too near the root to have a parent folder one level up.
            return string.Empty;
        }
    }
}
