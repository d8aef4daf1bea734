/*
 * Available-events reply whose event list extends the common success, message and errors envelope.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response.Event
{
    public class AvailableResponseModel : APIResponseModelBase
    {
        public List<AvailableEventModel> Events { get; set; }
    }
}
