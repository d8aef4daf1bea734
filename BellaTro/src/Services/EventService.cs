/*
 * Keeps an in-memory copy of the available and requested event lists and refreshes it from the API
 * through the network service. Each load method fetches one list. Requesting, cancelling or
 * commenting on an event sends one update and replaces both lists from its response. Callers read
 * the cached lists through the getters, so a load or update must finish before they show fresh
 * data.
 */
using BellaTro.Models.API;
using BellaTro.Models.API.Request.Event;
using BellaTro.Models.API.Response.Event;
using BellaTro.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTro.Services
{
    public class EventService : IEventService
    {
        readonly INetworkService _networkService;

        /// <summary>
        /// These list instances are never reassigned; each refresh clears and refills them in
        /// place, so a reference returned by a getter keeps showing later contents.
        /// </summary>
        readonly List<AvailableEventModel> AvailableEvents = new List<AvailableEventModel>();
        readonly List<RequestedEventModel> RequestedEvents = new List<RequestedEventModel>();

        public EventService(INetworkService networkService)
        {
            _networkService = networkService;
        }

        /// <summary>Loads a new list of available events into memory.</summary>
        public async Task LoadAvailableEventsAsync()
        {
            var Response = await _networkService.SendRequest<AvailableRequestModel, AvailableResponseModel>(new AvailableRequestModel());

            // A null response, which the network service returns on any caught failure, or an
            // unsuccessful one leaves the cached list as it was rather than emptying it.
            if (Response != null)
            {
                if (Response.Success)
                {
                    AvailableEvents.Clear();
                    AvailableEvents.AddRange(Response.Events);
                }
            }
        }

        /// <summary>Loads a new list of requested events into memory.</summary>
        public async Task LoadRequestedEventsAsync()
        {
            var Response = await _networkService.SendRequest<RequestedRequestModel, RequestedResponseModel>(new RequestedRequestModel());

            if (Response != null)
            {
                if (Response.Success)
                {
                    RequestedEvents.Clear();
                    RequestedEvents.AddRange(Response.Events);
                }
            }
        }

        /// <summary>Returns the available event list in memory.</summary>
        public List<AvailableEventModel> GetAvailableEvents() =>
            AvailableEvents;

        /// <summary>Returns the requested event list in memory.</summary>
        public List<RequestedEventModel> GetRequestedEvents() =>
            RequestedEvents;

        /// <summary>Requests the attending status for the specified event.</summary>
        public async Task<bool> RequestEventAsync(int EventId)
        {
            // The same update request serves both directions: true here asks to attend, and
            // CancelEventAsync sends false for the same event id.
            var Response = await _networkService.SendRequest<UpdateRequestModel, UpdateResponseModel>(new UpdateRequestModel(EventId, true));

            if ((Response == null) || (!Response.Success))
                return false;

            // On success the response carries both lists, so both caches are replaced together and
            // stay consistent with each other; on failure neither is touched and the method
            // returns false.
            AvailableEvents.Clear();
            AvailableEvents.AddRange(Response.AvailableEvents);

            RequestedEvents.Clear();
            RequestedEvents.AddRange(Response.RequestedEvents);

            return true;
        }

        /// <summary>Cancels the attending status for the specified event.</summary>
        public async Task<bool> CancelEventAsync(int EventId)
        {
            var Response = await _networkService.SendRequest<UpdateRequestModel, UpdateResponseModel>(new UpdateRequestModel(EventId, false));

            if ((Response == null) || (!Response.Success))
                return false;

            AvailableEvents.Clear();
            AvailableEvents.AddRange(Response.AvailableEvents);

            RequestedEvents.Clear();
            RequestedEvents.AddRange(Response.RequestedEvents);

            return true;
        }

        /// <summary>Update the event comment for the specified event.</summary>
        public async Task<bool> UpdateEventCommentAsync(int EventId, string Comment)
        {
            var Response = await _networkService.SendRequest<UpdateCommentRequestModel, UpdateCommentResponseModel>(new UpdateCommentRequestModel(EventId, Comment));

            if ((Response == null) || (!Response.Success))
                return false;

            // A comment change also returns fresh lists, which replace both caches the same way as
            // a request or cancel does.
            AvailableEvents.Clear();
            AvailableEvents.AddRange(Response.AvailableEvents);

            RequestedEvents.Clear();
            RequestedEvents.AddRange(Response.RequestedEvents);

            return true;
        }
    }
}
