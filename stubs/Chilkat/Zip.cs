// Stands in for Chilkat.Zip (Chilkat zip library): a zip archive written with System.IO.Compression.
// UnlockComponent is a licence check and refuses every key.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Chilkat;

/// <summary>Collects files and writes them to one zip file.</summary>
public class Zip
{
    private string zipPath;
    private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();

    /// <summary>Licence check: no key is accepted.</summary>
    public bool UnlockComponent(string unlockCode)
    {
        return false;
    }

    /// <summary>Starts an empty archive that <see cref="WriteZipAndClose"/> writes to <paramref name="zipPath"/>.</summary>
    public bool NewZip(string zipPath)
    {
        this.zipPath = zipPath;
        entries.Clear();
        return true;
    }

    /// <summary>
    /// Adds the files that <paramref name="filePattern"/> (a folder, or a folder and a wildcard name) names, with
    /// paths relative to that folder; <paramref name="recurse"/> takes in every subfolder. False if none match.
    /// </summary>
    public bool AppendFiles(string filePattern, bool recurse)
    {
        try
        {
            string folder = Directory.Exists(filePattern) ? filePattern : Path.GetDirectoryName(filePattern);
            string pattern = Directory.Exists(filePattern) ? "*" : Path.GetFileName(filePattern);
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string[] files = Directory.GetFiles(root, pattern, recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            foreach (string file in files)
            {
                entries.Add(new KeyValuePair<string, string>(file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'), file));
            }
            return files.Length > 0;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>Writes the collected files to the zip file and forgets them.</summary>
    public bool WriteZipAndClose()
    {
        try
        {
            using (var archive = new ZipArchive(File.Create(zipPath), ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> entry in entries)
                {
                    archive.CreateEntryFromFile(entry.Value, entry.Key);
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
        finally
        {
            entries.Clear();
        }
    }
}
