using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.InAppBilling;
using Plugin.Permissions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using StandIn;
using Talnodex.Epsilon.Droid.Renderers.AdMob;
using Talnodex.Epsilon.Droid.Renderers.Button;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.IAP;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.Renderers.AdMob;
using Talnodex.Epsilon.Renderers.Button;
using Talnodex.Epsilon.Renderers.ListView;
using Talnodex.Epsilon.Renderers.View;
using Talnodex.Epsilon.ViewModels;
using Talnodex.Epsilon.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using FileInfo = Talnodex.Epsilon.Models.FileInfo;

namespace Talnodex.Epsilon.Tests
{
    /// <summary>
    /// The app's jobs from the start, driven as taps drive them. They run in name order: the free
    /// photo comes before the Unlimited purchase, as on a new phone.
    /// </summary>
    public class JobTests
    {
        static MainPage Page => TestApp.MainPage;
        static MainViewModel ViewModel => Page.ViewModel;
        static string DeviceId => CrossDeviceInfo.Current.Id;
        static string PackageName => DependencyService.Get<IDevice>().PackageName;
        static PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();
        static Page Shown => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public JobTests()
        {
            _ = TestApp.Server;
        }

        static IEnumerable<Element> Descendants(Element element)
            => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        static void Tap(string toolbarItem)
            => ((IMenuItemController)Page.ToolbarItems.Single(t => t.Text == toolbarItem)).Activate();

        static void TapOption(string option)
            => Page.Find<StackLayout>(option).Children.OfType<ButtonEx>().Single().SendClicked();

        static void TapInfo(FileItem item)
        {
            var list = (ITemplatedItemsView<Cell>)Page.Find<ListViewEx>("lvItems");
            var icon = Descendants(((ViewCell)list.TemplatedItems[ViewModel.Items.IndexOf(item)]).View).OfType<IconView>().Single();
            icon.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(icon);
        }

        static List<FileItem> Stored => JsonConvert.DeserializeObject<List<FileItem>>(Settings.Items);

        static FileItem WithFile => ViewModel.Items.First(i => i.FileStatus == FileStatus.Done && File.Exists(i.Output.FilePath));

        /// <summary>One 800x600 photo in the gallery, written at full quality.</summary>
        static string GalleryPhoto()
        {
            foreach (var old in Directory.GetFiles(TestApp.Gallery))
                File.Delete(old);
            var path = Path.Combine(TestApp.Gallery, "photo.jpg");
            using (var bitmap = new SKBitmap(800, 600))
            {
                for (var x = 0; x < 800; x++)
                    for (var y = 0; y < 600; y++)
                        bitmap.SetPixel(x, y, new SKColor((byte)x, (byte)y, (byte)(x * y)));
                using (var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 100))
                    File.WriteAllBytes(path, data.ToArray());
            }
            return path;
        }

        static async Task<FileItem> TapAdd()
        {
            var count = ViewModel.Items.Count;
            Page.Find<FloatingActionButtonView>("fab").SendClicked();
            await TestApp.Until(() => ViewModel.Items.Count == count + 1 && !ViewModel.IsBusy);
            return ViewModel.Items[0];
        }

        static (int, int) Size(string jpeg)
        {
            using (var codec = SKCodec.Create(jpeg))
            {
                Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
                return (codec.Info.Width, codec.Info.Height);
            }
        }

