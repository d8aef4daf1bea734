/*
 * A tabbed page built from any number of pages given to the constructor, added as tabs in argument
 * order and then styled with fixed tab and bar colours. IsHidden is a bindable flag that defaults
 * to false; this class only stores it and raises notifications for it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTro.Constants;
using static BellaTro.Constants.DesignConstants;

namespace BellaTro.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabbedPage : TabbedPage
    {
        /// <summary>
        /// This defaults to false and uses a one-way binding mode, so a bound source drives the
        /// value.
        /// </summary>
        public static readonly BindableProperty IsHiddenProperty =
          BindableProperty.Create(nameof(IsHidden),
                  typeof(bool),
                  typeof(CustomTabbedPage),
                  defaultValue: false,
                  BindingMode.OneWay);

        public bool IsHidden
        {
            get => (bool)GetValue(IsHiddenProperty);
            set
            {
                // Assigning the current value returns early and raises no notification.
                if (IsHidden == value)
                {
                    return;
                }
                SetValue(IsHiddenProperty, value);
                OnPropertyChanged(nameof(IsHidden));
            }
        }

        public CustomTabbedPage(params Page[] TabbedPages)
        {
            InitializeComponent();

            // With no arguments the page has no tabs.
            foreach (Page page in TabbedPages)
            {
                Children.Add(page);
            }
            SetupTabBar();
        }

        private void SetupTabBar()
        {
            SelectedTabColor = DesignConstants.Color_ESI_Tabs;
            UnselectedTabColor = Color.White;

            BarBackgroundColor = DesignConstants.Color_ESI_Navigation;
            BarTextColor = Color.White;

            // if on android, place bar on bottom to avoid navigation bar overlap
            if (Device.RuntimePlatform == Device.Android)
            {
                // This platform call runs only on Android, where it moves the tab bar to the
                // bottom of the screen.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(
                    On<Xamarin.Forms.PlatformConfiguration.Android>(),
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            }
        }
    }
}
