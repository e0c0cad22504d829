// Stand-in for Mono.Android (Android.App, Content, Net, OS, Provider, Runtime, Util, Views, Widget; Java.IO, Java.Lang): the members the Droid head calls, on a headless stand-in phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace StandIn
{
    /// <summary>
    /// The stand-in phone: its settable state and what it showed (each shown thing is also printed
    /// as one line), for a run to be read and for tests.
    /// </summary>
    public static class Phone
    {
        public static SurfaceOrientation Rotation { get; set; } = SurfaceOrientation.Rotation0;
        public static float Density { get; set; } = 2f;
        public static int WidthPixels { get; set; } = 720;
        public static int HeightPixels { get; set; } = 1280;
        public static Android.Graphics.Color? StatusBarColor { get; internal set; }
        public static List<Intent> StartedIntents { get; } = new List<Intent>();
        public static Intent LastIntent => StartedIntents.LastOrDefault();
        public static List<string> Toasts { get; } = new List<string>();
        public static string LastToast => Toasts.LastOrDefault();
        public static List<Uri> OpenedUris { get; } = new List<Uri>();
        public static List<string> Printed { get; } = new List<string>();

        internal static void Print(string kind, string text)
        {
            var line = $"[{kind}] {text?.Replace("\r", "").Replace('\n', ' ')}";
            lock (Printed) Printed.Add(line);
            Console.WriteLine(line);
        }
    }
}

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.IO
{
    /// <summary>A real file of this machine.</summary>
    public class File : Java.Lang.Object
    {
        readonly string _path;

        public File(string path) { _path = path; }

        public string AbsolutePath => Path.GetFullPath(_path);

        public bool Exists() => System.IO.File.Exists(_path) || Directory.Exists(_path);

        public long Length() => System.IO.File.Exists(_path) ? new FileInfo(_path).Length : 0;

        /// <summary>Milliseconds since the Unix epoch, 0 when missing.</summary>
        public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(_path)).ToUnixTimeMilliseconds() : 0;

        public bool SetReadable(bool readable) => Exists();
    }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        static Application _context;

        /// <summary>The application context of the running app.</summary>
        public static Context Context => _context ??= new Application();
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>Stand-in only: what Android does when it launches the activity (the host calls it).</summary>
        public void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        static readonly IWindowManager WindowManager = new Views.WindowManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => Manifest.Package;
        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
        public Resources Resources { get; } = new Resources();
        public Context ApplicationContext => Application.Context;

        public Java.Lang.Object GetSystemService(string name) => name == WindowService ? (Java.Lang.Object)WindowManager : null;

        /// <summary>Stands in for the app that would take the intent: printed and kept.</summary>
        public void StartActivity(Intent intent)
        {
            lock (StandIn.Phone.StartedIntents) StandIn.Phone.StartedIntents.Add(intent);
            StandIn.Phone.Print("intent", intent.ToString());
        }
    }

    public class ContentResolver { }

    [Flags]
    public enum ActivityFlags
    {
        ClearWhenTaskReset = 0x80000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(string action) { Action = action; }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            _extras[name] = value;
            return this;
        }

        public Java.Lang.Object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser._extras[ExtraIntent] = target;
            chooser._extras[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString() =>
            "{act=" + Action + (Data != null ? " dat=" + Data : "") + (Type != null ? " typ=" + Type : "") +
            (Flags != 0 ? " flg=" + Flags : "") + string.Concat(_extras.Select(e => " " + e.Key + "=" + e.Value)) + "}";
    }
}

namespace Android.Content.PM
{
    /// <summary>The app's manifest (Properties/AndroidManifest.xml next to the running program).</summary>
    static class Manifest
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly Lazy<XElement> Root = new Lazy<XElement>(() =>
            XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root);

        public static string Package => (string)Root.Value.Attribute("package");
        public static int VersionCode => (int)Root.Value.Attribute(A + "versionCode");
        public static string VersionName => (string)Root.Value.Attribute(A + "versionName");
        public static string Label => (string)Root.Value.Element("application").Attribute(A + "label");
    }

    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            new PackageInfo { PackageName = packageName, VersionCode = Manifest.VersionCode, VersionName = Manifest.VersionName };
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }

    public class ApplicationInfo
    {
        public string LoadLabel(PackageManager pm) => Manifest.Label;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics => new DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; } = StandIn.Phone.Density;
        public int WidthPixels { get; } = StandIn.Phone.WidthPixels;
        public int HeightPixels { get; } = StandIn.Phone.HeightPixels;
    }
}

namespace Android.Provider
{
    public sealed class Settings
    {
        /// <summary>The device's system settings, kept in a file of the stand-in device.</summary>
        public sealed class System
        {
            public const string ScreenBrightness = "screen_brightness";
            public const string ScreenBrightnessMode = "screen_brightness_mode";

            static string FilePath => global::System.IO.Path.Combine(StandIn.StandInDevice.Data, "settings.system");

            public static int GetInt(ContentResolver cr, string name) => Read()[name];

            public static bool PutInt(ContentResolver cr, string name, int value)
            {
                var values = Read();
                values[name] = value;
                global::System.IO.File.WriteAllLines(FilePath, values.Select(v => v.Key + "=" + v.Value));
                return true;
            }

            static Dictionary<string, int> Read()
            {
                var values = new Dictionary<string, int> { [ScreenBrightness] = 128, [ScreenBrightnessMode] = 0 };
                if (global::System.IO.File.Exists(FilePath))
                    foreach (var line in global::System.IO.File.ReadAllLines(FilePath).Select(l => l.Split('=')))
                        values[line[0]] = int.Parse(line[1]);
                return values;
            }
        }
    }
}

namespace Android.OS
{
    public sealed class Bundle { }

    public interface IParcelable : IJavaObject { }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(StandIn.StandInDevice.SdCard);
    }

    public static class Process
    {
        public static int MyPid() => global::System.Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            StandIn.Phone.Print("process", "killed " + pid);
            if (pid == MyPid())
                global::System.Environment.Exit(0);
        }
    }

    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal string Path { get; private set; }

        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!file.Exists())
                throw new FileNotFoundException(file.AbsolutePath);
            return new ParcelFileDescriptor { Path = file.AbsolutePath };
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string _text;

        Uri(string path)
        {
            Path = path;
            _text = "file://" + string.Join("/", path.Split('/').Select(global::System.Uri.EscapeDataString));
        }

        public string Path { get; }

        public static Uri FromFile(Java.IO.File file) => new Uri(file.AbsolutePath);

        public override string ToString() => _text;
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }

        public Android.Graphics.Drawables.Drawable Background { get; private set; }

        public void SetBackground(Android.Graphics.Drawables.Drawable background) => Background = background;
    }

    public class Window : Java.Lang.Object
    {
        public void SetStatusBarColor(Android.Graphics.Color color) => StandIn.Phone.StatusBarColor = color;
    }

    public enum SurfaceOrientation
    {
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => StandIn.Phone.Rotation;
    }

    class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Widget
{
    public class Button : View
    {
        public Button(Context context) : base(context) { }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast : Java.Lang.Object
    {
        string _text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };

        public void Show()
        {
            lock (StandIn.Phone.Toasts) StandIn.Phone.Toasts.Add(_text);
            StandIn.Phone.Print("toast", _text);
        }
    }
}
