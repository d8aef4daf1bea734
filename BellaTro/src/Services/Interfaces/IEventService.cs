using BellaTro.Models.API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTro.Services.Interfaces
{
    public interface IEventService
    {
        Task LoadAvailableEventsAsync();
        Task LoadRequestedEventsAsync();
        /// <summary>
        /// Return the lists held in memory, filled by the load methods and by the updates below.
        /// </summary>
        List<AvailableEventModel> GetAvailableEvents();
        List<RequestedEventModel> GetRequestedEvents();
        Task<bool> RequestEventAsync(int EventId);
        Task<bool> CancelEventAsync(int EventId);
        Task<bool> UpdateEventCommentAsync(int EventId, string Comment);
    }
}
