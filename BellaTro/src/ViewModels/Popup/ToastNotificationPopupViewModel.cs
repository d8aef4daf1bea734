using System;
using System.Linq;
using System.Threading.Tasks;
using BellaTro.Enumerations;
using Rg.Plugins.Popup.Services;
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

        bool _closed;

        #endregion

        #region -- Constructor --

        /// <summary>
        /// The parameter names are those DisplayService passes as named parameters.
        /// </summary>
        public ToastNotificationPopupViewModel(ToastImageTypes ImageType, string Message, TimeSpan Duration)
        {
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
        /// Closes once, removing this toast's own popup and leaving any popup above it open: the
        /// timer that fires after a tap has closed the toast does nothing.
        /// </summary>
        async Task CloseAsync()
        {
            var popup = PopupNavigation.Instance.PopupStack.FirstOrDefault(page => page.BindingContext == this);
            if (_closed || popup == null)
                return;

            _closed = true;
            await PopupNavigation.Instance.RemovePageAsync(popup, true);
        }

        #endregion
    }
}
