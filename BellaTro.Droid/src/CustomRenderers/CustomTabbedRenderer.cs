/*
 * Renders a CustomTabbedPage on Android and shows or hides its tab strip when the page's IsHidden
 * property changes. Layout is left entirely to the base renderer. The tab visibility is updated on
 * each "IsHidden" property change. Setting the strip to Invisible removes it from view but keeps
 * its layout space.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using BellaTro.Views.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomTabbedPage), typeof(BellaTro.Droid.CustomRenderers.CustomTabbedRenderer))]
namespace BellaTro.Droid.CustomRenderers
{
    public class CustomTabbedRenderer : TabbedPageRenderer
	{

		public CustomTabbedRenderer(Context context) : base(context)
		{

		}

		CustomTabbedPage CustomTabbedPage => Element as CustomTabbedPage;

		IPageController PageController => Element;

		/// <summary>
		/// FindViewById searches this view and its descendants for that fixed resource id and
		/// returns null when nothing matches.
		/// </summary>
		Android.Support.V7.Widget.Toolbar AndroidToolbar => FindViewById<Android.Support.V7.Widget.Toolbar>(2131230910);

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);
		}

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The property is matched by its string name.
            if (e.PropertyName == "IsHidden")
            {
                TabLayout tabLayout = null;
                // Only direct children are examined, and if several are TabLayouts the last one
                // wins.
                for (int i = 0; i < this.ChildCount; i++)
                {
                    Android.Views.View childView = this.GetChildAt(i);
                    if (childView is TabLayout)
                    {
                        tabLayout = (TabLayout)childView;
                    }
                }
                if (CustomTabbedPage.IsHidden)
                {
                    // Invisible rather than Gone, so the content area does not grow into the
                    // strip's space.
                    tabLayout.Visibility = Android.Views.ViewStates.Invisible;
                }
                else
                {
                    tabLayout.Visibility = Android.Views.ViewStates.Visible;
                }
            }
        }
	}
}
