// Stand-in for the phone that runs the app (see README): it starts the app head's main activity as Android
// does, shows the screen in front as text, and does what a user does on it, one command at a time.
// All of it runs on the device's main thread (MainThreadLoop); the app's own logic stays in the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Forms.Controls;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Extensions;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Launcher
{
    public class Phone
    {
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);

        readonly MainThreadLoop main = MainThreadLoop.Main;
        readonly Dictionary<PromptArguments, string> promptTexts = new Dictionary<PromptArguments, string>();
        Activity activity;
        Picker openPicker;
        int[] handedOnBefore;

        /// <summary>The app head's activity marked as Android's main launcher.</summary>
        public static Type FindMainActivity()
        {
            var appHead = Assembly.Load("ServicePro.Droid");
            return appHead.GetTypes().Single(type => type.GetCustomAttributes<ActivityAttribute>().Any(activity => activity.MainLauncher));
        }

        /// <summary>True once the app's activity has finished (the app closed).</summary>
        public bool Closed => activity?.IsFinishing ?? false;

        /// <summary>Starts the app as Android does: the main activity is made, created and started on the main
        /// thread; returns once the app waits on the user.</summary>
        public void Start()
        {
            var type = FindMainActivity();
            // A phone always has a locale: with none in the environment (unset, C or POSIX) it is en-US.
            if (CultureInfo.DefaultThreadCurrentCulture == null && CultureInfo.CurrentCulture.Name.Length == 0)
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            main.Invoke(() =>
            {
                // The device starts online, where PHONE_POSITION ("lat,lon") puts it, else with no fix,
                // with the apps PHONE_APPS names (package names, comma-separated) installed beside this one.
                Network("on");
                Position(Environment.GetEnvironmentVariable("PHONE_POSITION") ?? "none");
                foreach (var package in (Environment.GetEnvironmentVariable("PHONE_APPS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    Android.App.Application.Context.PackageManager.InstalledPackages.Add(package);
                // A new run of the app: no window of an earlier one is left on the screen.
                Android.App.Dialog.Showing.Clear();
                handedOnBefore = HandedOn().Select(kind => kind.Count).ToArray();
                activity = (Activity)Activator.CreateInstance(type);
                // Android launches an activity with OnCreate, then OnStart, then OnResume. Start
                // calls only the first two, so an OnResume override in the app head is never run
                // by it.
                Lifecycle("OnCreate", new object[] { null });
                Lifecycle("OnStart", new object[0]);
            });
            main.WaitUntilIdle(Quiet, Patience);
        }

        /// <summary>Waits until the screen shows the text; false when it hasn't after the timeout.</summary>
        public bool WaitFor(string text, TimeSpan timeout)
        {
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (!Render().Contains(text, StringComparison.OrdinalIgnoreCase))
            {
                if (waited.Elapsed > timeout)
                    return false;
                main.WaitUntilIdle(TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(200));
            }
            return true;
        }

        /// <summary>The screen in front as text; the things a user can tap or type into are numbered.</summary>
        public string Render() => main.Invoke(() => Draw().Text);

        /// <summary>
        /// Draws the screen in front. The app may change a list from another thread while a frame is
        /// drawn (Xamarin.Forms lets it); such a frame is drawn again once the change has ended.
        /// </summary>
        Screen Draw()
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return new Screen(this);
                }
                catch (Exception e) when (attempt < 5 && (e is NullReferenceException || e is InvalidOperationException || e is ArgumentException))
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Does one command: tap &lt;text or number&gt;, type &lt;field&gt; &lt;text&gt;, back,
        /// draw x1,y1 x2,y2 … on the signature canvas, network on|off, or position &lt;lat&gt;,&lt;lon&gt;|none;
        /// returns once the app waits on the user again.
        /// </summary>
        public void Do(string command)
        {
            command = command.Trim();
            var space = command.IndexOf(' ');
            var verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            main.Invoke(() =>
            {
                var screen = Draw();
                handedOnBefore = HandedOn().Select(kind => kind.Count).ToArray();
                switch (verb)
                {
                    case "tap":
                        var target = screen.Find(rest);
                        if (target.Tap == null)
                            throw new CommandException($"'{target.Name}' can't be tapped.");
                        target.Tap();
                        break;
                    case "type":
                        var (field, text) = screen.FindField(rest);
                        Parse(() => field.Type(text));
                        break;
                    case "back":
                        Back();
                        break;
                    case "draw":
                        var canvas = screen.Canvas ?? throw new CommandException("There is no canvas on the screen.");
                        Parse(() => canvas.AddStroke(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(ParsePoint).ToList()));
                        break;
                    case "network":
                        Network(rest.ToLowerInvariant());
                        break;
                    case "position":
                        Parse(() => Position(rest));
                        break;
                    default:
                        throw new CommandException($"Unknown command '{verb}': tap, type, back, draw, network, position or quit.");
                }
            });
            main.WaitUntilIdle(Quiet, Patience);
        }

        void Lifecycle(string name, object[] arguments)
        {
            var method = activity.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments.Length == 0 ? Type.EmptyTypes : new[] { typeof(Android.OS.Bundle) }, null);
            try
            {
                method?.Invoke(activity, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Switches the phone's network on or off; both connectivity stand-ins follow it.</summary>
        static void Network(string state)
        {
            if (state != "on" && state != "off")
                throw new CommandException("network on or network off.");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = state == "on";
            Xamarin.Essentials.Connectivity.SetNetworkAccess(state == "on" ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None);
        }

        /// <summary>Puts the phone at "lat,lon", the fix Geolocation returns; "none" leaves it with no fix.</summary>
        static void Position(string position)
        {
            var point = position.Trim().ToLowerInvariant() == "none" ? (Point?)null : ParsePoint(position.Replace(" ", ""));
            Xamarin.Essentials.Geolocation.LastKnownLocation = point == null ? null : new Xamarin.Essentials.Location(point.Value.X, point.Value.Y);
        }

        /// <summary>What the app handed to the phone's other apps, by kind, oldest first, as the screen tells of it:
        /// addresses opened in the browser, mails composed, numbers dialed, addresses opened, and activities
        /// started (a file's view in a viewer, else an app).</summary>
        static List<string>[] HandedOn() => new[]
        {
            FormsWindow.OpenedUris.Select(uri => $"(opened in the browser: {uri})").ToList(),
            Xamarin.Essentials.Browser.Opened.Select(uri => $"(opened in the browser: {uri})").ToList(),
            Xamarin.Essentials.Email.Composed.Select(mail => $"(mail composed to {string.Join(", ", mail.To ?? new List<string>())}"
                + (string.IsNullOrEmpty(mail.Subject) ? "" : $", subject \"{mail.Subject}\"")
                + string.Concat((mail.Attachments ?? new List<Xamarin.Essentials.EmailAttachment>()).Select(file => ", attached " + System.IO.Path.GetFileName(file.FullPath))) + ")").ToList(),
            Xamarin.Essentials.PhoneDialer.Dialed.Select(number => $"(dialed: {number})").ToList(),
            Xamarin.Essentials.Launcher.Opened.Select(uri => $"(opened: {uri})").ToList(),
            Android.Content.Context.Started.Select(intent => intent.Type != null ? $"(opened in a viewer: {intent.Data} {intent.Type})" : $"(app started: {intent})").ToList(),
        };

        /// <summary>Android's back button: an open dialog closes, else the activity handles it.</summary>
        void Back()
        {
            if (openPicker != null)
            {
                Unfocus(openPicker);
                openPicker = null;
                return;
            }
            var androidDialog = Android.App.Dialog.Showing.LastOrDefault();
            if (androidDialog != null)
            {
                if (androidDialog.Cancelable)
                    androidDialog.Cancel();
                return;
            }
            switch (FormsWindow.Dialogs.LastOrDefault())
            {
                case AlertArguments alert:
                    alert.SetResult(false);
                    return;
                case ActionSheetArguments actionSheet:
                    actionSheet.SetResult(null);
                    return;
                case PromptArguments prompt:
                    prompt.SetResult(null);
                    return;
            }
            Lifecycle("OnBackPressed", new object[0]);
        }

        /// <summary>Runs what the user's text is read into; text that doesn't read is the user's mistake.</summary>
        static void Parse(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
            {
                throw new CommandException("That can't be read: " + e.Message);
            }
        }

        /// <summary>A duration as the time picker shows it ("1h 30m", "1d 2h 05m"), else as h:mm.</summary>
        static TimeSpan ParseDuration(string text)
            => TimeSpan.TryParseExact(text, new[] { "h'h 'mm'm'", "d'd 'h'h 'mm'm'" }, CultureInfo.CurrentUICulture, out var shown) ? shown : TimeSpan.Parse(text, CultureInfo.CurrentCulture);

        /// <summary>The text with each of the app's icon-font glyphs (private-use characters, which only the icon font
        /// draws) told by the name the app gives it, e.g. "Add icon".</summary>
        static string Readable(string text) => text == null ? null : string.Concat(text.Select(character => char.GetUnicodeCategory(character) != UnicodeCategory.PrivateUse ? character.ToString()
            : (IconNames.Value.TryGetValue(character, out var name) ? name : ((int)character).ToString("x4")) + " icon"));

        static readonly Lazy<Dictionary<char, string>> IconNames = new Lazy<Dictionary<char, string>>(() => typeof(Forms.Helpers.FontIconHelper).GetProperties()
            .Select(property => (property.Name, Glyph: property.GetValue(Forms.Helpers.FontIconHelper.Instance) as string))
            .Where(icon => icon.Glyph?.Length == 1).GroupBy(icon => icon.Glyph[0]).ToDictionary(icons => icons.Key, icons => icons.First().Name));

        static Point ParsePoint(string text)
        {
            var parts = text.Split(',');
            return new Point(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        static void Focus(VisualElement element) => element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

        static void Unfocus(VisualElement element) => element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);

        /// <summary>Something on the screen a user can tap or type into.</summary>
        class Item
        {
            public string Name;
            public Action Tap;
            public Action<string> Type;
        }

        /// <summary>One drawing of the screen: its text and its numbered items.</summary>
        class Screen
        {
            readonly Phone phone;
            readonly StringBuilder text = new StringBuilder();
            readonly List<Item> items = new List<Item>();
            string lastLabel;
            int depth;

            public Screen(Phone phone)
            {
                this.phone = phone;
                main.ThrowIfCrashed();
                if (phone.Closed)
                {
                    text.AppendLine("(the app has closed)");
                    return;
                }
                var pages = FormsWindow.Pages();
                var dialogs = FormsWindow.Dialogs;
                var androidDialogs = Android.App.Dialog.Showing.ToList();
                var modal = dialogs.Count > 0 || androidDialogs.Count > 0 || phone.openPicker != null;
                if (pages.Count == 0)
                {
                    text.AppendLine("(no app on screen)");
                    return;
                }
                Bar(pages, modal);
                var front = pages[pages.Count - 1];
                if (front is ContentPage content)
                    View(content.Content, modal);
                if (phone.openPicker != null)
                    PickerList(phone.openPicker);
                foreach (var dialog in dialogs)
                    Dialog(dialog, androidDialogs.Count == 0 && dialog == dialogs[dialogs.Count - 1]);
                foreach (var dialog in androidDialogs)
                    AndroidDialog(dialog, dialog == androidDialogs[androidDialogs.Count - 1]);
                var handedOn = HandedOn();
                for (var kind = 0; kind < handedOn.Length; kind++)
                    foreach (var line in handedOn[kind].Skip(phone.handedOnBefore[kind]))
                        Line(line);
                // The notification shade, as the status bar shows it.
                var shade = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
                foreach (var notification in shade.Shown.OrderBy(shown => shown.Key).Select(shown => shown.Value.Extras))
                    Line($"(notification: {notification.GetString(Notification.ExtraTitle)}: {notification.GetString(Notification.ExtraText)})");
            }

            MainThreadLoop main => phone.main;

            public string Text => text.ToString();

            public CanvasView Canvas { get; private set; }

            public Item Find(string name)
            {
                name = Readable(name);
                if (int.TryParse(name, out var number) && number >= 1 && number <= items.Count)
                    return items[number - 1];
                return items.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? items.FirstOrDefault(item => item.Name?.Contains(name, StringComparison.OrdinalIgnoreCase) == true)
                    ?? throw new CommandException($"Nothing on the screen is called '{name}'.");
            }

            /// <summary>The field a type command names (its number, or the longest name its first words make) and the text.</summary>
            public (Item Field, string Text) FindField(string command)
            {
                var words = Readable(command).Split(' ');
                for (var count = words.Length; count >= 1; count--)
                {
                    var name = string.Join(" ", words.Take(count));
                    var field = int.TryParse(name, out var number) && number >= 1 && number <= items.Count
                        ? items[number - 1]
                        : items.FirstOrDefault(item => item.Type != null && string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (field?.Type != null)
                        return (field, string.Join(" ", words.Skip(count)));
                }
                throw new CommandException("No field on the screen matches: type <field> <text>.");
            }

            void Line(string line)
            {
                text.Append(' ', depth * 2).AppendLine(Readable(line));
            }

            /// <summary>A numbered line; on a screen under a dialog it shows without a number and does nothing.</summary>
            void Numbered(string line, string name, Action tap, Action<string> type, bool inactive)
            {
                if (inactive)
                {
                    Line("    " + line);
                    return;
                }
                items.Add(new Item { Name = Readable(name), Tap = tap, Type = type });
                Line($"[{items.Count}] " + line);
            }

            void Bar(IReadOnlyList<Page> pages, bool inactive)
            {
                var titled = pages.LastOrDefault(page => page.Parent is NavigationPage) ?? pages[pages.Count - 1];
                Line("== " + (titled.Title ?? "") + " ==");
                foreach (var page in pages)
                {
                    if (page is FlyoutPage flyoutPage)
                        Numbered(flyoutPage.IsPresented ? "(close menu)" : "(menu)", "menu", () => flyoutPage.IsPresented = !flyoutPage.IsPresented, null, inactive);
                    if (page is TabbedPage tabbedPage)
                        foreach (var tab in tabbedPage.Children)
                            Numbered($"tab {(tab == tabbedPage.CurrentPage ? "*" : "")}{tab.Title}", tab.Title, () => tabbedPage.CurrentPage = tab, null, inactive);
                }
                foreach (var item in pages.SelectMany(page => page.ToolbarItems))
                    Menu("toolbar: ", item, inactive);
                if (pages.Any(page => page.IsBusy))
                    Line("(busy)");
                Line("--");
            }

            void View(Element element, bool inactive)
            {
                if (element == null || element is VisualElement visual && !visual.IsVisible)
                    return;
                switch (element)
                {
                    case Label label:
                        var labelText = label.FormattedText?.ToString() ?? label.Text;
                        if (string.IsNullOrEmpty(labelText))
                            break;
                        lastLabel = labelText;
                        if (Tapped(label) is Action tapLabel)
                            Numbered(labelText, labelText, tapLabel, null, inactive);
                        else
                            Line(labelText);
                        return;
                    case Button button:
                        var buttonName = NameOf(button, button.Text, button.ImageSource);
                        Numbered($"({buttonName}){(button.IsEnabled ? "" : " (disabled)")}", buttonName, button.IsEnabled ? button.SendClicked : (Action)null, null, inactive);
                        return;
                    case ImageButton imageButton:
                        var imageName = NameOf(imageButton, null, imageButton.Source);
                        Numbered($"({imageName})", imageName, imageButton.IsEnabled ? imageButton.SendClicked : (Action)null, null, inactive);
                        return;
                    case Entry entry:
                        Field(entry, entry.Placeholder, entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text, value => entry.Text = value, inactive);
                        return;
                    case Editor editor:
                        Field(editor, editor.Placeholder, editor.Text, value => editor.Text = value, inactive);
                        return;
                    case SearchBar searchBar:
                        Field(searchBar, searchBar.Placeholder, searchBar.Text, value =>
                        {
                            searchBar.Text = value;
                            searchBar.OnSearchButtonPressed();
                        }, inactive);
                        return;
                    case Switch switchView:
                        Numbered($"[{(switchView.IsToggled ? "on" : "off")}] {lastLabel}{(switchView.IsEnabled ? "" : " (disabled)")}", lastLabel, () => switchView.IsToggled = !switchView.IsToggled, null, inactive || !switchView.IsEnabled);
                        return;
                    case CheckBox checkBox:
                        Numbered($"[{(checkBox.IsChecked ? "x" : " ")}] {lastLabel}", lastLabel, () => checkBox.IsChecked = !checkBox.IsChecked, null, inactive || !checkBox.IsEnabled);
                        return;
                    case Picker picker:
                        var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                        var pickerName = picker.Title ?? lastLabel;
                        Numbered($"{pickerName}: <{selected}>", pickerName, () =>
                        {
                            Focus(picker);
                            phone.openPicker = picker;
                        }, value => picker.SelectedIndex = picker.Items.IndexOf(picker.Items.FirstOrDefault(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase))
                            ?? throw new CommandException($"'{value}' is not among the choices.")), inactive || !picker.IsEnabled);
                        return;
                    case DatePicker datePicker:
                        Numbered($"{lastLabel}: <{datePicker.Date.ToString(datePicker.Format)}>", lastLabel, null, value => datePicker.Date = DateTime.Parse(value, CultureInfo.CurrentCulture), inactive || !datePicker.IsEnabled);
                        return;
                    case PelravelTimePicker durationPicker:
                        // As Pelravel.CustomForms.Droid's renderer shows it: the duration as "1h 30m", blank with none; typed as shown or as h:mm.
                        Numbered($"{lastLabel}: <{(durationPicker.TimeSpan.HasValue ? durationPicker.TimeSpan.GetFormat() : "")}>", lastLabel, null, value => durationPicker.TimeSpan = ParseDuration(value), inactive || !durationPicker.IsEnabled);
                        return;
                    case TimePicker timePicker:
                        Numbered($"{lastLabel}: <{DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format)}>", lastLabel, null, value => timePicker.Time = TimeSpan.Parse(value, CultureInfo.CurrentCulture), inactive || !timePicker.IsEnabled);
                        return;
                    case Slider slider:
                        Numbered($"{lastLabel}: <{slider.Value}> ({slider.Minimum} to {slider.Maximum})", lastLabel, null, value => slider.Value = double.Parse(value, CultureInfo.InvariantCulture), inactive || !slider.IsEnabled);
                        return;
                    case Stepper stepper:
                        Numbered($"{lastLabel}: <{stepper.Value}>", lastLabel, null, value => stepper.Value = double.Parse(value, CultureInfo.InvariantCulture), inactive || !stepper.IsEnabled);
                        return;
                    case PelravelCheckBox pelravelCheckBox:
                        Numbered($"[{(pelravelCheckBox.IsChecked ? "x" : " ")}] {lastLabel}", lastLabel, () => pelravelCheckBox.IsChecked = !pelravelCheckBox.IsChecked, null, inactive || !pelravelCheckBox.IsEnabled);
                        return;
                    case PelravelDateTimePicker dateTimePicker:
                        Numbered($"{lastLabel}: <{dateTimePicker.DateTime}>", lastLabel, null, value => dateTimePicker.DateTime = string.IsNullOrEmpty(value) ? (DateTime?)null : DateTime.Parse(value, CultureInfo.CurrentCulture), inactive || !dateTimePicker.IsEnabled);
                        return;
                    case ActivityIndicator indicator:
                        if (indicator.IsRunning)
                            Line("(busy)");
                        return;
                    case ProgressBar progressBar:
                        Line($"(progress {progressBar.Progress:P0})");
                        return;
                    case WebView webView:
                        Line($"(web page: {FormsWindow.AddressOf(webView) ?? "blank"})");
                        WebForm(webView, inactive);
                        return;
                    case CanvasView canvas:
                        Canvas = canvas;
                        Line("(signature canvas: draw x1,y1 x2,y2 …)");
                        return;
                    case CustomMap map:
                        Line($"(map: {map.MapType})");
                        foreach (var pin in map.MapPins ?? Enumerable.Empty<CustomPin>())
                            Line($"(pin: {pin.Label} - {pin.Address})");
                        return;
                    case ListView listView:
                        ListView(listView, inactive);
                        return;
                    case CollectionView collectionView:
                        CollectionView(collectionView, inactive);
                        return;
                }
                if (element is View tappable && Tapped(tappable) is Action tap)
                {
                    var name = string.Join(" ", Texts(tappable));
                    if (name.Length == 0)
                        name = tappable is BoxView box ? "colour " + box.Color.ToHex() : NameOf(tappable, null, (tappable as Image)?.Source);
                    Numbered("(tap: " + name + ")", name, tap, null, inactive);
                    depth++;
                    Children(element, inactive);
                    depth--;
                    return;
                }
                Children(element, inactive);
            }

            void Children(Element element, bool inactive)
            {
                foreach (var child in ((IElementController)element).LogicalChildren)
                    View(child, inactive);
            }

            /// <summary>The form on a web page: its texts, its fields to type into and its button to send it.</summary>
            void WebForm(WebView view, bool inactive)
            {
                var form = FormsWindow.FormOf(view);
                if (form == null)
                    return;
                depth++;
                foreach (var formText in form.Texts)
                    Line(formText);
                foreach (var field in form.Fields.Where(field => field.Label != null))
                    Numbered($"{field.Label}: [{field.Value}]", field.Label, null, value => field.Value = value, inactive);
                Numbered($"({form.Button})", form.Button, () => FormsWindow.Submit(view), null, inactive);
                depth--;
            }

            void Field(InputView view, string placeholder, string value, Action<string> set, bool inactive)
            {
                var name = lastLabel ?? placeholder;
                if (!string.IsNullOrEmpty(placeholder))
                    name = placeholder;
                Numbered($"{name}: [{value}]{(view.IsReadOnly ? " (read-only)" : "")}", name, () =>
                {
                    Focus(view);
                    Unfocus(view);
                }, view.IsReadOnly ? null : value2 =>
                {
                    Focus(view);
                    set(value2);
                    Unfocus(view);
                }, inactive || !view.IsEnabled);
            }

            /// <summary>What a user calls a button or menu item: its text, else its image's file or font glyph, else its automation or style id.</summary>
            static string NameOf(Element element, string text, ImageSource image)
            {
                var name = !string.IsNullOrEmpty(text) ? text : (image as FileImageSource)?.File ?? (image as FontImageSource)?.Glyph ?? element.AutomationId ?? element.StyleId;
                return name ?? "image";
            }

            void Menu(string kind, MenuItem item, bool inactive)
            {
                var name = NameOf(item, item.Text, item.IconImageSource);
                Numbered($"{kind}{name}{(item.IsEnabled ? "" : " (disabled)")}", name, item.IsEnabled ? () => ((IMenuItemController)item).Activate() : (Action)null, null, inactive);
            }

            static Action Tapped(View view)
            {
                var recognizer = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                return recognizer == null ? null : (Action)(() => recognizer.SendTapped(view));
            }

            /// <summary>The texts of the visible labels in a view, the view included.</summary>
            static IEnumerable<string> Texts(Element element)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                    yield break;
                if (element is Label label && !string.IsNullOrEmpty(label.Text))
                    yield return label.Text;
                foreach (var child in ((IElementController)element).LogicalChildren)
                    foreach (var text in Texts(child))
                        yield return text;
            }

            void ListView(ListView listView, bool inactive)
            {
                View(listView.Header as View, inactive);
                if (listView.IsRefreshing)
                    Line("(refreshing)");
                else if (listView.IsPullToRefreshEnabled && listView.RefreshAllowed)
                    Numbered("(pull to refresh)", "refresh", listView.BeginRefresh, null, inactive);
                var cells = (ITemplatedItemsList<Cell>)listView.TemplatedItems;
                if (listView.IsGroupingEnabled)
                {
                    for (var group = 0; group < cells.Count; group++)
                    {
                        var groupCells = cells.GetGroup(group);
                        Cell(groupCells.HeaderContent, null, inactive);
                        for (var row = 0; row < groupCells.Count; row++)
                        {
                            var cell = groupCells[row];
                            var (g, r) = (group, row);
                            Cell(cell, () => listView.NotifyRowTapped(g, r, cell), inactive);
                        }
                    }
                }
                else
                {
                    for (var row = 0; row < cells.Count; row++)
                    {
                        var cell = cells[row];
                        var r = row;
                        Cell(cell, () => listView.NotifyRowTapped(r, cell), inactive);
                    }
                }
                View(listView.Footer as View, inactive);
            }

            void Cell(Cell cell, Action tap, bool inactive)
            {
                string rowText;
                switch (cell)
                {
                    case null:
                        return;
                    case TextCell textCell:
                        rowText = string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : $"{textCell.Text} / {textCell.Detail}";
                        break;
                    case SwitchCell switchCell:
                        rowText = $"[{(switchCell.On ? "on" : "off")}] {switchCell.Text}";
                        tap = () => switchCell.On = !switchCell.On;
                        break;
                    case EntryCell entryCell:
                        Numbered($"{entryCell.Label}: [{entryCell.Text}]", entryCell.Label, null, value => entryCell.Text = value, inactive);
                        return;
                    case ViewCell viewCell:
                        rowText = string.Join(" ", Texts(viewCell.View ?? new ContentView()));
                        break;
                    default:
                        rowText = cell.BindingContext?.ToString();
                        break;
                }
                if (tap == null || !cell.IsEnabled)
                    Line("- " + rowText);
                else
                    Numbered("- " + rowText, rowText, tap, null, inactive);
                foreach (var action in cell.HasContextActions ? cell.ContextActions : Enumerable.Empty<MenuItem>())
                    Menu("  hold: ", action, inactive);
                if (cell is ViewCell withView)
                {
                    depth++;
                    View(withView.View, inactive);
                    depth--;
                }
            }

            void CollectionView(CollectionView collectionView, bool inactive)
            {
                var rows = collectionView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                if (rows.Count == 0 && collectionView.EmptyView != null)
                    Line(collectionView.EmptyView.ToString());
                foreach (var row in rows)
                {
                    var template = collectionView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(row, collectionView) : collectionView.ItemTemplate;
                    var view = template?.CreateContent() as View;
                    Action tap = collectionView.SelectionMode == SelectionMode.None ? null : (Action)(() => collectionView.SelectedItem = row);
                    if (view != null)
                        view.BindingContext = row;
                    var rowText = view == null ? row?.ToString() : string.Join(" ", Texts(view));
                    if (tap == null)
                        Line("- " + rowText);
                    else
                        Numbered("- " + rowText, rowText, tap, null, inactive);
                    if (view == null)
                        continue;
                    depth++;
                    View(view, inactive);
                    depth--;
                }
            }

            void PickerList(Picker picker)
            {
                Line($"== {picker.Title ?? "Choose"} ==");
                for (var index = 0; index < picker.Items.Count; index++)
                {
                    var chosen = index;
                    Numbered(picker.Items[index], picker.Items[index], () =>
                    {
                        picker.SelectedIndex = chosen;
                        Unfocus(picker);
                        phone.openPicker = null;
                    }, null, false);
                }
            }

            void Dialog(object dialog, bool front)
            {
                switch (dialog)
                {
                    case AlertArguments alert:
                        Line($"== {alert.Title} ==");
                        if (!string.IsNullOrEmpty(alert.Message))
                            Line(alert.Message);
                        if (alert.Accept != null)
                            Numbered($"({alert.Accept})", alert.Accept, () => alert.SetResult(true), null, !front);
                        Numbered($"({alert.Cancel})", alert.Cancel, () => alert.SetResult(false), null, !front);
                        break;
                    case ActionSheetArguments actionSheet:
                        Line($"== {actionSheet.Title} ==");
                        foreach (var button in new[] { actionSheet.Destruction }.Concat(actionSheet.Buttons ?? Enumerable.Empty<string>()).Append(actionSheet.Cancel).Where(b => b != null))
                            Numbered($"({button})", button, () => actionSheet.SetResult(button), null, !front);
                        break;
                    case PromptArguments prompt:
                        Line($"== {prompt.Title} ==");
                        if (!string.IsNullOrEmpty(prompt.Message))
                            Line(prompt.Message);
                        if (!phone.promptTexts.TryGetValue(prompt, out var typed))
                            typed = prompt.InitialValue;
                        Numbered($"{prompt.Placeholder}: [{typed}]", prompt.Placeholder ?? "text", null, value => phone.promptTexts[prompt] = value, !front);
                        Numbered($"({prompt.Accept})", prompt.Accept, () => prompt.SetResult(typed ?? ""), null, !front);
                        Numbered($"({prompt.Cancel})", prompt.Cancel, () => prompt.SetResult(null), null, !front);
                        break;
                }
            }

            /// <summary>A dialog of the Android views (shown by the app's Android side): its title, its
            /// views, its list items and its buttons.</summary>
            void AndroidDialog(Android.App.Dialog dialog, bool front)
            {
                Line($"== {dialog.Title} ==");
                AndroidView(dialog.ContentView, !front);
                if (!(dialog is Android.App.AlertDialog alert))
                    return;
                for (var index = 0; index < (alert.Items?.Length ?? 0); index++)
                {
                    var position = index;
                    Numbered("- " + alert.Items[index], alert.Items[index], () => alert.ClickItem(position), null, !front);
                }
                foreach (var which in new[] { Android.Content.DialogButtonType.Negative, Android.Content.DialogButtonType.Neutral, Android.Content.DialogButtonType.Positive })
                    AndroidView(alert.GetButton((int)which), !front);
            }

            void AndroidView(Android.Views.View view, bool inactive)
            {
                if (view == null || view.Visibility != Android.Views.ViewStates.Visible)
                    return;
                switch (view)
                {
                    case Android.Widget.CompoundButton check:
                        Numbered($"[{(check.Checked ? "x" : " ")}] {check.Text}", check.Text, () => check.PerformClick(), null, inactive || !check.Enabled);
                        return;
                    case Android.Widget.Button button:
                        Numbered($"({button.Text})", button.Text, () => button.PerformClick(), null, inactive || !button.Enabled);
                        return;
                    case Android.Widget.EditText edit:
                        Numbered($"{edit.Hint}: [{edit.Text}]", edit.Hint, null, value => edit.Text = value, inactive || !edit.Enabled);
                        return;
                    case Android.Widget.TextView label:
                        if (!string.IsNullOrEmpty(label.Text))
                            Line(label.Text);
                        return;
                    case Android.Views.ViewGroup group:
                        var rowTap = group.HasOnClickListeners && group.Enabled && !inactive;
                        if (rowTap)
                        {
                            var rowText = string.Join(" ", AndroidTexts(group));
                            Numbered("- " + rowText, rowText, () => group.PerformClick(), null, false);
                            depth++;
                        }
                        for (var index = 0; index < group.ChildCount; index++)
                            AndroidView(group.GetChildAt(index), inactive);
                        if (rowTap)
                            depth--;
                        return;
                }
            }

            static IEnumerable<string> AndroidTexts(Android.Views.View view)
            {
                if (view is Android.Widget.TextView label && !(view is Android.Widget.EditText) && !string.IsNullOrEmpty(label.Text))
                    yield return label.Text;
                if (view is Android.Views.ViewGroup group)
                    for (var index = 0; index < group.ChildCount; index++)
                        foreach (var text in AndroidTexts(group.GetChildAt(index)))
                            yield return text;
            }
        }
    }

    /// <summary>A command the phone can't carry out, such as a name that nothing on the screen has.</summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
