/*
 * Backs the registration page and is built on the shared profile form. It starts from a blank
 * profile with no state and the placeholder avatar. The register command sends a copy of the form
 * to the user service. On success it pops back to the login page, then shows the result toast.
 */
using System.Threading.Tasks;
using BellaTro.Enumerations;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Authentication
{
    /// <summary>
    /// Registers a new account from the profile form and returns to the login page on success.
    /// </summary>
    public class RegisterPageViewModel : ProfileFormViewModelBase
    {
        #region -- Private Properties --

        readonly INavigationService _navigationService;
        readonly IUserService _userService;
        readonly IDisplayService _displayService;

        #endregion

        #region -- Constructor --

        public RegisterPageViewModel(INavigationService navigationService,
                                     IUserService userService,
                                     IDisplayService displayService) : base(userService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _displayService = displayService;

            // No state is picked until the user picks one.
            UserProfile = new ProfileModel() { StateId = -1, ProfilePictureBase64 = Constants.Constants.USERAVATAR };

            Commands.Add("RegisterCommand", new Command(async _ => await RegisterAsync()));
        }

        #endregion

        #region -- Private helpers --

        async Task RegisterAsync()
        {
            IsBusy = true;

            (bool Registered, string Message) = await _userService.RegisterUserAsync(CopyUserProfile());

            // IsBusy covers only the network call and is cleared before navigation and the toast,
            // whatever the outcome.
            IsBusy = false;

            // Popping first makes the toast appear over the login page; on failure the form stays
            // with the user's entries.
            if (Registered)
                await _navigationService.PopAsync(true);

            await _displayService.DisplayToastNotification(Registered ? ToastImageTypes.Success : ToastImageTypes.Error, Message);
        }

        #endregion
    }
}
