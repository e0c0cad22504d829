/*
 * Supplies the settings screen with a fixed list of five compression choices, of which Medium
 * alone starts checked. The command clears the collection before adding the entries, so running it
 * again leaves exactly five.
 */
using Xamarin.Forms;

using Plugin.InAppBilling;

using MvvmHelpers;

namespace Talnodex.Epsilon.ViewModels
{
    public class SettingsViewModel : ServiceViewModel
    {
        public ObservableRangeCollection<CompressOption> Options { get; } = new ObservableRangeCollection<CompressOption>();
        public Command LoadOptionsCommand { get; set; }

        public SettingsViewModel()
        {
            // Unlike the other view models, the command delegate here is synchronous, so IsBusy is
            // already false again by the time Execute returns.
            LoadOptionsCommand = new Command(ExecuteLoadItemsCommand, () => { return !IsBusy; });
        }

        void ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            // Clearing first keeps the list at exactly five entries no matter how often the
            // command runs.
            Options.Clear();
            Options.Add(new CompressOption { Name = "Small", Checked = false });
            Options.Add(new CompressOption { Name = "Medium", Checked = true });
            Options.Add(new CompressOption { Name = "Large", Checked = false });
            Options.Add(new CompressOption { Name = "Full", Checked = false });
            Options.Add(new CompressOption { Name = "Custom", Checked = false });

            IsBusy = false;
        }
    }

    /// <summary>
    /// One selectable entry in the compression list, with a display name and whether it is checked.
    /// </summary>
    public class CompressOption
    {
        public string Name { get; set; }
        public bool Checked { get; set; }

    }
}
