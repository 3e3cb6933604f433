/*
 * Holds one TinyIoC container, plus the attached AutoWireViewModel property that gives pages their
 * view models. The static constructor registers the three services as singletons, so all view
 * models share one instance of each, and registers each view model under its own type. Setting
 * AutoWireViewModel to true maps the page's type name to a view model type in the same assembly
 * and resolves it as the BindingContext. Resolve exposes the same container to other code.
 */
using System;
using TinyIoC;
using Xamarin.Forms;
using Renbevel.Mobile.Interfaces;
using Renbevel.Mobile.Services;
using Renbevel.Mobile.ViewModels;

namespace Renbevel.Mobile.Helpers
{
    /// <summary>
    /// Holds the services and view models; a page with AutoWireViewModel set gets the view model
    /// of the same name (Pages.XPage to ViewModels.XViewModel) as its BindingContext.
    /// </summary>
    public static class ViewModelLocator
    {
        static readonly TinyIoCContainer container = new TinyIoCContainer();

        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool), propertyChanged: OnAutoWireViewModelChanged);

        static ViewModelLocator()
        {
            container.Register<INavigationService, NavigationService>().AsSingleton();
            container.Register<IProductService, ProductService>().AsSingleton();
            container.Register<IAccountService, AccountService>().AsSingleton();

            container.Register<HomeViewModel>();
            container.Register<ProductsViewModel>();
            container.Register<SearchViewModel>();
            container.Register<AccountsViewModel>();
            container.Register<AccountViewModel>();
            container.Register<AboutViewModel>();
        }

        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutoWireViewModelProperty, value);
        }

        public static T Resolve<T>() where T : class
        {
            return container.Resolve<T>();
        }

        static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only an Element set to true is wired. Setting false or using a non-Element does
            // nothing and leaves the existing BindingContext.
            if (!(bindable is Element view) || !(bool)newValue)
                return;

            var viewType = view.GetType();
            // For example, Renbevel.Mobile.Pages.AccountsPage becomes
            // Renbevel.Mobile.ViewModels.AccountsViewModel; every "Page" in the full name is
            // replaced.
            var viewModelName = viewType.FullName.Replace(".Pages.", ".ViewModels.").Replace("Page", "ViewModel");
            var viewModelType = viewType.Assembly.GetType(viewModelName)
                ?? throw new InvalidOperationException($"No view model named {viewModelName}.");

            // Resolving by Type lets the container fill constructor services, such as
            // IProductService for ProductsViewModel.
            view.BindingContext = container.Resolve(viewModelType);
        }
    }
}
