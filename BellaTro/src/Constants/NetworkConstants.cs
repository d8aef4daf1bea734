using System;

namespace BellaTro.Constants
{
    /// <summary>
    /// Addresses of the API and the header values every request carries. The server address is a
    /// setting: the BELLATRO_API_URL environment variable, else the local server.
    /// </summary>
    public static class NetworkConstants
    {
        #region -- Settings --

        public const string ApiUrlVariable = "BELLATRO_API_URL";
        public const string DefaultApiUrl = "http://127.0.0.1:5080/";

        /// <summary>Read on every call, so a changed setting takes effect on the next request.</summary>
        static Uri ApiBaseUri => new Uri(Environment.GetEnvironmentVariable(ApiUrlVariable) ?? DefaultApiUrl);

        static Uri Api(string Path) => new Uri(ApiBaseUri, "api/" + Path);

        #endregion

        #region -- Authentication --

        public static Uri GetApiAuthenticationLoginUserUri() => Api("authentication/login");
        public static Uri GetApiAuthenticationRefreshTokenUri() => Api("authentication/refresh");
        public static Uri GetApiAuthenticationRegisterUserUri() => Api("authentication/register");
        public static Uri GetApiAuthenticationResetPasswordUri() => Api("authentication/resetpassword");

        #endregion

        #region -- Events --

        public static Uri GetApiAvailableEventsUri() => Api("event/available");
        public static Uri GetApiRequestedEventsUri() => Api("event/requested");
        public static Uri GetApiEventInformationUri(int EventId) => Api("event/information/" + EventId);
        public static Uri GetApiUpdateEventUri() => Api("event/update");
        public static Uri GetApiUpdateEventCommentUri() => Api("event/updatecomment");

        #endregion

        #region -- Profile --

        public static Uri GetApiProfileInformationUri() => Api("profile/information");
        public static Uri GetApiProfilePictureUri() => Api("profile/picture");
        public static Uri GetApiUpdateProfileUri() => Api("profile/update");

        #endregion

        #region -- Internal --

        public static Uri GetApiStateDataUri() => Api("internal/states");
        /// <summary>Answers 200 OK when this app version must be updated.</summary>
        public static Uri GetApiInternalUpdateUri() => Api("internal/update");
        public static Uri GetApiDownloadAPKUri() => Api("internal/download/apk");

        #endregion

        #region -- Headers --

        public static string HeaderValue_Authorization(string Token) => "Bearer " + Token;

        /// <summary>Names the app and its version, which the server's update check reads.</summary>
        public static string HeaderValue_UserAgent() => AppName + "/" + AppVersion;

        public static string AppName => typeof(NetworkConstants).Assembly.GetName().Name;

        public static string AppVersion => typeof(NetworkConstants).Assembly.GetName().Version.ToString(3);

        #endregion
    }
}
