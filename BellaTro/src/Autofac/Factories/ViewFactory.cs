/*
 * Keeps a lookup from view model type to view type, filled through RegisterView and
 * RegisterPopupView, and builds a page by resolving the view model and then the view from the same
 * lifetime scope. It then sets the view model as the page's BindingContext. Views must be
 * registered before they are resolved, and popups share one dictionary with pages.
 */
using Autofac;
using Autofac.Core;
using BellaTro.Autofac.Factories.Interfaces;
using BellaTro.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BellaTro.Autofac.Factories
{
    /// <summary>
    /// Maps each view model type to its view type and creates both through the container.
    /// </summary>
    public class ViewFactory : IViewFactory
    {
        /// <summary>
        /// The indexer overwrites, so a second registration for the same view model replaces the
        /// first.
        /// </summary>
        readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();
        readonly ILifetimeScope _scope;

        public ViewFactory(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public void RegisterView<TViewModel, TView>() where TViewModel : ViewModelBase where TView : Page =>
            _views[typeof(TViewModel)] = typeof(TView);

        public void RegisterPopupView<TViewModel, TView>() where TViewModel : ViewModelBase where TView : PopupPage =>
            _views[typeof(TViewModel)] = typeof(TView);

        public Page ResolveView<TViewModel>(Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase
        {
            var viewModel = _scope.Resolve<TViewModel>(viewModelParameters ?? new Parameter[0]);
            // A view model with no registered view throws KeyNotFoundException here, after its
            // view model has already been created.
            var view = (Page)_scope.Resolve(_views[typeof(TViewModel)], viewParameters ?? new Parameter[0]);

            view.BindingContext = viewModel;
            return view;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the view model was paired through RegisterView
        /// with a page that is not a PopupPage.
        /// </summary>
        public PopupPage ResolvePopupView<TViewModel>(Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase =>
            (PopupPage)ResolveView<TViewModel>(viewModelParameters, viewParameters);
    }
}
