// Helper for the Aspose.Words and Aspose.Html stand-ins: the readable text of an HTML page,
// read with MimeKit's HTML tokenizer (no layout).
using System.IO;
using System.Text;
using MimeKit.Text;

namespace Aspose.Words;

/// <summary>Turns HTML into plain text: one line per block element or line break.</summary>
internal static class HtmlText
{
    public static string FromHtml(string html)
    {
        var text = new StringBuilder();
        var tokenizer = new HtmlTokenizer(new StringReader(html ?? string.Empty));
        HtmlTagId hidden = HtmlTagId.Unknown;
        while (tokenizer.ReadNextToken(out HtmlToken token))
        {
            if (token is HtmlTagToken tag)
            {
                if (hidden == HtmlTagId.Unknown && !tag.IsEndTag && (tag.Id == HtmlTagId.Head || tag.Id == HtmlTagId.Style || tag.Id == HtmlTagId.Script || tag.Id == HtmlTagId.Title))
                    hidden = tag.Id;
                else if (tag.IsEndTag && tag.Id == hidden)
                    hidden = HtmlTagId.Unknown;
                else if ((tag.Id == HtmlTagId.TD || tag.Id == HtmlTagId.TH) && text.Length > 0 && text[text.Length - 1] != ' ')
                    text.Append(' ');
                else if (tag.Id == HtmlTagId.Br || tag.Id == HtmlTagId.P || tag.Id == HtmlTagId.Div || tag.Id == HtmlTagId.TR || tag.Id == HtmlTagId.LI
                    || tag.Id == HtmlTagId.HR || tag.Id == HtmlTagId.Table || tag.Id == HtmlTagId.BlockQuote || (tag.Id >= HtmlTagId.H1 && tag.Id <= HtmlTagId.H6))
                    text.Append('\n');
            }
            else if (token is HtmlDataToken data && hidden == HtmlTagId.Unknown && token.Kind == HtmlTokenKind.Data)
            {
                foreach (char c in data.Data)
                {
                    if (!char.IsWhiteSpace(c) || c == '\u00a0')
                        text.Append(c == '\u00a0' ? ' ' : c);
                    else if (text.Length > 0 && text[text.Length - 1] != ' ' && text[text.Length - 1] != '\n')
                        text.Append(' ');
                }
            }
        }
        // Lines are trimmed; empty ones are dropped.
        var lines = new StringBuilder();
        foreach (string line in text.ToString().Split('\n'))
        {
            if (line.Trim().Length > 0)
                lines.Append(line.Trim()).Append('\n');
        }
        return lines.ToString().TrimEnd('\n');
    }
}
