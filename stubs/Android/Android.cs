// Stand-in for Mono.Android and the Android support libraries: the members the Android project
// calls. Native views keep their state in plain fields (tint, padding, position, visibility,
// focus) and draw nothing.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.OS
{
    public class Bundle { }

    public interface IBinder { }

    /// <summary>The token of an activity's window.</summary>
    public class Binder : IBinder { }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a) => (R, G, B, A) = ((byte)r, (byte)g, (byte)b, (byte)a);

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public static class PorterDuff
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Multiply, Screen }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string InputMethodService = "input_method";

        readonly Dictionary<string, object> _services = new Dictionary<string, object>();

        /// <summary>The display's pixels per density-independent unit.</summary>
        public float Density => 3f;

        /// <summary>
        /// Only the input method service exists here, made on first request; every other name gives
        /// null, where Android hands back a system service for each name it defines.
        /// </summary>
        public object GetSystemService(string name)
        {
            if (name == InputMethodService && !_services.ContainsKey(name))
                _services[name] = new InputMethodManager();
            return _services.TryGetValue(name, out var service) ? service : null;
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList
    {
        ColorStateList(Graphics.Color color) => DefaultColor = color;

        public Graphics.Color DefaultColor { get; }

        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(color);
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
    }

    public class Activity : Content.Context
    {
        public Activity() => Window = new Window(this);

        public Window Window { get; }

        /// <summary>The view that holds the window's focus, or null.</summary>
        public View CurrentFocus => Window.FocusedView;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>The system's start of the activity, called by the device on its UI thread.</summary>
        public void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class Window
    {
        internal Window(App.Activity activity)
        {
            DecorView = new ViewGroup(activity);
        }

        public View DecorView { get; }

        internal IBinder Token { get; } = new Binder();

        internal View FocusedView { get; set; }
    }

    public class View
    {
        public View(Content.Context context) => Context = context;

        public Content.Context Context { get; }

        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public float X { get; private set; }
        public int MeasuredWidth { get; protected set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public ColorStateList BackgroundTintList { get; set; }

        Window Window => (Context as App.Activity)?.Window;

        public IBinder WindowToken => Window?.Token;

        public bool IsFocused => Window != null && Window.FocusedView == this;

        public void SetX(float x) => X = x;

        public void SetPadding(int left, int top, int right, int bottom) =>
            (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);

        /// <summary>
        /// Android tells OnLayout whether the bounds changed; here it is always told true, and it
        /// runs on every call.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            (Left, Top, Right, Bottom) = (l, t, r, b);
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }

        /// <summary>Works out MeasuredWidth within the width the parent offers.</summary>
        public virtual void Measure(int availableWidth) => MeasuredWidth = availableWidth;

        /// <summary>
        /// Android's RequestFocus returns whether focus was taken and turns down views that cannot
        /// take focus; here any view in an activity takes it and nothing is returned.
        /// </summary>
        public virtual void RequestFocus()
        {
            if (Window != null)
                Window.FocusedView = this;
        }

        /// <summary>Focus left by a view returns to the window's root view; the root lets it go.</summary>
        public virtual void ClearFocus()
        {
            if (Window == null)
                return;
            if (this == Window.DecorView)
                Window.FocusedView = null;
            else if (IsFocused)
                Window.FocusedView = Window.DecorView;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Content.Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child) => _children.Add(child);

        public void AddView(View child, int index) => _children.Insert(index, child);

        public void RemoveView(View child) => _children.Remove(child);

        /// <summary>This view or the first descendant with the id.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id && this is T self)
                return self;
            foreach (var child in _children)
            {
                var found = child is ViewGroup group ? group.FindViewById<T>(id) : child.Id == id ? child as T : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Android measures with width and height measure specs, and a plain view group leaves its
        /// children to its layout; here every child gets the offered width unchanged.
        /// </summary>
        public override void Measure(int availableWidth)
        {
            base.Measure(availableWidth);
            foreach (var child in _children)
                child.Measure(availableWidth);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager
    {
        /// <summary>Whether the soft keyboard is on screen.</summary>
        public bool IsKeyboardShown { get; internal set; }

        /// <summary>
        /// The flags are ignored here, so ImplicitOnly also hides a keyboard shown on request,
        /// which Android leaves up.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null || !IsKeyboardShown)
                return false;
            IsKeyboardShown = false;
            return true;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        /// <summary>A stand-in font: every character is this many pixels wide.</summary>
        public const int CharacterWidth = 24;

        public TextView(Content.Context context) : base(context) { }

        public string Text { get; set; }

        public override void Measure(int availableWidth) =>
            MeasuredWidth = Math.Min(availableWidth, (Text ?? "").Length * CharacterWidth);
    }

    public class EditText : TextView
    {
        public EditText(Content.Context context) : base(context) { }

        /// <summary>Focus on a text field brings up the soft keyboard.</summary>
        public override void RequestFocus()
        {
            base.RequestFocus();
            if (Context.GetSystemService(Content.Context.InputMethodService) is InputMethodManager keyboard)
                keyboard.IsKeyboardShown = true;
        }
    }

    public class ImageButton : View
    {
        public ImageButton(Content.Context context) : base(context) { }

        public Graphics.Color? ColorFilter { get; private set; }
        public Graphics.PorterDuff.Mode ColorFilterMode { get; private set; }

        public void SetColorFilter(Graphics.Color color, Graphics.PorterDuff.Mode mode) => (ColorFilter, ColorFilterMode) = (color, mode);

        /// <summary>
        /// A fixed 144 pixels whatever the image or the offered width; Android measures an image
        /// button from its drawable and padding.
        /// </summary>
        public override void Measure(int availableWidth) => MeasuredWidth = 48 * 3;
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Content.Context context) : base(context) { }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout : ViewGroup
    {
        public TabLayout(Content.Context context) : base(context) { }
    }
}

namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
        public static void SetBackgroundTintList(Views.View view, ColorStateList tint) => view.BackgroundTintList = tint;
    }
}
