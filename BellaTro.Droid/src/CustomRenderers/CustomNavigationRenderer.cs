/*
 * Lays out a CustomNavigationPage on Android and restyles its toolbar after each layout pass. With
 * the Custom bar type, the base layout runs while IgnoreLayoutChange is raised. The page's
 * container area is then set to the renderer's full bounds, and every non-toolbar child is
 * stretched over them. With the Invalid bar type, only the base layout runs. Both cases then
 * center the toolbar's title text views and tint its image buttons with the page's BarTextColor.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BellaTro.Views.Navigation;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomNavigationPage), typeof(BellaTro.Droid.CustomRenderers.CustomNavigationRenderer))]
namespace BellaTro.Droid.CustomRenderers
{
	public class CustomNavigationRenderer : NavigationPageRenderer
	{

		public CustomNavigationRenderer(Context context) : base(context)
		{

		}

		/// <summary>
		/// Soft cast, so this is null when the element is not a CustomNavigationPage.
		/// </summary>
		CustomNavigationPage CustomNavigationPage => Element as CustomNavigationPage;

		IPageController PageController => Element;

		/// <summary>
		/// Rescans the direct children on every access and returns the first Toolbar, or null if
		/// none.
		/// </summary>
		Android.Support.V7.Widget.Toolbar AndroidToolbar => Enumerable.Range(0, ChildCount).Select(GetChildAt).OfType<Android.Support.V7.Widget.Toolbar>().FirstOrDefault();

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			switch (CustomNavigationPage.NavigationBarType)
			{
				case CustomNavigationBarTypes.Invalid:
					base.OnLayout(changed, l, t, r, b);
					break;
				case CustomNavigationBarTypes.Custom:
					// The flag is raised only for the duration of the base layout pass and lowered
					// right after it.
					CustomNavigationPage.IgnoreLayoutChange = true;
					base.OnLayout(changed, l, t, r, b);
					CustomNavigationPage.IgnoreLayoutChange = false;
					var height = b - t;
					// FromPixels divides by screen density, so a 1080 px wide renderer at density
					// 3 gives a 360-unit container area.
					PageController.ContainerArea = new Xamarin.Forms.Rectangle(0, 0,
						Context.FromPixels(r - l), Context.FromPixels(height));
					for (int i = 0; i < ChildCount; i++)
					{
						var child = GetChildAt(i);
						if (!(child is Android.Support.V7.Widget.Toolbar))
						{
							// Every non-toolbar child is laid out over the renderer's own area from
							// its top-left corner, so pages sit under the toolbar rather than below it.
							child.Layout(0, 0, r - l, b - t);
						}
					}
					break;
			}
			// Runs after both switch cases, so the title and button styling is reapplied on every
			// layout pass.
			CenterNavigationBarTitleAndSetBackButtonColor();
		}

		void CenterNavigationBarTitleAndSetBackButtonColor()
		{
			for (int i = 0; i < AndroidToolbar.ChildCount; i++)
			{
				if (AndroidToolbar.GetChildAt(i) is TextView textView)
				{
					// Integer division happens before the float conversion: a 1080 px toolbar and
					// a 301 px title give 540 - 150 = 390 as the title's X.
					float parentWidth = AndroidToolbar.MeasuredWidth / 2;
					float childWidth = textView.MeasuredWidth / 2;
					textView.SetX(parentWidth - childWidth);
				}
				else if (AndroidToolbar.GetChildAt(i) is Android.Widget.ImageButton imageButton)
				{
					// SrcIn keeps the icon's shape but replaces its colour with the bar text
					// colour.
					imageButton.SetColorFilter(CustomNavigationPage.BarTextColor.ToAndroid(), PorterDuff.Mode.SrcIn);
				}
			}
		}
	}
}
