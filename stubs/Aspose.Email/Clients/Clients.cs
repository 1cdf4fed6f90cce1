// Replaces Aspose.Email.Clients' sign-in types: OAuthToken, OAuthNetworkCredential, ITokenProvider,
// SecurityOptions; and declares Aspose.Email.Clients.MicrosoftExchange, which the program only imports.
using System;
using System.Net;

namespace Aspose.Email.Clients
{
    /// <summary>An OAuth access token.</summary>
    public class OAuthToken
    {
        public OAuthToken(string accessToken)
        {
            AccessToken = accessToken;
        }

        internal string AccessToken { get; }
    }

    /// <summary>Credentials that carry an OAuth access token (kept as the password) instead of a password.</summary>
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken)
            : base(string.Empty, accessToken)
        {
        }
    }

    /// <summary>Supplies access tokens; implemented by the program.</summary>
    public interface ITokenProvider : IDisposable
    {
        OAuthToken GetAccessToken();

        OAuthToken GetAccessToken(bool ignoreExistingToken);
    }

    /// <summary>How a mail client secures its connection.</summary>
    public enum SecurityOptions
    {
        /// <summary>Chosen by port: TLS from the start on 993, otherwise STARTTLS when the server offers it.</summary>
        Auto
    }
}

namespace Aspose.Email.Clients.MicrosoftExchange
{
    /// <summary>Gives the imported namespace a type, so that it exists in the assembly.</summary>
    internal static class NamespaceAnchor
    {
    }
}
