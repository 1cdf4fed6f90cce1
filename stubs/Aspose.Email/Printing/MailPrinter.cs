// Stands in for Aspose.Email.Printing.MailPrinter (no message rendering engine here): writes a one-frame TIFF
// of the message's header lines and plain-text body drawn with System.Drawing, A4 wide and as long as the text.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Aspose.Email.Printing;

public enum PrintFormat
{
    Tiff
}

[Flags]
public enum MessageFormattingFlags
{
    None = 0
}

/// <summary>Prints a message to an image file.</summary>
public class MailPrinter
{
    public MessageFormattingFlags FormattingFlags { get; set; }

    /// <summary>Writes <paramref name="message"/> to <paramref name="fileName"/> in the given format.</summary>
    public void Print(MailMessage message, string fileName, PrintFormat format)
    {
        const int width = 827, margin = 60;   // A4 width at 100 dpi
        string text = string.Join("\n", message.HeaderLines()) + "\n\n" + message.Body.Replace("\r\n", "\n");
        using (var font = new Font(FontFamily.GenericSansSerif, 10f))
        {
            SizeF size;
            using (var probe = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(probe))
                size = graphics.MeasureString(text, font, width - 2 * margin);
            int height = Math.Min(Math.Max(1169, (int)Math.Ceiling(size.Height) + 2 * margin), 32000);
            using (var page = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                page.SetResolution(100, 100);
                using (Graphics graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawString(text, font, Brushes.Black, new RectangleF(margin, margin, width - 2 * margin, height - 2 * margin));
                }
                page.Save(fileName, ImageFormat.Tiff);
            }
        }
    }
}
