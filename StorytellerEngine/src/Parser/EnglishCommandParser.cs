/*
 * Turns typed English commands into ParsedCommand values for the game. Initialize must run before
 * Parse or ParseObject. It registers determiners, prepositions, postpositions, nouns, verbs and
 * their aliases in the context's dictionary, stores the returned ids in the static Dictionary
 * fields, and builds each verb's rules in the grammar field. Parse splits the input into word
 * groups, one per typed word, each holding every dictionary reading of that word. It takes the
 * verb from the first group, asks the grammar for a rule matching the whole sentence, and turns
 * the matched readings into a ParsedCommand through ParseMatchedWords. ParseObject reads a
 * verbless object phrase such as "red key" into one ParsedObjectReference.
 */
using System.Collections.Generic;
using System.Linq;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// Rules live per instance in the grammar field, but the word ids are written to static
    /// Dictionary fields reached through the type name, so every instance compares against the ids
    /// left by the most recent Initialize.
    /// </summary>
    public class EnglishCommandParser : ICommandParser
    {
        /// <summary>
        /// Filled only by Initialize through AddGrammarRule and AddCustomGrammarRule; Parse and
        /// ReturnSingleVerbSentence only read it through FindMatchingRule, ApplyRule and
        /// HasEmptyRule.
        /// </summary>
        private readonly EnglishGrammarRules grammar = new EnglishGrammarRules();

        /// <summary>
        /// Each statement that uses a Dictionary id must come after the statement that assigns it,
        /// because AddToken and RegisterVerbAlias receive the id's value at call time. For example,
        /// the Go rule lists the direction verbs, so the Traveling region registers north through
        /// down before it, and left and right are added just before the Turn rules that name them.
        /// </summary>
        public void Initialize(GameContext context)
        {
            // Determiners marked discardable are dropped by ConvertInputToWords before matching,
            // so "take the lamp" reaches the grammar as two groups, take and lamp, and no rule
            // needs a Determiner token for them.
            const bool discardable = true;
            context.Dictionary.AddDeterminer("a", discardable);
            context.Dictionary.AddDeterminer("an", discardable);
            context.Dictionary.AddDeterminer("the", discardable);
            context.Dictionary.AddDeterminer("this", discardable);
            // All and everything are kept (discardable false) because a Take rule below expects
            // them as a Determiner token, and ParseMatchedWords copies the matched one into
            // ParsedCommand.Determiner.
            Dictionary.HelperWords.All = context.Dictionary.AddDeterminer("all", false);
            Dictionary.HelperWords.Everything = context.Dictionary.AddDeterminer("everything", false);

            // A rule's Preposition token lists the ids allowed in that position, so "look at lamp"
            // matches while "look with lamp" has no Look rule. Several of these words (on, off,
            // in, out) are registered again as postpositions, and some also as verbs;
            // ConvertInputToWords keeps every reading of such a word together in one group.
            Dictionary.Prepositions.At = context.Dictionary.AddPreposition("at");
            Dictionary.Prepositions.Over = context.Dictionary.AddPreposition("over");
            Dictionary.Prepositions.Below = context.Dictionary.AddPreposition("below");
            Dictionary.Prepositions.Under = context.Dictionary.AddPreposition("under");
            Dictionary.Prepositions.Behind = context.Dictionary.AddPreposition("behind");
            Dictionary.Prepositions.To = context.Dictionary.AddPreposition("to");
            Dictionary.Prepositions.In = context.Dictionary.AddPreposition("in");
            Dictionary.Prepositions.Into = context.Dictionary.AddPreposition("into");
            Dictionary.Prepositions.On = context.Dictionary.AddPreposition("on");
            Dictionary.Prepositions.Off = context.Dictionary.AddPreposition("off");
            Dictionary.Prepositions.Onto = context.Dictionary.AddPreposition("onto");
            Dictionary.Prepositions.Out = context.Dictionary.AddPreposition("out");
            Dictionary.Prepositions.With = context.Dictionary.AddPreposition("with");
            Dictionary.Prepositions.From = context.Dictionary.AddPreposition("from");

            // ParseMatchedWords stores a matched postposition in its own Postposition field, apart
            // from Preposition and IndirectPreposition, so "put down lamp" and "put lamp on table"
            // fill different slots.
            Dictionary.Postpositions.Down = context.Dictionary.RegisterVerbPostfix("down");
            Dictionary.Postpositions.Up = context.Dictionary.RegisterVerbPostfix("up");
            Dictionary.Postpositions.On = context.Dictionary.RegisterVerbPostfix("on");
            Dictionary.Postpositions.Off = context.Dictionary.RegisterVerbPostfix("off");
            Dictionary.Postpositions.Out = context.Dictionary.RegisterVerbPostfix("out");
            Dictionary.Postpositions.In = context.Dictionary.RegisterVerbPostfix("in");

            // Me and myself are plain nouns, so "examine me" parses like any other object and
            // yields a DirectObject whose Noun is the Me id.
            Dictionary.Nouns.Me = context.Dictionary.AddNoun("me");
            Dictionary.Nouns.Myself = context.Dictionary.AddNoun("myself");

            #region System verbs
            //Global verbs
            Dictionary.Verbs.Quit = context.Dictionary.RegisterVerb("quit");
            context.Dictionary.RegisterVerbAlias("exit", Dictionary.Verbs.Quit);

            // Help has an empty rule and a rule with a HelpTopic token. Parse answers help
            // followed by exactly one word through ReturnHelpSentence before any rule is
            // consulted, so only help with three or more words is matched against these rules.
            Dictionary.Verbs.Help = context.Dictionary.RegisterVerb("help");
            context.Dictionary.RegisterVerbAlias("?", Dictionary.Verbs.Help);
            AddGrammarRule(Dictionary.Verbs.Help);
            AddGrammarRule(Dictionary.Verbs.Help, EnglishGrammarTokenType.HelpTopic);

            // Each non-empty key of the game's help topics becomes a dictionary word, so a topic
            // typed after help is found by FindAll instead of turning into an Unknown reading.
            // Null or empty keys are skipped; ConvertInputToWords never produces an empty part, so
            // such a topic could not be typed anyway.
            foreach (string helpTopic in context.Game.Info.HelpTopics.Keys)
            {
                if (!string.IsNullOrEmpty(helpTopic))
                {
                    context.Dictionary.AddHelpTopic(helpTopic);
                }
            }

            // Load, like Save, Set and Reset below, takes either nothing or one AnyWord, so both
            // "load" and "restore slot1" match, and the free word ends up in ParsedCommand.Arg.
            Dictionary.Verbs.Load = context.Dictionary.RegisterVerb("load");
            context.Dictionary.RegisterVerbAlias("restore", Dictionary.Verbs.Load);
            AddGrammarRule(Dictionary.Verbs.Load);
            AddGrammarRule(Dictionary.Verbs.Load, EnglishGrammarTokenType.AnyWord);

            Dictionary.Verbs.Save = context.Dictionary.RegisterVerb("save");
            AddGrammarRule(Dictionary.Verbs.Save);
            AddGrammarRule(Dictionary.Verbs.Save, EnglishGrammarTokenType.AnyWord);

            // Verbs registered without any rule, such as restart, quit, score and inventory, are
            // accepted when typed alone: HasEmptyRule treats a verb with no rules like one with an
            // empty rule.
            Dictionary.Verbs.Restart = context.Dictionary.RegisterVerb("restart");

            Dictionary.Verbs.About = context.Dictionary.RegisterVerb("about");
            context.Dictionary.RegisterVerbAlias("credits", Dictionary.Verbs.About);
            context.Dictionary.RegisterVerbAlias("version", Dictionary.Verbs.About);

            Dictionary.Verbs.Score = context.Dictionary.RegisterVerb("score");
            Dictionary.Verbs.Achievements = context.Dictionary.RegisterVerb("achievements");
            context.Dictionary.RegisterVerbAlias("ach", Dictionary.Verbs.Achievements);

            Dictionary.Verbs.Set = context.Dictionary.RegisterVerb("set");
            AddGrammarRule(Dictionary.Verbs.Set);
            AddGrammarRule(Dictionary.Verbs.Set, EnglishGrammarTokenType.AnyWord);

            Dictionary.Verbs.Reset = context.Dictionary.RegisterVerb("reset");
            AddGrammarRule(Dictionary.Verbs.Reset);
            AddGrammarRule(Dictionary.Verbs.Reset, EnglishGrammarTokenType.AnyWord);

            Dictionary.Verbs.Superbrief = context.Dictionary.RegisterVerb("superbrief");
            context.Dictionary.RegisterVerbAlias("short", Dictionary.Verbs.Superbrief);

            Dictionary.Verbs.Verbose = context.Dictionary.RegisterVerb("verbose");
            context.Dictionary.RegisterVerbAlias("long", Dictionary.Verbs.Verbose);

            Dictionary.Verbs.Brief = context.Dictionary.RegisterVerb("brief");
            context.Dictionary.RegisterVerbAlias("normal", Dictionary.Verbs.Brief);

            Dictionary.Verbs.Again = context.Dictionary.RegisterVerb("again");
            context.Dictionary.RegisterVerbAlias("g", Dictionary.Verbs.Again);

            Dictionary.Verbs.Wait = context.Dictionary.RegisterVerb("wait");
            context.Dictionary.RegisterVerbAlias("z", Dictionary.Verbs.Wait);
            #endregion System verbs

            #region Traveling
            // Each direction gets an empty rule, so "north" or "n" alone succeeds through
            // ReturnSingleVerbSentence with that direction's id as Verb.
            Dictionary.Verbs.North = context.Dictionary.RegisterVerb("north");
            context.Dictionary.RegisterVerbAlias("n", Dictionary.Verbs.North);
            AddGrammarRule(Dictionary.Verbs.North);

            Dictionary.Verbs.Northeast = context.Dictionary.RegisterVerb("northeast");
            context.Dictionary.RegisterVerbAlias("ne", Dictionary.Verbs.Northeast);
            AddGrammarRule(Dictionary.Verbs.Northeast);

            Dictionary.Verbs.East = context.Dictionary.RegisterVerb("east");
            context.Dictionary.RegisterVerbAlias("e", Dictionary.Verbs.East);
            AddGrammarRule(Dictionary.Verbs.East);

            Dictionary.Verbs.Southeast = context.Dictionary.RegisterVerb("southeast");
            context.Dictionary.RegisterVerbAlias("se", Dictionary.Verbs.Southeast);
            AddGrammarRule(Dictionary.Verbs.Southeast);

            Dictionary.Verbs.South = context.Dictionary.RegisterVerb("south");
            context.Dictionary.RegisterVerbAlias("s", Dictionary.Verbs.South);
            AddGrammarRule(Dictionary.Verbs.South);

            Dictionary.Verbs.Southwest = context.Dictionary.RegisterVerb("southwest");
            context.Dictionary.RegisterVerbAlias("sw", Dictionary.Verbs.Southwest);
            AddGrammarRule(Dictionary.Verbs.Southwest);

            Dictionary.Verbs.West = context.Dictionary.RegisterVerb("west");
            context.Dictionary.RegisterVerbAlias("w", Dictionary.Verbs.West);
            AddGrammarRule(Dictionary.Verbs.West);

            Dictionary.Verbs.Northwest = context.Dictionary.RegisterVerb("northwest");
            context.Dictionary.RegisterVerbAlias("nw", Dictionary.Verbs.Northwest);
            AddGrammarRule(Dictionary.Verbs.Northwest);

            // Up, down, in and out become verbs here in addition to their preposition or
            // postposition entries, so a group such as "in" carries a verb reading and can start a
            // command on its own.
            Dictionary.Verbs.Up = context.Dictionary.RegisterVerb("up");
            context.Dictionary.RegisterVerbAlias("u", Dictionary.Verbs.Up);
            AddGrammarRule(Dictionary.Verbs.Up);

            Dictionary.Verbs.Down = context.Dictionary.RegisterVerb("down");
            context.Dictionary.RegisterVerbAlias("d", Dictionary.Verbs.Down);
            AddGrammarRule(Dictionary.Verbs.Down);

            Dictionary.Verbs.In = context.Dictionary.RegisterVerb("in");
            AddGrammarRule(Dictionary.Verbs.In);

            Dictionary.Verbs.Out = context.Dictionary.RegisterVerb("out");
            AddGrammarRule(Dictionary.Verbs.Out);

            //Override with custom verb, since default is Unknown for exits
            Dictionary.Verbs.Exits = context.Dictionary.RegisterVerb("exits");
            // A custom rule with no tokens is empty, so "exits" typed alone passes HasEmptyRule.
            AddCustomGrammarRule(Dictionary.Verbs.Exits);

            Dictionary.Verbs.Go = context.Dictionary.RegisterVerb("go");
            context.Dictionary.RegisterVerbAlias("move", Dictionary.Verbs.Go);
            context.Dictionary.RegisterVerbAlias("walk", Dictionary.Verbs.Go);
            context.Dictionary.RegisterVerbAlias("run", Dictionary.Verbs.Go);
            AddGrammarRule(Dictionary.Verbs.Go);
            // The Verb token's id list restricts the word after go to the twelve registered
            // directions, so "go lamp" matches neither Go rule. ParseMatchedWords keeps Go as Verb
            // and puts the direction's id in VerbParameter, and "go" alone matches the empty rule
            // added just above.
            AddCustomGrammarRule(Dictionary.Verbs.Go)
                .AddToken(EnglishGrammarTokenType.Verb, Dictionary.Verbs.North, Dictionary.Verbs.Northeast, Dictionary.Verbs.East, Dictionary.Verbs.Southeast, Dictionary.Verbs.South, Dictionary.Verbs.Southwest, Dictionary.Verbs.West, Dictionary.Verbs.Northwest, Dictionary.Verbs.In, Dictionary.Verbs.Out, Dictionary.Verbs.Up, Dictionary.Verbs.Down);
            #endregion Traveling

            #region Examine
            Dictionary.Verbs.Look = context.Dictionary.RegisterVerb("look");
            context.Dictionary.RegisterVerbAlias("l", Dictionary.Verbs.Look);
            AddGrammarRule(Dictionary.Verbs.Look);
            // In "look at lamp" the preposition comes before any object, so ParseMatchedWords
            // stores At in Preposition rather than in IndirectPreposition.
            AddCustomGrammarRule(Dictionary.Verbs.Look)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.At, Dictionary.Prepositions.Behind, Dictionary.Prepositions.Under, Dictionary.Prepositions.Below, Dictionary.Prepositions.In, Dictionary.Prepositions.On, Dictionary.Prepositions.Out, Dictionary.Prepositions.Over)
                .AddToken(EnglishGrammarTokenType.Object);

            // Examine has both an empty rule and an object rule, so "x" alone succeeds as well as
            // "examine lamp".
            Dictionary.Verbs.Examine = context.Dictionary.RegisterVerb("examine");
            context.Dictionary.RegisterVerbAlias("x", Dictionary.Verbs.Examine);
            context.Dictionary.RegisterVerbAlias("exam", Dictionary.Verbs.Examine);
            context.Dictionary.RegisterVerbAlias("describe", Dictionary.Verbs.Examine);
            context.Dictionary.RegisterVerbAlias("check", Dictionary.Verbs.Examine);
            AddGrammarRule(Dictionary.Verbs.Examine);
            AddGrammarRule(Dictionary.Verbs.Examine, EnglishGrammarTokenType.Object);

            #endregion Examine

            #region Inventory
            Dictionary.Verbs.Inventory = context.Dictionary.RegisterVerb("inventory");
            context.Dictionary.RegisterVerbAlias("i", Dictionary.Verbs.Inventory);
            #endregion Inventory

            #region Move
            Dictionary.Verbs.Take = context.Dictionary.RegisterVerb("take");
            context.Dictionary.RegisterVerbAlias("get", Dictionary.Verbs.Take);
            context.Dictionary.RegisterVerbAlias("carry", Dictionary.Verbs.Take);
            context.Dictionary.RegisterVerbAlias("grab", Dictionary.Verbs.Take);
            context.Dictionary.RegisterVerbAlias("hold", Dictionary.Verbs.Take);
            AddGrammarRule(Dictionary.Verbs.Take, EnglishGrammarTokenType.Object);
            // The only token of this rule is the all or everything determiner, so "take all"
            // yields Verb Take and Determiner All with no DirectObject.
            AddCustomGrammarRule(Dictionary.Verbs.Take)
                .AddToken(EnglishGrammarTokenType.Determiner, Dictionary.HelperWords.All, Dictionary.HelperWords.Everything);

            Dictionary.Verbs.Drop = context.Dictionary.RegisterVerb("drop");
            context.Dictionary.RegisterVerbAlias("discard", Dictionary.Verbs.Drop);
            AddGrammarRule(Dictionary.Verbs.Drop, EnglishGrammarTokenType.Object);

            // Pick has only the "pick up lamp" order; unlike Put below, no rule accepts the
            // postposition after the object.
            Dictionary.Verbs.Pick = context.Dictionary.RegisterVerb("pick");
            AddCustomGrammarRule(Dictionary.Verbs.Pick)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Up)
                .AddToken(EnglishGrammarTokenType.Object);
            #endregion Move

            #region ChangeState
            // With a preposition between two objects, "put lamp on table" gives DirectObject lamp,
            // then IndirectPreposition On (an object already came first), then IndirectObject
            // table.
            Dictionary.Verbs.Put = context.Dictionary.RegisterVerb("put");
            AddCustomGrammarRule(Dictionary.Verbs.Put)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Onto, Dictionary.Prepositions.On, Dictionary.Prepositions.In, Dictionary.Prepositions.Into, Dictionary.Prepositions.Under, Dictionary.Prepositions.Below, Dictionary.Prepositions.Behind)
                .AddToken(EnglishGrammarTokenType.Object);
            // The postposition may stand on either side of the object, so "put down lamp" and "put
            // lamp down" are separate rules, and both yield Postposition Down and DirectObject
            // lamp.
            AddCustomGrammarRule(Dictionary.Verbs.Put)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Down)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Put)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Down);

            Dictionary.Verbs.Give = context.Dictionary.RegisterVerb("give");
            AddCustomGrammarRule(Dictionary.Verbs.Give)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.To)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Wear = context.Dictionary.RegisterVerb("wear");
            context.Dictionary.RegisterVerbAlias("don", Dictionary.Verbs.Wear);
            AddCustomGrammarRule(Dictionary.Verbs.Wear)
                .AddToken(EnglishGrammarTokenType.Object);

            // Rules for Take can be added here, long after its id was assigned. These rules ask
            // for off as a Preposition, while the Cut rules below ask for it as a Postposition;
            // one typed "off" carries both readings.
            AddCustomGrammarRule(Dictionary.Verbs.Take)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Off)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Take)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Off);

            Dictionary.Verbs.Dig = context.Dictionary.RegisterVerb("dig");
            AddCustomGrammarRule(Dictionary.Verbs.Dig)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            // Force, like Lock, Unlock, Touch, Pet and several others below, pairs a one-object
            // rule with an object-with-object rule; in the longer form With becomes
            // IndirectPreposition and the second object becomes IndirectObject.
            Dictionary.Verbs.Force = context.Dictionary.RegisterVerb("force");
            context.Dictionary.RegisterVerbAlias("pry", Dictionary.Verbs.Force);
            AddCustomGrammarRule(Dictionary.Verbs.Force)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Force)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            // Talk, yell and whisper require a preposition before the object: "talk to guard"
            // yields Preposition To and DirectObject guard, while "talk guard" matches no Talk
            // rule.
            Dictionary.Verbs.Talk = context.Dictionary.RegisterVerb("talk");
            context.Dictionary.RegisterVerbAlias("chat", Dictionary.Verbs.Talk);
            context.Dictionary.RegisterVerbAlias("speak", Dictionary.Verbs.Talk);
            AddCustomGrammarRule(Dictionary.Verbs.Talk)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.To)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Yell = context.Dictionary.RegisterVerb("yell");
            context.Dictionary.RegisterVerbAlias("shout", Dictionary.Verbs.Yell);
            AddCustomGrammarRule(Dictionary.Verbs.Yell)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.To)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Whisper = context.Dictionary.RegisterVerb("whisper");
            AddCustomGrammarRule(Dictionary.Verbs.Whisper)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.To)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Open = context.Dictionary.RegisterVerb("open");
            AddGrammarRule(Dictionary.Verbs.Open, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Close = context.Dictionary.RegisterVerb("close");
            context.Dictionary.RegisterVerbAlias("shut", Dictionary.Verbs.Close);
            AddGrammarRule(Dictionary.Verbs.Close, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Lock = context.Dictionary.RegisterVerb("lock");
            AddCustomGrammarRule(Dictionary.Verbs.Lock)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Lock)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Unlock = context.Dictionary.RegisterVerb("unlock");
            AddCustomGrammarRule(Dictionary.Verbs.Unlock)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Unlock)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Pull = context.Dictionary.RegisterVerb("pull");
            context.Dictionary.RegisterVerbAlias("drag", Dictionary.Verbs.Pull);
            AddGrammarRule(Dictionary.Verbs.Pull, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Push = context.Dictionary.RegisterVerb("push");
            context.Dictionary.RegisterVerbAlias("press", Dictionary.Verbs.Push);
            AddGrammarRule(Dictionary.Verbs.Push, EnglishGrammarTokenType.Object);

            // Use accepts with or on between its objects: "use key on door" gives DirectObject
            // key, IndirectPreposition On and IndirectObject door.
            Dictionary.Verbs.Use = context.Dictionary.RegisterVerb("use");
            AddGrammarRule(Dictionary.Verbs.Use, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Use)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Read = context.Dictionary.RegisterVerb("read");
            AddGrammarRule(Dictionary.Verbs.Read, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Fill = context.Dictionary.RegisterVerb("fill");
            AddCustomGrammarRule(Dictionary.Verbs.Fill)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Fill)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.From)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Kick = context.Dictionary.RegisterVerb("kick");
            AddGrammarRule(Dictionary.Verbs.Kick, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Break = context.Dictionary.RegisterVerb("break");
            context.Dictionary.RegisterVerbAlias("crunch", Dictionary.Verbs.Break);
            context.Dictionary.RegisterVerbAlias("smash", Dictionary.Verbs.Break);
            AddGrammarRule(Dictionary.Verbs.Break, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Break)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Grind = context.Dictionary.RegisterVerb("grind");
            context.Dictionary.RegisterVerbAlias("crush", Dictionary.Verbs.Grind);
            AddGrammarRule(Dictionary.Verbs.Grind, EnglishGrammarTokenType.Object);
            // The three Grind rules differ only in the allowed preposition, so the ParsedCommand
            // they produce differs only in IndirectPreposition.
            AddCustomGrammarRule(Dictionary.Verbs.Grind)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Grind)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Grind)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Mix = context.Dictionary.RegisterVerb("mix");
            AddCustomGrammarRule(Dictionary.Verbs.Mix)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Replace = context.Dictionary.RegisterVerb("replace");
            AddGrammarRule(Dictionary.Verbs.Replace, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Fix = context.Dictionary.RegisterVerb("fix");
            AddGrammarRule(Dictionary.Verbs.Fix, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Fix)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            // Pour has no one-object rule, so "pour water" matches no Pour rule; a target after
            // into, onto, in or on is required.
            Dictionary.Verbs.Pour = context.Dictionary.RegisterVerb("pour");
            AddCustomGrammarRule(Dictionary.Verbs.Pour)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Into, Dictionary.Prepositions.Onto, Dictionary.Prepositions.In, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Lubricate = context.Dictionary.RegisterVerb("lubricate");
            AddGrammarRule(Dictionary.Verbs.Lubricate, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Lubricate)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Clean = context.Dictionary.RegisterVerb("clean");
            AddGrammarRule(Dictionary.Verbs.Clean, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Clean)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Search = context.Dictionary.RegisterVerb("search");
            AddGrammarRule(Dictionary.Verbs.Search, EnglishGrammarTokenType.Object);
            // Search takes the preposition before its only object, so "search under bed" stores
            // Under in Preposition.
            AddCustomGrammarRule(Dictionary.Verbs.Search)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Behind, Dictionary.Prepositions.Under, Dictionary.Prepositions.Below, Dictionary.Prepositions.In, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Hide = context.Dictionary.RegisterVerb("hide");
            AddGrammarRule(Dictionary.Verbs.Hide, EnglishGrammarTokenType.Object);
            // Hide takes the preposition after the first object, so "hide coin under rug" stores
            // Under in IndirectPreposition and rug in IndirectObject.
            AddCustomGrammarRule(Dictionary.Verbs.Hide)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Behind, Dictionary.Prepositions.Under, Dictionary.Prepositions.Below, Dictionary.Prepositions.In, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);

            // Sit has an empty rule, so "sit" alone succeeds. "sit down on chair" gives
            // Postposition Down, Preposition On and DirectObject chair.
            Dictionary.Verbs.Sit = context.Dictionary.RegisterVerb("sit");
            AddGrammarRule(Dictionary.Verbs.Sit);
            AddCustomGrammarRule(Dictionary.Verbs.Sit)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In, Dictionary.Prepositions.Into, Dictionary.Prepositions.On, Dictionary.Prepositions.Onto)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Sit)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Down)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In, Dictionary.Prepositions.Into, Dictionary.Prepositions.On, Dictionary.Prepositions.Onto)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Stand = context.Dictionary.RegisterVerb("stand");
            AddGrammarRule(Dictionary.Verbs.Stand);
            // Stand accepts "stand" and "stand up"; the second fills only Postposition, with no
            // object.
            AddCustomGrammarRule(Dictionary.Verbs.Stand)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Up);

            // Lie has rules but none of them is empty, so "lie" typed alone fails in
            // ReturnSingleVerbSentence, unlike "sit".
            Dictionary.Verbs.Lie = context.Dictionary.RegisterVerb("lie");
            AddCustomGrammarRule(Dictionary.Verbs.Lie)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In, Dictionary.Prepositions.Into, Dictionary.Prepositions.On, Dictionary.Prepositions.Onto)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Lie)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Down)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.In, Dictionary.Prepositions.Into, Dictionary.Prepositions.On, Dictionary.Prepositions.Onto)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Hit = context.Dictionary.RegisterVerb("hit");
            context.Dictionary.RegisterVerbAlias("attack", Dictionary.Verbs.Hit);
            context.Dictionary.RegisterVerbAlias("kill", Dictionary.Verbs.Hit);
            context.Dictionary.RegisterVerbAlias("punch", Dictionary.Verbs.Hit);
            AddGrammarRule(Dictionary.Verbs.Hit, EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Hit)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Drink = context.Dictionary.RegisterVerb("drink");
            AddGrammarRule(Dictionary.Verbs.Drink, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Eat = context.Dictionary.RegisterVerb("eat");
            AddGrammarRule(Dictionary.Verbs.Eat, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Steal = context.Dictionary.RegisterVerb("steal");
            AddGrammarRule(Dictionary.Verbs.Steal, EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Touch = context.Dictionary.RegisterVerb("touch");
            context.Dictionary.RegisterVerbAlias("feel", Dictionary.Verbs.Touch);
            AddCustomGrammarRule(Dictionary.Verbs.Touch)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Touch)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Pet = context.Dictionary.RegisterVerb("pet");
            context.Dictionary.RegisterVerbAlias("cuddle", Dictionary.Verbs.Pet);
            context.Dictionary.RegisterVerbAlias("stroke", Dictionary.Verbs.Pet);
            AddCustomGrammarRule(Dictionary.Verbs.Pet)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Pet)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Tie = context.Dictionary.RegisterVerb("tie");
            context.Dictionary.RegisterVerbAlias("bind", Dictionary.Verbs.Tie);
            context.Dictionary.RegisterVerbAlias("lash", Dictionary.Verbs.Tie);
            context.Dictionary.RegisterVerbAlias("knot", Dictionary.Verbs.Tie);
            context.Dictionary.RegisterVerbAlias("fasten", Dictionary.Verbs.Tie);
            AddCustomGrammarRule(Dictionary.Verbs.Tie)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Tie)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.To, Dictionary.Prepositions.Onto)
                .AddToken(EnglishGrammarTokenType.Object);

            // Untie's two-object form uses from instead of with, so "untie rope from post" gives
            // IndirectPreposition From.
            Dictionary.Verbs.Untie = context.Dictionary.RegisterVerb("untie");
            context.Dictionary.RegisterVerbAlias("unfasten", Dictionary.Verbs.Untie);
            context.Dictionary.RegisterVerbAlias("unbind", Dictionary.Verbs.Untie);
            context.Dictionary.RegisterVerbAlias("unlash", Dictionary.Verbs.Untie);
            AddCustomGrammarRule(Dictionary.Verbs.Untie)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Untie)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.From)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Cut = context.Dictionary.RegisterVerb("cut");
            context.Dictionary.RegisterVerbAlias("rip", Dictionary.Verbs.Cut);
            context.Dictionary.RegisterVerbAlias("slice", Dictionary.Verbs.Cut);
            context.Dictionary.RegisterVerbAlias("slit", Dictionary.Verbs.Cut);
            context.Dictionary.RegisterVerbAlias("shear", Dictionary.Verbs.Cut);
            AddCustomGrammarRule(Dictionary.Verbs.Cut)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Cut)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Off)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Cut)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.From)
                .AddToken(EnglishGrammarTokenType.Object);
            // "cut off rope with knife" gives Postposition Off, DirectObject rope,
            // IndirectPreposition With and IndirectObject knife.
            AddCustomGrammarRule(Dictionary.Verbs.Cut)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Off)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With, Dictionary.Prepositions.From)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Climb = context.Dictionary.RegisterVerb("climb");
            AddCustomGrammarRule(Dictionary.Verbs.Climb)
                .AddToken(EnglishGrammarTokenType.Object);
            // One Postposition token allows any of four particles, so "climb up tree" and "climb
            // down tree" match the same rule and differ only in Postposition.
            AddCustomGrammarRule(Dictionary.Verbs.Climb)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Up, Dictionary.Postpositions.Down, Dictionary.Postpositions.In, Dictionary.Postpositions.Out)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Wake = context.Dictionary.RegisterVerb("wake");
            AddCustomGrammarRule(Dictionary.Verbs.Wake)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Wake)
                .AddToken(EnglishGrammarTokenType.Postposition, Dictionary.Postpositions.Up)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Wake)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.With)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Shake = context.Dictionary.RegisterVerb("shake");
            AddCustomGrammarRule(Dictionary.Verbs.Shake)
                .AddToken(EnglishGrammarTokenType.Object);

            // Cast takes either a known object or any word as what is cast, alone or followed by
            // on and a target object; the AnyWord forms let a word that is not a dictionary object
            // be carried in Arg.
            Dictionary.Verbs.Cast = context.Dictionary.RegisterVerb("cast");
            AddGrammarRule(Dictionary.Verbs.Cast, EnglishGrammarTokenType.Object);
            AddGrammarRule(Dictionary.Verbs.Cast, EnglishGrammarTokenType.AnyWord);
            AddCustomGrammarRule(Dictionary.Verbs.Cast)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);
            AddCustomGrammarRule(Dictionary.Verbs.Cast)
                .AddToken(EnglishGrammarTokenType.AnyWord)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Brew = context.Dictionary.RegisterVerb("brew");
            AddGrammarRule(Dictionary.Verbs.Brew, EnglishGrammarTokenType.Object);
            AddGrammarRule(Dictionary.Verbs.Brew, EnglishGrammarTokenType.AnyWord);

            // Spells has only an empty rule, so it parses only when typed alone.
            Dictionary.Verbs.Spells = context.Dictionary.RegisterVerb("spells");
            AddGrammarRule(Dictionary.Verbs.Spells);

            #endregion ChangeState

            #region SetState
            // Left and right are helper words; ParseMatchedWords treats a matched helper like a
            // second verb.
            Dictionary.HelperWords.Left = context.Dictionary.AddHelper("left");
            Dictionary.HelperWords.Right = context.Dictionary.AddHelper("right");

            Dictionary.Verbs.Turn = context.Dictionary.RegisterVerb("turn");
            context.Dictionary.RegisterVerbAlias("switch", Dictionary.Verbs.Turn);
            context.Dictionary.RegisterVerbAlias("rotate", Dictionary.Verbs.Turn);
            AddCustomGrammarRule(Dictionary.Verbs.Turn)
                .AddToken(EnglishGrammarTokenType.Object);
            // On or off may come before or after the object. "turn lamp on" puts On in
            // IndirectPreposition because the object came first, while "turn on lamp" puts it in
            // Preposition.
            AddCustomGrammarRule(Dictionary.Verbs.Turn)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Off, Dictionary.Prepositions.On);
            AddCustomGrammarRule(Dictionary.Verbs.Turn)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.Off, Dictionary.Prepositions.On)
                .AddToken(EnglishGrammarTokenType.Object);
            // Example: "turn dial left to 5" gives DirectObject dial, VerbParameter left and
            // IndirectPreposition To. ApplyRule reads the number as an AnyWord, which
            // ParseMatchedWords puts in Arg.
            AddCustomGrammarRule(Dictionary.Verbs.Turn)
                .AddToken(EnglishGrammarTokenType.Object)
                .AddToken(EnglishGrammarTokenType.Helper, Dictionary.HelperWords.Left, Dictionary.HelperWords.Right)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.To)
                .AddToken(EnglishGrammarTokenType.AnyNumber);

            Dictionary.Verbs.Flip = context.Dictionary.RegisterVerb("flip");
            AddCustomGrammarRule(Dictionary.Verbs.Flip)
                .AddToken(EnglishGrammarTokenType.Object);

            Dictionary.Verbs.Enter = context.Dictionary.RegisterVerb("enter");
            AddCustomGrammarRule(Dictionary.Verbs.Enter)
                .AddToken(EnglishGrammarTokenType.Object);
            // The number form requires on or into between the number and the object; "enter 42"
            // alone matches neither Enter rule.
            AddCustomGrammarRule(Dictionary.Verbs.Enter)
                .AddToken(EnglishGrammarTokenType.AnyNumber)
                .AddToken(EnglishGrammarTokenType.Preposition, Dictionary.Prepositions.On, Dictionary.Prepositions.Into)
                .AddToken(EnglishGrammarTokenType.Object);
            #endregion SetState
        }

        /// <summary>
        /// Adds a rule for the verb whose tokens are just the given types, with no list of allowed
        /// ids per position. Called with no types, it adds the empty rule that lets the verb stand
        /// alone.
        /// </summary>
        private void AddGrammarRule(int verb, params EnglishGrammarTokenType[] tokenTypes)
        {
            grammar.AddRule(verb, tokenTypes);
        }

        /// <summary>
        /// Starts a new rule for the verb and returns it, so the caller can chain AddToken calls.
        /// Each call names a token type and, optionally, the word ids allowed in that position; a
        /// rule with no AddToken calls stays empty, as for exits.
        /// </summary>
        private EnglishGrammarRule AddCustomGrammarRule(int verb, params EnglishGrammarTokenType[] tokenTypes)
        {
            return grammar.AddRuleForVerb(verb);
        }

        /// <summary>
        /// Fails for blank input, when the first kept word has no verb reading, or when no rule
        /// matches or applies; when no rule matches, the failure names the first unknown word if
        /// there is one. Example: in "take the brass lamp", "the" is dropped, leaving groups take,
        /// brass and lamp. The Take object rule matches, and ParseMatchedWords yields Verb Take and
        /// a DirectObject with Adjectives [brass] and Noun lamp.
        /// </summary>
        public ParserResult Parse(GameContext context, string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return ParserResult.Failed();
            }

            // Each entry is one typed word with all its readings. Discardable determiners are
            // already gone, so the list can be shorter than the number of typed words, or empty if
            // only such words were typed.
            var wordsOfSentence = ConvertInputToWords(context, input);

            // Only the first kept word may carry the verb, so "lamp take" fails here even though
            // take is a verb.
            if (wordsOfSentence == null || wordsOfSentence.Count == 0 || wordsOfSentence[0].All(w => w.Type != WordType.Verb))
            {
                return ParserResult.Failed();
            }

            // Single assumes the first group holds exactly one verb reading and throws
            // InvalidOperationException if it holds two.
            Word theVerb = wordsOfSentence[0].Single(w => w.Type == WordType.Verb);

            //Single verb commands like look, go, help...
            if (wordsOfSentence.Count == 1)
            {
                // Other readings of that word, such as the preposition reading of "in", play no
                // part in this case.
                return ReturnSingleVerbSentence(theVerb);
            }
            //Help with parameter
            if (wordsOfSentence.Count == 2 && theVerb.Id == Dictionary.Verbs.Help)
            {
                // Help plus one word bypasses the grammar. The topic is the first reading's base
                // form, so an Unknown word is passed on as a topic as readily as a registered one.
                return ReturnHelpSentence(theVerb, wordsOfSentence[1].FirstOrDefault());
            }

            EnglishGrammarRule rule = grammar.FindMatchingRule(theVerb, wordsOfSentence);
            if (rule == null)
            {
                // Check if any of the words are Unknown, return fail with it
                Word[] unknownWord = wordsOfSentence.FirstOrDefault(w => w.All(ww => ww.Type == WordType.Unknown));
                // Only a group whose every reading is Unknown counts, meaning a word FindAll did
                // not return; its lowercased text is what FailedWithUnknownWord receives.
                if (unknownWord != null)
                {
                    return ParserResult.FailedWithUnknownWord(unknownWord.First().WordBaseForm);
                }
                else
                {
                    return ParserResult.Failed();
                }
            }

            // ApplyRule yields one WordRef per matched position. A WordRef may still carry both a
            // noun and an adjective reading for ParseMatchedWords to resolve, and a null result
            // means the rule could not be applied to these words.
            WordRef[] matchedWords = grammar.ApplyRule(rule, theVerb, wordsOfSentence);
            if (matchedWords == null)
            {
                return ParserResult.Failed();
            }

            return ParseMatchedWords(matchedWords);
        }

        /// <summary>
        /// Every kept word must have a noun or adjective reading. The last word becomes the noun if
        /// it can be one, and every earlier word must be usable as an adjective. Example: "rusty
        /// iron key" gives Adjectives [rusty, iron] and Noun key.
        /// </summary>
        public ParsedObjectReference ParseObject(GameContext context, string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            var wordsOfSentence = ConvertInputToWords(context, input);

            // A word with no noun or adjective reading rejects the whole phrase; this includes an
            // unknown word and a kept determiner such as all.
            if (wordsOfSentence == null || wordsOfSentence.Count == 0 || wordsOfSentence.Any(g => !g.Any(w => w.Type == WordType.Noun || w.Type == WordType.Adjective)))
            {
                return null;
            }

            var returnValue = new ParsedObjectReference();
            for (int index = 0; index < wordsOfSentence.Count; index++)
            {
                Word[] group = wordsOfSentence[index];
                // SingleOrDefault throws if a word has two noun readings or two adjective
                // readings, so each word is expected to be at most one noun and one adjective.
                var noun = group.SingleOrDefault(w => w.Type == WordType.Noun);
                var adj = group.SingleOrDefault(w => w.Type == WordType.Adjective);
                // Before the last word, a word that can be an adjective is read as one.
                if (adj != null && index != wordsOfSentence.Count - 1)
                    noun = null;
                // Too many nouns
                if (noun != null && index != wordsOfSentence.Count - 1)
                {
                    // For example, "key ring" where key is only a noun returns null rather than
                    // choosing one of the two nouns.
                    return null;
                }

                // For the last word a noun reading wins over an adjective reading, so "orange"
                // alone, if it is both, gives Noun orange and no adjectives; a last word that is
                // only an adjective leaves Noun unset.
                if (noun != null)
                {
                    returnValue.Noun = noun.Id;
                }
                else if (adj != null)
                {
                    returnValue.Adjectives.Add(adj.Id);
                }
            }

            // If there were no adjectives or nouns
            if (returnValue.Adjectives.Count == 0 && !returnValue.Noun.HasValue)
            {
                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Builds a successful help command; for an Unknown word, HelpTopic is the lowercased text
        /// as typed.
        /// </summary>
        private ParserResult ReturnHelpSentence(Word theverb, Word word)
        {
            return ParserResult.Success(new ParsedCommand() { Verb = theverb.Id, HelpTopic = word.WordBaseForm });
        }

        /// <summary>
        /// Trims, lowercases and splits on spaces and tabs, so "  Take   LAMP " gives the parts
        /// take and lamp. Each part becomes one group holding all its dictionary readings, or a
        /// single Unknown reading that holds the text when FindAll returns none.
        /// </summary>
        private static List<Word[]> ConvertInputToWords(GameContext context, string input)
        {
            string[] parts = input.Trim().ToLower().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            var wordsOfSentence = new List<Word[]>();
            foreach (string part in parts)
            {
                Word[] words = context.Dictionary.FindAll(part);
                if (words.Length == 0)
                {
                    // Giving unknown text a reading keeps the word in its place in the sentence,
                    // and its WordBaseForm is what Parse reports when no rule matches.
                    words = new Word[] { new Word() { Type = WordType.Unknown, WordBaseForm = part } };
                }

                // Only discardable determiner readings are removed. A word that is also something
                // else keeps its other readings, and all and everything survive because they were
                // registered as not discardable.
                words = words.Where(w => w.Type != WordType.Determiner || !w.IsDiscardable).ToArray();
                if (words.Length == 0)
                {
                    // A word that was only a discardable determiner leaves no group at all.
                    continue;
                }

                wordsOfSentence.Add(words);
            }

            return wordsOfSentence;
        }

        /// <summary>
        /// Walks the matched words left to right and sorts each into a ParsedCommand field.
        /// Position decides direct versus indirect: the first run of object words is DirectObject
        /// and any later run is IndirectObject. Likewise, a preposition is Preposition before the
        /// direct slot is taken and IndirectPreposition after it.
        /// </summary>
        private static ParserResult ParseMatchedWords(WordRef[] matchedWords)
        {
            ParsedCommand returnvalue = new ParsedCommand();
            // Set by a non-numeric AnyWord. The next non-object word then marks the direct slot as
            // taken, so a following preposition and object go to the indirect fields.
            bool argIsDirectObject = false;
            // True once the direct-object slot is filled or treated as filled; it is never reset
            // to false.
            bool hasDirectObject = false;

            for (int i = 0; i < matchedWords.Length; i++)
            {
                WordRef words = matchedWords[i];
                // Only the first verb is the command's verb; a later one ("go north") falls through
                // to VerbParameter.
                if (words.IsSingle && words.Word.Type == WordType.Verb && returnvalue.Verb == ParserDictionary.InvalidWord)
                {
                    // Relies on a new ParsedCommand starting with Verb equal to
                    // ParserDictionary.InvalidWord, so only the first single verb reading is
                    // stored here.
                    returnvalue.Verb = words.Word.Id;
                    continue;
                }
                else if (words.HasType(WordType.Noun) || words.HasType(WordType.Adjective))
                {
                    ParsedObjectReferences refs = null;
                    int start = i;
                    // Advances i over the whole run of noun or adjective words, so "take small
                    // brass key" builds one reference from small, brass and key; the for loop's
                    // i++ then moves past the run.
                    while (i + 1 < matchedWords.Length &&
                        (matchedWords[i + 1].HasType(WordType.Noun) || matchedWords[i + 1].HasType(WordType.Adjective)))
                    { i++; };
                    // Only the run's last word decides between one reference and two. If it has a
                    // single reading, each word in the run counts as an adjective when it has an
                    // adjective reading and as the noun otherwise.
                    if (matchedWords[i].IsSingle)
                    {
                        var obj = new ParsedObjectReference();
                        for (int p = start; p <= i; p++)
                        {
                            if (matchedWords[p].HasType(WordType.Adjective))
                            {
                                obj.Adjectives.Add(matchedWords[p].OfType(WordType.Adjective).Id);
                            }
                            else
                            {
                                // If a run holds several noun-only words, the last one wins, since
                                // each assignment overwrites Noun.
                                obj.Noun = matchedWords[p].OfType(WordType.Noun).Id;
                            }
                        }

                        refs = new ParsedObjectReferences()
                        {
                            References = new[] { obj }
                        };
                    }
                    else
                    {
                        // Duo, when a noun or adjective can be parsed multiple ways
                        var firstObj = new ParsedObjectReference();
                        // Example: in "take orange", with orange both noun and adjective, firstObj
                        // gets Noun orange and alternateObj gets Adjectives [orange]. The first
                        // reading is the thing called orange, the second some unnamed thing that
                        // is orange, and firstObj comes first in References.
                        var alternateObj = new ParsedObjectReference();
                        for (int p = start; p <= i; p++)
                        {
                            if (matchedWords[p].HasType(WordType.Noun))
                            {
                                // A word with a noun reading sets firstObj's noun; if it is also
                                // an adjective, it is added to alternateObj's adjectives only, so
                                // alternateObj never gets a Noun.
                                firstObj.Noun = matchedWords[p].OfType(WordType.Noun).Id;
                                if (matchedWords[p].HasType(WordType.Adjective))
                                {
                                    int a = matchedWords[p].OfType(WordType.Adjective).Id;
                                    alternateObj.Adjectives.Add(a);
                                }
                            }
                            else if (matchedWords[p].HasType(WordType.Adjective))
                            {
                                // An adjective-only word describes the object under both readings.
                                int a = matchedWords[p].OfType(WordType.Adjective).Id;
                                alternateObj.Adjectives.Add(a);
                                firstObj.Adjectives.Add(a);
                            }
                        }

                        refs = new ParsedObjectReferences()
                        {
                            References = new[] { firstObj, alternateObj }
                        };
                    }

                    // The first object run fills DirectObject. Every later run overwrites
                    // IndirectObject, so with three runs only the last would be kept.
                    if (!hasDirectObject)
                    {
                        returnvalue.DirectObject = refs;
                        hasDirectObject = true;
                    }
                    else
                    {
                        returnvalue.IndirectObject = refs;
                    }

                    continue;
                }
                else
                {
                    if (!words.IsSingle)
                    {
                        throw new System.NotSupportedException("WordRef cannot be Duo for other than noun and adjective!");
                    }

                    // This runs for the word after a non-numeric free argument, usually the
                    // preposition in "cast zap on troll". It closes the direct slot before the
                    // preposition branch below runs, so that preposition is stored as
                    // IndirectPreposition.
                    if (argIsDirectObject)
                    {
                        argIsDirectObject = false;
                        hasDirectObject = true;
                    }
                }

                // In "look under bed" no object precedes under, so it becomes Preposition; in "put
                // key under mat" it becomes IndirectPreposition.
                if (words.Word.Type == WordType.Preposition)
                {
                    if (hasDirectObject)
                    {
                        returnvalue.IndirectPreposition = words.Word.Id;
                    }
                    else
                    {
                        returnvalue.Preposition = words.Word.Id;
                    }
                }
                else if (words.Word.Type == WordType.Postposition)
                {
                    // A later postposition would overwrite an earlier one; none of the rules in
                    // Initialize has more than one postposition.
                    returnvalue.Postposition = words.Word.Id;
                }
                else if (words.Word.Type == WordType.HelperWord || words.Word.Type == WordType.Verb)
                {
                    // Helper words and any verb after the first share VerbParameter, so the
                    // direction in "go north" and the left in "turn dial left to 5" land in the
                    // same field.
                    returnvalue.VerbParameter = words.Word.Id;
                }
                else if (words.Word.Type == WordType.AnyWord)
                {
                    returnvalue.Arg = words.Word.WordBaseForm;
                    // A word before a preposition stands where the direct object would, so the
                    // object after it is indirect ("cast zap on troll"); a number does not ("enter
                    // 42 on keypad").
                    argIsDirectObject = !int.TryParse(returnvalue.Arg, out _);
                }
                else if (words.Word.Type == WordType.Determiner)
                {
                    // Reached for "take all" and "take everything"; discardable determiners never
                    // arrive here because ConvertInputToWords removed them.
                    returnvalue.Determiner = words.Word.Id;
                }
                else
                {
                    // Any reading type without a branch here throws rather than being dropped
                    // silently; a matched number arrives as AnyWord.
                    throw new System.NotSupportedException();
                }
            }

            // Success is returned whichever fields were filled, including a command with no object
            // such as "take all".
            return ParserResult.Success(returnvalue);
        }

        /// <summary>
        /// A verb typed alone succeeds if it has no rules or one of its rules has no tokens;
        /// otherwise the bare verb fails.
        /// </summary>
        private ParserResult ReturnSingleVerbSentence(Word theverb)
        {
            if (grammar.HasEmptyRule(theverb))
            {
                // The command carries only the verb; for a direction typed alone this is the
                // direction's own id, not Go with a VerbParameter.
                return ParserResult.Success(new ParsedCommand() { Verb = theverb.Id });
            }

            return ParserResult.Failed();
        }
    }
}
