// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have.
// The storage device is always connected; a container is a real folder on disk under the
// user's local application data (XDG_DATA_HOME, else ~/.local/share), made if missing.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return new StorageContainer(System.IO.Path.Combine(root, "SavedGames", titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        public StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}
