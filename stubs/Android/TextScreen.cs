// Stand-in for the phone's display: draws what the platform has on screen as lines of text, and
// numbers every element a touch can reach.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views.InputMethods;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Something on screen that takes a touch: a button, entry, editor, switch, picker or tappable area.</summary>
    public sealed class Target
    {
        public int Number { get; set; }
        public string Kind { get; set; }
        public string Text { get; set; }
        public VisualElement Element { get; set; }
    }

    public sealed class TextScreen
    {
        readonly StringBuilder _text = new StringBuilder();
        bool _reachable;

        public List<Target> Targets { get; } = new List<Target>();

        public override string ToString() => _text.ToString();

        public static TextScreen Draw(FormsAppCompatActivity activity)
        {
            var screen = new TextScreen();
            var platform = activity.Platform;
            var popups = platform.PagesOnScreen().OfType<PopupPage>().ToList();

            // A touch reaches the top popup, and the layers beneath while those above let it through.
            var blocked = platform.Alerts.Count > 0;
            var reachable = new Dictionary<Page, bool>();
            foreach (var popup in Enumerable.Reverse(popups))
            {
                reachable[popup] = !blocked;
                blocked |= !popup.BackgroundInputTransparent;
            }

            screen._reachable = !blocked;
            if (platform.Application.MainPage != null)
                screen.DrawPage(platform.Application.MainPage);
            foreach (var popup in popups)
            {
                screen._reachable = reachable[popup];
                screen.Line(0, "popup:");
                screen.Draw(popup.Content, 1);
            }
            foreach (var alert in platform.Alerts.Take(1))
                screen.DrawAlert(alert);
            foreach (var uri in Xamarin.Essentials.Launcher.OpenedUris)
                screen.Line(0, "opened: " + uri);
            if (activity.GetSystemService(global::Android.Content.Context.InputMethodService) is InputMethodManager keyboard && keyboard.IsKeyboardShown)
                screen.Line(0, "(keyboard)");
            return screen;
        }

        void DrawPage(Page page)
        {
            switch (page)
            {
                case TabbedPage tabbed:
                    // The tab strip shows unless the renderer has hidden it.
                    var renderer = Platform.GetRenderer(tabbed) as global::Android.Views.ViewGroup;
                    var tabStrip = Enumerable.Range(0, renderer?.ChildCount ?? 0).Select(i => renderer.GetChildAt(i)).OfType<global::Android.Support.Design.Widget.TabLayout>().LastOrDefault();
                    if (tabStrip == null || tabStrip.Visibility == global::Android.Views.ViewStates.Visible)
                        Line(0, "tabs: " + string.Join(" | ", tabbed.Children.Select(tab => tab == tabbed.CurrentPage ? "*" + TabTitle(tab) + "*" : TabTitle(tab))));
                    if (tabbed.CurrentPage != null)
                        DrawPage(tabbed.CurrentPage);
                    break;
                case NavigationPage navigation:
                    var top = navigation.CurrentPage;
                    if (top != null && NavigationPage.GetHasNavigationBar(top))
                        Line(0, (navigation.Navigation.NavigationStack.Count > 1 ? "< " : "") + "== " + top.Title + " ==");
                    if (top != null)
                        DrawPage(top);
                    break;
                case ContentPage content:
                    Draw(content.Content, 0);
                    break;
            }
        }

        /// <summary>A tab's name: its own title, else its navigation root's.</summary>
        public static string TabTitle(Page tab) => tab.Title ?? (tab as NavigationPage)?.RootPage?.Title;

        void Draw(Element element, int depth)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;

            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                var texts = Texts(element).Where(t => !string.IsNullOrEmpty(t)).ToList();
                AddTarget(depth, "tap", string.Join(" ", texts.Where(t => !t.StartsWith("image ")).DefaultIfEmpty(texts.FirstOrDefault())), (VisualElement)element);
                depth++;
            }

            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(text))
                        Line(depth, "label: " + text);
                    return;
                case Entry entry:
                    var underline = (Platform.GetRenderer(entry) is EntryRenderer renderer) ? renderer.Control.BackgroundTintList?.DefaultColor.ToString() : null;
                    AddTarget(depth, "entry", entry.Placeholder, entry,
                              ": " + Shown(entry.Text, entry.IsPassword) + (underline == null ? "" : "  underline " + underline) + (entry.IsFocused ? "  (focused)" : ""));
                    return;
                case Editor editor:
                    AddTarget(depth, "editor", editor.Placeholder, editor, ": " + editor.Text);
                    return;
                case Button button:
                    AddTarget(depth, "button", button.Text, button, button.IsEnabled ? "" : " (disabled)");
                    return;
                case ImageButton imageButton:
                    AddTarget(depth, "button", ImageName(imageButton.Source), imageButton);
                    return;
                case Switch toggle:
                    var name = (toggle.Parent as Layout<View>)?.Children.TakeWhile(v => v != toggle).OfType<Label>().LastOrDefault()?.Text;
                    AddTarget(depth, "switch", name, toggle, ": " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case Picker picker:
                    AddTarget(depth, "picker", picker.Title, picker, ": " + (picker.SelectedItem ?? "(none)"));
                    return;
                case Image image:
                    Line(depth, "image: " + ImageName(image.Source));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Line(depth, "(busy)");
                    return;
                case ListView list:
                    Line(depth, "list:" + (list.IsRefreshing ? " (refreshing)" : ""));
                    var rows = Platform.Children(list).ToList();
                    for (var i = 0; i < rows.Count; i++)
                    {
                        Line(depth + 1, "row " + (i + 1) + ":");
                        foreach (var child in Platform.Children(rows[i]))
                            Draw(child, depth + 2);
                    }
                    return;
            }
            foreach (var child in Platform.Children(element))
                Draw(child, depth);
        }

        void DrawAlert(object alert)
        {
            switch (alert)
            {
                case AlertArguments a:
                    Line(0, "alert: " + a.Title);
                    Line(1, a.Message);
                    Line(1, "buttons: " + string.Join(" | ", new[] { a.Accept, a.Cancel }.Where(b => b != null)));
                    break;
                case ActionSheetArguments sheet:
                    Line(0, "action sheet: " + sheet.Title);
                    Line(1, "buttons: " + string.Join(" | ", sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null)));
                    break;
                case PromptArguments prompt:
                    Line(0, "prompt: " + prompt.Title);
                    Line(1, prompt.Message);
                    Line(1, "buttons: " + prompt.Accept + " | " + prompt.Cancel);
                    break;
            }
        }

        static IEnumerable<string> Texts(Element element) =>
            element is Label label ? new[] { label.Text } :
            element is Image image ? new[] { "image " + ImageName(image.Source) } :
            Platform.Children(element).SelectMany(Texts);

        static string Shown(string text, bool password) => password && text != null ? new string('*', text.Length) : text;

        /// <summary>A file image by its name; a picture from a stream by its size.</summary>
        public static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case StreamImageSource stream:
                    using (var data = stream.Stream(default).GetAwaiter().GetResult())
                    {
                        var size = 0;
                        var buffer = new byte[4096];
                        for (int read; (read = data.Read(buffer, 0, buffer.Length)) > 0;)
                            size += read;
                        return "picture (" + size + " bytes)";
                    }
                default:
                    return "(none)";
            }
        }

        void AddTarget(int depth, string kind, string text, VisualElement element, string state = "")
        {
            var shown = kind + (string.IsNullOrEmpty(text) ? "" : " " + text) + state;
            if (!_reachable)
            {
                Line(depth, shown);
                return;
            }
            var target = new Target { Number = Targets.Count + 1, Kind = kind, Text = text, Element = element };
            Targets.Add(target);
            Line(depth, "[" + target.Number + "] " + shown);
        }

        void Line(int depth, string text) => _text.Append(' ', depth * 2).AppendLine(text);
    }
}
