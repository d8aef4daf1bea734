using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using BellaTro.Models.API;
using BellaTro.Models.API.Request;
using BellaTro.Models.API.Request.Authentication;
using BellaTro.Models.API.Response;
using BellaTro.Models.API.Response.Authentication;
using BellaTro.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BellaTro.Services
{
    /// <summary>
    /// Sends API calls. Every typed request first checks whether an app update is required, then,
    /// for Authorization requests, makes sure a usable session exists.
    /// </summary>
    public class NetworkService : INetworkService
    {
        #region -- Private Read-only Field(s) --

        readonly INavigationService _navigationService;
        readonly ISecurityService _securityService;
        readonly IDisplayService _displayService;
        readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);

        #endregion

        #region -- Constructor(s) --

        public NetworkService(INavigationService navigationService,
                              ISecurityService securityService,
                              IDisplayService displayService)
        {
            _navigationService = navigationService;
            _securityService = securityService;
            _displayService = displayService;
        }

        #endregion

        /// <summary>Executes an API network request.</summary>
        /// <typeparam name="T">Request model.</typeparam>
        /// <typeparam name="U">Response model.</typeparam>
        /// <returns>Instance of the specified response model.</returns>
        public async Task<U> SendRequest<T, U>
            (T RequestModel)
            where T : APIRequestModelBase
            where U : APIResponseModelBase
        {
            // Runs before every typed request, which costs an extra round trip per call. If an
            // update is required, the update page is shown and callers get null.
            if (await UpdateRequired()) return default;

            // If the token type is "Authorization", ensure either a valid
            // "Authorization Token" or "Refresh Token" exist before proceeding.
            // If NEITHER exist, navigate to login.
            if (RequestModel.TokenType == ESITokenTypes.Authorization)
                if (!await RefreshUserIfRequired()) return default;

            using (var ClientHandler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate })
            using (var Client = new HttpClient(ClientHandler) { Timeout = TimeSpan.FromSeconds(10) })
            using (var RequestMessage = new HttpRequestMessage(RequestModel.Method, RequestModel.Url) { Content = RequestModel.Content })
            {
                try
                {
                    if (RequestModel.Content != null) await RequestModel.Content.ReadAsStringAsync();

                    if (RequestModel.TokenType != ESITokenTypes.None)
                    {
                        // The token is read after any refresh above, so a freshly stored
                        // authorization token is the one sent.
                        var token = (await _securityService.GetTokenAsync(RequestModel.TokenType)).Token;
                        Client.DefaultRequestHeaders.Add("Authorization", NetworkConstants.HeaderValue_Authorization(token));
                    }

                    if (RequestModel.Headers != null)
                        foreach (KeyValuePair<string, string> keyPair in RequestModel.Headers)
                            Client.DefaultRequestHeaders.Add(keyPair.Key, keyPair.Value);

                    Client.DefaultRequestHeaders.Add("User-Agent", NetworkConstants.HeaderValue_UserAgent());

                    var ResponseMessage = await Client.SendAsync(RequestMessage);

                    var content = await ResponseMessage.Content.ReadAsStringAsync();

                    // Any HTTP status is deserialized the same way, so error bodies must fit U.
                    // Success has to be read from the model, not from the status code.
                    return JsonConvert.DeserializeObject<U>(content);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                    return default;
                }
            }
        }

        /// <summary>Executes an API network request.</summary>
        /// <param name="Method">Type of HTTP request.</param>
        /// <param name="Url">The url to execute the request against.</param>
        /// <param name="Content">The body content for the request.</param>
        /// <param name="TokenType">Used when an authorization request is required.</param>
        /// <param name="Headers">Used to create custom headers.</param>
        /// <returns>Instance of HTTP response message.</returns>
        public async Task<HttpResponseMessage> SendRequest
            (HttpMethod Method, Uri Url, ByteArrayContent Content = null, ESITokenTypes TokenType = ESITokenTypes.None, Dictionary<string, string> Headers = null)
        {
            // If the token type is "Authorization", ensure either a valid
            // "Authorization Token" or "Refresh Token" exist before proceeding.
            // If NEITHER exist, navigate to login.
            if (TokenType == ESITokenTypes.Authorization)
                if (!await RefreshUserIfRequired()) return null;

            using (var ClientHandler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate })
            using (var Client = new HttpClient(ClientHandler))
            using (var RequestMessage = new HttpRequestMessage(Method, Url) { Content = Content })
            {
                try
                {
                    if (Content != null) await Content.ReadAsStringAsync();

                    if (TokenType != ESITokenTypes.None)
                    {
                        var token = (await _securityService.GetTokenAsync(TokenType)).Token;
                        Client.DefaultRequestHeaders.Add("Authorization", NetworkConstants.HeaderValue_Authorization(token));
                    }

                    if (Headers != null)
                        foreach (KeyValuePair<string, string> keyPair in Headers)
                            Client.DefaultRequestHeaders.Add(keyPair.Key, keyPair.Value);

                    Client.DefaultRequestHeaders.Add("User-Agent", NetworkConstants.HeaderValue_UserAgent());
                    var ResponseMessage = await Client.SendAsync(RequestMessage);

                    await ResponseMessage.Content.ReadAsStringAsync();

                    // The response is returned after the client and handler are disposed. Only the
                    // status code and headers should be relied on by callers.
                    return ResponseMessage;
                }
                catch (Exception ex)
                {
                    ex.LogException();
                    return null;
                }
            }
        }

        /// <summary>Checks if an application update is required to continue using the application.</summary>
        /// <returns>True if an update is required.</returns>
        public async Task<bool> UpdateRequired()
        {
            // The update endpoint signals a required update with 200 OK. Any other status means no
            // update is needed.
            var result = await SendRequest(HttpMethod.Get, NetworkConstants.GetApiInternalUpdateUri());

            // A network failure counts as no update required, so an offline app keeps working.
            if (result == null) return false;

            var updateRequired = result.StatusCode == HttpStatusCode.OK;
            if (updateRequired) _navigationService.ChangeMainPageToUpdate();

            return updateRequired;
        }

        /// <summary>Checks if the user's API session is still valid, and re-authenticates if possible.</summary>
        /// <returns>True if the API session exists or could be re-established.</returns>
        async Task<bool> RefreshUserIfRequired()
        {
            var AuthTokenValid = await _securityService.IsTokenValidAsync(ESITokenTypes.Authorization);
            // The refresh token is checked first. If it is invalid, the user goes to login even
            // when the authorization token is still valid.
            if (!await _securityService.IsTokenValidAsync(ESITokenTypes.Refresh))
            {
                _navigationService.ChangeMainPageToLogin();
                await _displayService.DisplayToastNotification(ToastImageTypes.Error, "Your session has expired.");
                return false;
            }

            if (AuthTokenValid) return true;
            else
            {
                // One refresh at a time: the refresh token rotates, so a request that waited here
                // uses the authorization token the first refresh stored.
                await _refreshLock.WaitAsync();
                try
                {
                    if (await _securityService.IsTokenValidAsync(ESITokenTypes.Authorization)) return true;

                    // Runs only when the authorization token is missing or expired but the refresh
                    // token is still valid.
                    var RefreshResponse = await SendRequest<RefreshRequestModel, RefreshResponseModel>(new RefreshRequestModel());

                    if ((RefreshResponse == null) || (!RefreshResponse.Success))
                    {
                        _navigationService.ChangeMainPageToLogin();
                        await _displayService.DisplayToastNotification(ToastImageTypes.Error, "Your session has expired.");
                        return false;
                    }
                    else
                    {
                        // Both tokens are replaced because the refresh response rotates the
                        // refresh token as well.
                        await _securityService.SetTokenAsync(RefreshResponse.Authorization.Token, RefreshResponse.Authorization.Expiration, ESITokenTypes.Authorization);
                        await _securityService.SetTokenAsync(RefreshResponse.Refresh.Token, RefreshResponse.Refresh.Expiration, ESITokenTypes.Refresh);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                    _navigationService.ChangeMainPageToLogin();
                    await _displayService.DisplayToastNotification(ToastImageTypes.Error, "Your session has expired.");
                    return false;
                }
                finally
                {
                    _refreshLock.Release();
                }
            }
        }
    }
}
