using BellaTro.ViewModels.Popup;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventInformationPopup : PopupPageBase<EventInformationPopupViewModel>
    {
        public EventInformationPopup()
        {
            InitializeComponent();

            // The popup closes with its close button only, and the page beneath can't be touched.
            BackgroundInputTransparent = false;
            CloseWhenBackgroundIsClicked = false;
        }
    }
}
