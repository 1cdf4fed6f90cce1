// Replaces the Aspose.Email Microsoft Graph client's types that the program names (IGraphClient,
// ODataQueryBuilder, FolderInfoCollection); the program never creates a client, so none is provided.
using Microsoft.Identity.Client;

namespace Aspose.Email.Clients.Graph;

/// <summary>A Microsoft Graph mail client.</summary>
public interface IGraphClient
{
    /// <summary>The mailbox (user id or address) the calls act on.</summary>
    string ResourceId { get; set; }

    /// <summary>The mailbox's top-level folders, filtered by the query when one is given.</summary>
    FolderInfoCollection ListFolders(ODataQueryBuilder queryBuilder = null);

    /// <summary>Signs in and returns the token result.</summary>
    AuthenticationResult Login();
}

/// <summary>An OData query for list calls.</summary>
public class ODataQueryBuilder
{
}

/// <summary>The folders returned by <see cref="IGraphClient.ListFolders"/>.</summary>
public class FolderInfoCollection
{
}
