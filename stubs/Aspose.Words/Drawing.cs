// Replaces Aspose.Words.Drawing (paid): pictures of a document. The stand-in imports no pictures, so none is made.
namespace Aspose.Words.Drawing;

/// <summary>A picture in a document.</summary>
public class Shape : Node
{
    public ImageData ImageData { get; } = new ImageData();

    public bool HasImage => ImageData.ImageBytes != null;
}

/// <summary>The picture data of a <see cref="Shape"/>.</summary>
public class ImageData
{
    public byte[] ImageBytes { get; internal set; }

    public string SourceFullName { get; internal set; }

    public byte[] ToByteArray()
    {
        return ImageBytes;
    }
}