        [Fact]
        public void A1_Start_ShowsTheMainPage_LoadsTheInterstitial_AndAddsTheBanner()
        {
            Settings.Items = "[]";
            Settings.HasAds = true;

            var page = TestApp.Start();

            Assert.IsType<App>(Application.Current);
            Assert.Equal(Constants.AppTitle, page.Title);
            Assert.Equal("[page] Compress Photo", Phone.Printed.Last(p => p.StartsWith("[page]")));
            Assert.True(page.Find<StackLayout>("stackEmpty").IsVisible);
            var banner = page.Find<StackLayout>("stackContent").Children.OfType<AdMobView>().Single();
            Assert.Equal(AdmobId.AdsSmallBanner, banner.AdUnitId);
            Assert.IsType<AdMobRenderer>(Platform.GetRenderer(banner));
            Assert.Equal((360d, 50d), (banner.WidthRequest, banner.HeightRequest));
            var interstitial = DependencyService.Get<IAdMobInterstitial>();
            Assert.Equal(AdmobId.AdsInterstitial, interstitial.AdUnitId);
            interstitial.Show();
            Assert.Equal("[ad] interstitial " + AdmobId.AdsInterstitial, Phone.Printed.Last());
        }

        [Fact]
        public async Task A2_PurchasePage_ListsTheUnpaidItems_RecordsATry_AndMovesARecordedPurchase()
        {
            Tap("Purchase");
            await TestApp.Until(() => Shown is CartPage cart && cart.ViewModel.AvailableItems.Count == 2);
            var cartPage = (CartPage)Shown;
            Assert.Equal(new[] { IAPConstants.RemoveAds, IAPConstants.Unlimited }, cartPage.ViewModel.AvailableItems.Select(i => i.ProductId));
            Assert.Empty(cartPage.ViewModel.PurchasedItems);

            var available = Descendants(cartPage.Children[0]).OfType<ListViewEx>().Single();
            available.NotifyRowTapped(0, null);
            await TestApp.Until(() => TestApp.Service.Purchases.Any(p => p.DeviceId == DeviceId && p.Item == IAPConstants.RemoveAds));
            Assert.False(TestApp.Service.Purchases.Last().Status);
            Assert.True(Settings.HasAds);

            CrossInAppBilling.RecordPurchase(IAPConstants.RemoveAds);
            await Page.Navigation.PopAsync();
            IAPServices.BillingProducts.Clear(); // as at the next start, the store is asked again
            Tap("Purchase");
            await TestApp.Until(() => Shown is CartPage cart && cart != cartPage && cart.ViewModel.PurchasedItems.Count == 1);
            Assert.Equal(IAPConstants.RemoveAds, ((CartPage)Shown).ViewModel.PurchasedItems.Single().ProductId);
            Assert.False(Settings.HasAds);
            await Page.Navigation.PopAsync();
        }

        [Fact]
        public async Task A3_Start_ListsAStoredItem_OnTheUiContext_AndWithoutAdsHasNoBanner()
        {
            var path = Path.Combine(Directory.CreateDirectory(TestApp.AppFolder).FullName, "stored.jpg");
            File.WriteAllBytes(path, new byte[2048]);
            Settings.Items = JsonConvert.SerializeObject(new[] { new FileItem { Input = new[] { new FileInfo() }, Output = new FileInfo { FilePath = path, FileName = "stored.jpg", FileSize = 2048 }, FileStatus = FileStatus.Done } });

            var page = TestApp.Start();

            Assert.Equal("stored.jpg", page.ViewModel.Items.Single().DisplayText);
            Assert.False(page.Find<StackLayout>("stackEmpty").IsVisible);
            Assert.Empty(page.Find<StackLayout>("stackContent").Children.OfType<AdMobView>());

            SynchronizationContext changedOn = null;
            page.ViewModel.Items.CollectionChanged += (s, e) => changedOn = SynchronizationContext.Current;
            var ui = UiContext.Run(() => page.ViewModel.LoadItemsCommand.Execute(null));
            await TestApp.Until(() => ui.Idle && !page.ViewModel.IsBusy);
            Assert.Same(ui, changedOn);
        }

