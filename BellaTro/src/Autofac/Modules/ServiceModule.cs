/*
 * Registers the app's services as single instances, so every view model that asks for one gets the
 * same object and shares its state, such as the loaded profile and the event lists.
 */
using Autofac;
using BellaTro.Dependencies;
using BellaTro.Services;
using BellaTro.Services.Interfaces;
using Xamarin.Forms;

namespace BellaTro.Autofac.Modules
{
    /// <summary>
    /// One instance of each service for the app's life; the keyboard comes from the platform
    /// project through DependencyService.
    /// </summary>
    public class ServiceModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<DisplayService>().As<IDisplayService>().SingleInstance();
            builder.RegisterType<NetworkService>().As<INetworkService>().SingleInstance();
            builder.RegisterType<SecurityService>().As<ISecurityService>().SingleInstance();
            builder.RegisterType<UserService>().As<IUserService>().SingleInstance();
            builder.RegisterType<EventService>().As<IEventService>().SingleInstance();

            // The implementation is taken from DependencyService when first resolved and then
            // kept; the platform project must have registered one.
            builder.Register(context => DependencyService.Get<IKeyboardDependency>()).As<IKeyboardDependency>().SingleInstance();
        }
    }
}
