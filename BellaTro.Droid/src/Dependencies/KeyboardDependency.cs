/*
 * Hides the Android soft keyboard through Xamarin.Forms DependencyService. It uses the focused
 * view of the activity held in Forms.Context and then clears focus from the window.
 */
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using BellaTro.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(BellaTro.Droid.Dependencies.KeyboardDependency))]
namespace BellaTro.Droid.Dependencies
{
	public class KeyboardDependency : IKeyboardDependency
	{
		public void DismissKeyboard()
		{
			var context = Forms.Context;
			var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
			if (inputMethodManager != null && context is Activity)
			{
				var activity = context as Activity;
				// The token is null when no view has focus; the null-conditional avoids an
				// exception.
				var token = activity.CurrentFocus?.WindowToken;
				inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
				// Clearing focus afterwards stops the focused field from bringing the keyboard
				// back.
				activity.Window.DecorView.ClearFocus();
			}
		}
	}
}
