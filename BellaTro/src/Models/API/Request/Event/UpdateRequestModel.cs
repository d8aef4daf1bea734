/*
 * Builds an authorized POST to the event-update URI with the JSON body
 * {"EventId":...,"ShouldWork":...}, carrying the user's yes or no choice.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Event
{
    public class UpdateRequestModel : APIRequestModelBase
    {
        public UpdateRequestModel(int EventId, bool ShouldWork) : base(HttpMethod.Post, NetworkConstants.GetApiUpdateEventUri(), new { EventId, ShouldWork }.SerializeToStringContent(), ESITokenTypes.Authorization) { }
    }
}
