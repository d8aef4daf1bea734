/*
 * Backs the popup that edits the comment on one requested event. It starts from the event's
 * current comment and sends the new text to the event service on save. On success it closes the
 * popup and then broadcasts the event id. On failure it stays open and shows an error toast.
 */
using System.Threading.Tasks;
using BellaTro.Enumerations;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Popup
{
    /// <summary>
    /// Edits the user's comment on a requested event. A saved comment is announced with
    /// CommentSavedMessage so the event details page can show it.
    /// </summary>
    public class EditCommentPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Subscribers must use this string, with EditCommentPopupViewModel as sender type and an
        /// int argument, or they will not receive the message.
        /// </summary>
        public const string CommentSavedMessage = "CommentSaved";

        #region -- Public Properties --

        string _UserComment;
        public string UserComment
        {
            get => _UserComment;
            set => SetProperty(ref _UserComment, value);
        }

        #endregion

        #region -- Private Properties --

        readonly INavigationService _navigationService;
        readonly IEventService _eventService;
        readonly IDisplayService _displayService;
        readonly RequestedEventModel _eventModel;

        #endregion

        #region -- Constructor --

        public EditCommentPopupViewModel(INavigationService navigationService,
                                         IEventService eventService,
                                         IDisplayService displayService,
                                         RequestedEventModel EventModel)
        {
            _navigationService = navigationService;
            _eventService = eventService;
            _displayService = displayService;
            _eventModel = EventModel;

            // UserComment is copied out of the model, so typing here does not change
            // EventModel.UserComments.
            UserComment = EventModel.UserComments;

            // Closing without saving leaves the comment as it was.
            Commands.Add("ExitCommand", new Command(async _ => await _navigationService.PopPopupAsync(true)));
            Commands.Add("SaveCommentCommand", new Command(async _ => await SaveCommentAsync()));
        }

        #endregion

        #region -- Private helpers --

        async Task SaveCommentAsync()
        {
            if (await _eventService.UpdateEventCommentAsync(_eventModel.EventId, UserComment))
            {
                // The popup is removed before the message goes out, so the details page updates
                // after the editor has closed.
                await _navigationService.PopPopupAsync(true);
                // The payload is the event id, which EventDetailsPageViewModel compares with its
                // own event before it rereads the requested list.
                MessagingCenter.Send(this, CommentSavedMessage, _eventModel.EventId);
            }
            else
            {
                // The popup stays open with the typed text, so the user can try saving again.
                await _displayService.DisplayToastNotification(ToastImageTypes.Error, "Could not save comment, try again later.");
            }
        }

        #endregion
    }
}
