/*
 * Shows platform-specific instructions for updating the app and opens the matching store through
 * Xamarin.Essentials' Launcher. SetupPage runs once in the constructor and fills the text for iOS
 * or Android, and it enables the APK download option only on Android. Each launch checks with
 * CanOpenAsync before OpenAsync and shows an error alert when nothing can be opened. On any other
 * platform the texts stay null and the update command does nothing.
 */
using System;
using System.Threading.Tasks;
using BellaTro.Constants;
using BellaTro.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BellaTro.ViewModels.Home
{
    public class UpdateRequiredPageViewModel : ViewModelBase
    {
        #region -- Public Properties --

        string _UpdateText;
        public string UpdateText
        {
            get => _UpdateText;
            set
            {
                // The ordinal comparison skips the change notification when the text is set to the
                // same value.
                if (string.Equals(_UpdateText, value, StringComparison.Ordinal))
                    return;

                _UpdateText = value;
                RaisePropertyChanged(() => UpdateText);
            }
        }

        string _UpdateButtonText;
        public string UpdateButtonText
        {
            get => _UpdateButtonText;
            set
            {
                if (string.Equals(_UpdateButtonText, value, StringComparison.Ordinal))
                    return;

                _UpdateButtonText = value;
                RaisePropertyChanged(() => UpdateButtonText);
            }
        }

        /// <summary>
        /// This is false unless SetupPage runs on Android.
        /// </summary>
        bool _APKDownloadIsEnabled;
        public bool APKDownloadIsEnabled
        {
            get => _APKDownloadIsEnabled;
            set
            {
                if (_APKDownloadIsEnabled == value)
                    return;

                _APKDownloadIsEnabled = value;
                RaisePropertyChanged(() => APKDownloadIsEnabled);
            }
        }

        #endregion

        #region -- Private Properties --

        readonly IDisplayService _displayService;

        #endregion

        #region -- Constructor --

        public UpdateRequiredPageViewModel(IDisplayService displayService)
        {
            _displayService = displayService;

            // Both commands ignore their parameter. OpenAPKDownload does not check the platform
            // itself, so the view is expected to show it only when APKDownloadIsEnabled is true.
            Commands.Add("UpdateAppCommand", new Command(async _ => await UpdateAppAsync()));
            Commands.Add("OpenAPKDownload", new Command(async _ => await OpenAPKDownloadAsync()));

            SetupPage();
        }

        #endregion

        #region -- Private helpers --

        void SetupPage()
        {
            // There is no default branch, so other platforms keep null texts and the APK option
            // disabled.
            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    UpdateText = "To update your app check the purchased page in the App Store for 'Shiftline Crew' and an update should be available for it.";
                    UpdateButtonText = "Open App Store";
                    break;

                case "Android":
                    UpdateText = "Tap the button below to open our app in the Play Store. If this does not work check your updates page in the Play Store for the new update, or download the APK and install the update manually.";
                    UpdateButtonText = "Open App in Play Store";
                    APKDownloadIsEnabled = true;
                    break;
            }
        }

        async Task UpdateAppAsync()
        {
            // This uses the same platform strings as SetupPage, so the button acts only on
            // platforms that were given text.
            if (Device.RuntimePlatform == "iOS")
            {
                await OpenAppStoreAsync();
            }

            else if (Device.RuntimePlatform == "Android")
            {
                await OpenPlayStoreAsync();
            }
        }

        async Task OpenAppStoreAsync()
        {
            var appStoreAppUri = "itms-apps://";

            // Checking the bare scheme tests whether the native App Store can handle itms-apps
            // links before opening the store link.
            if (await Launcher.CanOpenAsync(appStoreAppUri))
            {
                //opens native App Store
                var appStoreWebUri = "itms-apps://itunes.apple.com/";

                await Launcher.OpenAsync(appStoreWebUri);
            }
            else
            {
                await _displayService.DisplayAlertAsync("Error", "Could not launch App Store.", "Ok");
            }
        }

        async Task OpenPlayStoreAsync()
        {
            var playStoreAppUri = "market://";

            // Tries the native Play Store scheme first, then the web Play Store in a browser, and
            // shows an alert only when neither can be opened.
            if (await Launcher.CanOpenAsync(playStoreAppUri))
            {
                //opens native Play Store for this app
                var playStoreWebUri = "market://details?id=com.devextreme.app_Crew.Mobile";

                await Launcher.OpenAsync(playStoreWebUri);
            }

            else if (await Launcher.CanOpenAsync("http://play.google.com/"))
            {
                //Opens web Play Store for this app
                var playStoreWebUri = "http://play.google.com/store/apps/details?id=com.devextreme.app_Crew.Mobile";

                await Launcher.OpenAsync(playStoreWebUri);
            }
            else
            {
                await _displayService.DisplayAlertAsync("Error", "Could not launch Play Store.", "Ok");
            }
        }

        async Task OpenAPKDownloadAsync()
        {
            // This uses the same check-then-open pattern as the store launches, with the download
            // address taken from NetworkConstants.
            var downloadURI = NetworkConstants.GetApiDownloadAPKUri();

            if (await Launcher.CanOpenAsync(downloadURI))
            {
                await Launcher.OpenAsync(downloadURI);
            }
            else
            {
                await _displayService.DisplayAlertAsync("Error", "Could not launch APK Download.", "Ok");
            }
        }

        #endregion
    }
}
