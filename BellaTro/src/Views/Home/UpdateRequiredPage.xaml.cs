/*
 * Code-behind for a page whose XAML markup is compiled at build time; the base class is typed with
 * UpdateRequiredPageViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BellaTro.ViewModels.Home;

namespace BellaTro.Views.Home {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateRequiredPage : ContentPageBase<UpdateRequiredPageViewModel> {

        public UpdateRequiredPage() {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
