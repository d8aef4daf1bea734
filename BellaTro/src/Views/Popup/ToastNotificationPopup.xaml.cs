/*
 * A toast-style popup driven by ToastNotificationPopupViewModel through PopupPageBase. Its
 * constructor sets a scale animation and makes the popup leave the rest of the screen usable: a
 * background tap does not close it, and touches on the background pass through to the page below.
 * Every lifecycle, animation, back-button and background override only calls the base member.
 * Apart from the constructor's settings, the Rg.Plugins.Popup defaults decide its behaviour, and
 * these overrides are the places to extend it.
 */
#pragma warning disable RG0002 // Popup missing close parent popup button
using BellaTro.ViewModels.Popup;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System.Threading.Tasks;

namespace BellaTro.Views.Popup
{
    using static BellaTro.Constants.DesignConstants;

    public partial class ToastNotificationPopup :
        PopupPageBase<ToastNotificationPopupViewModel>
    {

        public ToastNotificationPopup()
        {
            InitializeComponent();

            // The popup grows in from 1.2 scale over 300 ms and shrinks toward 0.8 scale over 400
            // ms on close. The background fades with it because HasBackgroundAnimation is true.
            this.Animation = new ScaleAnimation
            {
                HasBackgroundAnimation = true,
                //custom animation
                DurationIn = 300,
                DurationOut = 400,
                EasingIn = Easing.SinIn,
                EasingOut = Easing.SinInOut,
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Default,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Default,
                ScaleIn = 1.2,
                ScaleOut = 0.8
            };
            //dont close when page clicked
            this.CloseWhenBackgroundIsClicked = false;
            //set background inputTransparent to true, so that the page below can respond to touch events.
            this.BackgroundInputTransparent = true;
        }

        /// <summary>
        /// This only forwards to the base; appearance logic for the toast would go here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #region Animation methods

        /// <summary>
        /// Both the synchronous and asynchronous animation hooks are overridden, and each only
        /// forwards to the base.
        /// </summary>
        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
        }

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

        protected override Task OnAppearingAnimationBeginAsync()
        {
            return base.OnAppearingAnimationBeginAsync();
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            return base.OnAppearingAnimationEndAsync();
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return base.OnDisappearingAnimationBeginAsync();
        }

        protected override Task OnDisappearingAnimationEndAsync()
        {
            return base.OnDisappearingAnimationEndAsync();
        }

        /// <summary>
        /// This returns the base result unchanged, so the back button keeps the library's default
        /// handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// This forwards to the base; it is CloseWhenBackgroundIsClicked, set false in the
        /// constructor, that keeps a background tap from dismissing the toast.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }
        #endregion
    }
}
#pragma warning restore RG0002 // Popup missing close parent popup button
