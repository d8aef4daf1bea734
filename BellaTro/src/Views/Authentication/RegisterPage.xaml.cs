using BellaTro.ViewModels.Authentication;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPageBase<RegisterPageViewModel>
    {
        /// <summary>
        /// The profile form with a REGISTER button; bindings target RegisterPageViewModel.
        /// </summary>
        public RegisterPage()
        {
            InitializeComponent();
        }
    }
}
