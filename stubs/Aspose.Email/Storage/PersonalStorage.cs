// Stands in for Aspose.Email.Storage.Pst (PersonalStorage, FolderInfo): no served package writes PST, so the
// store is written as a ZIP archive at the given path, one directory per folder and one .eml per message.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst;

public enum FileFormatVersion
{
    Unicode
}

public enum StandardIpmFolder
{
    Appointments
}

/// <summary>A store file with its folder tree.</summary>
public class PersonalStorage : IDisposable
{
    private readonly ZipArchive archive;
    private readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();
    private int messageCount;
    private bool disposed;

    private PersonalStorage(string fileName)
    {
        archive = new ZipArchive(File.Create(fileName), ZipArchiveMode.Create);
        RootFolder = new FolderInfo(this, string.Empty, string.Empty);
        Store = new PersonalStorageStore(this);
    }

    /// <summary>Creates (or overwrites) the store file at <paramref name="fileName"/>.</summary>
    public static PersonalStorage Create(string fileName, FileFormatVersion version)
    {
        return new PersonalStorage(fileName);
    }

    public PersonalStorageStore Store { get; }

    public FolderInfo RootFolder { get; }

    /// <summary>Adds the store's folder of this kind under the root; throws if the store already has one.</summary>
    public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder folder)
    {
        if (predefined.ContainsKey(folder)) throw new InvalidOperationException("The store already has this predefined folder.");
        return predefined[folder] = RootFolder.AddSubFolder(name);
    }

    /// <summary>The store's folder of this kind, or null.</summary>
    public FolderInfo GetPredefinedFolder(StandardIpmFolder folder)
    {
        return predefined.TryGetValue(folder, out FolderInfo info) ? info : null;
    }

    /// <summary>Finishes and closes the file.</summary>
    public void Dispose()
    {
        lock (archive)
        {
            disposed = true;
            archive.Dispose();
        }
    }

    internal string NextMessageName() => Interlocked.Increment(ref messageCount).ToString("D6") + ".eml";

    /// <summary>Adds an entry; a null writer gives an empty one (a folder when the name ends in '/').</summary>
    internal void Write(string entryName, Action<Stream> write)
    {
        lock (archive)
        {
            if (disposed) throw new ObjectDisposedException(nameof(PersonalStorage));
            using (Stream stream = archive.CreateEntry(entryName).Open())
                write?.Invoke(stream);
        }
    }
}

/// <summary>The store's own properties.</summary>
public class PersonalStorageStore
{
    private readonly PersonalStorage storage;

    internal PersonalStorageStore(PersonalStorage storage)
    {
        this.storage = storage;
    }

    /// <summary>Records the store's display name (entry "Store.txt").</summary>
    public void ChangeDisplayName(string displayName)
    {
        byte[] text = Encoding.UTF8.GetBytes(displayName ?? string.Empty);
        storage.Write("Store.txt", stream => stream.Write(text, 0, text.Length));
    }
}

/// <summary>A folder of the store.</summary>
public class FolderInfo
{
    private readonly PersonalStorage storage;
    private readonly string name;
    private readonly string path;
    private readonly List<FolderInfo> subFolders = new List<FolderInfo>();

    internal FolderInfo(PersonalStorage storage, string name, string path)
    {
        this.storage = storage;
        this.name = name;
        this.path = path;
    }

    /// <summary>The direct subfolder of this name (case ignored), or null.</summary>
    public FolderInfo GetSubFolder(string name)
    {
        return subFolders.Find(folder => string.Equals(folder.name, name, StringComparison.OrdinalIgnoreCase));
    }

    public FolderInfo AddSubFolder(string name)
    {
        var folder = new FolderInfo(storage, name, path + name + "/");
        storage.Write(folder.path, null);
        subFolders.Add(folder);
        return folder;
    }

    /// <summary>Adds the message (as MIME) to this folder and returns its entry name.</summary>
    public string AddMessage(MapiMessage message)
    {
        string entryName = path + storage.NextMessageName();
        storage.Write(entryName, stream => message.Source.Save(stream, SaveOptions.DefaultEml));
        return entryName;
    }
}
