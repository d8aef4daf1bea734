/*
 * Shows alerts, action sheets and prompts by forwarding each call to the Xamarin.Forms dialog
 * methods of whatever page is Application.Current.MainPage when the call is made. Toasts instead
 * go through the navigation service, which pushes a popup view model built with named parameters.
 */
using BellaTro.Enumerations;
using BellaTro.Services.Interfaces;
using BellaTro.ViewModels.Popup;
using Autofac;
using Autofac.Core;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BellaTro.Services
{
    public class DisplayService : IDisplayService
    {
        #region -- Private Read-only Field(s) --

        readonly INavigationService _navigationService;

        #endregion

        public DisplayService(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public async Task DisplayAlertAsync(string title, string message, string cancel) =>
            await Application.Current.MainPage.DisplayAlert(title, message, cancel);

        public async Task<bool> DisplayAlertAsync(string title, string message, string accept, string cancel) =>
            await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);

        public async Task<string> DisplayActionSheetAsync(string title, string cancel, string destruction, params string[] buttons) =>
            await Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, buttons);

        public async Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null) =>
                await Application.Current.MainPage.DisplayPromptAsync(title, message, accept, cancel, placeholder, maxLength, keyboard);

        public async Task DisplayToastNotification(ToastImageTypes imageType, string message, TimeSpan? duration = null)
        {
            // A null duration becomes three seconds, so the popup always receives a concrete value
            // under the name Duration.
            if (duration == null) duration = TimeSpan.FromSeconds(3);
            // Autofac NamedParameter values match constructor parameters by name, so ImageType,
            // Message and Duration must keep the spelling the popup view model's constructor uses.
            var ViewModelParameters = new Parameter[] { new NamedParameter("ImageType", imageType), new NamedParameter("Message", message), new NamedParameter("Duration", duration) };

            await _navigationService.PushPopupAsync<ToastNotificationPopupViewModel>(true, ViewModelParameters);
        }
    }
}
