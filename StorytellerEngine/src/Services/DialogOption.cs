namespace StorytellerEngine.Services;

/// <summary>
/// One choice of a running dialog: the number the player types and the text shown.
/// </summary>
public record DialogOption(int Key, string Text);
