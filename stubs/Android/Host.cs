// Stand-in for MAUI's Android host (MauiApplication, MauiAppCompatActivity and what they set up):
// without a screen, it gives MAUI a dispatcher, Preferences kept in a file, the window made from the
// Application and stand-in handlers, prints each page shown and each alert to standard output, and
// takes each prompt's answer from the input lines (Display.cs prints the page and carries out the
// other lines).
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        /// <summary>
        /// The handle and ownership are ignored here; on Android they tie the object to its Java
        /// peer.
        /// </summary>
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
        {
        }

        public IServiceProvider Services { get; private set; } = null!;
        public IApplication Application { get; private set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            AndroidHost.Screen.Install();
            Services = CreateMauiApp().Services;
            IPlatformApplication.Current = this;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        /// <summary>Opens the window with the application's main page.</summary>
        protected override void OnCreate(Android.OS.Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AndroidHost.Screen.Open(IPlatformApplication.Current!);
        }
    }
}

namespace AndroidHost
{
    /// <summary>The screen of the stand-in device.</summary>
    public static partial class Screen
    {
        private static Window? _window;

        /// <summary>Lines typed by the user: each prompt takes the next one; completed when input ends.</summary>
        public static BlockingCollection<string> Input { get; private set; } = new();
        /// <summary>Each alert shown, as "title: message".</summary>
        public static ConcurrentQueue<string> Alerts { get; private set; } = new();
        public static Page? CurrentPage { get; private set; }

        public static void Install()
        {
            Input = new BlockingCollection<string>();
            Alerts = new ConcurrentQueue<string>();
            CurrentPage = null;
            DispatcherProvider.SetCurrent(new ImmediateDispatcherProvider());
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedSizes());
            typeof(Preferences).GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static)!
                .Invoke(null, new object[] { new FilePreferences() });
        }

        public static void Open(IPlatformApplication platformApplication)
        {
            var context = new MauiContext(new HostServices(platformApplication.Services));
            _window = (Window)platformApplication.Application.CreateWindow(null);
            var handler = new WindowStandInHandler();
            handler.SetMauiContext(context);
            _window.Handler = handler;
            _window.ModalPushed += (_, _) => Show(TopPage());
            _window.ModalPopped += (_, _) => Show(TopPage());
            if (_window.Page is Shell shell)
            {
                GiveHandler(shell);
                // The platform's renderer would report the navigation; here the new state shows its page.
                shell.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentState))
                        Show(TopPage());
                };
            }
            Show(TopPage());
        }

        /// <summary>The top modal page, else the shell's current page, made if need be.</summary>
        private static Page? TopPage()
        {
            return _window!.Navigation.ModalStack.LastOrDefault()
                ?? (_window.Page is Shell shell && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content
                    ? content.GetOrCreateContent()
                    : _window.Page);
        }

        private static void Show(Page? page)
        {
            if (page == null || page == CurrentPage)
                return;
            CurrentPage?.GetType().GetMethod("SendDisappearing", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(CurrentPage, null);
            GiveHandler(page);
            CurrentPage = page;
            Console.WriteLine($"[page] {page.GetType().Name}");
            page.GetType().GetMethod("SendAppearing", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(page, null);
        }

        private static void GiveHandler(VisualElement element)
        {
            if (element.Handler == null)
            {
                var handler = new ViewStandInHandler();
                handler.SetMauiContext(_window!.Handler!.MauiContext!);
                element.Handler = handler;
            }
        }

        private static Task<bool> Alert(Page page, AlertArguments alert)
        {
            Alerts.Enqueue($"{alert.Title}: {alert.Message}");
            Console.WriteLine($"[alert] {alert.Title}: {alert.Message} [{alert.Cancel}]");
            // Completes at once with false, as if cancel were pressed; on a device the task waits
            // for the user's tap.
            return Task.FromResult(false);
        }

        private static Task<string?> Prompt(Page page, PromptArguments prompt)
        {
            Interlocked.Increment(ref _prompts);
            Console.WriteLine($"[prompt] {prompt.Title}: {prompt.Message}");
            return Task.Run(() =>
            {
                var answered = Input.TryTake(out var line, Timeout.Infinite);
                Interlocked.Decrement(ref _prompts);
                // When input ends, the prompt gives null, as a cancelled prompt does in MAUI.
                return answered ? line : null;
            });
        }

        /// <summary>The app's services, and the alert and prompt that the platform shows.</summary>
        private sealed class HostServices(IServiceProvider services) : IKeyedServiceProvider
        {
            public object? GetService(Type serviceType) => services.GetService(serviceType);

            public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
            {
                "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)Alert,
                "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string?>>)Prompt,
                _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey)
            };

            public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
                GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service for {serviceType}");
        }
    }

    internal sealed class WindowStandInHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowStandInHandler>())
    {
        protected override object CreatePlatformElement() => new();
    }

    internal sealed class ViewStandInHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, ViewStandInHandler>())
    {
        protected override object CreatePlatformView() => new();
    }

#pragma warning disable CS0612 // NamedSize is obsolete, but the pages still name sizes
    /// <summary>Android's sizes, in device-independent units, for the named font sizes.</summary>
    internal sealed class NamedSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Caption => 12,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14
        };
    }
#pragma warning restore CS0612

    /// <summary>Runs each action at once on the calling thread.</summary>
    internal sealed class ImmediateDispatcherProvider : IDispatcherProvider, IDispatcher
    {
        public IDispatcher? GetForCurrentThread() => this;

        public bool IsDispatchRequired => false;

        /// <summary>
        /// Runs the action at once on the calling thread, whereas MAUI's Android dispatcher queues
        /// it for the main thread; IsDispatchRequired is always false for the same reason.
        /// </summary>
        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            // The delayed action runs as a continuation of Task.Delay, not on a main thread.
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        /// <summary>
        /// Throws where MAUI gives a timer, so any code that creates a dispatcher timer fails here.
        /// </summary>
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException("The stand-in has no timers");
    }

    /// <summary>Preferences kept in a JSON file, as Android keeps them: VISITORS_PREFERENCES names it.</summary>
    internal sealed class FilePreferences : IPreferences
    {
        private static readonly object Lock = new();
        private readonly string _path = Environment.GetEnvironmentVariable("VISITORS_PREFERENCES")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Visitors.app", "preferences.json");

        /// <summary>
        /// sharedName is ignored, so every named store lands in this one file, unlike MAUI, which
        /// keeps each name apart.
        /// </summary>
        public bool ContainsKey(string key, string? sharedName = null) => Read().ContainsKey(key);

        public void Remove(string key, string? sharedName = null) => Change(values => values.Remove(key));

        public void Clear(string? sharedName = null) => Change(values => values.Clear());

        public void Set<T>(string key, T value, string? sharedName = null) =>
            Change(values => values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!);

        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            Read().TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

        private Dictionary<string, string> Read()
        {
            lock (Lock)
                return File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path))! : new();
        }

        private void Change(Action<Dictionary<string, string>> change)
        {
            lock (Lock)
            {
                var values = Read();
                change(values);
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
                File.WriteAllText(_path, JsonSerializer.Serialize(values));
            }
        }
    }
}
