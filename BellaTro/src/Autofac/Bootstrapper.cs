/*
 * Sets up the app's Autofac container by adding service and view-model modules, then links each
 * view model type to the page or popup that shows it. Once the container is built, it resolves the
 * view factory and sets the view tied to SplashPageViewModel as the app's main page.
 */
using Autofac;
using BellaTro.Autofac.Factories.Interfaces;
using BellaTro.Autofac.Modules;
using BellaTro.ViewModels.Authentication;
using BellaTro.ViewModels.Home;
using BellaTro.ViewModels.Popup;
using BellaTro.ViewModels.Splash;
using BellaTro.Views.Authentication;
using BellaTro.Views.Home;
using BellaTro.Views.Popup;
using BellaTro.Views.Splash;

namespace BellaTro.Autofac
{
    public class Bootstrapper : AutoFacBootstrapper
    {
        /// <summary>
        /// Kept so ConfigureApplication can set the app's main page once the container exists.
        /// </summary>
        private readonly App _app;

        public Bootstrapper(App app)
        {
            _app = app;
        }

        protected override void ConfigureContainer(ContainerBuilder builder)
        {
            // The base class's registrations are added before the two modules.
            base.ConfigureContainer(builder);

            builder.RegisterModule<ServiceModule>();
            builder.RegisterModule<ViewModelModule>();
        }

        protected override void ConfigureApplication(IContainer container)
        {
            var context = container.Resolve<IViewFactory>();
            var page = context.ResolveView<SplashPageViewModel>(null, null);
            _app.MainPage = page;
        }

        /// <summary>
        /// Each call links a view model type to its view. Popups use a separate method from full
        /// pages.
        /// </summary>
        protected override void RegisterViews(IViewFactory viewFactory)
        {
            // Main views
            viewFactory.RegisterView<SplashPageViewModel, SplashPage>();
            viewFactory.RegisterView<LoginPageViewModel, LoginPage>();
            viewFactory.RegisterView<RegisterPageViewModel, RegisterPage>();

            viewFactory.RegisterView<EventDetailsPageViewModel, EventDetailsPage>();
            viewFactory.RegisterView<EventsPageViewModel, EventsPage>();
            viewFactory.RegisterView<RequestedEventsPageViewModel, RequestedEventsPage>();
            viewFactory.RegisterView<ProfilePageViewModel, ProfilePage>();
            viewFactory.RegisterView<UpdateRequiredPageViewModel, UpdateRequiredPage>();

            // Popup views
            viewFactory.RegisterPopupView<ToastNotificationPopupViewModel, ToastNotificationPopup>();
            viewFactory.RegisterPopupView<EventInformationPopupViewModel, EventInformationPopup>();
            viewFactory.RegisterPopupView<EditCommentPopupViewModel, EditCommentPopup>();
        }
    }
}
