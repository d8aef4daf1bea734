using Autofac;
using BellaTro.ViewModels;

namespace BellaTro.Autofac.Modules
{
    /// <summary>
    /// Every view model in the app, a new instance for each view.
    /// </summary>
    public class ViewModelModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).AssignableTo<ViewModelBase>();
        }
    }
}
