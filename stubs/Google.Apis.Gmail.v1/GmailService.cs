// Stand-in for the client classes of Google.Apis.Gmail.v1 (Gmail API client, not served): no Gmail API server can
// be had here, so each mailbox is a folder on this machine, under the folder that the environment variable
// GMAIL_STANDIN_ROOT names (default: GmailStandIn in the temp folder). A label is a subfolder named by its escaped
// name, which is also its id; an imported message is an .eml file in the folder of each of its labels (in the
// mailbox folder when it has none), dated from its Date header when InternalDateSource is DateHeader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util;
using MimeKit;

namespace Google.Apis.Gmail.v1;

/// <summary>The Gmail API service (v1). The initializer's credential is not checked: the sign-in is the broker's.</summary>
public class GmailService
{
    private static readonly string Root = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GMAIL_STANDIN_ROOT"))
        ? Path.Combine(Path.GetTempPath(), "GmailStandIn")
        : Environment.GetEnvironmentVariable("GMAIL_STANDIN_ROOT");

    public GmailService(BaseClientService.Initializer initializer)
    {
        Users = new UsersResource();
    }

    public virtual UsersResource Users { get; }

    /// <summary>The folder of the user's mailbox, made on first use.</summary>
    internal static string Mailbox(string userId)
    {
        return Directory.CreateDirectory(Path.Combine(Root, Uri.EscapeDataString(userId))).FullName;
    }
}

/// <summary>The "users" collection.</summary>
public class UsersResource
{
    public virtual LabelsResource Labels { get; } = new LabelsResource();

    public virtual MessagesResource Messages { get; } = new MessagesResource();

    /// <summary>The "users.labels" collection.</summary>
    public class LabelsResource
    {
        public virtual CreateRequest Create(Label body, string userId) => new CreateRequest(body, userId);

        public virtual ListRequest List(string userId) => new ListRequest(userId);

        public class CreateRequest
        {
            private readonly Label body;
            private readonly string userId;

            public CreateRequest(Label body, string userId)
            {
                this.body = body;
                this.userId = userId;
            }

            public Label Execute()
            {
                string id = Uri.EscapeDataString(body.Name);
                Directory.CreateDirectory(Path.Combine(GmailService.Mailbox(userId), id));
                return new Label { Id = id, Name = body.Name };
            }
        }

        public class ListRequest
        {
            private readonly string userId;

            public ListRequest(string userId)
            {
                this.userId = userId;
            }

            public ListLabelsResponse Execute()
            {
                return new ListLabelsResponse
                {
                    Labels = Directory.GetDirectories(GmailService.Mailbox(userId)).Select(Path.GetFileName)
                        .Select(id => new Label { Id = id, Name = Uri.UnescapeDataString(id) }).ToList()
                };
            }
        }
    }

    /// <summary>The "users.messages" collection.</summary>
    public class MessagesResource
    {
        public virtual ImportRequest Import(Message body, string userId) => new ImportRequest(body, userId);

        public virtual ListRequest List(string userId) => new ListRequest(userId);

        public class ImportRequest
        {
            private readonly Message body;
            private readonly string userId;

            public ImportRequest(Message body, string userId)
            {
                this.body = body;
                this.userId = userId;
            }

            /// <summary>Where the imported message's internal date comes from.</summary>
            public enum InternalDateSourceEnum
            {
                DateHeader,
            }

            public virtual InternalDateSourceEnum? InternalDateSource { get; set; }

            public virtual bool? NeverMarkSpam { get; set; }

            public virtual bool? Deleted { get; set; }

            /// <summary>Stores the base64url raw message; a label id that the mailbox lacks is refused as the API does (400).</summary>
            public Message Execute()
            {
                string mailbox = GmailService.Mailbox(userId);
                string base64 = body.Raw.Replace('-', '+').Replace('_', '/');
                byte[] raw = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
                IList<string> labels = body.LabelIds ?? new List<string>();
                string[] folders = labels.Count == 0 ? new[] { mailbox } : labels.Select(id => Path.Combine(mailbox, id)).ToArray();
                string missing = folders.FirstOrDefault(folder => !Directory.Exists(folder));
                if (missing != null)
                    throw new GoogleApiException("gmail", "Invalid label: " + Path.GetFileName(missing)) { HttpStatusCode = HttpStatusCode.BadRequest };
                DateTime? date = InternalDateSource == InternalDateSourceEnum.DateHeader ? MimeMessage.Load(new MemoryStream(raw)).Date.UtcDateTime : null;
                string name = Guid.NewGuid().ToString("N") + ".eml";
                foreach (string folder in folders)
                {
                    string path = Path.Combine(folder, name);
                    File.WriteAllBytes(path, raw);
                    if (date.HasValue)
                        File.SetLastWriteTimeUtc(path, date.Value);
                }
                return body;
            }
        }

        public class ListRequest
        {
            public ListRequest(string userId)
            {
                UserId = userId;
            }

            public virtual string UserId { get; }

            public virtual Repeatable<string> LabelIds { get; set; }

            public virtual bool? IncludeSpamTrash { get; set; }

            public ListMessagesResponse Execute() => new ListMessagesResponse();
        }
    }
}
