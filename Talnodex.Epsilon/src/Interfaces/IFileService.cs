/*
 * Platform file contract: a PCLStorage root folder plus opening or sharing a file by path and
 * reading its modification time and size.
 */
using PCLStorage;
using System;

namespace Talnodex.Epsilon.Interfaces
{
    public interface IFileService
    {
        IFolder RootFolder { get; }

        void OpenFile(string filePath, bool useDefaultApp = true);

        void SendFile(string filePath, bool useDefaultApp = true);

        DateTime GetLastModified(string filePath);

        long GetFileSize(string filePath);
    }
}
