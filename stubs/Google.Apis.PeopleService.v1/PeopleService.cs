// Stands in for the namespace Google.Apis.PeopleService.v1 (Google People API), which no registry serves here and
// which the program imports but takes nothing from; a namespace exists in an assembly only with a type in it.
namespace Google.Apis.PeopleService.v1;

internal static class NamespaceMarker
{
}
