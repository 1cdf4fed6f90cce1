// Replaces the data classes of Google.Apis.Gmail.v1 (Gmail API client, not served): the JSON bodies of the
// Gmail REST calls the program makes, read and written by Google.Apis' Newtonsoft serializer.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Gmail.v1.Data;

/// <summary>A Gmail label (users.labels resource).</summary>
public class Label : Google.Apis.Requests.IDirectResponseSchema
{
    [JsonProperty("id")]
    public virtual string Id { get; set; }

    [JsonProperty("name")]
    public virtual string Name { get; set; }

    public virtual string ETag { get; set; }
}

/// <summary>Answer of users.labels.list.</summary>
public class ListLabelsResponse : Google.Apis.Requests.IDirectResponseSchema
{
    [JsonProperty("labels")]
    public virtual IList<Label> Labels { get; set; }

    public virtual string ETag { get; set; }
}

/// <summary>A Gmail message; the program sends the whole RFC 822 message in base64url as <see cref="Raw"/>.</summary>
public class Message : Google.Apis.Requests.IDirectResponseSchema
{
    [JsonProperty("raw")]
    public virtual string Raw { get; set; }

    [JsonProperty("labelIds")]
    public virtual IList<string> LabelIds { get; set; }

    public virtual string ETag { get; set; }
}

/// <summary>Answer of users.messages.list (the program does not read it).</summary>
public class ListMessagesResponse : Google.Apis.Requests.IDirectResponseSchema
{
    public virtual string ETag { get; set; }
}
