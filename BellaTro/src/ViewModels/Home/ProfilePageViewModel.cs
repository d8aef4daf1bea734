/*
 * Backs the profile tab. It binds the profile the user service holds in memory, sends a copy of it
 * on update and shows the result as a toast. It logs out through the service and shows the app's
 * name and version in an alert.
 */
using System.Threading.Tasks;
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Home
{
    /// <summary>
    /// Shows the signed-in profile for editing, and offers update, logout and the app's about
    /// box.
    /// </summary>
    public class ProfilePageViewModel : ProfileFormViewModelBase
    {
        #region -- Private Properties --

        readonly IUserService _userService;
        readonly IDisplayService _displayService;

        #endregion

        #region -- Constructor --

        public ProfilePageViewModel(IUserService userService, IDisplayService displayService) : base(userService)
        {
            _userService = userService;
            _displayService = displayService;

            // The profile is read once, when the view model is built, so it must already be
            // loaded, as LoginAsync does before showing home.
            UserProfile = _userService.GetUserProfile();

            Commands.Add("UpdateProfileCommand", new Command(async _ => await UpdateProfileAsync()));
            Commands.Add("LogoutCommand", new Command(async _ => await _userService.LogoutAsync()));
            Commands.Add("AboutCommand", new Command(async _ =>
                await _displayService.DisplayAlertAsync("About", NetworkConstants.AppName + " " + NetworkConstants.AppVersion, "Ok")));
        }

        #endregion

        #region -- Private helpers --

        async Task UpdateProfileAsync()
        {
            // Busy spans only the update request.
            IsBusy = true;

            (bool Updated, string Message) = await _userService.UpdateUserProfileAsync(CopyUserProfile());

            IsBusy = false;

            // The icon follows the result, and the service's message is shown either way.
            await _displayService.DisplayToastNotification(Updated ? ToastImageTypes.Success : ToastImageTypes.Error, Message);
        }

        #endregion
    }
}
