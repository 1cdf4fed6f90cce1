// Replaces the data classes of Google.Apis.Gmail.v1 (Gmail API client, not served) that the program fills and reads.
using System.Collections.Generic;

namespace Google.Apis.Gmail.v1.Data;

/// <summary>A Gmail label (users.labels resource).</summary>
public class Label
{
    public virtual string Id { get; set; }

    public virtual string Name { get; set; }
}

/// <summary>Answer of users.labels.list.</summary>
public class ListLabelsResponse
{
    public virtual IList<Label> Labels { get; set; }
}

/// <summary>A Gmail message; the program sends the whole RFC 822 message in base64url as <see cref="Raw"/>.</summary>
public class Message
{
    public virtual string Raw { get; set; }

    public virtual IList<string> LabelIds { get; set; }
}

/// <summary>Answer of users.messages.list (the program does not read it).</summary>
public class ListMessagesResponse
{
}
