/*
 * Comment-update reply that returns both the available and the requested event lists, so both
 * views can be refreshed from one call.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response.Event
{
    public class UpdateCommentResponseModel : APIResponseModelBase
    {
        public List<AvailableEventModel> AvailableEvents { get; set; }
        public List<RequestedEventModel> RequestedEvents { get; set; }
    }
}
