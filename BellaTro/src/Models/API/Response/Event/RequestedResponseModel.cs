/*
 * Requested-events reply whose event list extends the common success, message and errors envelope.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response.Event
{
    public class RequestedResponseModel : APIResponseModelBase
    {
        public List<RequestedEventModel> Events { get; set; }
    }
}
