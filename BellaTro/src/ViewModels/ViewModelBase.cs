/*
 * Base for page view models: holds a name-keyed command dictionary for views to bind to, and
 * offers empty appearing and disappearing hooks for subclasses to override.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BellaTro.Helpers;
namespace BellaTro.ViewModels
{
	public abstract class ViewModelBase : PropertyChangedBase
	{
        Dictionary<string, ICommand> _commands;
		
		public Dictionary<string, ICommand> Commands
		{
			get { return _commands; }
			protected set { SetProperty(ref _commands, value); }
		}

		protected ViewModelBase()
		{ 
			Commands = new Dictionary<string, ICommand>();
		}

		protected internal virtual void OnAppearing() {}
		protected internal virtual void OnDisappearing() {}
		
	}
}
