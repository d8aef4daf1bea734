/*
 * Declares the HTTP contract: typed request and response calls, raw calls with an optional token
 * type and headers, and an update check.
 */
using BellaTro.Enumerations;
using BellaTro.Models.API.Request;
using BellaTro.Models.API.Response;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BellaTro.Services.Interfaces
{
    public interface INetworkService
    {
        Task<U> SendRequest<T, U>(T RequestModel) where T : APIRequestModelBase where U : APIResponseModelBase;
        /// <summary>
        /// TokenType defaults to None, and Content and Headers default to null.
        /// </summary>
        Task<HttpResponseMessage> SendRequest(HttpMethod Method, System.Uri Url, ByteArrayContent Content = null, ESITokenTypes TokenType = ESITokenTypes.None, Dictionary<string, string> Headers = null);
        Task<bool> UpdateRequired();
    }
}