        [Fact]
        public void A4_ButtonEx_IsDrawnByItsRenderer_WithItsBackgroundAndBorder()
        {
            var delete = Page.Find<StackLayout>("optDelete").Children.OfType<ButtonEx>().Single();
            var drawable = (ButtonDrawable)((ButtonExRenderer)Platform.GetRenderer(delete)).Control.Background;
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(120, 120, Android.Graphics.Bitmap.Config.Argb8888);

            drawable.Bounds = new Android.Graphics.Rect(0, 0, 120, 120);
            drawable.Draw(new Android.Graphics.Canvas(bitmap));

            Assert.Same(delete, drawable.Button);
            Assert.Equal(unchecked((int)0xFFFFFFFF), bitmap.GetPixel(60, 60));
            Assert.Equal(unchecked((int)0xFFDB7093), bitmap.GetPixel(60, 1));
        }

        [Fact]
        public async Task B1_AddPhoto_IsFreeOnce_AndMovesTheCompressedPhotoIntoTheAppFolder()
        {
            Settings.HasAds = true;
            Settings.PhotoSize = (int)Plugin.Media.Abstractions.PhotoSize.Medium;
            var gallery = GalleryPhoto();
            Assert.Equal(0, TestApp.Service.MinutesToWait(DeviceId, PackageName));

            var item = await TapAdd();

            var path = item.Output.FilePath;
            Assert.Equal(TestApp.AppFolder, Path.GetDirectoryName(path));
            Assert.Equal(Path.GetFileName(path), item.Output.FileName);
            Assert.True(new System.IO.FileInfo(path).Length < new System.IO.FileInfo(gallery).Length);
            Assert.Equal((400, 300), Size(path));
            Assert.True(File.Exists(gallery));
            Assert.Equal($"{item.CreatedAt:yyyy MMMM dd}  •  {new System.IO.FileInfo(path).Length.ToDisplaySize()}", item.DisplayDetail);
            Assert.Equal(item.Id, Stored[0].Id);
            Assert.InRange(TestApp.Service.MinutesToWait(DeviceId, PackageName), 236, 240);
            Assert.Equal("[ad] interstitial " + AdmobId.AdsInterstitial, Phone.Printed.Last(p => p.StartsWith("[ad]")));
        }

        [Fact]
        public async Task B2_AddPhoto_WithinTheWait_ShowsTheLimitPopup_WhosePurchaseStaysUnpaid()
        {
            var count = ViewModel.Items.Count;

            Page.Find<FloatingActionButtonView>("fab").SendClicked();

            await TestApp.Until(() => Popup is PurchasePage);
            var text = string.Concat(Popup.Find<Label>("lblText").FormattedText.Spans.Select(s => s.Text));
            Assert.Matches(@"Wait for: (3 hours, 5\d|4 hours, 0) minutes$", text);
            var price = IAPServices.BillingProducts.Single(p => p.ProductId == IAPConstants.Unlimited).LocalizedPrice;
            var purchase = Popup.Find<ButtonEx>("btnPurchase");
            Assert.Equal($"Purchase ({price})", purchase.Text);
            Assert.Equal(count, ViewModel.Items.Count);
            Assert.True(Page.Find<FloatingActionButtonView>("fab").IsVisible);

            var tries = TestApp.Service.Purchases.Count;
            purchase.SendClicked();

            await TestApp.Until(() => TestApp.Service.Purchases.Count == tries + 1);
            Assert.Equal((IAPConstants.Unlimited, false), (TestApp.Service.Purchases.Last().Item, TestApp.Service.Purchases.Last().Status));
            Assert.False(Settings.IsUnlimited);
            Assert.IsType<PurchasePage>(Popup);
        }

        [Fact]
        public async Task B3_LimitPopup_WhenUnlimited_StartsThePhotoProcessAndCloses()
        {
            CrossInAppBilling.RecordPurchase(IAPConstants.Unlimited);
            await IAPServices.LoadPurchased();
            Assert.True(Settings.IsUnlimited);
            var count = ViewModel.Items.Count;

            Popup.Find<ButtonEx>("btnPurchase").SendClicked();

            await TestApp.Until(() => ViewModel.Items.Count == count + 1 && Popup == null);
        }

