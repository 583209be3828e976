// Stand-in for MvvmCross 3's File plugin: IMvxFileStore over System.IO; relative paths live under RootFolder, which the platform side sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        bool Exists(string path);
        bool FolderExists(string folderPath);
        string PathCombine(string items0, string items1);
        string NativePath(string path);
        void EnsureFolderExists(string folderPath);
        void DeleteFile(string path);
        void DeleteFolder(string folderPath, bool recursive);
        void WriteFile(string path, string contents);
        void WriteFile(string path, IEnumerable<byte> contents);
        void WriteFile(string path, Action<Stream> writeMethod);
        bool TryReadBinaryFile(string path, Func<Stream, bool> readMethod);
        Stream OpenRead(string path);
        Stream OpenWrite(string path);
    }

    public class MvxFileStore : IMvxFileStore
    {
        public MvxFileStore()
        {
            // In this stub, relative paths are joined to the process's working directory; the real
            // Android store joins them to the app's own files folder.
            RootFolder = Directory.GetCurrentDirectory();
        }

        public string RootFolder { get; set; }

        protected virtual string FullPath(string path)
        {
            return Path.Combine(RootFolder, path);
        }

        public bool Exists(string path) { return System.IO.File.Exists(FullPath(path)); }
        public bool FolderExists(string folderPath) { return Directory.Exists(FullPath(folderPath)); }
        public string PathCombine(string items0, string items1) { return Path.Combine(items0, items1); }
        public string NativePath(string path) { return FullPath(path); }
        public void EnsureFolderExists(string folderPath) { Directory.CreateDirectory(FullPath(folderPath)); }
        public void DeleteFile(string path) { System.IO.File.Delete(FullPath(path)); }
        public void DeleteFolder(string folderPath, bool recursive) { Directory.Delete(FullPath(folderPath), recursive); }
        public void WriteFile(string path, string contents) { System.IO.File.WriteAllText(FullPath(path), contents); }
        public void WriteFile(string path, IEnumerable<byte> contents) { System.IO.File.WriteAllBytes(FullPath(path), contents.ToArray()); }

        // Replaces any earlier file.
        public void WriteFile(string path, Action<Stream> writeMethod)
        {
            using (var stream = System.IO.File.Create(FullPath(path)))
                writeMethod(stream);
        }

        public bool TryReadBinaryFile(string path, Func<Stream, bool> readMethod)
        {
            var fullPath = FullPath(path);
            if (!System.IO.File.Exists(fullPath))
                return false;
            using (var stream = System.IO.File.OpenRead(fullPath))
                return readMethod(stream);
        }

        // Null when there is no such file.
        public Stream OpenRead(string path)
        {
            var fullPath = FullPath(path);
            return System.IO.File.Exists(fullPath) ? System.IO.File.OpenRead(fullPath) : null;
        }

        public Stream OpenWrite(string path) { return System.IO.File.OpenWrite(FullPath(path)); }
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
        protected override void Load()
        {
            // The stub registers a System.IO store when none is registered yet; the real portable
            // loader registers nothing and has the plugin manager load the platform part instead.
            RegisterUnlessPresent<IMvxFileStore>(() => new MvxFileStore());
        }
    }
}
