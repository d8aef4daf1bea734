using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Popup
{
    /// <summary>
    /// Shows an event's details, from the events list or from the requested list.
    /// </summary>
    public class EventInformationPopupViewModel : ViewModelBase
    {
        #region -- Public Properties --

        /// <summary>
        /// An AvailableEventModel or a RequestedEventModel; the popup binds the members both
        /// have.
        /// </summary>
        public object EventModel { get; }

        #endregion

        #region -- Constructors --

        public EventInformationPopupViewModel(INavigationService navigationService, AvailableEventModel EventModel)
            : this(navigationService, (object)EventModel) { }

        public EventInformationPopupViewModel(INavigationService navigationService, RequestedEventModel EventModel)
            : this(navigationService, (object)EventModel) { }

        EventInformationPopupViewModel(INavigationService navigationService, object EventModel)
        {
            this.EventModel = EventModel;

            Commands.Add("ExitCommand", new Command(async _ => await navigationService.PopPopupAsync(true)));
        }

        #endregion
    }
}