        [Fact]
        public async Task B4_AddPhoto_WhenUnlimited_SkipsTheWait()
        {
            Assert.True(TestApp.Service.MinutesToWait(DeviceId, PackageName) > 0);

            await TapAdd();

            Assert.Null(Popup);
        }

        [Fact]
        public async Task B5_AddPhoto_WithTheStorageRefused_AlertsAndAddsNothing()
        {
            var count = ViewModel.Items.Count;
            PermissionsDevice.Refuse = true;
            try
            {
                Page.Find<FloatingActionButtonView>("fab").SendClicked();

                await TestApp.Until(() => Phone.Printed.Last().StartsWith("[alert] Permission Denied"));
                Assert.Equal(count, ViewModel.Items.Count);
            }
            finally
            {
                PermissionsDevice.Refuse = false;
            }
        }

        [Fact]
        public async Task B6_AddPhoto_FromAnEmptyGallery_AddsNothing()
        {
            var count = ViewModel.Items.Count;
            foreach (var photo in Directory.GetFiles(TestApp.Gallery))
                File.Delete(photo);

            Page.Find<FloatingActionButtonView>("fab").SendClicked();

            await TestApp.Until(() => !ViewModel.IsBusy);
            Assert.Equal(count, ViewModel.Items.Count);
        }

        [Fact]
        public async Task C1_Open_ViewsTheFile_AndTheDrawerGoesThroughTheChooser()
        {
            var item = WithFile;

            Page.Find<ListViewEx>("lvItems").NotifyRowTapped(ViewModel.Items.IndexOf(item), null);

            var view = Phone.LastIntent;
            Assert.Equal((Intent.ActionView, "image/jpeg", item.Output.FilePath), (view.Action, view.Type, view.Data.Path));

            TapInfo(item);
            TapOption("optOpen");

            var chooser = Phone.LastIntent;
            Assert.Equal(Intent.ActionChooser, chooser.Action);
            Assert.Equal((Intent.ActionView, item.Output.FilePath), (((Intent)chooser.GetParcelableExtra(Intent.ExtraIntent)).Action, ((Intent)chooser.GetParcelableExtra(Intent.ExtraIntent)).Data.Path));
            Assert.False(Page.Find<Telerik.XamarinForms.Primitives.RadSideDrawer>("radSideDrawer").IsOpen);
        }

        [Fact]
        public async Task C2_Details_ShowTheItem_AndOfferOpenShareRenameOnlyWhenDone()
        {
            var item = WithFile;
            var drawer = Page.Find<Telerik.XamarinForms.Primitives.RadSideDrawer>("radSideDrawer");

            TapInfo(item);

            Assert.True(drawer.IsOpen);
            Assert.Same(item, ViewModel.CurrentItem);
            Assert.Equal(new[] { item.DisplayText, item.DisplayDetail, item.Output.FilePath }, Page.Find<StackLayout>("stackDetail").Children.OfType<Label>().Select(l => l.Text));
            Assert.True(new[] { "optOpen", "optShare", "optRename", "optDelete" }.All(o => Page.Find<StackLayout>(o).IsVisible));

            var items = Stored;
            items.Add(new FileItem { Input = new[] { new FileInfo { FileName = "failed.jpg" } }, Output = new FileInfo(), FileStatus = FileStatus.ConvertFailed });
            Settings.Items = JsonConvert.SerializeObject(items);
            ViewModel.LoadItemsCommand.Execute(null);
            await TestApp.Until(() => !ViewModel.IsBusy && ViewModel.Items.Count == items.Count);
            TapInfo(ViewModel.Items.Last());

            Assert.Equal(new[] { false, false, false, true }, new[] { "optOpen", "optShare", "optRename", "optDelete" }.Select(o => Page.Find<StackLayout>(o).IsVisible));
            Assert.Equal("Process failed", ViewModel.CurrentItem.DisplayDetail);
            Assert.Equal(Color.Red, Page.Find<StackLayout>("stackDetail").Children.OfType<Label>().ElementAt(1).TextColor);

            var gone = ViewModel.Items.Last(i => i.FileStatus == FileStatus.Done);
            File.Delete(gone.Output.FilePath);
            TapInfo(gone);

            Assert.Equal("File not found", Page.Find<StackLayout>("stackDetail").Children.OfType<Label>().ElementAt(1).Text);
        }

