// Stand-in for the window of Xamarin.Forms' Android platform, the part a device draws: it holds the
// application that FormsAppCompatActivity.LoadApplication shows, the pages on screen, the alerts,
// action sheets and prompts the pages ask for (kept open until answered), and the addresses handed to the
// phone's browser, which is not part of the stand-in. After each batch of main-thread
// work it does what a frame does: pages that come on screen appear and those that leave disappear, and a
// web view whose address changed loads it, fetched over HTTP one redirect at a time with its Navigating
// (cancellable) and Navigated events; a loaded page's form can be filled in and sent. A navigation page on
// screen has its pops answered on a later turn, as Android's renderer does. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class FormsWindow
    {
        static readonly object subscriber = new object();
        static readonly List<object> dialogs = new List<object>();
        static readonly ConditionalWeakTable<WebView, WebPage> webPages = new ConditionalWeakTable<WebView, WebPage>();
        static readonly HttpClient browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
        static readonly List<Uri> openedUris = new List<Uri>();
        static List<Page> appeared = new List<Page>();

        public static FormsAppCompatActivity Activity { get; private set; }

        public static Application Application { get; private set; }

        /// <summary>The open alerts (AlertArguments), action sheets (ActionSheetArguments) and prompts
        /// (PromptArguments), oldest first; each closes when its SetResult is called.</summary>
        public static IReadOnlyList<object> Dialogs
        {
            get
            {
                lock (dialogs)
                {
                    dialogs.RemoveAll(dialog => !IsOpen(dialog));
                    return dialogs.ToList();
                }
            }
        }

        /// <summary>The addresses the app handed to the phone's browser, oldest first.</summary>
        public static IReadOnlyList<Uri> OpenedUris
        {
            get
            {
                lock (openedUris)
                    return openedUris.ToList();
            }
        }

        internal static void OpenInBrowser(Uri uri)
        {
            lock (openedUris)
                openedUris.Add(uri);
        }

        internal static void Open()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, arguments) => AddDialog(arguments));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, arguments) => AddDialog(arguments));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, arguments) => AddDialog(arguments));
            MainThreadLoop.Main.Idle += Frame;
        }

        internal static void Show(FormsAppCompatActivity activity, Application application)
        {
            Activity = activity;
            Application = application;
            appeared = new List<Page>();
            lock (dialogs)
                dialogs.Clear();
            MainThreadLoop.Main.Post(state => { }, null);
        }

        /// <summary>The pages on screen, from the window's root (the top modal page, else the main page)
        /// to the page in front: a flyout page's flyout while it is presented, else its detail; a
        /// navigation page's current page; a tabbed page's current tab.</summary>
        public static IReadOnlyList<Page> Pages()
        {
            var pages = new List<Page>();
            Collect(Root(), pages, false);
            return pages;
        }

        /// <summary>What Android's back button does in the app, as the page in front handles it (a
        /// navigation page pops, a modal page leaves); false when nothing handled it.</summary>
        public static bool SendBackButtonPressed() => Root()?.SendBackButtonPressed() ?? false;

        /// <summary>The address a web view shows: the last page it loaded.</summary>
        public static string AddressOf(WebView view) => webPages.TryGetValue(view, out var page) ? page.Address : null;

        /// <summary>The form on the page a web view shows; null when it shows none.</summary>
        public static WebForm FormOf(WebView view) => webPages.TryGetValue(view, out var page) ? page.Form : null;

        /// <summary>Sends the form on the page a web view shows, as its submit button does: the page
        /// that answers loads in its place.</summary>
        public static void Submit(WebView view)
        {
            var page = webPages.GetOrCreateValue(view);
            var form = page.Form;
            page.Form = null;
            page.Loads++;
            Load(view, page, form.Action, new FormUrlEncodedContent(form.Fields.Select(field => new KeyValuePair<string, string>(field.Name, field.Value))));
        }

        static Page Root()
        {
            var modals = Application?.NavigationProxy.ModalStack;
            return modals?.Count > 0 ? modals[modals.Count - 1] : Application?.MainPage;
        }

        static void Collect(Page page, List<Page> pages, bool bothSidesOfFlyouts)
        {
            if (page == null)
                return;
            pages.Add(page);
            switch (page)
            {
                case FlyoutPage flyoutPage when bothSidesOfFlyouts:
                    Collect(flyoutPage.Flyout, pages, true);
                    Collect(flyoutPage.Detail, pages, true);
                    break;
                case FlyoutPage flyoutPage:
                    Collect(flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail, pages, false);
                    break;
                case NavigationPage navigationPage:
                    Collect(navigationPage.CurrentPage, pages, bothSidesOfFlyouts);
                    break;
                case MultiPage<Page> multiPage:
                    Collect(multiPage.CurrentPage, pages, bothSidesOfFlyouts);
                    break;
            }
        }

        static void AddDialog(object arguments)
        {
            lock (dialogs)
                dialogs.Add(arguments);
        }

        static bool IsOpen(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return !alert.Result.Task.IsCompleted;
                case ActionSheetArguments actionSheet:
                    return !actionSheet.Result.Task.IsCompleted;
                case PromptArguments prompt:
                    return !prompt.Result.Task.IsCompleted;
                default:
                    return false;
            }
        }

        /// <summary>A frame: pages on screen are attached to the platform (what they asked for while off
        /// screen, such as alerts, comes now) and appear; both sides of a flyout page are attached, as
        /// Android's drawer keeps them.</summary>
        static void Frame()
        {
            if (Application == null)
                return;
            var onScreen = new List<Page>();
            Collect(Root(), onScreen, true);
            var left = appeared.Except(onScreen).Reverse().ToList();
            var came = onScreen.Except(appeared).ToList();
            appeared = onScreen;
            // The window gives its root the screen's size, as Android lays out the activity's content.
            Root()?.Layout(new Rectangle(0, 0, 360, 640));
            foreach (var page in left)
                page.SendDisappearing();
            foreach (var page in came)
            {
                page.IsPlatformEnabled = true;
                if (page is INavigationPageController navigationPage)
                {
                    navigationPage.PopRequested -= AnswerPop;
                    navigationPage.PopRequested += AnswerPop;
                }
                page.SendAppearing();
            }
            // Xamarin.Forms lets the app change a page's children from another thread (a push after
            // ConfigureAwait(false)); a frame that meets such a change reads them again on the next.
            List<WebView> webViews;
            try
            {
                webViews = onScreen.SelectMany(Views).OfType<WebView>().ToList();
            }
            catch (InvalidOperationException)
            {
                MainThreadLoop.Main.Post(state => { }, null);
                return;
            }
            foreach (var view in webViews)
                LoadIfChanged(view);
            if (left.Count > 0 || came.Count > 0)
                MainThreadLoop.Main.Post(state => { }, null);
        }

        /// <summary>A navigation page's pop request, answered as Android's renderer answers it: its task
        /// completes on a later turn of the main loop, and only then does the page leave the stack (a
        /// pop asked for meanwhile waits for this one).</summary>
        static void AnswerPop(object sender, NavigationRequestedEventArgs e)
        {
            var popped = new TaskCompletionSource<bool>();
            e.Task = popped.Task;
            MainThreadLoop.Main.Post(state => popped.SetResult(true), null);
        }

        /// <summary>The views of a page, without those of the pages it holds.</summary>
        static IEnumerable<Element> Views(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is Page)
                    continue;
                yield return child;
                foreach (var descendant in Views(child))
                    yield return descendant;
            }
        }

        static void LoadIfChanged(WebView view)
        {
            var page = webPages.GetOrCreateValue(view);
            var url = (view.Source as UrlWebViewSource)?.Url;
            if (view.Source == page.Source && url == page.Requested)
                return;
            page.Source = view.Source;
            page.Requested = url;
            page.Form = null;
            page.Loads++;
            if (!string.IsNullOrEmpty(url))
                Load(view, page, url);
        }

        /// <summary>Loads the address (a form sent there first, then its redirects fetched).</summary>
        static async void Load(WebView view, WebPage page, string url, HttpContent form = null)
        {
            var load = page.Loads;
            var source = view.Source;
            while (true)
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                view.SendNavigating(navigating);
                if (navigating.Cancel)
                    return;
                HttpResponseMessage response = null;
                string html = null;
                try
                {
                    response = form == null ? await browser.GetAsync(url) : await browser.PostAsync(url, form);
                    form = null;
                    html = await response.Content.ReadAsStringAsync();
                }
                catch (Exception)
                {
                    // A page that can't be fetched (no server, a scheme the browser doesn't load) fails to load.
                }
                // A new address stops this load at once, as a phone's web view does when its source is set.
                if (page.Loads != load || view.Source != source)
                    return;
                var status = (int?)response?.StatusCode;
                if (status >= 300 && status < 400 && response.Headers.Location != null)
                {
                    url = new Uri(new Uri(url), response.Headers.Location).AbsoluteUri;
                    continue;
                }
                var result = response?.IsSuccessStatusCode == true ? WebNavigationResult.Success : WebNavigationResult.Failure;
                // As a phone's web view, a page that fails shows the browser's error in its place.
                page.Address = result == WebNavigationResult.Success ? url : $"{url}: the page could not be loaded";
                page.Form = result == WebNavigationResult.Success ? WebForm.Parse(html, url) : null;
                view.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
                return;
            }
        }

        class WebPage
        {
            public WebViewSource Source;
            public string Requested;
            public string Address;
            public WebForm Form;
            public int Loads;
        }
    }

    /// <summary>A page's form: its texts, its fields (label, name, value; hidden ones unlabelled) and its
    /// submit button, sent to its action (the page's own address when it names none).</summary>
    public class WebForm
    {
        public class Field
        {
            public string Label;
            public string Name;
            public string Value;
        }

        public List<string> Texts { get; } = new List<string>();

        public List<Field> Fields { get; } = new List<Field>();

        public string Button { get; private set; }

        internal string Action { get; private set; }

        internal static WebForm Parse(string html, string url)
        {
            var document = new HtmlAgilityPack.HtmlDocument();
            document.LoadHtml(html ?? "");
            var node = document.DocumentNode.SelectSingleNode("//form");
            if (node == null)
                return null;
            var action = node.GetAttributeValue("action", "");
            var form = new WebForm { Action = action.Length == 0 ? url : new Uri(new Uri(url), action).AbsoluteUri };
            form.Texts.AddRange(node.SelectNodes(".//p")?.Select(p => WebUtility.HtmlDecode(p.InnerText)) ?? Enumerable.Empty<string>());
            foreach (var input in node.SelectNodes(".//input") ?? Enumerable.Empty<HtmlAgilityPack.HtmlNode>())
            {
                var id = input.GetAttributeValue("id", null);
                var label = id == null ? null : node.SelectSingleNode($".//label[@for='{id}']")?.InnerText;
                form.Fields.Add(new Field
                {
                    Label = input.GetAttributeValue("type", "text") == "hidden" ? null : WebUtility.HtmlDecode(label ?? input.GetAttributeValue("name", "")),
                    Name = input.GetAttributeValue("name", ""),
                    Value = WebUtility.HtmlDecode(input.GetAttributeValue("value", "")),
                });
            }
            form.Button = WebUtility.HtmlDecode(node.SelectSingleNode(".//button")?.InnerText ?? "Submit");
            return form;
        }
    }
}
