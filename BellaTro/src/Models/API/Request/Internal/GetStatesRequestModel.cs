/*
 * Builds a GET for the state list with no body and no token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Internal
{
    public class GetStatesRequestModel : APIRequestModelBase
    {
        public GetStatesRequestModel() : base(HttpMethod.Get, NetworkConstants.GetApiStateDataUri(), null, ESITokenTypes.None) { }
    }
}
