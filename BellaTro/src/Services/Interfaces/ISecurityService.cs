/*
 * Declares storage for tokens kept per ESITokenTypes value, each with an expiration, plus general
 * key/value secure storage.
 */
using BellaTro.Enumerations;
using System;
using System.Threading.Tasks;

namespace BellaTro.Services.Interfaces
{
    public interface ISecurityService
    {
        Task SetTokenAsync(string Token, DateTime TokenExpiration, ESITokenTypes TokenType);
        /// <summary>
        /// Returns the token and its expiration as a tuple; the expiration is nullable.
        /// </summary>
        Task<(string Token, DateTime? TokenExpiration)> GetTokenAsync(ESITokenTypes TokenType);
        Task<bool> IsTokenValidAsync(ESITokenTypes TokenType);
        void RemoveToken(ESITokenTypes TokenType);
        Task SetToSecureStorageAsync(string Key, string Value);
        Task<string> GetFromSecureStorage(string Key);
        void RemoveFromSecureStorage(string Key);
        void ClearSecureStorage();
    }
}
