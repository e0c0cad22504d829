// Stand-in for Rg.Plugins.Popup: popup pages shown over the app, with their animation settings.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Shows popups as the platform would: parented to the app, Appearing on push, Disappearing on
    /// pop, one printed line each.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            _stack.Add(page);
            System.Console.WriteLine($"[popup] {page.GetType().Name}");
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count > 0)
            {
                var page = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
                System.Console.WriteLine($"[popup closed] {page.GetType().Name}");
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}
