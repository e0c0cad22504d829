// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init running Xamarin.Forms headless, the activity base, and renderers handed their elements (native views draw nothing).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        static readonly object AlertSubscriber = new object();

        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            IsInitialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new StandInDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            // An alert is printed and answered with its accept button (the cancel one when it has none).
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, a) =>
            {
                StandIn.Phone.Print("alert", $"{a.Title}: {a.Message} [{a.Accept ?? a.Cancel}]");
                a.SetResult(a.Accept != null);
            });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>Starts the app and shows its MainPage, as the platform would.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.DescendantAdded += (s, e) => Platform.Render(e.Element);
            application.PageAppearing += (s, page) => Platform.Render(page);
            application.SendStart();
            Platform.Show(application.MainPage);
        }
    }

    public static class Platform
    {
        public static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        /// <summary>The renderer made for the element when it was shown, or null.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) => element.SetValue(RendererProperty, renderer);

        internal static void Show(Page page)
        {
            Render(page);
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    (stack.Count > 1 ? stack[stack.Count - 2] : null)?.SendDisappearing();
                    Appear(e.Page);
                };
                navigation.Popped += (s, e) =>
                {
                    e.Page.SendDisappearing();
                    Appear(navigation.CurrentPage);
                };
            }
            Appear(page);
        }

        static void Appear(Page page)
        {
            var shown = (page as NavigationPage)?.CurrentPage ?? page;
            StandIn.Phone.Print("page", shown.Title ?? shown.GetType().Name);
            page.SendAppearing();
            shown.SendAppearing();
        }

        /// <summary>Enables the element and its descendants and hands each its registered renderer, once.</summary>
        internal static void Render(Element element)
        {
            foreach (var view in new[] { element }.Concat(element.Descendants()).OfType<VisualElement>())
            {
                view.IsPlatformEnabled = true;
                if (GetRenderer(view) != null)
                    continue;
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(view);
                if (renderer == null)
                    continue;
                SetRenderer(view, renderer);
                renderer.SetElement(view);
            }
        }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer() : base(Forms.Context) { }

        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TView)element);

        public void SetElement(TView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new global::Android.Widget.Button(Context));
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color(Byte(self.R), Byte(self.G), Byte(self.B), Byte(self.A));

        static int Byte(double component) => (int)(255 * Math.Max(0, component) + 0.5);
    }

    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new StandInTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>Android's text sizes in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Caption: return 12;
                case NamedSize.Body:
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri)
        {
            lock (StandIn.Phone.OpenedUris) StandIn.Phone.OpenedUris.Add(uri);
            StandIn.Phone.Print("uri", uri.ToString());
        }

        public void QuitApplication() => StandIn.Phone.Print("quit", "application");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () =>
        {
            do await Task.Delay(interval);
            while (callback());
        });
    }

    /// <summary>A phone with animations turned off: Forms then finishes each animation at once.</summary>
    sealed class StandInTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer() { }

        protected override void DisableTimer() { }
    }

    sealed class StandInDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(StandIn.Phone.WidthPixels, StandIn.Phone.HeightPixels);

        public override Size ScaledScreenSize => new Size(StandIn.Phone.WidthPixels / ScalingFactor, StandIn.Phone.HeightPixels / ScalingFactor);

        public override double ScalingFactor => StandIn.Phone.Density;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
