/*
 * Builds a body-less POST to the refresh-token URI, tagged ESITokenTypes.Refresh rather than
 * Authorization.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Authentication
{
    public class RefreshRequestModel : APIRequestModelBase
    {
        public RefreshRequestModel() : base(HttpMethod.Post, NetworkConstants.GetApiAuthenticationRefreshTokenUri(), null, ESITokenTypes.Refresh) { }
    }
}
