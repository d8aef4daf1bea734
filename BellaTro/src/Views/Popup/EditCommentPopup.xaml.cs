/*
 * Code-behind for a compiled-XAML popup page typed to EditCommentPopupViewModel.
 */
using BellaTro.ViewModels.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCommentPopup : PopupPageBase<EditCommentPopupViewModel>
    {
        public EditCommentPopup()
        {
            InitializeComponent();

            // Set after InitializeComponent, so these values override any the XAML assigns to the
            // same properties.
            BackgroundInputTransparent = false;
            CloseWhenBackgroundIsClicked = false;
        }
    }
}
