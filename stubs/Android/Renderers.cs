// Stand-in for Xamarin.Forms' Android renderers: each renderer is a native view group that follows
// its element, with OnElementChanged when it gets the element and OnElementPropertyChanged on each
// change, and a measure and layout pass from the platform.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Widget;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using AImageButton = Android.Widget.ImageButton;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) => (OldElement, NewElement) = (oldElement, newElement);

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
        /// <summary>Measures the native views within the width, then lays them out.</summary>
        void LayoutNative(int width, int height);
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        public void LayoutNative(int width, int height)
        {
            Measure(width);
            Layout(0, 0, width, height);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    /// <summary>An Entry as a native EditText that follows its text and its focus.</summary>
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new EditText(Context));
            Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only Text and IsFocused are followed here, and text flows one way: typing in the
            // native field never writes back into Entry.Text, as Android's EntryRenderer does.
            if (e.PropertyName == Entry.TextProperty.PropertyName)
                Control.Text = Element.Text;
            else if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                if (Element.IsFocused)
                    Control.RequestFocus();
                else
                    Control.ClearFocus();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// A navigation page: its toolbar holds the current page's title and, below the root page,
    /// the back button before it.
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        /// <summary>The toolbar's resource id in Xamarin.Forms' Android layout.</summary>
        public const int ToolbarId = 2131230910;
        const int ToolbarHeight = 56 * 3;

        readonly AToolbar _toolbar;
        readonly TextView _title;
        readonly AImageButton _backButton;

        public NavigationPageRenderer(Context context) : base(context)
        {
            _toolbar = new AToolbar(context) { Id = ToolbarId };
            _title = new TextView(context);
            _backButton = new AImageButton(context);
            _toolbar.AddView(_title);
            AddView(_toolbar);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            UpdateToolbar();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName)
                UpdateToolbar();
        }

        void UpdateToolbar()
        {
            if (Element == null)
                return;
            _title.Text = Element.CurrentPage?.Title;
            var hasBack = _toolbar.GetChildAt(0) == _backButton;
            // The back button follows only the stack depth here; Xamarin.Forms also hides it for a
            // page with HasBackButton set to false.
            if (Element.Navigation.NavigationStack.Count > 1 && !hasBack)
                _toolbar.AddView(_backButton, 0);
            else if (Element.Navigation.NavigationStack.Count <= 1 && hasBack)
                _toolbar.RemoveView(_backButton);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            UpdateToolbar();
            _toolbar.Layout(l, t, r, t + ToolbarHeight);
        }
    }

    /// <summary>A tabbed page with its strip of tabs.</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) => AddView(new TabLayout(context));

        /// <summary>
        /// The tab strip is measured but never laid out here, and no tabs are added to it;
        /// Android's renderer fills the strip from the pages and lays out the tabs and the current
        /// page.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
    }
}
