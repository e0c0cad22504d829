// Stand-in for Plugin.DeviceInfo (CrossDeviceInfo): the stand-in device's id, model, version and platform.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;
using StandIn;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfoDevice Current { get; } = new DeviceInfoDevice();
    }

    public class DeviceInfoDevice
    {
        static readonly object Gate = new object();

        /// <summary>A GUID made on first use and kept in the device's data folder.</summary>
        public string Id
        {
            get
            {
                lock (Gate)
                {
                    var path = Path.Combine(StandInDevice.Data, "device-id");
                    if (File.Exists(path))
                    {
                        var id = File.ReadAllText(path).Trim();
                        if (id.Length > 0)
                            return id;
                    }
                    var newId = Guid.NewGuid().ToString();
                    File.WriteAllText(path, newId);
                    return newId;
                }
            }
        }

        public string Model => "StandIn";

        public string Version => Environment.OSVersion.Version.ToString();

        public Platform Platform => Platform.Android;
    }
}
