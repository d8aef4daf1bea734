// Stand-in for an Android phone: it launches the app's MainLauncher activity on its UI thread,
// shows the screen as text once the app is idle, and takes typed touches by number or by visible
// text. Tests drive this class in-process; Program drives it from the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace AndroidDevice
{
    public class PhoneException : Exception
    {
        public PhoneException(string message) : base(message) { }
    }

    public sealed class Phone
    {
        /// <summary>Longest wait for the app to finish its work before the screen is shown anyway.</summary>
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);

        Looper _looper;
        VisualElement _focused;

        /// <summary>A new device: empty secure storage, gallery and browser history.</summary>
        public Phone()
        {
            SecureStorage.RemoveAll();
            MediaPicker.GalleryPhotoPath = null;
            Launcher.OpenedUris.Clear();
            Launcher.HasBrowser = true;
        }

        public FormsAppCompatActivity Activity { get; private set; }

        public TextScreen Screen { get; private set; }

        /// <summary>
        /// Starts the app as the launcher does, on a fresh UI thread, and shows its first idle
        /// screen, or with settle false the screen it shows first.
        /// </summary>
        public string Launch(bool settle = true)
        {
            foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
                PopupNavigation.Instance.RemovePageAsync(popup, false);
            Activity?.Platform?.Dispose();
            _focused = null;
            _looper = Looper.PrepareMainLooper();
            return OnUiThread(() =>
            {
                Activity = (FormsAppCompatActivity)Activator.CreateInstance(MainLauncher());
                Activity.Create(null);
            }, settle);
        }

        /// <summary>Runs one typed command and returns the screen once the app is idle.</summary>
        public string Execute(string commandLine)
        {
            // Touches wait until the app is idle, as a person waits for the screen.
            var screen = OnUiThread(() => { });
            var words = Words(commandLine);
            if (words.Count == 0)
                return screen;
            var command = words[0].ToLowerInvariant();
            var rest = words.Skip(1).ToList();
            switch (command)
            {
                case "restart":
                    return Launch();
                case "photo":
                    var file = Path.GetFullPath(string.Join(" ", rest));
                    if (!File.Exists(file))
                        throw new PhoneException("No picture at " + file);
                    MediaPicker.GalleryPhotoPath = file;
                    return screen;
                case "tap": return OnUiThread(() => Tap(Find(rest, out _)));
                case "type": return OnUiThread(() => Type(Find(rest, out var text), text));
                case "pick": return OnUiThread(() => Pick(Find(rest, out var item), item));
                case "toggle": return OnUiThread(() => Toggle(Find(rest, out _)));
                case "tab": return OnUiThread(() => Tab(string.Join(" ", rest)));
                case "back": return OnUiThread(Back);
                case "refresh": return OnUiThread(Refresh);
                case "answer": return OnUiThread(() => Answer(rest));
                default:
                    throw new PhoneException("Unknown command " + command + ": use tap, type, pick, toggle, tab, back, refresh, answer, photo, restart or quit.");
            }
        }

        /// <summary>Leaves the phone untouched for a while: timers run, so toasts can leave.</summary>
        public string Wait(TimeSpan duration) => OnUiThread(() => _looper.RunFor(duration));

        /// <summary>Gives focus to an element, as a touch on a text field does; the element before loses it.</summary>
        void Focus(VisualElement element)
        {
            if (_focused != null && _focused != element)
                Unfocus();
            _focused = element;
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Unfocus()
        {
            if (_focused != null)
                ((IVisualElementController)_focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            _focused = null;
        }

        /// <summary>Runs the action with the phone's UI thread as the current context, then waits for idle.</summary>
        public string OnUiThread(Action action, bool settle = true)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_looper);
            try
            {
                action();
                _looper.Post(_ => { }, null);
                _looper.RunUntilIdle(() => !settle || Activity.Platform.Alerts.Count > 0, Patience);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            return Draw();
        }

        string Draw()
        {
            Screen = TextScreen.Draw(Activity);
            return Screen.ToString();
        }

        static Type MainLauncher()
        {
            var android = typeof(Activity).Assembly.GetName().Name;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try { assembly = Assembly.LoadFrom(file); }
                catch (BadImageFormatException) { continue; }
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == android))
                    continue;
                var activity = assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (activity != null)
                    return activity;
            }
            throw new PhoneException("No app with a MainLauncher activity is installed.");
        }

        /// <summary>The target the leading words name, by number or visible text; the words after it come back in rest.</summary>
        Target Find(List<string> words, out string rest)
        {
            var targets = Screen.Targets;
            for (var count = words.Count; count > 0; count--)
            {
                var name = string.Join(" ", words.Take(count));
                var target = int.TryParse(name, out var number) && number >= 1 && number <= targets.Count ? targets[number - 1]
                           : targets.FirstOrDefault(t => string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase))
                             ?? targets.FirstOrDefault(t => string.Equals(t.Kind, name, StringComparison.OrdinalIgnoreCase));
                if (target != null)
                {
                    rest = string.Join(" ", words.Skip(count));
                    return target;
                }
            }
            throw new PhoneException("Nothing on screen answers to " + string.Join(" ", words));
        }

        void Tap(Target target)
        {
            switch (target.Element)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    break;
                case Switch toggle:
                    Toggle(target);
                    break;
                case Entry _:
                case Editor _:
                    Focus(target.Element);
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap:
                    tap.SendTapped(view);
                    break;
                default:
                    throw new PhoneException("Use pick to choose from " + target.Text);
            }
        }

        void Type(Target target, string text)
        {
            if (!(target.Element is InputView input))
                throw new PhoneException(target.Text + " takes no text");
            Focus(input);
            input.Text = text;
            Unfocus();
        }

        void Pick(Target target, string item)
        {
            if (!(target.Element is Picker picker))
                throw new PhoneException(target.Text + " is not a picker");
            var index = picker.Items.ToList().FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                throw new PhoneException(target.Text + " has no item " + item + "; it has " + string.Join(", ", picker.Items));
            picker.SelectedIndex = index;
        }

        void Toggle(Target target)
        {
            if (!(target.Element is Switch toggle))
                throw new PhoneException(target.Text + " is not a switch");
            toggle.IsToggled = !toggle.IsToggled;
        }

        void Tab(string title)
        {
            var tabbed = Activity.Platform.Application.MainPage as TabbedPage
                         ?? throw new PhoneException("No tabs on screen");
            tabbed.CurrentPage = tabbed.Children.FirstOrDefault(tab => string.Equals(TextScreen.TabTitle(tab), title, StringComparison.OrdinalIgnoreCase))
                                 ?? throw new PhoneException("No tab " + title);
        }

        /// <summary>The back key closes the top popup, else goes back in the page's navigation.</summary>
        void Back()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.RemovePageAsync(popup);
            }
            else
                Activity.Platform.Application.MainPage?.SendBackButtonPressed();
        }

        /// <summary>Pulls down the list on screen.</summary>
        void Refresh()
        {
            var list = Lists(Activity.Platform.Application.MainPage).FirstOrDefault();
            if (list == null)
                throw new PhoneException("No list to refresh");
            list.BeginRefresh();
        }

        static IEnumerable<ListView> Lists(Element element) =>
            element is ListView list ? new[] { list }
            : element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<ListView>()
            : Platform.Children(element).SelectMany(Lists);

        void Answer(List<string> words)
        {
            var alert = Activity.Platform.Alerts.FirstOrDefault() ?? throw new PhoneException("No alert is open");
            var button = words.FirstOrDefault() ?? throw new PhoneException("Answer with a button");
            var text = string.Join(" ", words.Skip(1));
            bool Is(string name) => string.Equals(name, button, StringComparison.OrdinalIgnoreCase);
            switch (alert)
            {
                case AlertArguments a when Is(a.Accept) || Is(a.Cancel):
                    a.SetResult(Is(a.Accept));
                    break;
                case ActionSheetArguments sheet when sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).FirstOrDefault(Is) is string chosen:
                    sheet.SetResult(chosen);
                    break;
                case PromptArguments prompt when Is(prompt.Accept) || Is(prompt.Cancel):
                    prompt.SetResult(Is(prompt.Accept) ? text : null);
                    break;
                default:
                    throw new PhoneException("The alert has no button " + button);
            }
            Activity.Platform.Alerts.Remove(alert);
        }

        /// <summary>Splits a command line into words; double quotes keep spaces in one word.</summary>
        static List<string> Words(string line) =>
            Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
    }
}
