/*
 * Decides the first real page on startup. It loads states first, then checks authentication. On
 * success it loads the user profile and the available and requested events at the same time, and
 * it changes the main page to home only after all three loads finish. When authentication fails,
 * it logs the user out instead.
 */
using System.Threading.Tasks;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;

namespace BellaTro.ViewModels.Splash
{
	public class SplashPageViewModel : ViewModelBase
	{
		readonly INavigationService _navigationService;
		readonly IUserService _userService;
		readonly IEventService _eventService;

		public SplashPageViewModel(INavigationService navigationService, IUserService userService, IEventService eventService)
		{
            _navigationService = navigationService;
			_userService = userService;
            _eventService = eventService;
		}

		/// <summary>
		/// As async void, the caller cannot await this method, and any exception from the awaited
		/// calls is not returned to it.
		/// </summary>
		protected internal async override void OnAppearing()
        {
            base.OnAppearing();
    
            // load the states immediately.
            await _userService.LoadStatesAsync();
		
            // check if user is authenticated. If so, go to home page.
            if (await _userService.AuthenticateUserAsync())
            {
	            // load all tasks simultaneously
	            await Task.WhenAll(_userService.LoadUserProfileAsync(),
                                      _eventService.LoadAvailableEventsAsync(),
                                      _eventService.LoadRequestedEventsAsync());
                // Reached only after every load succeeds, because Task.WhenAll throws if any one
                // of the three tasks fails.
                _navigationService.ChangeMainPageToHome();
            }
            else
            {
                await _userService.LogoutAsync();
            }
        }
	}
}
