// Stands in for the Lotus Notes COM client (Domino, Interop.NOTESLib), which needs a local Notes install: a database
// is a folder at its path; each saved document is a numbered sub-folder with its items, MIME parts and attachments.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Domino;

public enum ACLLEVEL
{
    ACLLEVEL_READER
}

public enum EMBED_TYPE
{
    EMBED_ATTACHMENT
}

public enum EOL_TYPE
{
    EOL_NONE
}

public enum MIME_ENCODING
{
    ENC_IDENTITY_8BIT
}

/// <summary>A Notes session, made with <see cref="NotesSessionClass"/>.</summary>
public interface NotesSession
{
    string NotesVersion { get; }

    void Initialize(string password);

    NotesDatabase GetDatabase(string server, string dbFile, bool createOnFail);

    NotesStream CreateStream();
}

/// <summary>The session: no Notes client is needed, and no password.</summary>
public class NotesSessionClass : NotesSession
{
    public string NotesVersion => "Stand-in without a Notes client";

    public void Initialize(string password)
    {
    }

    /// <summary>A database by its file name (a template is only named, never read).</summary>
    public NotesDatabase GetDatabase(string server, string dbFile, bool createOnFail)
    {
        return new NotesDatabase(dbFile);
    }

    public NotesStream CreateStream()
    {
        return new NotesStream();
    }
}

/// <summary>A database: the folder at <see cref="path"/>.</summary>
public class NotesDatabase
{
    private readonly string path;
    private int lastNumber;

    internal NotesDatabase(string path)
    {
        this.path = path;
        if (Directory.Exists(path))
            lastNumber = Directory.GetDirectories(path).Length;
    }

    /// <summary>Creates the folder of a new database at <paramref name="dbFile"/>.</summary>
    public NotesDatabase CreateFromTemplate(string server, string dbFile, bool inherit, int maxSize)
    {
        Directory.CreateDirectory(dbFile);
        return new NotesDatabase(dbFile);
    }

    /// <summary>Adds a line to the database's ACL.txt.</summary>
    public void GrantAccess(string name, ACLLEVEL level)
    {
        File.AppendAllText(Path.Combine(path, "ACL.txt"), name + "\t" + level + "\r\n");
    }

    public NotesDocument CreateDocument()
    {
        return new NotesDocument(path, (++lastNumber).ToString(CultureInfo.InvariantCulture));
    }
}

/// <summary>A document; <see cref="Save"/> writes it to its folder.</summary>
public class NotesDocument
{
    private readonly string databasePath;
    private readonly string number;
    private readonly Dictionary<string, object> items = new Dictionary<string, object>();
    internal readonly Dictionary<string, string> MimeParts = new Dictionary<string, string>();
    internal readonly List<KeyValuePair<string, byte[]>> Attachments = new List<KeyValuePair<string, byte[]>>();

    internal NotesDocument(string databasePath, string number)
    {
        this.databasePath = databasePath;
        this.number = number;
    }

    public object ReplaceItemValue(string itemName, object value)
    {
        items[itemName] = value;
        return value;
    }

    public NotesMIMEEntity CreateMIMEEntity(string itemName)
    {
        return new NotesMIMEEntity(this, itemName);
    }

    public NotesRichTextItem CreateRichTextItem(string itemName)
    {
        return new NotesRichTextItem(this);
    }

    /// <summary>Writes Items.txt (one "name: value" line each), a ".mime" file per MIME item and the attachments.</summary>
    public bool Save(bool force, bool createResponse, bool markRead)
    {
        string folder = Path.Combine(databasePath, number);
        Directory.CreateDirectory(Path.Combine(folder, "Attachments"));
        var text = new StringBuilder();
        foreach (var item in items)
            text.Append(item.Key).Append(": ").Append(System.Convert.ToString(item.Value, CultureInfo.InvariantCulture)).Append("\r\n");
        File.WriteAllText(Path.Combine(folder, "Items.txt"), text.ToString());
        foreach (var part in MimeParts)
            File.WriteAllText(Path.Combine(folder, part.Key + ".mime"), part.Value);
        foreach (var attachment in Attachments)
            File.WriteAllBytes(Path.Combine(folder, "Attachments", attachment.Key), attachment.Value);
        return true;
    }

    /// <summary>Adds the document's number to Folders/&lt;name&gt;.txt.</summary>
    public void PutInFolder(string name, bool createOnFail)
    {
        foreach (char c in Path.GetInvalidFileNameChars())
            name = name.Replace(c, '_');
        Directory.CreateDirectory(Path.Combine(databasePath, "Folders"));
        File.AppendAllText(Path.Combine(databasePath, "Folders", name + ".txt"), number + "\r\n");
    }
}

/// <summary>Text collected for a MIME entity.</summary>
public class NotesStream
{
    internal readonly StringBuilder Text = new StringBuilder();

    /// <summary>Appends <paramref name="text"/> (no line end); returns its length in UTF-8 bytes.</summary>
    public int WriteText(string text, EOL_TYPE eolType)
    {
        Text.Append(text);
        return Encoding.UTF8.GetByteCount(text);
    }
}

/// <summary>A MIME item of a document.</summary>
public class NotesMIMEEntity
{
    private readonly NotesDocument document;
    private readonly string itemName;

    internal NotesMIMEEntity(NotesDocument document, string itemName)
    {
        this.document = document;
        this.itemName = itemName;
    }

    /// <summary>Sets the part to the stream's text with a Content-Type header; 8-bit identity keeps it as is.</summary>
    public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding)
    {
        document.MimeParts[itemName] = "Content-Type: " + contentType + "\r\n\r\n" + stream.Text;
    }
}

/// <summary>A rich-text item; embedded files become the document's attachments.</summary>
public class NotesRichTextItem
{
    private readonly NotesDocument document;

    internal NotesRichTextItem(NotesDocument document)
    {
        this.document = document;
    }

    /// <summary>Reads the file at <paramref name="source"/> now (it may be overwritten later) and returns its name.</summary>
    public object EmbedObject(EMBED_TYPE type, string className, string source, string name)
    {
        string fileName = Path.GetFileName(source);
        document.Attachments.Add(new KeyValuePair<string, byte[]>(fileName, File.ReadAllBytes(source)));
        return fileName;
    }
}
