using BellaTro.ViewModels.Splash;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPageBase<SplashPageViewModel>
    {
        /// <summary>
        /// The view model does its loading when the page appears.
        /// </summary>
        public SplashPage()
        {
            InitializeComponent();
        }
    }
}
