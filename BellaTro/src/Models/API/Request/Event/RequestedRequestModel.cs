/*
 * Builds a body-less GET for the requested-events URI, tagged as needing the authorization token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Event
{
    public class RequestedRequestModel : APIRequestModelBase
    {
        public RequestedRequestModel() : base(HttpMethod.Get, NetworkConstants.GetApiRequestedEventsUri(), null, ESITokenTypes.Authorization) { }
    }
}
