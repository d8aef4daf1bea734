/*
 * Builds a body-less GET for the available-events URI, tagged as needing the authorization token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Event
{
    public class AvailableRequestModel : APIRequestModelBase
    {
        public AvailableRequestModel() : base(HttpMethod.Get, NetworkConstants.GetApiAvailableEventsUri(), null, ESITokenTypes.Authorization) { }
    }
}
