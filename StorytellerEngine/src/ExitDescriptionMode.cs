/*
 * Enum choosing whether exit descriptions are never or always shown.
 */
namespace StorytellerEngine;

public enum ExitDescriptionMode {
    NeverShown,
    AlwaysShown,
}
