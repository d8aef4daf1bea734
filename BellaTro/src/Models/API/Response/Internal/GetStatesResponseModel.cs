/*
 * Reply to the state-list request, carrying the id and name pairs alongside the common envelope.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response.Internal
{
    public class GetStatesResponseModel : APIResponseModelBase
    {
        public List<StateModel> States { get; set; }
    }
}
