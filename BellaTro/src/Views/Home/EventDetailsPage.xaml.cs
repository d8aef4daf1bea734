/*
 * Code-behind for the event details page, typed by its view-model through ContentPageBase.
 */
using BellaTro.ViewModels.Home;
using Xamarin.Forms;

namespace BellaTro.Views.Home
{
	public partial class EventDetailsPage : ContentPageBase<EventDetailsPageViewModel>
	{
        public EventDetailsPage()
        {
            // Loads the page's XAML-defined layout when the page is constructed.
            InitializeComponent();
        }
    }
}
