// Stand-in for the phone's screen and touch: runs the app on one main thread, prints the page
// that is showing as text, and takes taps, typed text, the back button and answers to dialogs
// from the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Renbevel.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace Renbevel.Phone
{
    static class Program
    {
        const string Loading = "(loading...)";
        static readonly PhonePlatform.MainThread mainThread = new PhonePlatform.MainThread();
        static readonly List<Action<string>> actions = new List<Action<string>>();
        static Action<string> openDialog;
        static string lastScreen;

        static void Main(string[] args)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            MessagingCenter.Subscribe<Page, AlertArguments>(mainThread, Page.AlertSignalName, (page, alert) => ShowAlert(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(mainThread, Page.ActionSheetSignalName, (page, sheet) => ShowActionSheet(sheet));
            Console.WriteLine("Type the number of a [n] item to tap it, 'n text' to type or choose, 'back', Enter to redraw, 'q' to quit.");

            mainThread.Post(_ => PhonePlatform.Start(args.Length > 0 ? args[0] : GlobalSettings.BaseUrl), null);
            new Thread(ReadInput) { IsBackground = true }.Start();
            RunMainLoop();
        }

        static void RunMainLoop()
        {
            var changed = false;
            var idleTicks = 0;
            while (true)
            {
                var ran = true;
                try
                {
                    ran = mainThread.RunNext(100);
                }
                catch (Xamarin.Essentials.NotImplementedInReferenceAssemblyException)
                {
                    Console.WriteLine("(phone) this stand-in has no browser, dialer or map app for Xamarin.Essentials to open.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"(phone) {ex.GetType().Name}: {ex.Message}");
                }

                if (ran)
                {
                    changed = true;
                    idleTicks = 0;
                }
                else if (changed && openDialog == null)
                {
                    changed = !PrintScreen(++idleTicks);
                }
            }
        }

        /// <summary>
        /// Prints the screen if it changed; one that is still loading waits until it has loaded,
        /// or for 3 s. Says whether the screen is up to date.
        /// </summary>
        static bool PrintScreen(int idleTicks)
        {
            var screen = DescribeScreen();
            if (screen.Contains(Loading) && idleTicks <= 30)
                return false;
            if (screen != lastScreen)
                Console.Write(screen);
            lastScreen = screen;
            return true;
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var command = line.Trim();
                mainThread.Post(_ => Handle(command), null);
            }
            mainThread.Post(_ => Environment.Exit(0), null);
        }

        static void Handle(string command)
        {
            var parts = command.Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1] : null;

            if (openDialog != null)
            {
                var answer = openDialog;
                openDialog = null;
                answer(command);
            }
            else if (command == "q")
                Environment.Exit(0);
            else if (command == "back")
                Application.Current.MainPage.SendBackButtonPressed();
            else if (command == "")
                lastScreen = null;
            else if (int.TryParse(parts[0], out var number) && number >= 1 && number <= actions.Count)
                actions[number - 1](argument);
            else
                Console.WriteLine("(phone) no such item.");
        }

        static void ShowAlert(AlertArguments alert)
        {
            var buttons = new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToList();
            Console.WriteLine($"---- Alert: {string.Join(" ", new[] { alert.Title, alert.Message }.Where(t => t != null))}");
            ShowChoices(buttons, choice => alert.SetResult(choice == alert.Accept));
        }

        static void ShowActionSheet(ActionSheetArguments sheet)
        {
            var buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(b => b != null).ToList();
            Console.WriteLine($"---- {sheet.Title}");
            ShowChoices(buttons, sheet.SetResult);
        }

        static void ShowChoices(List<string> buttons, Action<string> setResult)
        {
            for (var i = 0; i < buttons.Count; i++)
                Console.WriteLine($"[{i + 1}] {buttons[i]}");
            openDialog = answer => setResult(int.TryParse(answer, out var n) && n >= 1 && n <= buttons.Count ? buttons[n - 1] : null);
            lastScreen = null;
        }

        static string DescribeScreen()
        {
            actions.Clear();
            var screen = new StringBuilder();
            var page = Application.Current?.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : Application.Current?.MainPage;
            if (page == null)
                return screen.ToString();

            screen.AppendLine().AppendLine($"==== {page.Title} ====");
            foreach (var item in page.ToolbarItems)
                AddAction(screen, $"(toolbar) {item.Text}", _ => item.Command?.Execute(item.CommandParameter));
            Describe(screen, page);
            return screen.ToString();
        }

        static void AddAction(StringBuilder screen, string text, Action<string> action)
        {
            actions.Add(action);
            screen.AppendLine($"[{actions.Count}] {text}");
        }

        static void Describe(StringBuilder screen, Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is VisualElement disabled && !disabled.IsEnabled)
            {
                screen.AppendLine($"(disabled {element.GetType().Name})");
                return;
            }

            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    screen.AppendLine(label.Text);
                    break;
                case Button button:
                    AddAction(screen, $"<{button.Text}>", _ => button.SendClicked());
                    break;
                case SearchBar searchBar:
                    AddAction(screen, $"search: {(string.IsNullOrEmpty(searchBar.Text) ? $"({searchBar.Placeholder})" : searchBar.Text)}", text => searchBar.Text = text);
                    break;
                case Switch toggle:
                    AddAction(screen, $"switch: {(toggle.IsToggled ? "on" : "off")}", _ => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case Picker picker:
                    var choices = string.Join(", ", picker.Items.Select((item, i) => $"{i + 1} {item}"));
                    AddAction(screen, $"{picker.Title}: {picker.SelectedItem ?? "-"} (choose: {choices})", choice => picker.SelectedIndex = Convert.ToInt32(choice) - 1);
                    break;
                case Xamarin.Forms.RadioButton radio:
                    AddAction(screen, $"({(radio.IsChecked ? "o" : " ")}) {radio.ContentAsString()}", _ => radio.IsChecked = true);
                    break;
                case Image image when image.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap:
                    AddAction(screen, $"<image {(image.Source as FileImageSource)?.File}>", _ => tap.Command?.Execute(tap.CommandParameter));
                    break;
                case ActivityIndicator indicator when indicator.IsRunning:
                    screen.AppendLine(Loading);
                    break;
                case Map map:
                    foreach (var pin in map.Pins)
                        screen.AppendLine($"(map pin) {pin.Label}: {pin.Address} at {pin.Position.Latitude:F4}, {pin.Position.Longitude:F4}");
                    if (map.VisibleRegion != null)
                        screen.AppendLine($"(map shows) {map.VisibleRegion.Center.Latitude:F4}, {map.VisibleRegion.Center.Longitude:F4}, radius {map.VisibleRegion.Radius.Meters / 1609.344:0.#} mi");
                    break;
                case ListView list:
                    for (var i = 0; i < list.TemplatedItems.Count; i++)
                    {
                        var row = i;
                        AddAction(screen, string.Join(" | ", Texts(list.TemplatedItems[i])), _ => list.NotifyRowTapped(row, null));
                    }
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Describe(screen, child);
                    break;
            }
        }

        static IEnumerable<string> Texts(Element element)
        {
            if (element is Label label)
                return new[] { label.Text };
            if (element is ViewCell cell)
                return Texts(cell.View);
            return ((IElementController)element).LogicalChildren.SelectMany(Texts);
        }
    }
}
