// Replaces the client classes of Google.Apis.Gmail.v1 (Gmail API client, not served): the Gmail REST calls the
// program makes, sent through Google.Apis' own request machinery to the initializer's BaseUri (default Google's).
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Gmail.v1;

/// <summary>The Gmail API service (v1).</summary>
public class GmailService : BaseClientService
{
    public GmailService(Initializer initializer) : base(initializer)
    {
        Users = new UsersResource(this);
    }

    public override string Name => "gmail";

    public override string BaseUri => GetEffectiveUri(BaseUriOverride, "https://gmail.googleapis.com/");

    public override string BasePath => "";

    public override IList<string> Features => new string[0];

    public virtual UsersResource Users { get; }
}

/// <summary>The "users" collection.</summary>
public class UsersResource
{
    public UsersResource(IClientService service)
    {
        Labels = new LabelsResource(service);
        Messages = new MessagesResource(service);
    }

    public virtual LabelsResource Labels { get; }

    public virtual MessagesResource Messages { get; }

    /// <summary>A request on one mailbox: the path parameter userId ("me" for the signed-in user).</summary>
    public abstract class UserRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected UserRequest(IClientService service, string userId) : base(service)
        {
            UserId = userId;
            InitParameters();
        }

        [RequestParameter("userId", RequestParameterType.Path)]
        public virtual string UserId { get; private set; }

        protected void AddParameter(string name, string type)
        {
            RequestParameters.Add(name, new Parameter { Name = name, IsRequired = type == "path", ParameterType = type });
        }

        protected override void InitParameters()
        {
            base.InitParameters();
            AddParameter("userId", "path");
        }
    }

    /// <summary>The "users.labels" collection.</summary>
    public class LabelsResource
    {
        private readonly IClientService service;

        public LabelsResource(IClientService service)
        {
            this.service = service;
        }

        /// <summary>users.labels.create: POST gmail/v1/users/{userId}/labels.</summary>
        public virtual CreateRequest Create(Label body, string userId) => new CreateRequest(service, body, userId);

        /// <summary>users.labels.list: GET gmail/v1/users/{userId}/labels.</summary>
        public virtual ListRequest List(string userId) => new ListRequest(service, userId);

        public class CreateRequest : UserRequest<Label>
        {
            private readonly Label body;

            public CreateRequest(IClientService service, Label body, string userId) : base(service, userId)
            {
                this.body = body;
            }

            public override string MethodName => "create";

            public override string HttpMethod => "POST";

            public override string RestPath => "gmail/v1/users/{userId}/labels";

            protected override object GetBody() => body;
        }

        public class ListRequest : UserRequest<ListLabelsResponse>
        {
            public ListRequest(IClientService service, string userId) : base(service, userId)
            {
            }

            public override string MethodName => "list";

            public override string HttpMethod => "GET";

            public override string RestPath => "gmail/v1/users/{userId}/labels";
        }
    }

    /// <summary>The "users.messages" collection.</summary>
    public class MessagesResource
    {
        private readonly IClientService service;

        public MessagesResource(IClientService service)
        {
            this.service = service;
        }

        /// <summary>users.messages.import (simple, non-media form): POST gmail/v1/users/{userId}/messages/import with the message as JSON.</summary>
        public virtual ImportRequest Import(Message body, string userId) => new ImportRequest(service, body, userId);

        /// <summary>users.messages.list: GET gmail/v1/users/{userId}/messages.</summary>
        public virtual ListRequest List(string userId) => new ListRequest(service, userId);

        public class ImportRequest : UserRequest<Message>
        {
            private readonly Message body;

            public ImportRequest(IClientService service, Message body, string userId) : base(service, userId)
            {
                this.body = body;
            }

            /// <summary>Where the imported message's internal date comes from.</summary>
            public enum InternalDateSourceEnum
            {
                [StringValue("dateHeader")]
                DateHeader,
            }

            [RequestParameter("internalDateSource", RequestParameterType.Query)]
            public virtual InternalDateSourceEnum? InternalDateSource { get; set; }

            [RequestParameter("neverMarkSpam", RequestParameterType.Query)]
            public virtual bool? NeverMarkSpam { get; set; }

            [RequestParameter("deleted", RequestParameterType.Query)]
            public virtual bool? Deleted { get; set; }

            public override string MethodName => "import";

            public override string HttpMethod => "POST";

            public override string RestPath => "gmail/v1/users/{userId}/messages/import";

            protected override object GetBody() => body;

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("internalDateSource", "query");
                AddParameter("neverMarkSpam", "query");
                AddParameter("deleted", "query");
            }
        }

        public class ListRequest : UserRequest<ListMessagesResponse>
        {
            public ListRequest(IClientService service, string userId) : base(service, userId)
            {
            }

            [RequestParameter("labelIds", RequestParameterType.Query)]
            public virtual Repeatable<string> LabelIds { get; set; }

            [RequestParameter("includeSpamTrash", RequestParameterType.Query)]
            public virtual bool? IncludeSpamTrash { get; set; }

            public override string MethodName => "list";

            public override string HttpMethod => "GET";

            public override string RestPath => "gmail/v1/users/{userId}/messages";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("labelIds", "query");
                AddParameter("includeSpamTrash", "query");
            }
        }
    }
}
