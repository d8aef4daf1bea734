/*
 * Event-update reply that returns both the available and the requested event lists after the
 * choice is changed.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response.Event
{
    public class UpdateResponseModel : APIResponseModelBase
    {
        public List<AvailableEventModel> AvailableEvents { get; set; }
        public List<RequestedEventModel> RequestedEvents { get; set; }
    }
}
