/*
 * Menu entry model. Only the timer visibility and the timer text notify bindings, so changes to
 * the other properties after binding do not reach the view.
 */
using MvvmHelpers;
using System;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Models
{
    public class MenuItem : BaseDataObject
    {
        public string Icon { get; set; }

        public string Group { get; set; }

        public MenuItemEnum Name { get; set; }

        public string Foreground { get; set; }

        public string Text { get; set; }

        public bool IsItemPurchased { get; set; }

        public string PurchasedColor { get; set; }

        public DateTime LastUsed { get; set; }

        private bool _isTimerVisible = false;
        public bool IsTimerVisible
        {
            get { return _isTimerVisible; }
            set
            {
                // Raises PropertyChanged only when the value really changes, which avoids
                // redundant view updates.
                if (_isTimerVisible != value)
                {
                    _isTimerVisible = value;
                    OnPropertyChanged(nameof(IsTimerVisible));
                }
            }
        }

        private string _timerText = string.Empty;
        public string TimerText
        {
            get { return _timerText; }
            set
            {
                // string.Equals compares ordinally, so null and empty count as different and a
                // switch between them still notifies.
                if (!string.Equals(_timerText, value))
                {
                    _timerText = value;

                    OnPropertyChanged(nameof(TimerText));
                }
            }
        }

        public string TimerColor { get; set; }
    }
}
