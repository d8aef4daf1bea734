/*
 * Backs the login page, whose three commands drive the user service's login and password reset and
 * push the registration page. IsViewBusy wraps each request. A change to it re-announces the three
 * button-enabled properties so the view disables them together. After a successful login, the
 * profile and both event lists load in parallel before the main page becomes home. A failed login
 * or reset shows the service's message in an error toast.
 */
using System.Threading.Tasks;
using BellaTro.Enumerations;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Authentication
{
    /// <summary>
    /// Signs the user in with telephone and password, opens registration, and requests a new
    /// password for the typed telephone.
    /// </summary>
    public class LoginPageViewModel : ViewModelBase
    {
        #region -- Public Properties --

        string _UserTelephone;
        public string UserTelephone
        {
            get => _UserTelephone;
            set => SetProperty(ref _UserTelephone, value);
        }

        string _UserPassword;
        public string UserPassword
        {
            get => _UserPassword;
            set => SetProperty(ref _UserPassword, value);
        }

        bool _IsViewBusy;
        /// <summary>
        /// While busy, the three buttons are disabled so a request is not sent twice.
        /// </summary>
        public bool IsViewBusy
        {
            get => _IsViewBusy;
            set
            {
                // SetProperty returns false when the value is unchanged, so the button properties
                // are re-announced only on a real change.
                if (!SetProperty(ref _IsViewBusy, value))
                    return;

                RaisePropertyChanged(() => LoginButtonIsEnabled);
                RaisePropertyChanged(() => RegisterButtonIsEnabled);
                RaisePropertyChanged(() => ResetPasswordButtonIsEnabled);
            }
        }

        public bool LoginButtonIsEnabled => !IsViewBusy;
        public bool RegisterButtonIsEnabled => !IsViewBusy;
        public bool ResetPasswordButtonIsEnabled => !IsViewBusy;

        #endregion

        #region -- Private Properties --

        readonly INavigationService _navigationService;
        readonly IUserService _userService;
        readonly IEventService _eventService;
        readonly IDisplayService _displayService;

        #endregion

        #region -- Constructor --

        public LoginPageViewModel(INavigationService navigationService,
                                  IUserService userService,
                                  IEventService eventService,
                                  IDisplayService displayService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _eventService = eventService;
            _displayService = displayService;

            Commands.Add("LoginCommand", new Command(async _ => await LoginAsync()));
            // Registration is pushed onto the navigation stack, so the PopAsync in
            // RegisterPageViewModel comes back to this page.
            Commands.Add("RegisterCommand", new Command(async _ => await _navigationService.PushAsync<RegisterPageViewModel>(true)));
            Commands.Add("ResetPasswordCommand", new Command(async _ => await ResetPasswordAsync()));
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// After a successful login, loads the profile and both event lists, as the splash page
        /// does for a stored sign-in, then shows home.
        /// </summary>
        async Task LoginAsync()
        {
            IsViewBusy = true;

            (bool LoggedIn, string Message) = await _userService.LoginUserAsync(UserTelephone, UserPassword);

            if (LoggedIn)
            {
                // All three loads must finish before home is shown, because pages such as the
                // profile tab read the services' in-memory data when they are built.
                await Task.WhenAll(_userService.LoadUserProfileAsync(),
                                   _eventService.LoadAvailableEventsAsync(),
                                   _eventService.LoadRequestedEventsAsync());

                IsViewBusy = false;
                _navigationService.ChangeMainPageToHome();
            }
            else
            {
                // Busy is cleared before the toast is awaited, so the buttons work again while the
                // message shows.
                IsViewBusy = false;
                await _displayService.DisplayToastNotification(ToastImageTypes.Error, Message);
            }
        }

        async Task ResetPasswordAsync()
        {
            IsViewBusy = true;

            (bool Reset, string Message) = await _userService.ResetUserPasswordAsync(UserTelephone);

            // Busy is cleared before the toast, whatever the reset's result.
            IsViewBusy = false;
            // The icon follows the result, and the service's message is shown in both cases.
            await _displayService.DisplayToastNotification(Reset ? ToastImageTypes.Success : ToastImageTypes.Error, Message);
        }

        #endregion
    }
}
