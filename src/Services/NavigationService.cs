using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Renbevel.Mobile.Interfaces;
using Renbevel.Mobile.ViewModels;

namespace Renbevel.Mobile.Services
{
    /// <summary>
    /// Opens the page named after a view model (ViewModels.XViewModel to Pages.XPage): the first
    /// one becomes the main page inside a NavigationPage, later ones are pushed onto it. The
    /// page's view model then gets the navigation data.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public Task InitializeAsync()
        {
            return NavigateToAsync<HomeViewModel>();
        }

        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            var page = CreatePage(viewModelType);

            if (Application.Current.MainPage is NavigationPage navigationPage)
            {
                await navigationPage.PushAsync(page);
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(page);
            }

            await ((BaseViewModel)page.BindingContext).InitializeAsync(parameter);
        }

        static Page CreatePage(Type viewModelType)
        {
            var pageName = viewModelType.FullName.Replace(".ViewModels.", ".Pages.").Replace("ViewModel", "Page");
            var pageType = viewModelType.Assembly.GetType(pageName)
                ?? throw new InvalidOperationException($"No page named {pageName}.");

            return (Page)Activator.CreateInstance(pageType);
        }
    }
}
