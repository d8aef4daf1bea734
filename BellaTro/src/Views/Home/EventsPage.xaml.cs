/*
 * A compiled-XAML page bound through its base class to EventsPageViewModel; construction only
 * loads the markup.
 */
using BellaTro.ViewModels.Home;
using BellaTro.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPageBase<EventsPageViewModel>
    {
        #region Constructor

        public EventsPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
