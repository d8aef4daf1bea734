/*
 * Login page bound to LoginPageViewModel that hides the navigation bar and colors the underline of
 * the telephone and password entries by focus. Handlers attach when the page appears and detach
 * when it disappears.
 */
using BellaTro.Helpers;
using BellaTro.ViewModels.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTro.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPageBase<LoginPageViewModel>
    {
        public LoginPage()
        {
            InitializeComponent();
            this.HideNavigationBar();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            TelephoneEntry.Focused += OnEntryFocusEvent;
            TelephoneEntry.Unfocused += OnEntryFocusEvent;
            PasswordEntry.Focused += OnEntryFocusEvent;
            PasswordEntry.Unfocused += OnEntryFocusEvent;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removal mirrors OnAppearing, so reappearing never stacks duplicate handlers on the
            // same entry.
            TelephoneEntry.Focused -= OnEntryFocusEvent;
            TelephoneEntry.Unfocused -= OnEntryFocusEvent;
            PasswordEntry.Focused -= OnEntryFocusEvent;
            PasswordEntry.Unfocused -= OnEntryFocusEvent;
        }

        /// <summary>
        /// Assumes the sender is an UnderlinedTextEntry; a focused entry gets a red border, an
        /// unfocused one white.
        /// </summary>
        private void OnEntryFocusEvent(object sender, FocusEventArgs e)
        {
            ((CustomRenderers.UnderlinedTextEntry)e.VisualElement).BorderColor = e.IsFocused ? Color.Red : Color.White;
        }
    }
}
