using BellaTro.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace BellaTro.Views
{
    /// <summary>
    /// Root of the app's popups: passes appearing and disappearing to the view model in the
    /// BindingContext.
    /// </summary>
    public class PopupPageBase<TViewModel> : PopupPage where TViewModel : ViewModelBase
    {
        protected TViewModel ViewModel => BindingContext as TViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisappearing();
        }
    }
}
