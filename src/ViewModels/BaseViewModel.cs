/*
 * Common base for view models. Title and IsBusy raise change notifications through SetProperty.
 * The navigation service is resolved from ViewModelLocator once, when each view model is built.
 * InitializeAsync is a do-nothing hook that subclasses override to receive navigation data.
 */
using System.Threading.Tasks;
using Renbevel.Mobile.Helpers;
using Renbevel.Mobile.Interfaces;

namespace Renbevel.Mobile.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        protected readonly INavigationService NavigationService;

        private bool _isBusy;
        private string _title = string.Empty;

        public BaseViewModel()
        {
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public virtual Task InitializeAsync(object navigationData)
        {
            // Returns an already completed task, so a caller awaiting a view model without an
            // override continues at once.
            return Task.FromResult(false);
        }
    }
}
