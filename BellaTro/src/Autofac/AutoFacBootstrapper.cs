using Autofac;
using Autofac.Features.ResolveAnything;
using BellaTro.Autofac.Factories;
using BellaTro.Autofac.Factories.Interfaces;
using Xamarin.Forms;

namespace BellaTro.Autofac
{
    /// <summary>
    /// Builds the container, lets the subclass pair views with view models, then starts the
    /// application.
    /// </summary>
    public abstract class AutoFacBootstrapper
    {
        public void Run()
        {
            var builder = new ContainerBuilder();

            ConfigureContainer(builder);

            var container = builder.Build();
            RegisterViews(container.Resolve<IViewFactory>());
            ConfigureApplication(container);
        }

        /// <summary>
        /// Registers the view factory, every page type, and the INavigation of the page on screen
        /// when it is first asked for.
        /// </summary>
        protected virtual void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterType<ViewFactory>().As<IViewFactory>().SingleInstance();
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource(type => typeof(Page).IsAssignableFrom(type)));
            builder.Register(context => Application.Current.MainPage.Navigation).As<INavigation>();
        }

        protected abstract void RegisterViews(IViewFactory viewFactory);

        protected abstract void ConfigureApplication(IContainer container);
    }
}
