// Helper for the Aspose.Html stand-in: writes a bitmap as a lossless WebP file (VP8L), which System.Drawing
// cannot write. No compression: every colour channel uses a flat 8-bit prefix code.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Aspose.Html.Converters;

internal static class WebpFile
{
    public static void Write(Bitmap image, string path)
    {
        int width = image.Width, height = image.Height;
        var pixels = new int[width * height];
        BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        for (int row = 0; row < height; row++)
            Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * width, width);
        image.UnlockBits(data);

        var bits = new BitWriter();
        bits.Put(0x2f, 8);
        bits.Put(width - 1, 14);
        bits.Put(height - 1, 14);
        bits.Put(1, 1);     // alpha is used
        bits.Put(0, 3);     // version
        bits.Put(0, 1);     // no transform
        bits.Put(0, 1);     // no colour cache
        bits.Put(0, 1);     // one prefix code group
        // Green (with the 24 length codes), red, blue and alpha: every byte value gets length 8. The code for
        // the lengths has two one-bit symbols, 0 and 8, at places 2 and 11 of the format's order.
        foreach (int alphabet in new[] { 280, 256, 256, 256 })
        {
            bits.Put(0, 1);
            bits.Put(12 - 4, 4);
            for (int i = 0; i < 12; i++)
                bits.Put(i == 2 || i == 11 ? 1 : 0, 3);
            bits.Put(0, 1);
            for (int symbol = 0; symbol < alphabet; symbol++)
                bits.Put(symbol < 256 ? 1 : 0, 1);
        }
        bits.Put(0b0001, 4);    // distance: a simple code with the one symbol 0
        foreach (int pixel in pixels)
        {
            bits.PutCode((pixel >> 8) & 0xff);
            bits.PutCode((pixel >> 16) & 0xff);
            bits.PutCode(pixel & 0xff);
            bits.PutCode((pixel >> 24) & 0xff);
        }
        byte[] vp8l = bits.ToArray();

        using (var file = new BinaryWriter(File.Create(path)))
        {
            int padded = vp8l.Length + (vp8l.Length & 1);
            file.Write(Encoding.ASCII.GetBytes("RIFF"));
            file.Write(4 + 8 + padded);
            file.Write(Encoding.ASCII.GetBytes("WEBPVP8L"));
            file.Write(vp8l.Length);
            file.Write(vp8l);
            if (padded > vp8l.Length)
                file.Write((byte)0);
        }
    }

    /// <summary>Packs values into bytes, lowest bit first.</summary>
    private sealed class BitWriter
    {
        private readonly MemoryStream bytes = new MemoryStream();
        private ulong buffer;
        private int count;

        public void Put(int value, int length)
        {
            buffer |= (ulong)(uint)value << count;
            count += length;
            for (; count >= 8; count -= 8, buffer >>= 8)
                bytes.WriteByte((byte)buffer);
        }

        /// <summary>An 8-bit prefix code: its first bit is the symbol's highest.</summary>
        public void PutCode(int symbol)
        {
            int reversed = 0;
            for (int i = 0; i < 8; i++)
                reversed |= ((symbol >> i) & 1) << (7 - i);
            Put(reversed, 8);
        }

        public byte[] ToArray()
        {
            if (count > 0)
                bytes.WriteByte((byte)buffer);
            return bytes.ToArray();
        }
    }
}
