/*
 * Renames a stored file from a popup dialog. The entry box shows the current name without its
 * extension. On OK the typed name is checked, and a new path is built in the same directory with
 * the old extension. The rename stops if that path is already taken or the source file is missing.
 * Otherwise the file is moved, the matching entry in the JSON list held in Settings.Items is
 * updated, and the MainViewModel is asked to reload.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.ViewModels;
using PCLStorage;
using Talnodex.Epsilon.Helpers;
using Newtonsoft.Json;
using System.Linq;
using Talnodex.Epsilon.Interfaces;
using Xamarin.Forms.Xaml;

namespace Talnodex.Epsilon.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenamePage {
        /// <summary>
        /// The item being renamed; its Output supplies both the current FileName shown and the
        /// FilePath that is moved.
        /// </summary>
        readonly FileItem _fileItem;

        public RenamePage(FileItem fileItem) {
            InitializeComponent();
            _fileItem = fileItem;
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            // Only the base name is edited; OK re-adds the extension, taken from FilePath rather
            // than FileName.
            txtRename.Text = System.IO.Path.GetFileNameWithoutExtension(_fileItem.Output.FileName);
            txtRename.Focus();
        }

        async void Cancel_OnClicked(object sender, EventArgs e) {
            await PopupNavigation.Instance.PopAsync();
        }

        async void OK_OnClicked(object sender, EventArgs e) {
            // An empty name would produce a file that is only an extension; a path separator or
            // another character not allowed in a file name would make the move fail.
            if (txtRename.Text.Length <= 0 || txtRename.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) return;

            // Recreate full file path
            var extension = System.IO.Path.GetExtension(_fileItem.Output.FilePath);
            var directoryName = System.IO.Path.GetDirectoryName(_fileItem.Output.FilePath);
            // Example: FilePath "/docs/scan.pdf" with text "report" gives "/docs/report.pdf".
            var newFilePath = System.IO.Path.Combine(directoryName, txtRename.Text + extension);

            var fileExists = await FileSystem.Current.GetFileFromPathAsync(newFilePath);
            // Any existing file at the target blocks the rename, and the popup stays open.
            if (fileExists != null) {
                "Filename already exists.".ToToast(ToastNotificationType.Info);
                return;
            }

            // Rename the original file
            var currentFile = await FileSystem.Current.GetFileFromPathAsync(_fileItem.Output.FilePath);
            if (currentFile == null) {
                "File not found".ToToast(ToastNotificationType.Info);
                return;
            }
            await currentFile.MoveAsync(newFilePath);

            // Update the settings data
            var items = JsonConvert.DeserializeObject<List<FileItem>>(Settings.Items);
            // The entry is matched by Id, not path; with no match the file is still moved and the
            // popup closes, but settings are not updated and nothing reloads.
            var item = items.FirstOrDefault(p => p.Id == _fileItem.Id);
            if (item != null) {
                item.Output.FilePath = newFilePath;
                item.Output.FileName = System.IO.Path.GetFileName(newFilePath);
                Settings.Items = JsonConvert.SerializeObject(items);

                // Refresh the viewmodel
                (BindingContext as MainViewModel)?.LoadItemsCommand.Execute(null);
            }

            // Reached only after a successful move; every early return leaves the popup open for
            // another try.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
