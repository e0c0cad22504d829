// Stand-in for PCLStorage (FileSystem, IFolder, IFile): real file work on the local disk with System.IO.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum NameCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }

        Task MoveAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.ReplaceExisting);
        Task DeleteAsync();
    }

    public interface IFolder
    {
        string Path { get; }

        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IList<IFile>> GetFilesAsync();
        Task<IFile> GetFileAsync(string name);
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        /// <summary>The file at the path, or null when there is none.</summary>
        public Task<IFile> GetFileFromPathAsync(string path)
        {
            IFile file = File.Exists(path) ? new LocalFile(path) : null;
            return Task.FromResult(file);
        }

        /// <summary>The folder at the path, or null when there is none.</summary>
        public Task<IFolder> GetFolderFromPathAsync(string path)
        {
            IFolder folder = Directory.Exists(path) ? new LocalFolder(path) : null;
            return Task.FromResult(folder);
        }
    }

    internal class LocalFile : IFile
    {
        public LocalFile(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
        }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; private set; }

        public Task MoveAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.ReplaceExisting)
        {
            newPath = System.IO.Path.GetFullPath(newPath);
            if (newPath == Path)
                return Task.CompletedTask;

            if (File.Exists(newPath) || Directory.Exists(newPath))
            {
                switch (collisionOption)
                {
                    case NameCollisionOption.GenerateUniqueName:
                        newPath = UniqueName.For(newPath);
                        break;
                    case NameCollisionOption.ReplaceExisting:
                        File.Delete(newPath);
                        break;
                    default:
                        throw new IOException("File already exists: " + newPath);
                }
            }
            File.Move(Path, newPath);
            Path = newPath;
            return Task.CompletedTask;
        }

        public Task DeleteAsync()
        {
            if (!File.Exists(Path))
                throw new FileNotFoundException("File not found", Path);
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    internal class LocalFolder : IFolder
    {
        public LocalFolder(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
        }

        public string Path { get; }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Target(desiredName, option);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new LocalFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Target(desiredName, option);
            if (option != CreationCollisionOption.OpenIfExists || !File.Exists(path))
                File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new LocalFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync()
        {
            IList<IFile> files = Directory.GetFiles(Path).OrderBy(p => p).Select(p => (IFile)new LocalFile(p)).ToList();
            return Task.FromResult(files);
        }

        /// <summary>The file with this name (or full path); throws when there is none.</summary>
        public Task<IFile> GetFileAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("File not found", path);
            return Task.FromResult<IFile>(new LocalFile(path));
        }

        /// <summary>Takes a name in this folder or a full path.</summary>
        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            var result = File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }

        string Target(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            var exists = File.Exists(path) || Directory.Exists(path);
            if (!exists || option == CreationCollisionOption.OpenIfExists)
                return path;

            switch (option)
            {
                case CreationCollisionOption.GenerateUniqueName:
                    return UniqueName.For(path);
                case CreationCollisionOption.ReplaceExisting:
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                    else
                        File.Delete(path);
                    return path;
                default:
                    throw new IOException("Already exists: " + path);
            }
        }
    }

    internal static class UniqueName
    {
        /// <summary>The path itself when free, else "name (2).ext", "name (3).ext", ...</summary>
        public static string For(string path)
        {
            var folder = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            var candidate = path;
            for (var n = 2; File.Exists(candidate) || Directory.Exists(candidate); n++)
                candidate = Path.Combine(folder, $"{name} ({n}){extension}");
            return candidate;
        }
    }
}
