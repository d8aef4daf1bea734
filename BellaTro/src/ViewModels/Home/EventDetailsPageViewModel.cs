/*
 * Shows one requested event, given as an Autofac parameter when the page is built. It opens the
 * comment editor popup with that same model. It listens for the editor's save message, and on it
 * swaps in the matching model from the event service's requested list.
 */
using System.Linq;
using Autofac;
using Autofac.Core;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using BellaTro.ViewModels.Popup;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Home
{
    /// <summary>
    /// Shows a requested event with the user's comment; tapping the comment opens the comment
    /// editor.
    /// </summary>
    public class EventDetailsPageViewModel : ViewModelBase
    {
        #region -- Public Properties --

        RequestedEventModel _EventModel;
        public RequestedEventModel EventModel
        {
            get => _EventModel;
            set => SetProperty(ref _EventModel, value);
        }

        #endregion

        #region -- Private Properties --

        readonly INavigationService _navigationService;
        readonly IEventService _eventService;

        #endregion

        #region -- Constructor --

        public EventDetailsPageViewModel(INavigationService navigationService, IEventService eventService, RequestedEventModel EventModel)
        {
            _navigationService = navigationService;
            _eventService = eventService;
            this.EventModel = EventModel;

            // The model is passed as a TypedParameter so Autofac can fill the RequestedEventModel
            // argument of EditCommentPopupViewModel's constructor.
            Commands.Add("EditCommentCommand", new Command(async _ =>
                await _navigationService.PushPopupAsync<EditCommentPopupViewModel>(true, new Parameter[] { new TypedParameter(typeof(RequestedEventModel), this.EventModel) })));

            // A saved comment has refreshed the requested list, so the event is read from it again.
            MessagingCenter.Subscribe<EditCommentPopupViewModel, int>(this, EditCommentPopupViewModel.CommentSavedMessage, (_, EventId) =>
            {
                // Messages for other events are ignored, and if the event is missing from the list
                // the current model stays. SingleOrDefault throws if two requested events share
                // this id.
                if (EventId == this.EventModel.EventId)
                    this.EventModel = _eventService.GetRequestedEvents().SingleOrDefault(Evs => Evs.EventId == EventId) ?? this.EventModel;
            });
        }

        #endregion
    }
}
