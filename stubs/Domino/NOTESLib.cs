// Stands in for the namespace Interop.NOTESLib (Lotus Notes COM interop), which the program imports but takes
// nothing from; a namespace exists in an assembly only with a type in it.
namespace Interop.NOTESLib;

internal static class NamespaceMarker
{
}
