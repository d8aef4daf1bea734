/*
 * Declares a XAML-compiled Xamarin.Forms page whose base class is parameterized with
 * RequestedEventsPageViewModel.
 */
using BellaTro.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestedEventsPage : ContentPageBase<RequestedEventsPageViewModel>
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the page's XAML.
        /// </summary>
        public RequestedEventsPage() => InitializeComponent();
    }
}
