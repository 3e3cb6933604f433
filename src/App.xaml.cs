/*
 * Starts the Xamarin.Forms application. On start it registers App Center analytics and crash
 * reporting, then resolves the navigation service through the view model locator and awaits its
 * initialization. The sleep and resume overrides do nothing.
 */
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renbevel.Mobile.Helpers;
using Renbevel.Mobile.Interfaces;

namespace Renbevel.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        Task InitializeNavigation() => ViewModelLocator.Resolve<INavigationService>().InitializeAsync();

        protected override async void OnStart()
        {
            base.OnStart();
            // App Center is started before navigation is set up, so analytics and crash reporting
            // are already running when the first page loads.
            AppCenter.Start("ios=<IOS_APP_SECRET>;" +
                              "android=<ANDROID_APP_SECRET>;",
                              typeof(Analytics), typeof(Crashes));

            await InitializeNavigation();
            base.OnResume();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
