/*
 * Builds an authorized POST to the event-comment URI with the JSON body
 * {"EventId":...,"Comment":...}. The event is named in the body, not the URI.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Event
{
    public class UpdateCommentRequestModel : APIRequestModelBase
    {
        public UpdateCommentRequestModel(int EventId, string Comment) : base(HttpMethod.Post, NetworkConstants.GetApiUpdateEventCommentUri(), new { EventId, Comment }.SerializeToStringContent(), ESITokenTypes.Authorization) { }
    }
}
