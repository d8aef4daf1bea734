/*
 * Xamarin.Forms page whose constructor loads its XAML layout; its generic base is typed to
 * ProfilePageViewModel.
 */
using BellaTro.ViewModels.Home;
using Xamarin.Forms;

namespace BellaTro.Views.Home
{
    public partial class ProfilePage : ContentPageBase<ProfilePageViewModel>
    {
        public ProfilePage()
        {
            InitializeComponent();
        }
    }
}
