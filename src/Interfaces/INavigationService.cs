using System.Threading.Tasks;
using Renbevel.Mobile.ViewModels;

namespace Renbevel.Mobile.Interfaces
{
    public interface INavigationService
    {
        /// <summary>
        /// Opens the Home screen as the first page.
        /// </summary>
        Task InitializeAsync();

        Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel;
    }
}
