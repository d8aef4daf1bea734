using Autofac.Core;
using BellaTro.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BellaTro.Autofac.Factories.Interfaces
{
    public interface IViewFactory
    {
        void RegisterView<TViewModel, TView>() where TViewModel : ViewModelBase where TView : Page;
        void RegisterPopupView<TViewModel, TView>() where TViewModel : ViewModelBase where TView : PopupPage;
        /// <summary>
        /// Creates the view registered for the view model, with a new view model as its
        /// BindingContext. Parameters are Autofac parameters and may be null.
        /// </summary>
        Page ResolveView<TViewModel>(Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase;
        PopupPage ResolvePopupView<TViewModel>(Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase;
    }
}
