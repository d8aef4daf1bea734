using System;
using System.Threading.Tasks;
using BellaTro.Enumerations;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Popup
{
    /// <summary>
    /// A toast with an icon and a message that closes on a tap or once its duration has passed.
    /// </summary>
    public class ToastNotificationPopupViewModel : ViewModelBase
    {
        #region -- Public Properties --

        public ImageSource NotificationImage { get; }
        public string NotificationMessage { get; }

        #endregion

        #region -- Private Properties --

        readonly INavigationService _navigationService;
        bool _closed;

        #endregion

        #region -- Constructor --

        /// <summary>
        /// The parameter names are those DisplayService passes as named parameters.
        /// </summary>
        public ToastNotificationPopupViewModel(INavigationService navigationService, ToastImageTypes ImageType, string Message, TimeSpan Duration)
        {
            _navigationService = navigationService;

            NotificationImage = ImageType == ToastImageTypes.Success ? "success_icon" : "error_icon";
            NotificationMessage = Message;

            Commands.Add("ExitCommand", new Command(async _ => await CloseAsync()));

            Device.StartTimer(Duration, () =>
            {
                Commands["ExitCommand"].Execute(null);
                return false;
            });
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Closes once: the timer that fires after a tap has closed the toast does nothing.
        /// </summary>
        async Task CloseAsync()
        {
            if (_closed)
                return;

            _closed = true;
            await _navigationService.PopPopupAsync(true);
        }

        #endregion
    }
}