        [Fact]
        public void C3_Share_SendsTheFileAsAStream()
        {
            var item = WithFile;

            TapInfo(item);
            TapOption("optShare");

            var send = (Intent)Phone.LastIntent.GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal((Intent.ActionSend, "image/jpeg"), (send.Action, send.Type));
            Assert.Equal(item.Output.FilePath, ((Android.Net.Uri)send.GetParcelableExtra(Intent.ExtraStream)).Path);
        }

        [Fact]
        public async Task C4_Rename_KeepsTheExtension_AndRefusesEmptyInvalidTakenOrVanishedNames()
        {
            var item = WithFile;
            var oldPath = item.Output.FilePath;
            File.WriteAllText(Path.Combine(TestApp.AppFolder, "taken.jpg"), "taken");
            TapInfo(item);
            TapOption("optRename");
            await TestApp.Until(() => Popup is RenamePage);
            var rename = Popup;
            var name = rename.Find<Entry>("txtRename");
            var ok = Descendants(rename).OfType<ButtonEx>().Single(b => b.Text == "OK");
            Assert.Equal(Path.GetFileNameWithoutExtension(oldPath), name.Text);

            name.Text = string.Empty;
            ok.SendClicked();
            Assert.True(File.Exists(oldPath));
            Assert.Same(rename, Popup);

            name.Text = "2024/05";
            var ui = UiContext.Run(ok.SendClicked);
            await TestApp.Until(() => ui.Idle);
            Assert.Null(ui.Error);
            Assert.True(File.Exists(oldPath));
            Assert.Same(rename, Popup);

            name.Text = "taken";
            ok.SendClicked();
            await TestApp.Until(() => Phone.LastToast == "Filename already exists.");
            Assert.True(File.Exists(oldPath));

            name.Text = "renamed";
            ok.SendClicked();
            var newPath = Path.Combine(TestApp.AppFolder, "renamed.jpg");
            await TestApp.Until(() => Popup == null && !ViewModel.IsBusy && ViewModel.Items.Any(i => i.Id == item.Id && i.Output.FilePath == newPath));
            Assert.False(File.Exists(oldPath));
            Assert.True(File.Exists(newPath));
            Assert.Equal("renamed.jpg", Stored.Single(i => i.Id == item.Id).Output.FileName);

            TapInfo(ViewModel.Items.Single(i => i.Id == item.Id));
            TapOption("optRename");
            await TestApp.Until(() => Popup is RenamePage);
            File.Delete(newPath);
            Popup.Find<Entry>("txtRename").Text = "again";
            Descendants(Popup).OfType<ButtonEx>().Single(b => b.Text == "OK").SendClicked();
            await TestApp.Until(() => Phone.LastToast == "File not found");
            await PopupNavigation.Instance.PopAsync();
        }

        [Fact]
        public async Task C5_Delete_RemovesTheItemAndItsFile_OrTheItemAloneWhenTheFileIsGone()
        {
            var item = WithFile;
            var gone = ViewModel.Items.First(i => i.FileStatus == FileStatus.Done && !File.Exists(i.Output.FilePath));
            var count = ViewModel.Items.Count;

            TapInfo(item);
            TapOption("optDelete");
            await TestApp.Until(() => ViewModel.Items.Count == count - 1 && !ViewModel.IsBusy);
            TapInfo(ViewModel.Items.Single(i => i.Id == gone.Id));
            TapOption("optDelete");
            await TestApp.Until(() => ViewModel.Items.Count == count - 2 && !ViewModel.IsBusy);

            Assert.False(File.Exists(item.Output.FilePath));
            Assert.DoesNotContain(Stored, i => i.Id == item.Id || i.Id == gone.Id);
        }

