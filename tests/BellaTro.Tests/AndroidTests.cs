/*
 * One test drives the Android renderers and the keyboard service on the simulated phone, through a
 * full sign-in, a details page and a logout. It reads the screen text that Session.Do and the
 * phone's helpers return, and it also reaches the native views behind Xamarin.Forms elements
 * through Platform.GetRenderer. It checks the entry padding and underline colour, the toolbar
 * title and back arrow, the tab strip when the tabbed page is hidden, and that logging out closes
 * the keyboard.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BellaTro.Views.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xunit;

namespace BellaTro.Tests;

/// <summary>Job 12: the Android project's renderers and keyboard service.</summary>
public class AndroidTests
{
    [Fact]
    public void Renderers_UnderlineFocusTitleBackArrowAndTabStrip_LogoutDismissesTheKeyboard()
    {
        using var session = new Session();
        var screen = session.Phone.Launch();

        // Single throws unless exactly one tap target on the screen is labelled Telephone.
        var telephone = session.Phone.Screen.Targets.Single(t => t.Text == "Telephone").Element;
        var native = ((EntryRenderer)Platform.GetRenderer(telephone)).Control;
        Assert.Equal((20, 20), (native.PaddingLeft, native.PaddingRight));
        Assert.Contains("entry Telephone:   underline #FFFFFFFF\n", screen);
        // Focus is what changes the underline colour; the text is still empty.
        Assert.Contains("entry Telephone:   underline #FFFF0000  (focused)", session.Do("tap Telephone"));

        screen = session.Do("type Telephone " + Session.Telephone, "type Password " + Session.Password);
        // Once typing has moved on to Password, the Telephone entry shows its text with the
        // unfocused underline again, and the keyboard stays up.
        Assert.Contains("entry Telephone: 7575550100  underline #FFFFFFFF\n", screen);
        Assert.Contains("(keyboard)", screen);

        session.Do("tap LOGIN", "tab REQUESTED");
        var tabs = (CustomTabbedPage)Application.Current.MainPage;
        // The requested tab's toolbar, found in the renderer's view tree by its id.
        var toolbar = ((ViewGroup)Platform.GetRenderer(tabs.CurrentPage)).FindViewById<Toolbar>(NavigationPageRenderer.ToolbarId);
        // Generated ids can differ from one build to the next; the renderer finds its toolbar all the same.
        toolbar.Id = NavigationPageRenderer.ToolbarId + 1;
        session.Do("tap COMMENTS");
        var bar = Enumerable.Range(0, toolbar.ChildCount).Select(toolbar.GetChildAt).ToList();
        var title = bar.OfType<TextView>().Single();
        Assert.Equal("EVENT DETAILS", title.Text);
        // The title is centred by its measured width, with integer division: a screen 1080 wide
        // and a title 301 wide give X = 540 - 150 = 390.
        Assert.Equal(Platform.ScreenWidth / 2 - title.MeasuredWidth / 2, title.X);
        Assert.Equal(Color.White.ToAndroid(), bar.OfType<Android.Widget.ImageButton>().Single().ColorFilter);

        // OnUiThread returns the screen after the action: hiding the tabbed page drops the tab
        // strip, and showing it again brings the strip back.
        Assert.DoesNotContain("tabs:", session.Phone.OnUiThread(() => tabs.IsHidden = true));
        Assert.Contains("tabs:", session.Phone.OnUiThread(() => tabs.IsHidden = false));

        // Logging out from the profile tab leaves no keyboard, although it has been up since the
        // typing above.
        Assert.DoesNotContain("(keyboard)", session.Do("tab PROFILE", "tap Logout"));
    }
}
