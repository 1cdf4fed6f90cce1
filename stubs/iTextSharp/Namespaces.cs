// Adds to iTextSharp.LGPLv2.Core 3.8.1 (the LGPL port of iTextSharp 4.1.6) the namespace iTextSharp.text.io, which
// the program imports but takes nothing from; a namespace exists in an assembly only with a type in it.
namespace iTextSharp.text.io;

internal static class NamespaceMarker
{
}
