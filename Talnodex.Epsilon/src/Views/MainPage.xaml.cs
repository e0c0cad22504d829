/*
 * This is the main page of a photo app. It lets the user pick a photo with the compression and
 * size options from settings, moves it into the file service's root folder, and records it as a
 * FileItem in a JSON list kept in Helpers.Settings.Items. Every add, delete or clear rewrites that
 * JSON string and then runs LoadItemsCommand so the list view reloads from it. Tapping an item's
 * info icon sets ViewModel.CurrentItem and opens a side drawer, and the open, share, rename and
 * delete options act on that item. Users who are not unlimited go through a CanProcess check,
 * which may show a purchase popup, before StartProcess runs; a ConversionSelected message also
 * starts it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talnodex.Epsilon.IAP;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.Renderers.AdMob;
using Talnodex.Epsilon.Renderers.View;
using Talnodex.Epsilon.ViewModels;
using FormsToolkit;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Plugin.Media;
using Plugin.Permissions;
using Rg.Plugins.Popup.Services;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using FileInfo = Talnodex.Epsilon.Models.FileInfo;
using PickMediaOptions = Plugin.Media.Abstractions.PickMediaOptions;
using Permission = Plugin.Permissions.Abstractions.Permission;

namespace Talnodex.Epsilon.Views
{
    public partial class MainPage : ContentPage
    {
        protected FileItem CurrentFile;

        /// <summary>
        /// This single view model is the binding context and is also handed to the rename and
        /// purchase popups, so they work on the same state.
        /// </summary>
        public MainViewModel ViewModel { get; } = new MainViewModel();

        public MainPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
            fab.Clicked += AddButtonClicked;
            // Removing any earlier subscription to this key first leaves one handler per message,
            // so building the page again does not make one message open the picker twice.
            MessagingService.Current.Unsubscribe(Constants.MessageKeys.ConversionSelected);
            MessagingService.Current.Subscribe(Constants.MessageKeys.ConversionSelected, async service => await StartProcess());
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The flag lives on the view model, so returning from the settings or cart pages does
            // not repeat this setup or add a second banner.
            if (ViewModel.IsInitialized) return;
            ViewModel.IsInitialized = true;
            // Being offline only shows a warning; the setup below still runs.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("No Internet Connection", @"No Internet connection. Make sure Wi-Fi or cellular data is turned on, then try again", "OK");
            }
            await IAPServices.EnsureDataLoaded();
            if (ViewModel.IsItemsEmpty)
                ViewModel.LoadItemsCommand.Execute(null);
            if (Helpers.Settings.HasAds)
            {
                var ad = new AdMobView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    AdSize = AdSizeEx.SmartBanner,
                    AdUnitId = AdmobId.AdsSmallBanner
                };

                // The banner is appended to the end of stackContent, below the existing content.
                stackContent.Children.Add(ad);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the first press closes an open drawer
            // instead of leaving the page.
            if (radSideDrawer != null && radSideDrawer.IsOpen)
            {
                radSideDrawer.IsOpen = false;
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }

        async void Settings_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPage());
        }
        async void PurchasePage_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartPage());
        }
        void RateUs_OnClicked(object sender, EventArgs e)
        {
            var url = string.Empty;
            // The store link is chosen by platform; on any other platform url keeps its empty
            // value.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    url = Constants.AppInfo.AndroidUrl;
                    break;
                case Device.iOS:
                    url = Constants.AppInfo.iOSUrl;
                    break;
            }

            Device.OpenUri(new Uri(url));
        }
        async void ClearAll_OnClicked(object sender, EventArgs e)
        {
            try
            {
                var answer = await DisplayAlert("Clear all", "Are you sure you want to delete all compressed files?", "Yes", "No");
                if (answer)
                {
                    // This deletes every file in the root folder, not only the files listed in
                    // settings.
                    var files = await DependencyService.Get<IFileService>().RootFolder.GetFilesAsync();
                    foreach (var file in files)
                        await file.DeleteAsync();
                    // An empty JSON array is stored, not an empty string, so later
                    // DeserializeObject calls get an empty list to work on.
                    Helpers.Settings.Items = JsonConvert.SerializeObject(new List<FileItem>());
                    ViewModel.LoadItemsCommand.Execute(null);
                }
            }
            catch (Exception) { }
        }

        void FileItems_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            // If the tapped item is not a FileItem, a null path is passed to OpenFile.
            var fileItem = e.Item as FileItem;
            DependencyService.Get<IFileService>().OpenFile(fileItem?.Output.FilePath, true);
        }
        void PopupInfo_OnTapped(object sender, EventArgs e)
        {
            // The icon's Tag holds the item's Id; FirstOrDefault yields null if no item matches.
            var id = ((Renderers.View.IconView)sender).Tag;
            var currentItem = ViewModel.Items.FirstOrDefault(p => p.Id == id);
            ViewModel.SetCurrentItem(currentItem);
            if (radSideDrawer != null)
            {
                // The drawer is sized to the detail stack plus fixed extra space; for example, a
                // 200-high stack gives 200 + 1 + 80 + 40 = 321.
                radSideDrawer.DrawerLength = stackDetail.Height + 1 /* border */ + 80 + 40;
                radSideDrawer.IsOpen = true;
            }
            // Open, share and rename need a finished output file, so they show only for Done
            // items, while delete is always offered.
            var isDone = ViewModel.CurrentItem.FileStatus == FileStatus.Done;
            optOpen.IsVisible = isDone;
            optShare.IsVisible = isDone;
            optRename.IsVisible = isDone;
            optDelete.IsVisible = true;
        }

        void OpenOption_OnClicked(object sender, EventArgs e)
        {
            radSideDrawer.IsOpen = false;
            DependencyService.Get<IFileService>().OpenFile(ViewModel.CurrentItem?.Output.FilePath, false);
        }
        void ShareOption_OnClicked(object sender, EventArgs e)
        {
            radSideDrawer.IsOpen = false;
            DependencyService.Get<IFileService>().SendFile(ViewModel.CurrentItem?.Output.FilePath, false);
        }
        async void RenameOption_OnClicked(object sender, EventArgs e)
        {
            radSideDrawer.IsOpen = false;
            await PopupNavigation.Instance.PushAsync(new Views.RenamePage(ViewModel.CurrentItem) { BindingContext = ViewModel });
        }
        async void DeleteOption_OnClicked(object sender, EventArgs e)
        {
            radSideDrawer.IsOpen = false;
            var fileItems = JsonConvert.DeserializeObject<List<FileItem>>(Helpers.Settings.Items);
            // Only the first match is removed, and the loop stops there even if another entry has
            // the same Id.
            for (var i = fileItems.Count - 1; i >= 0; i--)
            {
                if (fileItems[i].Id == ViewModel.CurrentItem.Id)
                {
                    fileItems.RemoveAt(i);
                    break;
                }
            }
            // The list is saved before the file is touched, so the entry disappears even when the
            // file is already gone.
            Helpers.Settings.Items = JsonConvert.SerializeObject(fileItems);
            var workingFolder = DependencyService.Get<IFileService>().RootFolder;
            // The file is looked up by name in the root folder and deleted only if it exists
            // there.
            var existedFile = await workingFolder.CheckExistsAsync(ViewModel.CurrentItem.Output.FileName);
            if (existedFile == ExistenceCheckResult.FileExists)
            {
                var file = await workingFolder.GetFileAsync(ViewModel.CurrentItem.Output.FileName);
                await file.DeleteAsync();
            }
            ViewModel.LoadItemsCommand.Execute(null);
        }

        async void AddButtonClicked(object sender, EventArgs e)
        {
            if(!Helpers.Settings.IsUnlimited)
            {
                // The button stays hidden while the remote check runs, which blocks repeated taps;
                // it is shown again on both branches.
                fab.IsVisible = false;
                var device = DependencyService.Get<IDevice>();
                var min = await ViewModel.CanProcess(CrossDeviceInfo.Current.Id, CrossDeviceInfo.Current.Model, 
                                                     CrossDeviceInfo.Current.Version, device.PackageName);
                // A positive result is passed to the purchase popup and stops processing; zero or
                // less continues.
                if(min > 0) // need to buy
                {
                    await PopupNavigation.Instance.PushAsync(new Views.PurchasePage(min) { BindingContext = ViewModel });
                    fab.IsVisible = true;
                    return;
                }
                else
                    fab.IsVisible = true;
            }
            await StartProcess();
        }

        async Task StartProcess()
        {
            // Without storage permission nothing is picked or moved.
            if (!await RequestPermission())
            {
                await DisplayAlert("Permission Denied", "Can not continue, try again.", "OK");
                return;
            }
            ViewModel.IsBusy = true;
            var media = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                CompressionQuality = Helpers.Settings.CustomCompressLevel,
                PhotoSize = (Plugin.Media.Abstractions.PhotoSize)Helpers.Settings.PhotoSize,
                CustomPhotoSize = Helpers.Settings.CustomPhotoSize
            });
            // A null result means the picker returned no photo, so the busy state is cleared and
            // nothing is saved.
            if (media == null)
            {
                ViewModel.IsBusy = false;
                return;
            }
            var device = DependencyService.Get<IDevice>();
            // Usage is marked only after a photo has actually been picked.
            await ViewModel.MarkLastUsed(CrossDeviceInfo.Current.Id, CrossDeviceInfo.Current.Model,
                                         CrossDeviceInfo.Current.Version, device.PackageName);
            var fileS = DependencyService.Get<IFileService>();
            var target = fileS.RootFolder;
            var filePath = Path.Combine(target.Path, Path.GetFileName(media.Path));
            var file = await FileSystem.Current.GetFileFromPathAsync(media.Path);
            // GenerateUniqueName keeps an existing file with the same name from being overwritten;
            // the item below takes its path and name from file after this call.
            await file.MoveAsync(filePath, NameCollisionOption.GenerateUniqueName);
            // The item is stored as Done at once, with a single empty input entry; its output
            // describes the moved file.
            var data = new FileItem
            {
                Input = new[] { new FileInfo() },
                Output = new FileInfo()
                {
                    FilePath = file.Path,
                    FileName = file.Name,
                    FileSize = fileS.GetFileSize(file.Path),
                    Extension = Path.GetExtension(file.Path).ToLower()
                },
                FileStatus = FileStatus.Done
            };
            RefreshListView(data);
            // The interstitial is shown only after the item is saved and the list has been
            // reloaded.
            if (Helpers.Settings.HasAds)
            {
                var interstitial = DependencyService.Get<IAdMobInterstitial>();
                interstitial.Show();
            }
            ViewModel.IsBusy = false;
        }

        void RefreshListView(FileItem fileItem)
        {
            var fileItems = JsonConvert.DeserializeObject<List<FileItem>>(Helpers.Settings.Items);
            var isNew = fileItems.All(p => p.Id != fileItem.Id);
            if (isNew)
            {
                // New items go to the front of the list; an item whose Id is already stored is not
                // saved again, but the list still reloads.
                fileItems.Insert(0, fileItem);
                Helpers.Settings.Items = JsonConvert.SerializeObject(fileItems);
            }
            ViewModel.LoadItemsCommand.Execute(null);
        }
        async Task<bool> RequestPermission()
        {
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            // It's denied or hasn't been requested yet
            if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                if (results.ContainsKey(Permission.Storage))
                    storageStatus = results[Permission.Storage];
            }
            return storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }
    }
}
