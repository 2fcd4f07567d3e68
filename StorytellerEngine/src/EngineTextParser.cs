/*
 * Turns each line of player text into game actions, routing it by the current parse mode: normal
 * commands, a reply to a "which do you mean" question, a numbered dialog choice, a yes/no answer,
 * or a bare Enter press. A normal command is parsed by the context's parser, and its direct and
 * indirect object phrases are resolved to items the player can reach. The resulting command
 * context is offered first to the targeted object, then to the player, then to the system
 * commands. When a phrase matches several items, the parsed command is stored and the mode
 * switched, so the next reply is merged into it and the whole command runs again. Commands that
 * count as a player action advance the turn, update the engine and may autosave. The parse mode,
 * the stored command and the callbacks are shared state that WaitForYesNo, WaitForEnter and the
 * mode setters change between inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using StorytellerEngine.Events;
using StorytellerEngine.Filters;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.Services;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;

namespace StorytellerEngine;

public class EngineTextParser
{
    #region Variables

    private readonly Engine engine;
    private readonly IDebugService debug;
    /// <summary>
    /// Persists across calls and decides which parse method ProcessInput hands the next input to.
    /// </summary>
    private EngineParseMode _parseMode;
    private VerbFilters verbFilters;
    private IndirectObjectFilters indirectObjectsFilters;
    /// <summary>
    /// Set by WaitForYesNo and invoked only by ParseYesNo when the answer counts as yes.
    /// </summary>
    internal Action YesAction;
    internal Action ReturnAction;
    /// <summary>
    /// Holds the last input that did not parse as "again", kept even when that input failed to
    /// parse, so "again" repeats it.
    /// </summary>
    private string lastInput;

    /// <summary>
    /// Shared empty result returned when no object reference matches anything.
    /// </summary>
    private static readonly Item[] EmptyItems = new Item[0];

    #endregion

    #region Events

    /// <summary>
    /// Raised for every input that passes the blank check, before it is routed by mode.
    /// </summary>
    public event Action<string> InputReceived;

    #endregion

    #region Properties

    public SystemCommands SystemCommands { get; }
    /// <summary>
    /// The command waiting for disambiguation; set by HandleMultipleObjects and cleared by
    /// SetNormalParseMode.
    /// </summary>
    public ParsedCommand PreviousParsedCommand { get; private set; }

    private GameContext Context => engine.Context;

    internal EngineParseMode ParseMode
    {
        get => _parseMode;
        set => _parseMode = value;
    }

    #endregion

    #region Constructor

    public EngineTextParser(Engine engine, IDebugService debug)
    {
        this.engine = engine;
        this.debug = debug;
        this.verbFilters = new();
        this.indirectObjectsFilters = new();

        this.SystemCommands = new SystemCommands(this.engine);
    }

    #endregion

    #region Primary entry point

    /// <summary>
    /// Processes text entered by the player.
    /// </summary>
    public void ProcessInput(string input)
    {
        try
        {
            // Blank lines are ignored except when waiting for Enter, where an empty line is
            // exactly the expected input.
            if (string.IsNullOrWhiteSpace(input) && ParseMode != EngineParseMode.WaitForReturn)
                return;

            debug?.OnParseCommand(input);

            InputReceived?.Invoke(input);

            switch (ParseMode)
            {
                case EngineParseMode.Normal:
                    ParsePlayerInput(input);
                    break;
                case EngineParseMode.MultiTargetObject:
                case EngineParseMode.MultiTargetIndirectObject:
                    ParseMultiTargetCorrection(input);
                    break;
                case EngineParseMode.Dialog:
                    ParseDialogInput(input);
                    break;
                case EngineParseMode.YesNo:
                    ParseYesNo(input);
                    break;
                case EngineParseMode.WaitForReturn:
                    // The mode is reset before the callback runs, so a callback that waits again
                    // or starts a dialog keeps the mode it sets.
                    ParseMode = EngineParseMode.Normal;
                    ReturnAction();
                    break;
            }
        }
        catch (Exception ex)
        {
            // The error text is shown only when a debug service exists; the exception is rethrown
            // either way.
            if (debug != null)
            {
                debug.OnException("Unhandled exception", ex);
                engine.Say("{red}An unhandled error occured. Could you please send error logs to support@storyteller.example - thank you!{}");
            }
            throw;
        }
        finally
        {
            // This runs even when an exception is rethrown. No prompt is shown while a dialog
            // runs, while waiting for Enter, or once the engine has stopped; a pending question
            // gets the question prompt instead.
            if (engine.IsEngineRunning && ParseMode != EngineParseMode.Dialog)
            {
                if (ParseMode == EngineParseMode.YesNo)
                {
                    engine.Screen.ShowQuestionPrompt();
                }
                else if (ParseMode != EngineParseMode.WaitForReturn)
                {
                    engine.Screen.ShowPrompt();
                }
            }
        }
    }

    #endregion

    #region Multi-target correction

    private void ParseMultiTargetCorrection(string input)
    {
        // The reply is parsed as an object phrase only; a non-null result means the player named
        // an object, such as "the red one".
        var result = Context.Parser.ParseObject(Context, input);

        if (result != null)
        {
            // The mode set by HandleMultipleObjects tells which ambiguous phrase the reply
            // refines.
            if (ParseMode == EngineParseMode.MultiTargetObject)
                PreviousParsedCommand.DirectObject.Merge(result);
            else
                PreviousParsedCommand.IndirectObject.Merge(result);

            // The reference is taken before SetNormalParseMode clears PreviousParsedCommand.
            var command = PreviousParsedCommand;

            SetNormalParseMode();

            ProcessParsedCommand(command);
        }
        else
        {
            // A new command that started a dialog or asked a question keeps its mode.
            if (ParsePlayerInput(input) && ParseMode is EngineParseMode.MultiTargetObject or EngineParseMode.MultiTargetIndirectObject)
                SetNormalParseMode();
        }
    }

    #endregion

    #region Parse player input

    private bool ParsePlayerInput(string input)
    {
        var result = Context.Parser.Parse(Context, input);

        // "again" runs the last other command once more, as if it were typed again.
        if (result.IsSuccess && result.Command.Verb == Verbs.Again)
        {
            // lastInput is assigned only after this branch, so an "again" input is never stored
            // and the replay does not repeat itself.
            if (lastInput != null)
                return ParsePlayerInput(lastInput);

            Say("There is nothing to repeat.");
            return false;
        }

        // Stored before the success check, so a failed command is also what "again" repeats.
        lastInput = input;

        // A verb parsed as InvalidWord is reported the same way as a failed parse.
        if (!result.IsSuccess || result.Command.Verb == ParserDictionary.InvalidWord)
        {
            if (result.Code == ParserResultCode.UnrecognizedWord)
                Say($"I do not understand what you mean by '{result.UnknownWord}'.");
            else
                Say("I did not understand that.");

            return false;
        }

        return ProcessParsedCommand(result.Command);
    }

    private bool ProcessParsedCommand(ParsedCommand parsedCommand)
    {
        // A determiner, when present, takes the place of the verb parameter.
        CommandContext commandContext = new CommandContext()
        {
            Verb = parsedCommand.Verb,
            VerbParameter = parsedCommand.Determiner ?? parsedCommand.VerbParameter,
            Postposition = parsedCommand.Postposition,
            HelpTopic = parsedCommand.HelpTopic,
            Argument = parsedCommand.Arg
        };

        /* Check we have an object, if noun is in prepositional phrase */
        if (parsedCommand.Preposition != null)
        {
            // A preposition with no valid direct object is rejected before any lookup.
            if (parsedCommand.DirectObject?.IsValid != true)
            {
                Say("I don't really get what you want to do.");
                return false;
            }
        }

        /* Load preposition */
        if (parsedCommand.Preposition != null)
        {
            if (parsedCommand.DirectObject?.IsValid == true)
            {
                commandContext.Preposition = parsedCommand.Preposition.Value;
            }
        }

        if (parsedCommand.DirectObject?.IsValid == true)
        {
            Item[] foundObjects = FindObjects(parsedCommand.DirectObject);

            // Verb filters run only when more than one item matches, so a single match is never
            // filtered away.
            if (foundObjects.Length > 1)
            {
                foundObjects = verbFilters.Filter(commandContext.Verb, foundObjects);

                if (foundObjects.Length == 0)
                {
                    // No message is said here, but a turn still passes.
                    AfterPlayerAction();
                    return false;
                }
            }

            if (foundObjects.Length == 0)
            {
                // Nothing is reachable, so every game object is searched only to choose the
                // message; for example, if every match is a Spell, the player is told they do not
                // know it.
                var items = FindFromAnywhere(parsedCommand.DirectObject);

                if (items.Length > 0 && items.All(x => x is Spell))
                    Say("You have no knowledge on how to use that particular spell.");
                else if (items.Length > 0 && items.All(x => x is ActorAbility))
                    Say("You don't know how to use that ability.");
                else
                    Say("I don't see that here.");

                AfterPlayerAction();
                return false;
            }

            if (foundObjects.Length > 1)
            {
                HandleMultipleObjects(foundObjects, parsedCommand, false);
                // False tells ParseMultiTargetCorrection not to reset the mode, so the question
                // stays open for the next input.
                return false;
            }

            commandContext.Object = foundObjects[0];
        }

        if (parsedCommand.IndirectPreposition != null)
        {
            // The indirect preposition is kept even when no valid indirect object follows it.
            commandContext.IndirectPreposition = parsedCommand.IndirectPreposition;

            if (parsedCommand.IndirectObject?.IsValid == true)
            {
                Item[] foundIndirectObjects = FindObjects(parsedCommand.IndirectObject);
                // Unlike direct objects, indirect objects are always filtered, even a single
                // match, using both the verb and the preposition.
                foundIndirectObjects = indirectObjectsFilters.Filter(parsedCommand.Verb, parsedCommand.IndirectPreposition.Value, foundIndirectObjects);

                if (foundIndirectObjects.Length == 0)
                {
                    Say("I don't see that here.");
                    AfterPlayerAction();
                    return false;
                }

                if (foundIndirectObjects.Length > 1)
                {
                    HandleMultipleObjects(foundIndirectObjects, parsedCommand, true);
                    return false;
                }

                commandContext.IndirectObject = foundIndirectObjects[0];
            }
        }

        CommandExecutionResult result = ExecuteCommand(parsedCommand, commandContext);

        // Only results that count as a player action and do not skip the update advance the turn;
        // system commands and failures do not.
        if (!result.SkipUpdateFrame && result.WasPlayerActionExecuted)
            AfterPlayerAction();

        // True means the input was handled without a pending ambiguity, even if the command itself
        // failed.
        return true;
    }

    internal void AfterPlayerAction()
    {
        // No turn passes while a dialog is active, including one that the command just started.
        if (ParseMode == EngineParseMode.Dialog)
            return;

        // The turn counter is raised before the engine update, so the update sees the new turn.
        Context.GameState.CurrentTurn++;

        engine.Update();

        if (engine.Settings.AutoSave && engine.IsGameRunning)
            engine.MakeAutoSave();
    }

    /// <summary>
    /// Executes a system, player or object command.
    /// </summary>
    /// <param name="parsedCommand">Parsed command</param>
    /// <param name="commandctx">Command context</param>
    /// <returns>Result describing whether the command was executed and whether it counts as a player action.</returns>
    private CommandExecutionResult ExecuteCommand(ParsedCommand parsedCommand, CommandContext commandctx)
    {
        // With a target object, only that object handles the command; the player and system
        // handlers are not tried. OnBeforeInteract can veto it without a message.
        if (commandctx.Object != null)
        {
            // Handle interaction with the targeted object

            if (!Context.Game.OnBeforeInteract(commandctx.Object))
                return CommandExecutionResult.CreateFailure();

            bool result = commandctx.Object.HandleCommand(commandctx);
            if (!result)
            {
                Say("You cannot do that.");
                return CommandExecutionResult.CreateFailure();
            }

            return CommandExecutionResult.CreateSuccess();
        }
        else if (commandctx.Verb == Verbs.Take)
        {
            // Handle system command for taking all objects
            if (commandctx.VerbParameter == HelperWords.All || commandctx.VerbParameter == HelperWords.Everything)
            {
                // "Take all" or "take everything" with no object still asks OnBeforeInteract,
                // passing null, before the player handles it.
                if (!Context.Game.OnBeforeInteract(null))
                    return CommandExecutionResult.CreateFailure();
            }
        }

        // The player gets the command first; system commands are tried only when the player does
        // not handle it.
        bool executed = Context.GameState.Player.HandleCommand(commandctx);
        if (executed)
            return CommandExecutionResult.CreateSuccess();

        /* System command only? try executing */
        if (this.SystemCommands.Execute(parsedCommand.Verb, commandctx))
            return CommandExecutionResult.CreateSuccessfulSystemCommand();

        Say("Something is not quite right.");
        return CommandExecutionResult.CreateFailure();
    }

    /// <summary>
    /// Handles case where the input text is ambigious, with multiple available objects.
    /// </summary>
    /// <param name="parsedCommand"></param>
    private void HandleMultipleObjects(Item[] foundObjects, ParsedCommand parsedCommand, bool isIndirectObject)
    {
        // For lamp, key and box this joins "lamp, the key", giving "Which do you mean, the lamp,
        // the key or the box?".
        string found = string.Join(", the ", foundObjects.Take(foundObjects.Length - 1).Select(t => t.ShortDescription));

        Say($"Which do you mean, the {found} or the {foundObjects[foundObjects.Length - 1].ShortDescription}?");

        // Stores the command and the mode so that the next input goes to
        // ParseMultiTargetCorrection.
        PreviousParsedCommand = parsedCommand;
        ParseMode = isIndirectObject ? EngineParseMode.MultiTargetIndirectObject : EngineParseMode.MultiTargetObject;
    }

    /// <summary>
    /// Finds items the player currently has access to, based on the passed in parsed object reference.
    /// 
    /// Search order
    ///     1) Player inventory
    ///     2) The current room
    ///     3) Items in the current room
    ///     4) Common items
    /// </summary>
    /// <param name="objectRefs">Object reference to find</param>
    /// <returns>List of objects matching the object reference</returns>
    private Item[] FindObjects(ParsedObjectReferences objectRefs)
    {
        // References are tried in order, and the first one with any match wins; later ones are
        // ignored.
        foreach (var objectRef in objectRefs.References)
        {
            // A reference without a noun is searched as InvalidWord.
            Item[] foundObjects = FindObjects(objectRef.Noun ?? ParserDictionary.InvalidWord, objectRef.Adjectives);

            if (foundObjects?.Length > 0)
                return foundObjects;
        }

        return EmptyItems;
    }

    private Item[] FindObjects(int noun, IEnumerable<int> adjectives)
    {
        List<Item> otherTargets = new();

        var player = Context.GameState.Player;

        // Player's inventory
        IEnumerable<Item> playerItems = FindContainedObjects(player, noun, adjectives);

        // Room
        FindLocationTargets(noun, adjectives, otherTargets, player);

        // In the room
        IEnumerable<Item> roomItems = FindContainedObjects(player.Location, noun, adjectives);

        // Combine results
        Item[] foundItems = playerItems.Union(roomItems).Union(otherTargets).ToArray();

        // Union drops duplicates across the three sources. Common items are searched only when
        // nothing reachable matched, so a real item hides a common one with the same words.
        if (foundItems.Length > 0)
            return foundItems;

        // Common items
        IEnumerable<Item> commonTargets = FindCommonTargets(player.Location, noun, adjectives);

        return commonTargets.ToArray();
    }

    private void FindLocationTargets(int noun, IEnumerable<int> adjectives, List<Item> otherTargets, PlayerActor player)
    {
        var location = player.Location;
        // The current room is itself a candidate when its words match.
        if (location != null && location.Matches(noun, adjectives))
        {
            otherTargets.Add(location);
        }
    }

    private Item[] FindFromAnywhere(ParsedObjectReferences objectRefs)
    {
        foreach (var objectRef in objectRefs.References)
        {
            var foundObjects = FindFromAnywhere(objectRef.Noun ?? ParserDictionary.InvalidWord, objectRef.Adjectives).ToArray();

            if (foundObjects?.Length > 0)
                return foundObjects;
        }

        return EmptyItems;
    }

    /// <summary>
    /// Scans every game object regardless of where it is or whether it can be seen.
    /// </summary>
    private IEnumerable<Item> FindFromAnywhere(int noun, List<int> adjectives)
    {
        foreach (var obj in Context.GameState.AllGameObjects.Values)
        {
            if (obj.Matches(noun, adjectives))
                yield return obj;
        }
    }

    private IEnumerable<Item> FindCommonTargets(Container location, int noun, IEnumerable<int> adjectives)
    {
        // If room is dark, you cannot see the common items inside them, unless the room has light
        if (location.HasFlag(ItemFlags.Dark) && !location.HasState(ItemState.LightsOn))
            yield break;

        // Outside is checked before Inside; a location with neither flag offers no common items.
        List<Item> commonItems = null;

        if (location.HasFlag(ItemFlags.Outside))
            commonItems = Context.GameState.CommonItems[ItemFlags.Outside];
        else if (location.HasFlag(ItemFlags.Inside))
            commonItems = Context.GameState.CommonItems[ItemFlags.Inside];

        if (commonItems == null)
            yield break;

        if (commonItems.Count == 0)
            yield break;

        foreach (var item in commonItems)
        {
            if (item.Matches(noun, adjectives))
                yield return item;
        }
    }

    private IEnumerable<Item> FindContainedObjects(Container container, int noun, IEnumerable<int> adjectives)
    {
        // A container with no contents list yields nothing.
        if (container.Contents == null)
            yield break;

        foreach (var item in container.Contents)
        {
            // A hidden item is skipped together with everything inside it.
            if (!container.CanSeeContent(item))
                continue;

            if (item.Matches(noun, adjectives))
                yield return item;

            // Nested containers are searched recursively, each level applying its own visibility
            // rule; a matching container is returned and its contents are searched too.
            if (item is Container innerContainer)
            {
                var results = FindContainedObjects(innerContainer, noun, adjectives);
                foreach (var result in results)
                    yield return result;
            }
        }
    }

    #endregion

    #region Dialog input

    private void ParseDialogInput(string input)
    {
        // Text that is not a number, or a selection the dialog rejects, gets the reminder, and
        // dialog mode stays on.
        if (int.TryParse(input, out int number))
        {
            if (engine.CurrentDialog.ProcessSelection(number))
            {
                engine.RunDialog();
                return;
            }
        }

        Say("Please select a number from the selection presented.");
    }

    #endregion

    #region Yes or no input

    private void ParseYesNo(string input)
    {
        // Any answer other than these four lowercase forms counts as no. Either way the mode goes
        // back to Normal first, so a callback that asks again or starts a dialog keeps its mode.
        ParseMode = EngineParseMode.Normal;
        // Trimming and lowering first means " YES " counts as yes.
        if (new string[] {"yes", "ye", "yeah", "y"}.Contains(input.Trim().ToLower()))
            YesAction();
        else
            engine.Say("As you wish.");
    }

    #endregion

    #region Other

    /// <summary>
    /// Unlike SetNormalMode, this also drops the command that was waiting for disambiguation.
    /// </summary>
    private void SetNormalParseMode()
    {
        ParseMode = EngineParseMode.Normal;
        PreviousParsedCommand = null;
    }


    #endregion

    #region Public methods to wait for a return key input

    /// <summary>
    /// Takes effect from the next input; called during processing, it makes the finally block show
    /// the question prompt.
    /// </summary>
    public void WaitForYesNo(Action onYes)
    {
        ParseMode = EngineParseMode.YesNo;
        this.YesAction = onYes;
    }

    /// <summary>
    /// The next input, even a blank one, runs onEnter, and no prompt is shown while waiting.
    /// </summary>
    public void WaitForEnter(Action onEnter)
    {
        ParseMode = EngineParseMode.WaitForReturn;
        this.ReturnAction = onEnter;
    }


    #endregion

    #region Public methods

    /// <summary>
    /// In this mode no prompt is shown and AfterPlayerAction passes no turn.
    /// </summary>
    public void SetDialogMode()
    {
        this.ParseMode = EngineParseMode.Dialog;
    }

    public void SetNormalMode()
    {
        this.ParseMode = EngineParseMode.Normal;
    }

    #endregion

    #region Private methods

    void Say(string str = "") => engine.Say(str);

    #endregion

    #region Helper classes

    /// <summary>
    /// ProcessParsedCommand reads only WasPlayerActionExecuted and SkipUpdateFrame to decide
    /// whether a turn passes.
    /// </summary>
    public class CommandExecutionResult
    {
        public bool Success { get; set; }
        public bool WasPlayerActionExecuted { get; set; }
        public bool SkipUpdateFrame { get; set; }

        /// <summary>
        /// Creates a command execution result for when the action was not parsed.
        /// </summary>
        public static CommandExecutionResult CreateFailure()
        {
            // All flags false, so no turn passes.
            return new CommandExecutionResult();
        }

        /// <summary>
        /// Creates a command execution result for when the action was parsed and executed.
        /// </summary>
        /// <returns>CommandExecutionResult object.</returns>
        public static CommandExecutionResult CreateSuccess()
        {
            return new CommandExecutionResult()
            {
                Success = true,
                WasPlayerActionExecuted = true
            };
        }

        /// <summary>
        /// Creates a command execution result for when the action was a system command executed successfully.
        /// </summary>
        /// <returns>CommandExecutionResult object.</returns>
        public static CommandExecutionResult CreateSuccessfulSystemCommand()
        {
            // Success without a player action, so a system command never advances the turn.
            return new CommandExecutionResult()
            {
                Success = true,
                WasPlayerActionExecuted = false,
                SkipUpdateFrame = true
            };
        }
    }

    #endregion
}
