// Stands in for Chilkat.Tar (Chilkat tar library): a .tar.gz written with SharpZipLib.
// UnlockComponent is a licence check and refuses every key.
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Chilkat;

/// <summary>Collects folder trees and writes them to one gzip-compressed tar file.</summary>
public class Tar
{
    private readonly List<string> roots = new List<string>();

    /// <summary>Kept as given; SharpZipLib writes ustar headers with GNU long names whatever it says.</summary>
    public string WriteFormat { get; set; }

    /// <summary>Licence check: no key is accepted.</summary>
    public bool UnlockComponent(string unlockCode)
    {
        return false;
    }

    /// <summary>Adds the folder tree at <paramref name="dirPath"/>; its entries start with the folder's own name.</summary>
    public bool AddDirRoot(string dirPath)
    {
        if (!Directory.Exists(dirPath))
        {
            return false;
        }
        roots.Add(Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar));
        return true;
    }

    /// <summary>Writes every added tree to <paramref name="tarGzPath"/>.</summary>
    public bool WriteTarGz(string tarGzPath)
    {
        try
        {
            using (var tar = new TarOutputStream(new GZipOutputStream(File.Create(tarGzPath)), Encoding.UTF8))
            {
                foreach (string root in roots)
                {
                    string parent = Path.GetDirectoryName(root) ?? string.Empty;
                    var paths = new List<string> { root };
                    paths.AddRange(Directory.GetFileSystemEntries(root, "*", SearchOption.AllDirectories));
                    foreach (string path in paths)
                    {
                        TarEntry entry = TarEntry.CreateEntryFromFile(path);
                        entry.TarHeader.Mode = entry.IsDirectory ? 493 : 420; // 0755 / 0644
                        entry.Name = path.Substring(parent.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/') + (entry.IsDirectory ? "/" : string.Empty);
                        tar.PutNextEntry(entry);
                        if (!entry.IsDirectory)
                        {
                            using (FileStream file = File.OpenRead(path))
                            {
                                file.CopyTo(tar);
                            }
                        }
                        tar.CloseEntry();
                    }
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
}
