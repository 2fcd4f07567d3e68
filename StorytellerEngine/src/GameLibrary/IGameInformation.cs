/*
 * Exposes a game's maximum score, public title, version and credit strings, an achievements switch
 * and list, string-keyed help topics, starting room name, and intro and epilogue text.
 */
using System.Collections.Generic;

namespace StorytellerEngine.GameLibrary;

public interface IGameInformation
{
    // General
    int MaxScore { get; }

    // Public information
    string Title { get; }
    string Version { get; }
    string SaveGameVersion { get; }
    string Copyright { get; }
    string Credits { get; }

    // Additional settings
    bool HasAchievements { get; }

    IDictionary<string, string> HelpTopics { get; }
    IEnumerable<Achievement> Achievements { get; }

    string StartroomName { get; }

    string GetIntroText();
    string GetEpilogueText();
}
