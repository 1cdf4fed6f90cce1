using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using Google.Apis.Util.Store;

namespace EMLConverterWizard
{
    /// <summary>Gmail sign-in.</summary>
    public static class GmailAuthorizer
    {
        /// <summary>
        /// Signs user in through Google's browser sign-in for the given scope, keeping the token
        /// in folder, and returns a GmailService that sends with that credential. On success
        /// email is set to the signed-in user and credential to the new credential; a failed or
        /// refused sign-in throws and leaves both as they were. basePath and domain are not
        /// needed for the sign-in.
        /// </summary>
        public static GmailService Authorize(string scope, string clientId, string clientSecret, string applicationName, string user, string basePath, string domain, ref string email, ref UserCredential credential, string folder)
        {
            UserCredential signedIn = GoogleWebAuthorizationBroker.AuthorizeAsync(
                new ClientSecrets { ClientId = clientId, ClientSecret = clientSecret },
                new[] { scope },
                user,
                CancellationToken.None,
                new FileDataStore(folder, true)).Result;
            GmailService service = new GmailService(new BaseClientService.Initializer
            {
                HttpClientInitializer = signedIn,
                ApplicationName = applicationName
            });
            credential = signedIn;
            email = user;
            return service;
        }
    }
}
