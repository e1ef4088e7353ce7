/*
 * Keeps the same view-model-to-page map as the container-based factory, but without a container.
 * Pages are created with Activator, and so are view models for the parameterless Resolve
 * overloads. Both types therefore need a public parameterless constructor. The registration rules
 * match: later registrations replace earlier ones, and an unregistered type throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using ViewModels;
using Xamarin.Forms;

namespace Forms
{
    public class ReflectionViewFactory : IViewFactory
    {
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();

        public void Register<TViewModel, TView>()
            where TViewModel : class, IPageViewModel
            where TView : Page
        {
            _map[typeof(TViewModel)] = typeof(TView);
        }

        public Page Resolve<TViewModel>() where TViewModel : class, IPageViewModel
        {
            return Resolve<TViewModel>(out var _);
        }

        public Page Resolve<TViewModel>(out TViewModel viewModel) where TViewModel : class, IPageViewModel
        {
            viewModel = Activator.CreateInstance<TViewModel>();
            return Resolve(viewModel);
        }

        public Page Resolve<TViewModel>(TViewModel viewModel) where TViewModel : class, IPageViewModel
        {
            // The key is the compile-time type argument, so a derived instance passed as its base
            // type gets the base type's page.
            var viewModelType = typeof(TViewModel);
            var viewType = _map[viewModelType];

            var view = (Page)Activator.CreateInstance(viewType);
            view.BindingContext = viewModel;
            return view;
        }
    }
}
