/*
 * Runs a text adventure. It binds the game library and the screen, storage, UI and debug services
 * to the shared GameContext, then builds the world. Players can start, restore, save or auto-save
 * a game, and saves are stored as UTF-8 JSON through the storage service. Player input goes
 * through the text parser only while the engine is running, and Update lets idle actors in the
 * player's room act. Conversations run through a dialog runner, with the parser switched into
 * dialog mode. Achievement progress lives in its own file, apart from save games, so it is
 * reloaded on every reset and outlasts restarts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using StorytellerEngine.Dialog;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Parser;
using StorytellerEngine.Services;

// ReSharper disable once CheckNamespace
namespace StorytellerEngine
{
    public class Engine : CommandHandler
    {
        /// <summary>
        /// The @ characters are not word characters, so IsValidSaveName never accepts this name.
        /// </summary>
        internal const string AutoSaveGame = "@auto@";
        internal const string AutoSaveGameWithExtension = AutoSaveGame + ".sav";
        /// <summary>
        /// Kept apart from the .sav files so achievements outlast a restart or restore; see
        /// SaveAchievementProgress and RestoreAchievementProgress.
        /// </summary>
        internal const string AchievementsFile = "achievements.dat";

        /// <summary>
        /// Any state other than None lets input and updates through, so the Ended state still
        /// reaches the parser, for example to wait for Enter in TheEnd. IsGameRunning is stricter
        /// and is true only in Running.
        /// </summary>
        public bool IsEngineRunning => State != EngineState.None;
        public bool IsGameRunning => State == EngineState.Running;

        public GameContext Context { get; }
        public EngineState State { get; internal set; } = EngineState.Running;
        /// <summary>
        /// AutoSave only controls whether RemoveAutoSave deletes the auto-save file. MakeAutoSave
        /// writes the file whatever this setting is.
        /// </summary>
        public EngineSettings Settings { get; } = new EngineSettings();

        internal IScreenService Screen { get; }
        internal IStorageService Storage { get; }
        internal IUIIntegrationService UIIntegration { get; }
        /// <summary>
        /// Null until the first StartDialog; every StartDialog replaces it with a new runner.
        /// </summary>
        internal EngineDialogRunner CurrentDialog { get; private set; }
        internal EngineTextParser Parser { get; }

        /// <summary>
        /// May be null, and each use in this class goes through ?., so the engine runs without a
        /// debug service.
        /// </summary>
        private readonly IDebugService debug;

        /// <summary>
        /// Keyed by topic name, with the empty key holding the general help text. Some keys hold a
        /// value of the form "=name", where name is another key in this dictionary, for example
        /// "move" holds "=movement".
        /// </summary>
        public IDictionary<string, string> HelpTopics { get; } = new Dictionary<string, string>
        {
            [""] =
@"# Help

					This is a classic text adventure game where you interact 
                    with the game using text commands (also called parser-based game).
					While there are many commands that the game will understand, you can get by using
					only a handful of them. Don't be afraid to experiment, the game was designed so
					that you wouldn't be able to get stuck or get killed :-)

                    To move around, use movement commands: {yellow}north{} or {yellow}southwest{} or maybe
                    {yellow}up{} or {yellow}down{} if there are stairs. You can
                    also just type {yellow}n{} or {yellow}sw{} respectively.
					Type {yellow}help movement{} to learn more!

                    You can interact with things using the following verbs: {yellow}open, close, unlock,
                    push, pull, use, take, drop, give{} - see further topics below.
					Type {yellow}help inventory{} or {yellow}help interactions{} for more information.

                    To check your inventory type {yellow}inventory{} or just {yellow}i{}.

					There are many verbs that you might encounter or come across as you explore.
					The text will
					refer to verbs you can use in {yellow}yellow{} inside the descriptions. Feel free to also
					just experiment on your own.

					Type {yellow}score{} to see your score
					and {yellow}about{} to see information about the game. 

					You can {yellow}save{} or {yellow}load{} your game. For more information on save game
					management, type {yellow}help saveload{}!

                    Further help topics are available by typing: {yellow}help topic{} where topic is something you
                    want to know more about.

					Available topics: {cyan}look, movement, inventory, interactions,  
                    talking, waiting, shortcuts, saveload, exits{}


                    Have fun!",
            ["move"] = "=movement",
            ["movement"] =
@"# Moving around

Movement in the game is done using the 8 directions of the compass
					- which are: {yellow}north, northeast, east, southeast, south, southwest, west, northwest{} and of
					course the shorter versions, {yellow}n, ne, e, se, s, sw, w, nw{}

					You can also use (in certain places) {yellow}up, down, in, out{} - the text will guide you
					on which one to use.

					Type {yellow}exits{} to see a list of visible exits. You can
					also {yellow}enter something{}, like a door or a building if you call it by name.

					Your way may be blocked - by a door, person or other thing. You will need to solve the
					situation to go that way.

					Examine other help topics: {cyan}interactions{} and {cyan}talking{} for further information.",
            ["wait"] = "=waiting",
            ["waiting"] =
@"# Waiting

To wait a turn, use the {yellow}wait{} or {yellow}z{} command.
					This will do nothing just pass
					the time. You can use this command to wait for something to happen.

					Time also passes if you do something.",
            ["interactions"] =
@"# Interacting with the environment

When you find something of interest, be sure to {yellow}look at the object{} or
					{yellow}examine the thing{} to take a closer look. Sometimes you will need to {yellow}read the object{}
					in order to gain some information. Sometimes things are closed, and you need to {yellow}open the object{}
					or even find a key and {yellow}unlock the object with the key{}

					When you see an item or location called out - either at the end of the description of the 
                    room or embedded inside the description of an item - you can always {yellow}examine{} it or 
                    {yellow}look at{} it. If you just type {yellow}look{} without anything else, it will
                    display the room description again.

					Some objects might not reveal their secrets right away. Remember to also {yellow}look behind{} or {yellow}look under{} some objects, if it makes sense to do so.

                   	If you think the object might be of use, you can try to {yellow}take the thing{} to pick it up.
					If you don't want it any longer, then just {yellow}drop the object{} to get rid of it. There are
					many containers in the game, and you might be able to {yellow}put object into something{} for example.
					Sometimes you might want to give another character something. In this case you can {yellow}give the something
					to the another character{} to accomplish this.

					If you want to combine some things, you can try to {yellow}use object with another object{} and see
					what happens. The {yellow}use{} word can be used for most interactions.

					If you do not want
					to do verb hunting, you can always try the {yellow}use ... with ...{} or
					the {yellow}use ... on ...{} constructs.",
            ["save"] = "=saveload",
            ["load"] = "=saveload",
            ["restart"] = "=saveload",
            ["saveload"] =
@"# Saving and loading the game

					Use the {yellow}save name{} command to save your progress to disk. Name is any name you want to give
					your save file (you can have many, although the game was designed that there are no dead ends, and so
					you should be able to get by using only a single save game). The name can contain letters and numbers only.

					Later - at any point - you can restore your progress by using {yellow}restore name{},
					where {white}name{} is the same name you used to save the game.
					If you forgot the name, no worries, just type {yellow}restore{} without the
					name, and the game will list all of the saved games.

					You can also {yellow}restart{} at any moment to start all over again, should you want to.",
            ["items"] = "=inventory",
            ["inventory"] =
@"# Inventory and items

Inventory management is very important in an adventure game. Through the
                    different items you can interact with the game and solve puzzles.

                    If you see something you might want, you can try to {yellow}take{} it. This will 
                    take the item and you will be carrying it around. You can always take a look at what
                    you have with you by typing {yellow}inventory{} or {yellow}i{} for short.

					Some items might allow you to wear them. You can use the {yellow}wear{} command to
					put these on or the {yellow}take off{} command to take them off.
                 
                    If you do not want something, you can {yellow}drop{} it.",
            ["talking"] =
@"# Talking with NPCs

To talk with another character (NPC, non player character) use the {yellow}talk to ...{} construct.
					You should not specify the topic or try to ask about things
                    using the parser interface.

                    When the dialog begins, you will be presented with choices to talk with the character
                    about. Simply press the corresponding number on the keyboard to select that choice (or click on it if playing using a browser or app). 

                    You might want to return to some people and talk with them again, because the choices
                    might change based on what you have discovered.",
            ["shortcommands"] = "=shortcuts",
            ["shortcuts"] =
@"# Command shortcuts

Shortcuts are available for some commands.

For directions you can use the first letter of the direction. Like {yellow}n{} for {yellow}north{} or
{yellow}se{} for {yellow}southeast{}.

You can {yellow}wait{} or {yellow}z{}.
$
You can see what you carry with {yellow}inventory{} or {yellow}i{}.
$
To describe the room again use {yellow}look{} or {yellow}l{}.
$
You can take a closer look at something with {yellow}examine{} or {yellow}x{}.",
            ["look"] =
@"# The look command
$
In order to see your surroundings, the game will print out the description of the room when you first
enter a room. On subsequent visits, only the room name will be printed (along with any relevant
information on the contents.

To display the full description again, you can use the {yellow}look{} command, or {yellow}l{} for short.

You can also change this behavior.

Type {yellow}set verbose{} to always display the long description.
$
Type {yellow}set brief{} to always display the short description.
$
Type {yellow}set terse{} for the default behavior.

Even when reading a short description, you can use the {yellow}exits{} command to check which exits are
available to you.",
            ["exits"] =
@"# The exits command
$
This command will show all visible exits to you. If an exit is not visible or not known about, it will not be
reported by this command, so you cannot use it to cheat. Also, some exits might not be printed by this command, so if you are
really stuck, you might want to {yellow}look{} around again.
$
If you want to always show the exits, type {yellow}set alwaysexits{}.
$
To go back to the default behavior type {yellow}set neverexits{}. Exits will not be printed by default.",
            ["achievement"] = "=achievements",
            ["achievements"] =
@"# Achievements

The game might contain achievements. Achievements measure your accomplishments in the game. When you pass certain milestones, the
game will inform you that you have completed an achievement. You can check these by using the {yellow}achievements{} or
{yellow}ach{} command.

Some achievements you will know beforehand, but some hidden ones will not be listed or shown by this command. There can even be
achievements that will require you to restart the game and play through in a different way. That is to stay, you might not be
able to achieve all achievements in one playthrough.

Because of this, achievements are saved separate from the save game. This also means that if somene else wants to experience the
game and achievements, you will need to reset the achievements. This will clear out the achievement bookkeeping in the game and you
can start achieving them from the start again. To reset achievements use the
{yellow}reset achievements{} command.

Please note that if you continue playing after the reset, or restore an old game after the reset, achievements
might get restored."

        };

        /// <summary>
        /// Order matters here. The services are stored first, then the context is pointed at this
        /// game and engine, and InitializeGame builds the world and loads achievement progress. The
        /// EngineTextParser is created last, after the world exists.
        /// </summary>
        private Engine(GameLib game, IScreenService screen, IStorageService storage, IUIIntegrationService integration, IDebugService debug)
        {
            this.Screen = screen;
            this.Storage = storage;
            this.debug = debug;
            this.UIIntegration = integration;

            Context = GameContext.Instance;
            Context.Game = game;
            Context.Engine = this;
            Context.Parser.Initialize(Context);
            InitializeGame();

            Parser = new EngineTextParser(this, debug);
        }

        /// <summary>
        /// The UI integration and debug services are optional and may be null.
        /// </summary>
        public static Engine Create(GameLib game, IScreenService screen, IStorageService storage, IUIIntegrationService uiIntegration = null, IDebugService debug = null)
        {
            return new Engine(game, screen, storage, uiIntegration, debug);
        }

        /// <summary>
        /// Achievement progress is read back from its file inside InitializeGame, so a reset does
        /// not lose earned achievements.
        /// </summary>
        public void ResetGame()
        {
            Context.Reset();
            InitializeGame();
        }

        /// <summary>
        /// The game's InitializeGameWorld runs after MaxScore and the player are set up. Doors, the
        /// time counter and achievements are set up after it fills the state. Stored achievement
        /// progress is applied last, on top of the freshly set up achievements.
        /// </summary>
        private void InitializeGame()
        {
            Context.GameState.MaxScore = Context.Game.Info.MaxScore;
            Context.GameState.SetupPlayer();
            Context.Game.InitializeGameWorld(Context.GameState);
            Context.GameState.SetupDoors();
            Context.GameState.SetupTimeCounter();
            Context.GameState.SetupAchievements();

            this.RestoreAchievementProgress();
        }

        /// <summary>
        /// prompt controls whether the prompt is shown at the end. autoLoad makes the method try
        /// the auto-save file before starting a new game.
        /// </summary>
        public void StartNewGame(bool prompt = true, bool autoLoad = false)
        {
            var failGracefully = false;
            try
            {
                // Without autoLoad, or when no auto-save file exists, the method goes straight to
                // a new game.
                if (autoLoad && Storage.Exists(AutoSaveGameWithExtension))
                {
                    this.Say(
                        "{cyan}Restoring an automatically saved game. If you want a new game instead, just execute the {yellow}restart{cyan} command.{}\n#\n#");
                    // A successful auto restore returns early and skips the intro and the start
                    // location. RestoreSavedGame already shows its own prompt. A refused one
                    // starts a new game instead.
                    if (this.RestoreSavedGame(AutoSaveGame, suppressOutput: true))
                        return;
                    // The auto-save was refused, for example because of a save version mismatch,
                    // so the method falls back to a new game.
                    failGracefully = true;
                }
            }
            catch (Exception ex)
            {
                debug?.OnException("Reload auto-save failed", ex);
                failGracefully = true;
            }

            if (failGracefully)
            {
                this.Say("{cyan}Restoring auto save failed, will start new game instead.{}\n#\n#");
                // Deleting the auto-save (only when Settings.AutoSave is on) stops the next start
                // from retrying the same file. ResetGame discards any state a partly applied
                // restore left behind.
                this.RemoveAutoSave();
                this.ResetGame();
            }

            Say(Context.Game.Info.GetIntroText());
            Say();
            // The player is placed only after the intro text has been printed.
            Context.GameState.PutPlayerInStartLocation();

            if (prompt)
            {
                Screen.ShowPrompt();
            }
        }

        /// <summary>
        /// invokedAsCommand skips the title banner and the prompt, since the command loop prints
        /// those. suppressOutput hides only the "Restoring" line. Returns false when the save is
        /// missing or refused.
        /// </summary>
        public bool RestoreSavedGame(string savenameWithoutExtension, bool invokedAsCommand = false, bool suppressOutput = false)
        {
            // A missing file prints an error and returns false before anything else is printed or
            // changed.
            var saveFilename = savenameWithoutExtension + ".sav";
            if (!Storage.Exists(saveFilename))
            {
                Say("{red}Did not find save game with the name: " + savenameWithoutExtension + " - please check!{}");
                return false;
            }

            if (!invokedAsCommand)
            {
                Say("{white}" + Context.Game.Info.Title + "{}");
                Say(Context.Game.Info.Copyright);
                Say();
            }

            if (!suppressOutput)
            {
                Say("Restoring {green}'" + savenameWithoutExtension + "'{} ...");
                Say();
            }

            var data = LoadStringFromFile(saveFilename);
            // Newtonsoft.Json throws here on malformed content. The exception is not caught in
            // this method, but StartNewGame catches it during an auto-load.
            GameStateData saveData = Newtonsoft.Json.JsonConvert.DeserializeObject<GameStateData>(data);

            // On a refused save no prompt is shown, and the current game is left as it was.
            if (!this.RestoreGameState(saveData))
            {
                return false;
            }

            if (!invokedAsCommand)
            {
                Screen.ShowPrompt();
            }
            return true;
        }

        /// <summary>
        /// The version check comes before ResetGame, so a save with a missing or different
        /// SaveGameVersion leaves the running game untouched. Only after the check is the world
        /// reset, the saved state applied, and the player put back into the restored location by
        /// its InternalId.
        /// </summary>
        private bool RestoreGameState(GameStateData saveData)
        {
            if (saveData.SaveGameVersion == null || saveData.SaveGameVersion != Context.Game.Info.SaveGameVersion)
            {
                Say("{red}Could not restore save game - it was saved with an incompatible version of the game{}.");
                return false;
            }

            this.ResetGame();
            Context.GameState.Restore(saveData);
            Context.GameState.PutPlayerInLocation(Context.GameState.Player.Location.InternalId);
            return true;
        }

        /// <summary>
        /// force skips the overwrite question and the progress messages, so auto-saving is silent
        /// and always replaces the previous auto-save.
        /// </summary>
        internal void MakeAutoSave()
        {
            this.SaveGame(AutoSaveGame, force: true);
        }

        internal void SaveGame(string savename, bool force = false)
        {
            var saveFilename = savename + ".sav";

            // Local function so the same write path serves both the direct save and the deferred
            // save after a "yes". It captures saveFilename and force from the enclosing call.
            void saveGame(string saveName)
            {
                if (!force)
                {
                    Say("Saving {green}'" + saveName + "'{} ...");
                }
                var gameState = Context.GameState.Save();
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(gameState);
                SaveStringToFile(saveFilename, data);

                if (!force)
                {
                    Say("{green}Done.{}");
                }
            }

            // When the file exists, the write is deferred to the yes callback of WaitForYesNo and
            // this method returns before anything is written.
            if (!force && Storage.Exists(saveFilename))
            {
                Say("The save file {green}'" + savename + "'{} already exists, overwrite (yes/no)?");
                this.Parser.WaitForYesNo(() => saveGame(savename));
                return;
            }

            saveGame(savename);
        }

        public static bool IsValidSaveName(string saveName)
        {
            // The name must begin and end with a word character and may hold single spaces between
            // words, the first word at least two characters long. For example "my save" matches,
            // while "a" (one character) and "a  b" (two spaces) do not. Each space starts a new
            // word, so a long invalid name is refused at once.
            return Regex.IsMatch(saveName, @"^\w\w+(?:\s\w+)*$");
        }

        /// <summary>
        /// The name is checked before the storage lookup, so a name like "a" returns false without
        /// touching storage.
        /// </summary>
        public bool IsSavedGame(string saveName)
        {
            if (!IsValidSaveName(saveName))
            {
                return false;
            }
            var saveFilename = saveName + ".sav";
            return Storage.Exists(saveFilename);
        }

        /// <summary>
        /// UTF-8 is used both here and in SaveStringToFile, so saved text reads back unchanged.
        /// </summary>
        string LoadStringFromFile(string filename)
        {
            var data = Storage.LoadFile(filename);
            return Encoding.UTF8.GetString(data);
        }

        void SaveStringToFile(string filename, string data)
        {
            Storage.SaveFile(filename, Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// The engine is terminated before the farewell line is printed, and the auto-save is
        /// removed so the next auto-load starts a fresh game.
        /// </summary>
        internal void OnQuitCommand()
        {
            this.TerminateEngine();
            Say("{green}Bye!{}");
            RemoveAutoSave();
        }

        /// <summary>
        /// Only changes State, while TerminateEngine also tells the UI integration about the
        /// change.
        /// </summary>
        private void EndGame()
        {
            State = EngineState.Ended;
        }

        private void TerminateEngine()
        {
            State = EngineState.Terminated;
            UIIntegration?.OnEngineStateChanged(State);
        }

        /// <summary>
        /// Does nothing when Settings.AutoSave is off, even if an auto-save file exists.
        /// </summary>
        internal void RemoveAutoSave()
        {
            if (Settings.AutoSave)
            {
                Storage.RemoveFile(AutoSaveGameWithExtension);
            }
        }

        /// <summary>
        /// Runs the game's end hook, then shows the epilogue, the score and, if the game has
        /// achievements, the achievement list. After that it either waits for Enter or ends at
        /// once, depending on whether the screen supports pausing.
        /// </summary>
        public void TheEnd()
        {
            Context.Game.OnTheEnd(Context.GameState);

            Say();
            Say(Context.Game.Info.GetEpilogueText());
            Say();

            this.Parser.SystemCommands.ShowScore(false);
            Say();

            if (Context.Game.Info.HasAchievements)
            {
                this.Parser.SystemCommands.OnAchievements(null);
                Say();
            }
            
            if (Screen.SupportPausing)
            {
                Say("Press ENTER to exit the game.");
                // The state becomes Ended before waiting, so IsGameRunning is false but input
                // still reaches the parser's Enter handler, which then terminates the engine and
                // removes the auto-save.
                EndGame();
                Parser.WaitForEnter(() =>
                {
                    Say("{green}Ok, bye.{}");
                    this.TerminateEngine();
                    RemoveAutoSave();
                });

            }
            else
            {
                Say("{green}The End.{}");
                EndGame();
                RemoveAutoSave();
                this.TerminateEngine();
            }
        }

        internal void Update()
        {
            if (!IsEngineRunning)
            {
                return;
            }

            // The null-conditional chain makes Update skip actor idling when there is no player or
            // location yet.
            var actors = Context?.GameState?.Player?.Location?.Contents;
            if (actors != null)
            {
                // The player is excluded, and ToArray takes a copy so that OnIdle may change the
                // room's contents without breaking the loop.
                foreach (var actor in actors.OfType<Actor>().Where(a => !(a is PlayerActor)).ToArray())
                {
                    actor.OnIdle();
                }
            }
            Context.GameState.Update();
        }

        public void Shutdown()
        {
            this.TerminateEngine();
        }

        /// <summary>
        /// Feeds a script of commands through ProcessInput. A "." line ends the current pass, lines
        /// starting with "#" and blank lines are skipped, and "a | b" runs one of the trimmed
        /// choices picked with the game's Random. With loop set, the game is restarted after each
        /// pass.
        /// </summary>
        public void RunAutomation(string[] commands, bool loop = false)
        {
            var passCount = 0;
            for (; ; )
            {
                foreach (var c in commands)
                {
                    if (c == ".")
                    {
                        break;
                    }

                    if (c.Trim().StartsWith("#"))
                    {
                        continue;
                    }

                    if (c.Trim() == "")
                    {
                        continue;
                    }

                    if (c.Contains("|"))
                    {
                        var choices = c.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(s => s.Trim()).ToArray();
                        var i = Context.GameState.Random.Next(0, choices.Length);
                        this.ProcessInput(choices[i]);
                    }
                    else
                    {
                        this.ProcessInput(c);
                    }
                }

                // passCount counts restarts, so a looping run makes at most 101 passes: the first
                // pass plus 100 restarts.
                if (!loop || passCount >= 100)
                {
                    break;
                }

                this.ResetGame();
                // Restarts without a prompt and without trying the auto-save.
                this.StartNewGame(false, false);
                passCount++;
            }
        }

        public void ProcessInput(string input)
        {
            // Input is dropped silently once IsEngineRunning is false.
            if (!IsEngineRunning)
            {
                return;
            }

            Parser.ProcessInput(input);
        }

        public void Say(string str = "")
        {
            // Every line is also mirrored to the debug service when there is one.
            this.Screen.WriteLine(str);
            debug?.OnWriteLine(str);
        }

        public void SetTitle(string roomName)
        {
            // -1 tells the screen that the game has no achievements. Otherwise the count of
            // achieved entries is passed.
            var achievedCount = -1;
            if (Context.Game.Info.HasAchievements)
            {
                achievedCount = Context.GameState.Achievements.Count(a => a.IsAchieved);
            }

            this.Screen.SetTitle(Context.Game.Info.Title, roomName, Context.GameState.CurrentScore, Context.GameState.MaxScore, achievedCount);
        }

        public void UpdateTitle()
        {
            this.SetTitle(Context.GameState.Player.Location.ShortDescription);
        }

        /// <summary>
        /// The parser is switched to dialog mode before the first RunDialog, so the next input is
        /// read as a dialog option number.
        /// </summary>
        public void StartDialog(ActorDialog dialog)
        {
            CurrentDialog = new EngineDialogRunner(dialog);
            this.Parser.SetDialogMode();
            this.RunDialog();
        }

        /// <summary>
        /// Advances the dialog up to its next choice point and shows the numbered options. Once the
        /// dialog has exited, it returns the parser to normal mode.
        /// </summary>
        internal void RunDialog()
        {
            this.CurrentDialog.RunOnce();
            if (CurrentDialog.HasDialog)
            {
                var opts = CurrentDialog.CurrentOptions.Select(opt => new DialogOption(opt.Key, opt.Value))
                    .ToList();
                this.Screen.ShowDialogOptions(opts);
            }

            // Normal mode, AfterPlayerAction and hiding the options happen only while the game is
            // still Running. If the dialog ended the game, the parser stays in dialog mode.
            if (CurrentDialog.HasExited && IsGameRunning)
            {
                this.Parser.SetNormalMode();
                Parser.AfterPlayerAction();
                this.Screen.HideDialogOptions();
            }
        }

        internal void SaveAchievementProgress()
        {
            // Only the achievement part of the state is written, to the achievements file, apart
            // from any save game.
            var ach = Context.GameState.SaveOnlyAchievements();
            var data = Newtonsoft.Json.JsonConvert.SerializeObject(ach);
            SaveStringToFile(AchievementsFile, data);
        }

        internal void RestoreAchievementProgress()
        {
            // With no achievements file the freshly set up achievements stay as they are.
            if (Storage.Exists(AchievementsFile))
            {
                var data = LoadStringFromFile(AchievementsFile);
                GameStateData ach = Newtonsoft.Json.JsonConvert.DeserializeObject<GameStateData>(data);
                Context.GameState.RestoreOnlyAchievements(ach);
            }
        }

        /// <summary>
        /// Only the file is deleted, and achievements already in the current GameState are kept. A
        /// later SaveAchievementProgress would write them back.
        /// </summary>
        internal void ResetAchievements()
        {
            if (Storage.Exists(AchievementsFile))
            {
                Storage.RemoveFile(AchievementsFile);
            }
        }
    }
}
