// Stand-in: the folders of the headless stand-in device (no Android here). STANDIN_DEVICE names its
// folder, by default "device" under the working directory.
using System;
using System.IO;

namespace StandIn
{
    internal static class StandInDevice
    {
        public static string Folder => Path.GetFullPath(Environment.GetEnvironmentVariable("STANDIN_DEVICE") ?? "device");

        public static string SdCard => Create("sdcard");

        public static string Gallery => Create(Path.Combine("sdcard", "Pictures"));

        public static string Data => Create("data");

        public static string Cache => Create("cache");

        static string Create(string name) => Directory.CreateDirectory(Path.Combine(Folder, name)).FullName;
    }
}
