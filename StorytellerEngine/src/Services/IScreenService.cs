using System.Collections.Generic;

namespace StorytellerEngine.Services;

/// <summary>
/// Service for basic output/interraction.
/// </summary>
public interface IScreenService
{
    /// <summary>
    /// When false, the engine may not page or pause output on this screen.
    /// </summary>
    bool SupportPaging { get; }
    bool SupportPausing { get; }

    // Basic write/clear
    void Clear();
    void WriteLine(string str);

    // Set a status-title (console-title, header/footer, whatever) with some game-specific info, used if not empty
    void SetTitle(string title, string roomname, int currentScore, int maxScore, int numberOfAchievements);

    // Show standard command entry prompt
    void ShowPrompt();
    // Show standard prompt used for Question/Answer
    void ShowQuestionPrompt();

    // Show dialog-options - usually a list with a few clickable/keyboard options for player to select from 
    void ShowDialogOptions(ICollection<DialogOption> options);
    /// <summary>
    /// Closes what ShowDialogOptions opened.
    /// </summary>
    void HideDialogOptions();
}
