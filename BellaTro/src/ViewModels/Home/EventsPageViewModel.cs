/*
 * Shows the available events sorted by start date and handles pull-to-refresh, opening an event's
 * details popup and requesting an event. The constructor registers each action in the base class's
 * Commands dictionary under a string key, then runs the load command at once, and OnAppearing
 * loads again. A plain load only re-reads the list the event service already holds, while refresh
 * first awaits LoadAvailableEventsAsync. Each load replaces the whole collection rather than
 * editing it, so the view is notified through the AvailableEvents setter.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using BellaTro.ViewModels.Popup;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Home
{
	public class EventsPageViewModel : ViewModelBase
    {
	    bool _isRefreshing;
	    bool _isBusy;
        ObservableCollection<AvailableEventModel> _availableEvents = new ObservableCollection<AvailableEventModel>();
        
        public ObservableCollection<AvailableEventModel> AvailableEvents
	    {
		    get { return _availableEvents; }
		    set { SetProperty(ref _availableEvents, value); }   
	    }

        public bool IsRefreshing
	    {
		    get { return _isRefreshing; }
		    set { SetProperty(ref _isRefreshing, value); }   
	    }

        public bool IsBusy
	    {
		    get { return _isBusy; }
		    set { SetProperty(ref _isBusy, value); }   
	    }
        
        readonly INavigationService _navigationService; 
        readonly IEventService _eventService;
		readonly IDisplayService _displayService;
 
        public EventsPageViewModel(INavigationService navigationService, IEventService eventService,
			IDisplayService displayService)
		{
			_navigationService = navigationService;
			_eventService = eventService;
			_displayService = displayService;
			
			// Runs synchronously because LoadEventsList makes no network call and only copies the
			// service's current list.
			Commands.Add("LoadEventsCommand", new Command(_ => { LoadEventsList(); }));

			Commands.Add("RefreshEventsCommand", new Command(async _ => { await RefreshEventsList(); }));


			// The parameter is an event id, so the binding must supply an int.
			Commands.Add("EventDetailsCommand", new Command<int>(async EventId =>
			{
				await ShowEventDetailsAsync(EventId);
			}));
			
			Commands.Add("EventRequestCommand", new Command<int>(async EventId =>
			{
				await RequestEventAsync(EventId);
			}));

			// load the events list.
            Commands["LoadEventsCommand"].Execute(null);
        }

        /// <summary>
		/// Called when [appearing].
		/// </summary>
		protected internal override void OnAppearing()
		{
			base.OnAppearing();

            // Load the events list now.
			LoadEventsList();
        }
        
        /// <summary>
        /// Events with no start date get the default date from GetValueOrDefault, so they sort
        /// before all dated events.
        /// </summary>
        void LoadEventsList()
        {
	       var avEvents = _eventService.GetAvailableEvents();

	       AvailableEvents = new ObservableCollection<AvailableEventModel>(
                                   avEvents.OrderBy(x => x.EventStartDate.GetValueOrDefault()));
        }

        async Task RefreshEventsList()
        {
            await _eventService.LoadAvailableEventsAsync();
            
            LoadEventsList();
            
            //finish animating refresh after loading them.
            IsRefreshing = false;
        }

        async Task ShowEventDetailsAsync(int EventId)
        {
            // SingleOrDefault gives null when no event has this id and throws if two events share
            // it.
            var eventDetails = AvailableEvents.SingleOrDefault(Evs => Evs.EventId == EventId);

            var parameters = new Parameter[]
	            {
		            new TypedParameter(typeof(AvailableEventModel), eventDetails),
	            };
            
	        // Autofac matches the TypedParameter to the popup view model's constructor argument of
	        // type AvailableEventModel, so a null eventDetails is passed through as null.
	        await _navigationService.PushPopupAsync<EventInformationPopupViewModel>(true, parameters);
        }

		async Task RequestEventAsync(int EventId)
	    {
				IsBusy = true;

				if (await _eventService.RequestEventAsync(EventId))	
				{
					// Taken before LoadEventsList swaps the collection, so the toast uses the name
					// from the list that was shown when the request started.
					var EventToRequest = AvailableEvents.SingleOrDefault(e => e.EventId == EventId);

					LoadEventsList();
			
					// Cleared before the toast is awaited in both branches, so the busy state ends
					// without waiting for the notification.
					IsBusy = false;

					await _displayService.DisplayToastNotification(ToastImageTypes.Success,
						EventToRequest.EventName + " successfully requested.");
				}
				else
				{
					IsBusy = false;

					await _displayService.DisplayToastNotification(ToastImageTypes.Error,
						"Could not request event, try again later.");
				}
	    }
		
	}
}
