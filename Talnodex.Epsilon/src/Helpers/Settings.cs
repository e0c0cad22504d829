/*
 * Typed wrappers over the key-value store from Plugin.Settings' CrossSettings.Current. Each
 * property uses its own name, via nameof, as the storage key. Renaming a property therefore
 * orphans its stored value. Every getter returns the shown default until its setter first writes a
 * value.
 */
using Talnodex.Epsilon.Models;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;

namespace Talnodex.Epsilon.Helpers
{
    /// <summary>
    /// CompressLevel stores the int value of this enum, so reordering its members changes what
    /// already-saved values mean; Medium is 1.
    /// </summary>
    public enum CompressionLevel
    {
        Small, Medium, Large, Full, Custom
    }

    public static class Settings
    {
        /// <summary>
        /// Expression-bodied, so it is resolved on every access rather than cached.
        /// </summary>
        static ISettings AppSettings => CrossSettings.Current;

        public static string Items
        {
            get
            {
                // Stores FileItem data as a JSON string; callers serialize and deserialize it. The
                // default is "[]", so deserializing before the first save yields an empty list.
                return AppSettings.GetValueOrDefault(nameof(Items), JsonConvert.SerializeObject(new List<FileItem>()));
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(Items), value);
            }
        }

        public static bool HasAds
        {
            get
            {
                return AppSettings.GetValueOrDefault(nameof(HasAds), true);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(HasAds), value);
            }
        }

        public static bool IsUnlimited
        {
            get
            {
                return AppSettings.GetValueOrDefault(nameof(IsUnlimited), false);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(IsUnlimited), value);
            }
        }

        public static DateTime LastConverted
        {
            get
            {
                // Returns DateTime.MinValue until a value is first stored.
                return AppSettings.GetValueOrDefault(nameof(LastConverted), DateTime.MinValue);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(LastConverted), value);
            }
        }

        public static int CompressLevel
        {
            get
            {
                // Stored as a plain int; the setter accepts any int, not only values defined in
                // CompressionLevel.
                return AppSettings.GetValueOrDefault(nameof(CompressLevel), (int)CompressionLevel.Medium);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(CompressLevel), value);
            }
        }

        public static int CustomCompressLevel
        {
            get
            {
                return AppSettings.GetValueOrDefault(nameof(CustomCompressLevel), 50);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(CustomCompressLevel), value);
            }
        }

        public static int PhotoSize
        {
            get
            {
                return AppSettings.GetValueOrDefault(nameof(PhotoSize), 3);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(PhotoSize), value);
            }
        }

        public static int CustomPhotoSize
        {
            get
            {
                return AppSettings.GetValueOrDefault(nameof(CustomPhotoSize), 100);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nameof(CustomPhotoSize), value);
            }
        }
    }
}
