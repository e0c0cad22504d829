/*
 * Holds the list of files shown on the main screen, loaded by deserializing the JSON string kept
 * in Settings.Items, and tracks the selected file. Because IsItemsEmpty is computed from the
 * collection count, it is notified again after each reload.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Plugin.Media.Abstractions;
using Plugin.InAppBilling;

using MvvmHelpers;
using Newtonsoft.Json;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.Helpers;

namespace Talnodex.Epsilon.ViewModels
{
    public class MainViewModel : ServiceViewModel
    {
        public ObservableRangeCollection<FileItem> Items { get; } = new ObservableRangeCollection<FileItem>();
        public Command LoadItemsCommand { get; set; }

        public FileItem CurrentItem { get; set; }
        
        public bool IsItemsEmpty => Items.Count <= 0;

        public MainViewModel()
        {
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand(), () => { return !IsBusy; });
        }

        public void SetCurrentItem(FileItem fileItem)
        {
            // The explicit notification is needed because CurrentItem is an auto-property that
            // raises no change event by itself.
            CurrentItem = fileItem;
            OnPropertyChanged(nameof(CurrentItem));
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            // Deserialization runs on a worker thread, and the collection is updated after the
            // await, back on the captured context.
            var items = await Task.Run(() => JsonConvert.DeserializeObject<System.Collections.Generic.List<FileItem>>(Settings.Items));
            // ReplaceRange swaps the whole contents in one update rather than adding items one at
            // a time.
            Items.ReplaceRange(items);
            OnPropertyChanged(nameof(IsItemsEmpty));

            IsBusy = false;
        }
    }
}
