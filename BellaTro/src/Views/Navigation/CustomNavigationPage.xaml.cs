/*
 * A Xamarin.Forms navigation page whose bar colours are chosen once, when it is built, from a bar
 * type passed in with the root page. The constructor stores the type through its property setter,
 * which raises a change notification, and then applies the matching colours. Changing
 * NavigationBarType later does not reapply them, because only the constructor calls
 * SetupNavigationBar. Setting IgnoreLayoutChange to true freezes layout by skipping the base
 * size-allocation pass.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BellaTro.Constants.DesignConstants;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BellaTro.Constants;

namespace BellaTro.Views.Navigation
{
    public partial class CustomNavigationPage : Xamarin.Forms.NavigationPage
    {
        private CustomNavigationBarTypes _navigationBarType;
        /// <summary>
        /// Setting the same value again returns early, so bindings see no notification for it.
        /// </summary>
        public CustomNavigationBarTypes NavigationBarType
        {
            get => _navigationBarType;
            set
            {
                if (_navigationBarType == value)
                {
                    return;
                }
                _navigationBarType = value;
                OnPropertyChanged(nameof(NavigationBarType));
            }
        }

        private bool _ignoreLayoutChange;
        /// <summary>
        /// While this is true, OnSizeAllocated skips the base layout pass.
        /// </summary>
        public bool IgnoreLayoutChange
        {
            get => _ignoreLayoutChange;
            set
            {
                if (_ignoreLayoutChange == value)
                {
                    return;
                }
                _ignoreLayoutChange = value;
                OnPropertyChanged(nameof(IgnoreLayoutChange));
            }
        }
        public CustomNavigationPage(Xamarin.Forms.Page root, CustomNavigationBarTypes navigationBarType)
            : base(root)
        {
            InitializeComponent();
            // This must come before SetupNavigationBar, because that method reads the property
            // rather than the constructor argument.
            NavigationBarType = navigationBarType;
            SetupNavigationBar();
        }

        private void SetupNavigationBar()
        {
            // Only Normal and Transparent change the bar; any other value leaves the platform's
            // default colours.
            switch (NavigationBarType)
            {
                case CustomNavigationBarTypes.Normal:
                    {
                        BarBackgroundColor = DesignConstants.Color_ESI_Navigation;
                        BarTextColor = Color.White;
                        break;
                    }
                case CustomNavigationBarTypes.Transparent:
                    {
                        BarBackgroundColor = Color.Transparent;
                        BarTextColor = Color.White;

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // Translucency is an iOS-only platform configuration, so this guard
                            // keeps the call off other platforms.
                            On<Xamarin.Forms.PlatformConfiguration.iOS>().EnableTranslucentNavigationBar();
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // While the flag is true, children keep their previous bounds until a later allocation
            // runs with the flag false.
            if (!IgnoreLayoutChange)
            {
                base.OnSizeAllocated(width, height);
            }
        }
    }
}
