/*
 * Saves, reads, checks and deletes the authorization and refresh tokens. Each is stored as a token
 * string plus an expiry string under fixed keys in Xamarin.Essentials SecureStorage, which is also
 * exposed for raw key access. IsTokenValidAsync builds on GetTokenAsync, which parses the stored
 * expiry back into a DateTime.
 */
using BellaTro.Enumerations;
using BellaTro.Services.Interfaces;
using Xamarin.Essentials;
using System;
using System.Threading.Tasks;

namespace BellaTro.Services
{
    public class SecurityService : ISecurityService
    {
        public async Task SetTokenAsync(string Token, DateTime TokenExpiration, ESITokenTypes TokenType)
        {
            switch (TokenType)
            {
                case ESITokenTypes.Authorization:
                    // Token and expiry are written concurrently; the expiry is saved as text via
                    // ToString and later read back with DateTime.TryParse. Any other token type
                    // stores nothing.
                    await Task.WhenAll(SecureStorage.SetAsync("AuthorizationToken", Token),
                                       SecureStorage.SetAsync("AuthorizationTokenExpiry", TokenExpiration.ToString()));
                    break;
                case ESITokenTypes.Refresh:
                    await Task.WhenAll(SecureStorage.SetAsync("RefreshToken", Token),
                                       SecureStorage.SetAsync("RefreshTokenExpiry", TokenExpiration.ToString()));
                    break;
            }
        }

        public async Task<(string Token, DateTime? TokenExpiration)> GetTokenAsync(ESITokenTypes TokenType)
        {
            switch (TokenType)
            {
                case ESITokenTypes.Authorization:

                    var authToken = await SecureStorage.GetAsync("AuthorizationToken");
                    var authTokenExpiryString = await SecureStorage.GetAsync("AuthorizationTokenExpiry");

                    // When the expiry is missing or unparsable, TryParse yields DateTime.MinValue,
                    // so this case never returns a null expiration.
                    DateTime.TryParse(authTokenExpiryString, out DateTime authTokenExpiry);
                    return (authToken, authTokenExpiry);

                case ESITokenTypes.Refresh:

                    var refreshToken = await SecureStorage.GetAsync("RefreshToken");
                    var refreshTokenExpiryString = await SecureStorage.GetAsync("RefreshTokenExpiry");

                    DateTime.TryParse(refreshTokenExpiryString, out DateTime refreshTokenExpiry);
                    return (refreshToken, refreshTokenExpiry);

                // Only this branch gives a null expiration, which IsTokenValidAsync reads as
                // invalid.
                default: return (null, null);
            }
        }

        public async Task<bool> IsTokenValidAsync(ESITokenTypes TokenType)
        {
            (string token, DateTime? expiration) = await GetTokenAsync(TokenType);
            // Example: a stored token whose expiry failed to parse has MinValue as its expiration,
            // which is not later than DateTime.UtcNow, so it is reported invalid as well.
            if (String.IsNullOrEmpty(token) || expiration == null) return false;
            return expiration > DateTime.UtcNow;
        }

        public void RemoveToken(ESITokenTypes TokenType)
        {
            switch (TokenType)
            {
                case ESITokenTypes.Authorization:
                    // Removes both the token and its expiry so a later read sees neither; other
                    // token types remove nothing.
                    SecureStorage.Remove("AuthorizationToken");
                    SecureStorage.Remove("AuthorizationTokenExpiry");
                    break;
                case ESITokenTypes.Refresh:
                    SecureStorage.Remove("RefreshToken");
                    SecureStorage.Remove("RefreshTokenExpiry");
                    break;
            }
        }

        public async Task SetToSecureStorageAsync(string Key, string Value) =>
            await SecureStorage.SetAsync(Key, Value);

        public async Task<string> GetFromSecureStorage(string Key) => await SecureStorage.GetAsync(Key);

        public void RemoveFromSecureStorage(string Key) => SecureStorage.Remove(Key);

        public void ClearSecureStorage() => SecureStorage.RemoveAll();
    }
}
