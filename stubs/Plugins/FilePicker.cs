// Stand-in for Plugin.FilePicker (IOUtil): the MIME type of a file from its extension.
using System.Collections.Generic;

namespace Plugin.FilePicker
{
    public static class IOUtil
    {
        static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg",
            ["jpeg"] = "image/jpeg",
            ["png"] = "image/png",
            ["gif"] = "image/gif",
            ["bmp"] = "image/bmp",
            ["webp"] = "image/webp",
            ["pdf"] = "application/pdf",
            ["txt"] = "text/plain",
            ["html"] = "text/html",
            ["htm"] = "text/html",
            ["zip"] = "application/zip",
            ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["ppt"] = "application/vnd.ms-powerpoint",
            ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation"
        };

        /// <summary>From the extension of a path or URL; "*/*" when unknown.</summary>
        public static string GetMimeType(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "*/*";
            var name = url.Substring(url.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            if (dot < 0)
                return "*/*";
            return Types.TryGetValue(name.Substring(dot + 1).ToLowerInvariant(), out var type) ? type : "*/*";
        }
    }
}
