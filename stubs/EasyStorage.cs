// Replacement for the EasyStorage library (not served), with only the members the game calls.
// A PC has one storage device: the user's local application data folder. Each container is a
// folder there with one folder per player, and every Save and Load opens and closes its file.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Prompt
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public abstract class SaveDevice : IGameComponent
    {
        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        // A folder cannot be unplugged, so this is never raised here.
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public bool HasValidStorageDevice { get; private set; }

        public void Initialize()
        {
        }

        /// <summary>The one device is chosen at once and DeviceSelected is raised.</summary>
        public void PromptForDevice()
        {
            HasValidStorageDevice = true;
            if (DeviceSelected != null)
                DeviceSelected(this, EventArgs.Empty);
        }

        /// <summary>The player backs out of the selector: no device is chosen.</summary>
        internal void CancelSelector()
        {
            HasValidStorageDevice = false;
            if (DeviceSelectorCanceled != null)
                DeviceSelectorCanceled(this, new SaveDeviceEventArgs());
        }

        /// <summary>The folder of one container; each player has its own.</summary>
        protected abstract string ContainerPath(string containerName);

        string FilePath(string containerName, string fileName)
        {
            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return Path.Combine(localData, ContainerPath(containerName), fileName);
        }

        public bool Save(string containerName, string fileName, FileAction saveAction)
        {
            if (!HasValidStorageDevice)
                return false;
            try
            {
                string path = FilePath(containerName, fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    saveAction(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Load(string containerName, string fileName, FileAction loadAction)
        {
            if (!HasValidStorageDevice)
                return false;
            try
            {
                using (FileStream stream = new FileStream(FilePath(containerName, fileName), FileMode.Open, FileAccess.Read))
                {
                    loadAction(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return HasValidStorageDevice && File.Exists(FilePath(containerName, fileName));
        }

        public void Delete(string containerName, string fileName)
        {
            if (HasValidStorageDevice)
                File.Delete(FilePath(containerName, fileName));
        }

        /// <summary>Files are closed after each call, so there is no open container to release.</summary>
        public void DisposeContainer()
        {
        }
    }

    public class PlayerSaveDevice : SaveDevice
    {
        public PlayerSaveDevice(PlayerIndex player)
        {
            Player = player;
        }

        public PlayerIndex Player { get; private set; }

        protected override string ContainerPath(string containerName)
        {
            return Path.Combine(containerName, Player.ToString());
        }
    }
}
