/*
 * Defines the command parser contract, where Initialize, Parse and ParseObject each take a
 * GameContext, along with enums for grammar token types, word types and parser result codes.
 */
using StorytellerEngine;

namespace StorytellerEngine.Parser;

public enum EnglishGrammarTokenType
{
    Object = 0x01,
    Verb = 0x03,
    Preposition = 0x04,
    Determiner = 0x05,
    Helper = 10,
    Postposition = 30,
    HelpTopic = 100,

    AnyNumber = 888,
    AnyWord = 999,
}

public enum ParserResultCode
{
    Success = 0,
    Failure = -1,
    UnrecognizedWord = -2,
}

public interface ICommandParser
{
    void Initialize(GameContext context);

    ParserResult Parse(GameContext context, string input);

    ParsedObjectReference ParseObject(GameContext context, string input);
}

/// <summary>
/// Values 1, 3, 4, 5, 30 and 100 match EnglishGrammarTokenType, with Noun matching Object, but
/// HelperWord is 50 where Helper is 10.
/// </summary>
public enum WordType
{
    Unknown = 0,
    Noun = 1,
    Adjective = 2,
    Verb = 3,
    Preposition = 4,
    Determiner = 5,
    Postposition = 30,
    HelperWord = 50,
    HelpTopic = 100,

    /// <summary>
    /// A word taken by an AnyWord or AnyNumber token; same value as EnglishGrammarTokenType.AnyWord.
    /// </summary>
    AnyWord = 999,
}
