// Stand-in for the phone's Xamarin.Forms platform: the device services that Forms.Init would
// set, and the part of a renderer that the shared code relies on: each page shown is made live
// and gets Appearing and Disappearing as it is shown, pushed and popped. Nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Renbevel.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Renbevel.Phone
{
    public static class PhonePlatform
    {
        /// <summary>
        /// Starts the app as the phone does, against the API below baseUrl, on the caller's
        /// thread, whose synchronization context (a MainThread) is taken as the main thread.
        /// </summary>
        public static App Start(string baseUrl)
        {
            Device.PlatformServices = new PlatformServices(SynchronizationContext.Current);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            GlobalSettings.BaseUrl = baseUrl;

            var app = new App();
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(app.MainPage);
            };
            app.SendStart();
            return app;
        }

        static void Show(Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (sender, e) =>
                {
                    var stack = navigationPage.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Appear(e.Page);
                };
                navigationPage.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Appear(navigationPage.CurrentPage);
                };
            }
            Appear(page);
        }

        static void Appear(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigationPage)
                navigationPage.CurrentPage.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        /// <summary>
        /// The phone's main thread: work posted to it runs one piece at a time wherever RunNext
        /// is called.
        /// </summary>
        public sealed class MainThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback callback, object state) => work.Add(() => callback(state));

            public bool RunNext(int millisecondsTimeout)
            {
                if (!work.TryTake(out var next, millisecondsTimeout))
                    return false;
                next();
                return true;
            }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            readonly SynchronizationContext mainThread;

            public PlatformServices(SynchronizationContext mainThread)
            {
                this.mainThread = mainThread;
            }

            public bool IsInvokeRequired => SynchronizationContext.Current != mainThread;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => "Phone";

            public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies()
                .Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public void QuitApplication() => Environment.Exit(0);

            // Nothing in the app animates, loads images, stores files, opens links or sets timers.
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        }
    }
}
