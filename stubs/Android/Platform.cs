// Stand-in for Xamarin.Forms' Android platform: FormsAppCompatActivity shows the app. After each
// piece of UI work the platform finds the pages on screen (main page, tab, navigation top, popups),
// enables them so alerts arrive through MessagingCenter, sends appearing and disappearing, gives
// every element with an exported renderer that renderer, and lays the renderers out.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public Platform Platform { get; private set; }

        public void LoadApplication(Application application) => Platform = new Platform(this, application);
    }

    public sealed class Platform : IDisposable
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels here, where Android's platform takes the
        /// window's size.
        /// </summary>
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        static Platform Current;

        readonly Activity _activity;
        readonly Dictionary<VisualElement, IVisualElementRenderer> _renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        List<Page> _pagesOnScreen = new List<Page>();

        public Platform(Activity activity, Application application)
        {
            Current?.Dispose();
            Current = this;
            _activity = activity;
            Application = application;

            // Alerts, action sheets and prompts are only recorded here; Android's platform shows
            // them as dialogs and answers through their arguments.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, args) => Alerts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, args) => Alerts.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (_, args) => Alerts.Add(args));
            Looper.MainLooper.WorkDone += Update;
            Update();
        }

        public Application Application { get; }

        /// <summary>Open alerts, action sheets and prompts, the first one on top.</summary>
        public List<object> Alerts { get; } = new List<object>();

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            Current != null && Current._renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>The main page's chain of current pages, then the popups, the top one last.</summary>
        public List<Page> PagesOnScreen()
        {
            var pages = new List<Page>();
            for (var page = Application.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                pages.Add(page);
            pages.AddRange(PopupNavigation.Instance.PopupStack);
            return pages;
        }

        /// <summary>Every element of a page as the screen shows it: current pages only, list rows as cells.</summary>
        public static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case IPageContainer<Page> container:
                    return container.CurrentPage == null ? Enumerable.Empty<Element>() : new[] { container.CurrentPage };
                case ListView list:
                    return Enumerable.Range(0, list.TemplatedItems.Count).Select(i => (Element)list.TemplatedItems[i]);
                case ViewCell cell:
                    return cell.View == null ? Enumerable.Empty<Element>() : new[] { cell.View };
                default:
                    return ((IElementController)element).LogicalChildren;
            }
        }

        public void Update()
        {
            // Appearing handlers may change what is on screen, so this runs until it holds still.
            for (var pass = 0; pass < 10; pass++)
            {
                var pages = PagesOnScreen();
                if (pages.SequenceEqual(_pagesOnScreen))
                    break;
                var gone = _pagesOnScreen.Except(pages).Reverse().ToList();
                var come = pages.Except(_pagesOnScreen).ToList();
                _pagesOnScreen = pages;
                foreach (var page in pages)
                    page.IsPlatformEnabled = true;
                foreach (var page in gone)
                    page.SendDisappearing();
                foreach (var page in come)
                    page.SendAppearing();
            }
            UpdateRenderers();
        }

        void UpdateRenderers()
        {
            var onScreen = new HashSet<VisualElement>();
            foreach (var page in _pagesOnScreen.Where(p => !(p.Parent is IPageContainer<Page>)))
                Collect(page, onScreen);

            foreach (var element in _renderers.Keys.Where(e => !onScreen.Contains(e)).ToList())
            {
                _renderers[element].SetElement(null);
                _renderers.Remove(element);
            }
            foreach (var element in onScreen.Where(e => !_renderers.ContainsKey(e)))
            {
                var type = Registrar.Registered.GetHandlerType(element.GetType());
                if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
                    continue;
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, _activity);
                _renderers[element] = renderer;
                renderer.SetElement(element);
            }
            // Every renderer gets the whole screen here, not its element's bounds as Xamarin.Forms
            // lays them out.
            foreach (var renderer in _renderers.Values.ToList())
                renderer.LayoutNative(ScreenWidth, ScreenHeight);
        }

        static void Collect(Element element, HashSet<VisualElement> onScreen)
        {
            if (element is VisualElement visual)
            {
                // An invisible element and everything under it gets no renderer here and loses one
                // it had; Xamarin.Forms keeps renderers for hidden elements and only hides their
                // native views.
                if (!visual.IsVisible)
                    return;
                onScreen.Add(visual);
            }
            foreach (var child in Children(element).ToList())
                Collect(child, onScreen);
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Looper.MainLooper.WorkDone -= Update;
            foreach (var renderer in _renderers.Values)
                renderer.SetElement(null);
            _renderers.Clear();
            if (Current == this)
                Current = null;
        }
    }
}
