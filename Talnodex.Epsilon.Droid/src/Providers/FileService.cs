using Talnodex.Epsilon.Interfaces;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Widget;
using PCLStorage;
using Plugin.FilePicker;
using System;
using System.IO;
using Xamarin.Forms;

[assembly: Dependency(typeof(Talnodex.Epsilon.Droid.Providers.FileService))]

namespace Talnodex.Epsilon.Droid.Providers
{
    public class FileService : IFileService
    {
        IFolder _rootFolder;
        public IFolder RootFolder
        {
            get
            {
                // The folder is found on first use and cached, and the .Result calls block the
                // caller until the storage calls finish.
                if(_rootFolder == null)
                {
                    var sdCard = FileSystem.Current.GetFolderFromPathAsync(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath).Result;
                    var appName = Forms.Context.ApplicationInfo.LoadLabel(Forms.Context.PackageManager);
                    // The folder is named after the app's label, and OpenIfExists reuses the
                    // folder when it is already there.
                    _rootFolder = sdCard.CreateFolderAsync(appName, CreationCollisionOption.OpenIfExists).Result;
                }
                return _rootFolder;
            }
        }

        public void OpenFile(string filePath, bool useDefaultApp = true)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            var file = new Java.IO.File(filePath);
            file.SetReadable(true);

            // Missing files are silently ignored, with no toast.
            if (file.Exists())
            {
                var uri = Android.Net.Uri.FromFile(file);
                var intent = new Intent(Intent.ActionView);
                var type = Plugin.FilePicker.IOUtil.GetMimeType(uri.ToString());
                intent.SetDataAndType(uri, type);
                // NewTask is needed because the activity may be started from a non-Activity
                // context.
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask); 

                try
                {
                    // With useDefaultApp false, the system chooser is always shown, even when
                    // there is a default handler.
                    Forms.Context.StartActivity(useDefaultApp ? intent : Intent.CreateChooser(intent, "Select App"));
                }
                catch (Exception)
                {
                    // StartActivity throws when no installed app handles the MIME type, and that
                    // case becomes a short toast.
                    Toast.MakeText(Forms.Context, "No Application Available to View File", ToastLength.Short).Show();
                }
            }
        }

        public void SendFile(string filePath, bool useDefaultApp = true)
        {
            var file = new Java.IO.File(filePath);
            file.SetReadable(true);
            if (file.Exists())
            {
                var intent = new Intent(Intent.ActionSend);
                var uri = Android.Net.Uri.FromFile(file);
                var type = Plugin.FilePicker.IOUtil.GetMimeType(uri.ToString());
                intent.SetDataAndType(uri, type);
                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                // Receivers of ActionSend read the file from ExtraStream, so the URI is set both
                // as data and as the stream extra.
                intent.PutExtra(Intent.ExtraStream, uri);

                try
                {
                    Forms.Context.StartActivity(useDefaultApp ? intent : Intent.CreateChooser(intent, "Select App"));
                }
                catch (Exception)
                {
                    Toast.MakeText(Forms.Context, "No Application Available to View File", ToastLength.Short).Show();
                }
            }
        }

        public DateTime GetLastModified(string filePath)
        {
            Java.IO.File file = new Java.IO.File(filePath);
            // Java gives milliseconds since the Unix epoch in UTC, and these are added to
            // 1970-01-01 and then converted to local time.
            DateTime utcTime = new DateTime(1970, 1, 1);
            utcTime = utcTime.AddMilliseconds(file.LastModified());
            return utcTime.ToLocalTime();
        }

        public long GetFileSize(string filePath)
        {
            Java.IO.File file = new Java.IO.File(filePath);
            // Java's File.length returns 0 for a file that does not exist.
            return file.Length();
        }
    }
}
