/*
 * Checks how the parser splits typed commands into verb, parameters, objects, prepositions and
 * word arguments, and how it reports input it cannot parse. All tests share the single GameContext
 * instance, and the constructor fills its dictionary with the nouns and the adjective that the
 * inputs use. Expected word ids are read back through AddNoun and AddAdjective, so the assertions
 * rely on those calls returning the existing id for a word already added.
 */
using StorytellerEngine;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;
using Xunit;

namespace LazyWizardGuide.Tests;

public class ParserTests
{
    private readonly GameContext ctx = GameContext.Instance;

    public ParserTests()
    {
        // The context outlives each test, so a Game is created only when none is set yet.
        ctx.Game ??= new Game.Game();
        // xUnit builds a new instance for every test, so this setup runs again before each one.
        ctx.Parser.Initialize(ctx);
        foreach (var noun in new[] { "lamp", "bed", "box", "chest", "troll", "dial", "keypad" })
            ctx.Dictionary.AddNoun(noun);
        ctx.Dictionary.AddAdjective("red");
    }

    private ParsedCommand Parse(string input)
    {
        var result = ctx.Parser.Parse(ctx, input);
        // The input is passed as the message, so a failing assertion shows which command did not
        // parse.
        Assert.True(result.IsSuccess, input);
        return result.Command;
    }

    private int Noun(string word) => ctx.Dictionary.AddNoun(word);

    [Fact]
    public void MovementAndLook()
    {
        var go = Parse("go north");
        Assert.Equal((Verbs.Go, Verbs.North), (go.Verb, go.VerbParameter));
        var look = Parse("look under the bed");
        Assert.Equal((Verbs.Look, Prepositions.Under, Noun("bed")), (look.Verb, look.Preposition, look.DirectObject.References[0].Noun));
    }

    [Fact]
    public void ObjectRules()
    {
        Assert.Equal(HelperWords.All, Parse("take all").Determiner);
        var pick = Parse("pick up lamp");
        Assert.Equal((Verbs.Pick, Postpositions.Up, Noun("lamp")), (pick.Verb, pick.Postposition, pick.DirectObject.References[0].Noun));
        var put = Parse("put red box in chest");
        Assert.Equal(Noun("box"), put.DirectObject.References[0].Noun);
        // A second AddAdjective for "red" is used only to obtain its id.
        Assert.Equal(new[] { ctx.Dictionary.AddAdjective("red") }, put.DirectObject.References[0].Adjectives);
        Assert.Equal((Prepositions.In, Noun("chest")), (put.IndirectPreposition, put.IndirectObject.References[0].Noun));
    }

    [Fact]
    public void WordArguments()
    {
        var cast = Parse("cast zap on troll");
        Assert.Equal(("zap", Prepositions.On, Noun("troll")), (cast.Arg, cast.IndirectPreposition, cast.IndirectObject.References[0].Noun));
        // With a word argument taking the verb's slot, "on troll" becomes the indirect object and
        // no direct object is set.
        Assert.Null(cast.DirectObject);
        Assert.Equal("slot1", Parse("save slot1").Arg);
        Assert.Equal("spells", Parse("help spells").HelpTopic);
    }

    [Fact]
    public void BareVerbWithNoRulesIsAccepted()
    {
        Assert.True(ctx.Parser.Parse(ctx, "inventory").IsSuccess);
        // "take" alone is rejected while "inventory" alone is accepted.
        Assert.False(ctx.Parser.Parse(ctx, "take").IsSuccess);
    }

    [Fact]
    public void AnyNumberReachesArg()
    {
        var turn = Parse("turn dial left to 5");
        Assert.Equal((Verbs.Turn, HelperWords.Left, Prepositions.To, "5"), (turn.Verb, turn.VerbParameter, turn.IndirectPreposition, turn.Arg));
        var enter = Parse("enter 42 on keypad");
        // Here "on keypad" fills Preposition and DirectObject, unlike "cast zap on troll", where
        // it filled the indirect slots.
        Assert.Equal(("42", Prepositions.On, Noun("keypad")), (enter.Arg, enter.Preposition, enter.DirectObject.References[0].Noun));
    }

    [Fact]
    public void NounAndAdjectiveWordGivesTwoReferences()
    {
        int goldNoun = ctx.Dictionary.AddNoun("gold");
        int goldAdjective = ctx.Dictionary.AddAdjective("gold");
        var refs = Parse("take gold").DirectObject.References;
        // "gold" is both a noun and an adjective, so it yields two references: one for the noun
        // and one with no noun and only the adjective.
        Assert.Equal(2, refs.Length);
        Assert.Equal(goldNoun, refs[0].Noun);
        Assert.Null(refs[1].Noun);
        Assert.Equal(new[] { goldAdjective }, refs[1].Adjectives);
    }

    [Fact]
    public void UnknownWord()
    {
        var result = ctx.Parser.Parse(ctx, "take xyzzy");
        Assert.Equal((ParserResultCode.UnrecognizedWord, "xyzzy"), (result.Code, result.UnknownWord));
        // Every word here is known, so the result is a general Failure rather than
        // UnrecognizedWord.
        Assert.Equal(ParserResultCode.Failure, ctx.Parser.Parse(ctx, "take lamp on bed").Code);
    }
}