        [Fact]
        public async Task C6_ClearAll_AfterTheConfirmation_EmptiesTheAppFolderAndTheList()
        {
            Assert.NotEmpty(Directory.GetFiles(TestApp.AppFolder));

            Tap("Clear All");

            await TestApp.Until(() => ViewModel.IsItemsEmpty && !ViewModel.IsBusy);
            Assert.StartsWith("[alert] Clear all", Phone.Printed.Last(p => p.StartsWith("[alert]")));
            Assert.Empty(Directory.GetFiles(TestApp.AppFolder));
            Assert.Equal("[]", Settings.Items);
            Assert.True(Page.Find<StackLayout>("stackEmpty").IsVisible);
        }

        [Fact]
        public async Task D1_Settings_SavePresetsAtOnce_CustomOnOk_AndTheNextPhotoUsesThem()
        {
            Settings.CompressLevel = (int)CompressionLevel.Medium;
            Settings.CustomCompressLevel = 50;
            Settings.PhotoSize = (int)Plugin.Media.Abstractions.PhotoSize.Full;
            Tap("Settings");
            await TestApp.Until(() => Shown is SettingsPage);
            var settings = (SettingsPage)Shown;
            var rows = ((ITableViewController)settings.Content).Model;
            var compression = settings.Find<TextCell>("cellCompression");
            var size = settings.Find<TextCell>("cellSize");
            Assert.Equal(("Medium", "Full"), (compression.Detail, size.Detail));

            rows.RowSelected(0, 0);
            await TestApp.Until(() => Popup is SettingsCompressPage);
            Assert.True(Popup.Find<RadioButtonEx>("radMedium").Checked);
            Popup.Find<RadioButtonEx>("radSmall").OnCheckedChange(true);
            Assert.Null(Popup);
            Assert.Equal((0, 25, "Small"), (Settings.CompressLevel, Settings.CustomCompressLevel, compression.Detail));

            rows.RowSelected(0, 0);
            await TestApp.Until(() => Popup is SettingsCompressPage);
            Popup.Find<RadioButtonEx>("radCustom").OnCheckedChange(true);
            var slider = Popup.Find<Slider>("sliderCompressLevel");
            Assert.True(slider.IsEnabled);
            Assert.Equal(0, Settings.CompressLevel);
            slider.Value = 30;
            Popup.Find<ButtonEx>("btnOk").SendClicked();
            Assert.Equal((4, 30, "Custom (30%)"), (Settings.CompressLevel, Settings.CustomCompressLevel, compression.Detail));

            rows.RowSelected(0, 1);
            await TestApp.Until(() => Popup is SettingsSizePage);
            Assert.True(Popup.Find<RadioButtonEx>("radFull").Checked);
            Popup.Find<RadioButtonEx>("radCustom").OnCheckedChange(true);
            Popup.Find<Slider>("sliderPhotoSize").Value = 40;
            Popup.Find<ButtonEx>("btnOk").SendClicked();
            Assert.Null(Popup);
            Assert.Equal((4, 40, "Custom (40%)"), (Settings.PhotoSize, Settings.CustomPhotoSize, size.Detail));
            await Page.Navigation.PopAsync();

            GalleryPhoto();
            var item = await TapAdd();

            Assert.Equal((320, 240), Size(item.Output.FilePath));
        }

        [Fact]
        public void D2_RateUs_OpensTheStorePageOfThePackage()
        {
            Tap("Rate Us");

            Assert.Equal(new Uri("https://play.google.com/store/apps/details?id=com.talnodex.epsilon"), Phone.OpenedUris.Last());
        }
    }
}
