// Stand-in for Rg.Plugins.Popup's popup navigation: one stack of popups above the main page, which
// the device shows, and the INavigation extensions the app calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        internal static bool IsInitialized { get; private set; }

        /// <summary>Readies the popup stack on the platform; popups can be shown only after it.</summary>
        public static void Init(object context) => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>Open popups, the top one last.</summary>
        public IReadOnlyList<PopupPage> PopupStack => _popupStack;

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (!Popup.IsInitialized)
                throw new InvalidOperationException("Call Rg.Plugins.Popup.Popup.Init before showing a popup.");
            page.Parent = Application.Current;
            _popupStack.Add(page);
            await page.AppearAsync();
        }

        public async Task PopAsync(bool animate = true)
        {
            if (_popupStack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            await RemovePageAsync(_popupStack[_popupStack.Count - 1], animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!_popupStack.Remove(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            await page.DisappearAsync();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) =>
            PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);
    }
}
