using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Talnodex.Epsilon.Droid;
using Talnodex.Epsilon.Views;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCaseOrderer("Talnodex.Epsilon.Tests.ByName", "Talnodex.Epsilon.Tests")]

namespace Talnodex.Epsilon.Tests
{
    /// <summary>
    /// The app as the tests share it: a stand-in device in a temp folder, the web service
    /// stand-in on 127.0.0.1 reached through HTTP_PROXY, and the app started from MainActivity.
    /// </summary>
    public static class TestApp
    {
        public static readonly string Device = Path.Combine(Path.GetTempPath(), "epsilon-device-" + Guid.NewGuid().ToString("N"));

        public static readonly WebApplication Server;

        static TestApp()
        {
            Environment.SetEnvironmentVariable("STANDIN_DEVICE", Device);
            Server = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Server.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("HTTP_PROXY", Server.Urls.First());
            Environment.SetEnvironmentVariable("NO_PROXY", "localhost,127.0.0.1");
            Start();
        }

        public static MicroState Service => Program.State(Server);

        public static string Gallery => Directory.CreateDirectory(Path.Combine(Device, "sdcard", "Pictures")).FullName;

        public static string AppFolder => Path.Combine(Device, "sdcard", Constants.AppTitle);

        public static MainPage MainPage => (MainPage)((NavigationPage)Application.Current.MainPage).RootPage;

        /// <summary>Starts the app from its MainActivity, as the host does, and waits for its main page.</summary>
        public static MainPage Start()
        {
            new MainActivity().Create(null);
            var page = MainPage;
            Until(() => page.ViewModel.IsInitialized && !page.ViewModel.IsBusy).Wait();
            return page;
        }

        public static T Find<T>(this Element element, string name) => element.FindByName<T>(name);

        /// <summary>Waits for what an async handler of the app does, failing after ten seconds.</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }
    }

    /// <summary>
    /// The UI thread's context, as a tap or a page event runs on it: what it runs sees it as
    /// current, and what it runs throws is kept in Error, where the phone would crash.
    /// </summary>
    public class UiContext : SynchronizationContext
    {
        int _pending;

        public Exception Error { get; private set; }

        public bool Idle => _pending == 0;

        public static UiContext Run(Action action)
        {
            var ui = new UiContext();
            var old = Current;
            SetSynchronizationContext(ui);
            try { action(); } finally { SetSynchronizationContext(old); }
            return ui;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _pending);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                SetSynchronizationContext(this);
                try { d(state); }
                catch (Exception e) { Error = e; }
                finally { SetSynchronizationContext(null); Interlocked.Decrement(ref _pending); }
            });
        }
    }

    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
            => testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}
