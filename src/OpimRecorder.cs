using System;
using System.IO;

namespace EMLConverterWizard
{
    /// <summary>The kinds of item in the mode-28 package.</summary>
    public enum OPIMType
    {
        Text,
        Directory,
        Info,
        PkgInfo,
        MBox
    }

    /// <summary>
    /// Records each item the mode-28 package gains. The record of a folder's items is the file
    /// RecordFileName in that folder, one line per item: its kind, a tab, its name. The records
    /// lie inside the package, so they are packed with it.
    /// </summary>
    public static class OpimRecorder
    {
        private const string RecordFileName = ".opim";

        /// <summary>Adds the item at path, of the given kind, to the record of the folder that holds it.</summary>
        public static void WriteOPIM(string path, OPIMType type)
        {
            string record = Path.Combine(Path.GetDirectoryName(path), RecordFileName);
            File.AppendAllText(record, type + "\t" + Path.GetFileName(path) + Environment.NewLine);
        }
    }
}
