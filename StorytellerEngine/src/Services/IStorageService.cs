using System.Runtime.CompilerServices;

namespace StorytellerEngine.Services;

/// <summary>
/// Service for loading and saving files in any kind of digital filesystem.
/// </summary>
public interface IStorageService
{
    /// <summary>
    /// Returns file names that match the pattern.
    /// </summary>
    string[] GetFiles(string pattern);

    bool Exists(string filename);

    void SaveFile(string filename, byte[] data);

    /// <summary>
    /// Returns the raw bytes written by SaveFile.
    /// </summary>
    byte[] LoadFile(string filename);

    void RemoveFile(string filename);
}
