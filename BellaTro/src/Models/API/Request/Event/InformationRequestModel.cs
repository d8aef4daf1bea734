/*
 * Builds an authorized GET for one event. NetworkConstants places EventId in the URI, and there is
 * no body.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Event
{
    public class InformationRequestModel : APIRequestModelBase
    {
        public InformationRequestModel(int EventId) : base(HttpMethod.Get, NetworkConstants.GetApiEventInformationUri(EventId), null, ESITokenTypes.Authorization) { }
    }
}
