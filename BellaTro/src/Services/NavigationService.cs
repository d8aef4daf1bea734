/*
 * Switches the app's root page between login, the three-tab home and an update-required screen. It
 * also pushes or pops pages, modals and popups that the view factory builds from view model types.
 * Each push or pop goes to the selected tab's navigation stack when the root is a
 * CustomTabbedPage, and otherwise to the lazily held INavigation, which ChangeMainPageToLogin
 * repoints at its new navigation page. Once the update screen is shown, a flag makes every later
 * call return at once.
 */
using BellaTro.Autofac.Factories.Interfaces;
using BellaTro.Services.Interfaces;
using BellaTro.ViewModels;
using BellaTro.ViewModels.Authentication;
using BellaTro.ViewModels.Home;
using BellaTro.Views.Navigation;
using Autofac;
using Autofac.Core;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using LazyInject = System.Lazy<Xamarin.Forms.INavigation>;

using Xamarin.Forms;

namespace BellaTro.Services
{
    public class NavigationService : INavigationService
    {
        #region -- Private Field(s) --

        /// <summary>
        /// Latch set only by ChangeMainPageToUpdate and never cleared; while it is true every
        /// public method returns without doing anything, so the update screen cannot be navigated
        /// away from.
        /// </summary>
        bool KILLNAVIGATION;

        #endregion

        #region -- Private Read-only Field(s) --

        /// <summary>
        /// Resolved lazily, so the INavigation is not created until the first push or pop outside
        /// the tabbed page. Each new login page replaces it, so pushes land on the page on screen.
        /// </summary>
        Lazy<INavigation> _navigation;
        /// <summary>
        /// Builds a page together with its view model from a view model type, optionally passing
        /// Autofac parameters to each.
        /// </summary>
        readonly IViewFactory _viewFactory;

        #endregion

        #region -- Private Read-only Properties --

        INavigation Navigation => _navigation.Value;

        #endregion

        public NavigationService(LazyInject navigation, IViewFactory viewFactory)
        {
            _navigation = navigation;
            _viewFactory = viewFactory;
        }

        /// <summary>Change the app's main page to the LOGIN page.</summary>
        public void ChangeMainPageToLogin()
        {
            if (KILLNAVIGATION) return;

            var view = _viewFactory.ResolveView<LoginPageViewModel>();

            // The login page is wrapped in a plain NavigationPage and not a CustomTabbedPage, so
            // later pushes fall through to the lazy navigation set just below.
            var navPage = new NavigationPage(view);
            Application.Current.MainPage = navPage;
            // The factory captures navPage, so Value is read on first use, after this page has
            // already become the main page.
            _navigation = new LazyInject(() => navPage.Navigation);
        }

        /// <summary>Change the app's main page to the HOME tab page.</summary>
        public void ChangeMainPageToHome()
        {
            if (KILLNAVIGATION) return;

            // Each tab gets its own CustomNavigationPage, so each keeps a separate stack, and push
            // or pop calls reach only the selected one through CurrentPage.
            var eventsPage = _viewFactory.ResolveView<EventsPageViewModel>();
            var requestedEventsPage = _viewFactory.ResolveView<RequestedEventsPageViewModel>();
            var profilePage = _viewFactory.ResolveView<ProfilePageViewModel>();

            var eventsNavPage = new CustomNavigationPage(eventsPage, CustomNavigationBarTypes.Normal)
            {
                IconImageSource = "event_tab"
            };

            var requestedEventNavPage = new CustomNavigationPage(requestedEventsPage, CustomNavigationBarTypes.Normal)
            {
                IconImageSource = "requested_event_tab"
            };

            var profileNavPage = new CustomNavigationPage(profilePage, CustomNavigationBarTypes.Normal)
            {
                IconImageSource = "profile_tab"
            };

            // Home leaves _navigation untouched, since with a CustomTabbedPage as root every push
            // and pop goes through the current tab instead.
            var tabbedPage = new CustomTabbedPage(eventsNavPage, requestedEventNavPage, profileNavPage);

            Application.Current.MainPage = tabbedPage;
        }

        /// <summary>Change the app's main page to the UPDATE REQUIRED page and stop all further navigation.</summary>
        public void ChangeMainPageToUpdate()
        {
            if (KILLNAVIGATION) return;

            // The flag is set before the page is built, so even if building it throws, no
            // navigation happens afterwards.
            KILLNAVIGATION = true;

            var view = _viewFactory.ResolveView<UpdateRequiredPageViewModel>();
            var navPage = new CustomNavigationPage(view, CustomNavigationBarTypes.Normal)
            {
                IconImageSource = "error_icon"
            };

            // Wrapping the single page in a CustomTabbedPage means any push or pop would target
            // its tab, though the flag above already stops them.
            var TabbedPage = new CustomTabbedPage(navPage);
            Application.Current.MainPage = TabbedPage;
        }

        public async Task PushAsync<TViewModel>(bool animated = false, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null)
            where TViewModel : ViewModelBase
        {
            if (KILLNAVIGATION) return;

            var view = _viewFactory.ResolveView<TViewModel>(viewModelParameters, viewParameters);
            // Example: with the home tabs shown and the second tab selected, the page goes onto
            // that tab's stack; with the login root it goes onto the NavigationPage stack held by
            // _navigation.
            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PushAsync(view, animated: animated);
            else await Navigation.PushAsync(view, animated: animated);
        }

        public async Task PushModalAsync<TViewModel>(bool animated, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null)
            where TViewModel : ViewModelBase
        {
            if (KILLNAVIGATION) return;

            var view = _viewFactory.ResolveView<TViewModel>(viewModelParameters, viewParameters);
            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PushModalAsync(view, animated: animated);
            else await Navigation.PushModalAsync(view, animated: animated);
        }

        public async Task PushPopupAsync<TViewModel>(bool animated, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null)
            where TViewModel : ViewModelBase
        {
            if (KILLNAVIGATION) return;

            // Popups use the factory's popup resolver and the Rg.Plugins.Popup extension methods
            // on INavigation rather than the Xamarin.Forms page stack.
            var item = _viewFactory.ResolvePopupView<TViewModel>(viewModelParameters, viewParameters);
            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PushPopupAsync(item, animated);
            else await Navigation.PushPopupAsync(item, animated);
        }

        public async Task PopAsync(bool animated = false)
        {
            if (KILLNAVIGATION) return;

            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PopAsync(animated: animated);
            else await Navigation.PopAsync(animated: animated);
        }

        public async Task PopModalAsync(bool animated = false)
        {
            if (KILLNAVIGATION) return;

            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PopModalAsync(animated: animated);
            else await Navigation.PopModalAsync(animated: animated);
        }

        public async Task PopPopupAsync(bool animated = false)
        {
            if (KILLNAVIGATION) return;

            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PopPopupAsync(animated);
            else await Navigation.PopPopupAsync(animated);
        }

        public async Task PopToRootAsync(bool animated = false)
        {
            if (KILLNAVIGATION) return;

            if (Application.Current.MainPage is CustomTabbedPage TabbedPage)
                await TabbedPage.CurrentPage.Navigation.PopToRootAsync(animated: animated);
            else await Navigation.PopToRootAsync(animated: animated);
        }
    }
}
