// ReSharper disable once CheckNamespace
namespace StorytellerEngine
{
    /// <summary>
    /// Engine options set by the host.
    /// </summary>
    public sealed class EngineSettings
    {
        /// <summary>
        /// When off, RemoveAutoSave leaves the auto save file in place.
        /// </summary>
        public bool AutoSave { get; set; }
    }
}
