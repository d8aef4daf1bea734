using BellaTro.ViewModels;
using Xamarin.Forms;

namespace BellaTro.Views
{
    /// <summary>
    /// Root of the app's pages: passes appearing and disappearing to the view model in the
    /// BindingContext.
    /// </summary>
    public class ContentPageBase<TViewModel> : ContentPage where TViewModel : ViewModelBase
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
