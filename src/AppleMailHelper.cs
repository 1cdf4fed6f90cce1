using System;
using System.Collections.Generic;
using System.IO;

namespace EMLConverterWizard
{
    /// <summary>Apple Mail message files (.emlx, .partial.emlx).</summary>
    public static class AppleMailHelper
    {
        /// <summary>
        /// The attachment files Apple Mail keeps apart from a message: for Messages\123.partial.emlx
        /// they are the files under Attachments\123\ beside the Messages folder, one subfolder per
        /// message part. Empty when there is no such folder.
        /// </summary>
        public static List<string> GetAttachments(string path)
        {
            List<string> files = new List<string>();
            string number = Path.GetFileName(path);
            int dot = number.IndexOf('.');
            if (dot != -1)
            {
                number = number.Substring(0, dot);
            }
            string folder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(path)), "Attachments", number);
            if (Directory.Exists(folder))
            {
                string[] found = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                Array.Sort(found, StringComparer.Ordinal);
                files.AddRange(found);
            }
            return files;
        }
    }
}
