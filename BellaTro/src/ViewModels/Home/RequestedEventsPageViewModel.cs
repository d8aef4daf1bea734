/*
 * Lists the user's requested events and lets them open comments, view details or cancel an event.
 * The list always comes from the event service's cached copy through LoadEventsList, which runs at
 * construction and again on each appearance. Refresh asks the service to fetch from the API first
 * and then reloads from that cache. Details, comments and cancel commands find the event by id in
 * the current RequestedEvents, so they only work for events already shown.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core;
using BellaTro.Enumerations;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using BellaTro.ViewModels.Popup;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Home
{
    public class RequestedEventsPageViewModel : ViewModelBase
    {
        #region -- Public Properties --

        /// <summary>
        /// LoadEventsList replaces this collection as a whole instead of editing it, so the
        /// setter's change notification is what tells bindings the list changed.
        /// </summary>
        ObservableCollection<RequestedEventModel> _RequestedEvents = new ObservableCollection<RequestedEventModel>();
        public ObservableCollection<RequestedEventModel> RequestedEvents
        {
            get => _RequestedEvents;
            set
            {
                if (Equals(_RequestedEvents, value))
                    return;

                _RequestedEvents = value;
                RaisePropertyChanged(() => RequestedEvents);
            }
        }

        /// <summary>
        /// Nothing in this class sets this to true; RefreshEventsList only clears it once the
        /// reload has finished.
        /// </summary>
        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set
            {
                if (_IsRefreshing == value)
                    return;

                _IsRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }
        }

        /// <summary>
        /// Set for the length of a cancel request and cleared on both outcomes before the toast
        /// appears.
        /// </summary>
        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                if (_IsBusy == value)
                    return;

                _IsBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        #endregion

        #region -- Private Properties --

        readonly INavigationService _navigationService;
        readonly IEventService _eventService;
        readonly IDisplayService _displayService;

        #endregion

        #region -- Constructor --

        public RequestedEventsPageViewModel(INavigationService navigationService,
                                            IEventService eventService,
                                            IDisplayService displayService)
        {
            _navigationService = navigationService;
            _eventService = eventService;
            _displayService = displayService;

            // The Command<int> handlers expect the event id as their command parameter, while
            // LoadEventsCommand ignores its parameter.
            Commands.Add("LoadEventsCommand", new Command(_ => LoadEventsList()));
            Commands.Add("RefreshEventsCommand", new Command(async _ => await RefreshEventsList()));
            Commands.Add("EventCommentsCommand", new Command<int>(async EventId => await ShowEventCommentsAsync(EventId)));
            Commands.Add("EventDetailsCommand", new Command<int>(async EventId => await ShowEventDetailsAsync(EventId)));
            Commands.Add("EventCancelCommand", new Command<int>(async EventId => await CancelEventAsync(EventId)));

            //Load currently cached events into view
            Commands["LoadEventsCommand"].Execute(null);
        }

        #endregion

        #region -- Overrides --

        protected internal override void OnAppearing()
        {
            base.OnAppearing();

            // Reloads from the service's cache on each appearance, in addition to the load done
            // when the constructor runs.
            LoadEventsList();
        }

        #endregion

        #region -- Private helpers --

        void LoadEventsList()
        {
            // This reads what the service already holds; only RefreshEventsList asks it to fetch
            // from the API first.
            var requestedEvents = _eventService.GetRequestedEvents();

            // Sorts by start date ascending. An event with no start date sorts by the default
            // value of its type, and OrderBy keeps ties in the order the service returned them.
            RequestedEvents = new ObservableCollection<RequestedEventModel>(requestedEvents.OrderBy(x => x.EventStartDate.GetValueOrDefault()));
        }

        async Task RefreshEventsList()
        {
            //Request any new upcoming events from the API
            await _eventService.LoadRequestedEventsAsync();

            //Update the view with newly returned events
            LoadEventsList();

            // This is reset only after both the fetch and the reload have finished.
            IsRefreshing = false;
        }

        async Task ShowEventCommentsAsync(int EventId)
        {
            //Pass the related event to the details page
            var eventParam = CreateEventParamArray(EventId);

            await _navigationService.PushAsync<EventDetailsPageViewModel>(true, eventParam);
        }

        async Task ShowEventDetailsAsync(int EventId)
        {
            //Pass the related event to the information popup
            var eventParam = CreateEventParamArray(EventId);

            await _navigationService.PushPopupAsync<EventInformationPopupViewModel>(true, eventParam);
        }

        async Task CancelEventAsync(int EventId)
        {
            IsBusy = true;

            var cancelled = await _eventService.CancelEventAsync(EventId);

            if (cancelled)
            {
                //We need this name for the toast message
                var eventDetails = RequestedEvents.SingleOrDefault(e => e.EventId == EventId);

                LoadEventsList();

                // Busy is cleared before the toast is awaited so the busy state does not last
                // while the toast shows.
                IsBusy = false;

                await _displayService.DisplayToastNotification(ToastImageTypes.Success, eventDetails.EventName + " successfully cancelled.");
            }
            else
            {
                IsBusy = false;

                await _displayService.DisplayToastNotification(ToastImageTypes.Error, "Could not cancel event, try again later.");
            }
        }

        Parameter[] CreateEventParamArray(int EventId)
        {
            // Autofac's TypedParameter matches by type, so the resolved view model gets this event
            // in its RequestedEventModel constructor parameter. If no event has this id, that
            // value is null.
            var eventDetailsParam = new TypedParameter(typeof(RequestedEventModel), RequestedEvents.SingleOrDefault(Evs => Evs.EventId == EventId));

            return new Parameter[] { eventDetailsParam };
        }

        #endregion
    }
}
