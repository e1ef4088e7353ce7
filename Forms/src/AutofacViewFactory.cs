/*
 * Maps each page view model type to a page type and builds pages through an Autofac component
 * context. Register records the pair, and every Resolve overload ends in the one that takes a view
 * model instance. That overload resolves the mapped page type from the container and sets the view
 * model as the page's binding context. A view model type must be registered before it is resolved,
 * because the map is indexed directly and an unknown type throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Autofac;
using ViewModels;
using Xamarin.Forms;

namespace Forms
{
    public class AutofacViewFactory : IViewFactory
    {
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();
        private readonly IComponentContext _componentContext;

        public AutofacViewFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public void Register<TViewModel, TView>()
            where TViewModel : class, IPageViewModel
            where TView : Page
        {
            // Registering the same view model type again replaces the earlier page type instead of
            // failing.
            _map[typeof(TViewModel)] = typeof(TView);
        }

        public Page Resolve<TViewModel>() where TViewModel : class, IPageViewModel
        {
            return Resolve<TViewModel>(out var _);
        }

        public Page Resolve<TViewModel>(out TViewModel viewModel) where TViewModel : class, IPageViewModel
        {
            viewModel = _componentContext.Resolve<TViewModel>();
            return Resolve(viewModel);
        }

        public Page Resolve<TViewModel>(TViewModel viewModel) where TViewModel : class, IPageViewModel
        {
            var viewModelType = typeof(TViewModel);
            var viewType = _map[viewModelType];

            var view = (Page)_componentContext.Resolve(viewType);
            view.BindingContext = viewModel;
            return view;
        }
    }
}
