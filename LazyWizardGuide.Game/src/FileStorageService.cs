using System.IO;
using System.Linq;
using StorytellerEngine.Services;

namespace LazyWizardGuide.Game
{
    /// <summary>
    /// Keeps saves and achievements as files in the working directory, the same place that
    /// Engine.SaveGame checks with File.Exists.
    /// </summary>
    public class FileStorageService : IStorageService
    {
        public string[] GetFiles(string pattern) =>
            Directory.GetFiles(".", pattern).Select(Path.GetFileName).ToArray();

        public bool Exists(string filename) => File.Exists(filename);

        public void SaveFile(string filename, byte[] data) => File.WriteAllBytes(filename, data);

        public byte[] LoadFile(string filename) => File.ReadAllBytes(filename);

        public void RemoveFile(string filename) => File.Delete(filename);
    }
}
