/*
 * Shared fixed player-facing text, such as the blocked-direction reply.
 */
namespace StorytellerEngine.Events;

public static class GameMessages
{
    public static readonly string YouCannotGoThatWay = "You cannot go that way!";
}
