/*
 * Handles the engine's built-in commands: quit, about, score, achievements, pull, help, save,
 * load, restart, reset, settings and room description modes. The constructor binds each verb id to
 * a method through the base class table, so Execute on a matching verb lands here. Handlers write
 * output through the engine's Say. Quit, restart, load and achievement reset only print a question
 * and hand the real work as a callback to the parser's WaitForYesNo. Settings change the GameState
 * that the engine reads when describing rooms.
 */
using System;
using System.IO;
using System.Linq;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;

namespace StorytellerEngine
{
	public class SystemCommands : CommandHandler
	{
		private readonly Engine engine;
		/// <summary>
		/// Reads engine.Context on every access, so a replaced context is seen without rebinding.
		/// </summary>
		private GameContext Context => engine.Context;

		/// <summary>
		/// Registering a verb twice would keep only the later handler, since the base table assigns
		/// by key.
		/// </summary>
		public SystemCommands(Engine engine)
		{
			this.engine = engine;
			RegisterHandler(Verbs.Quit, OnQuit);
			RegisterHandler(Verbs.About, OnAbout);
			RegisterHandler(Verbs.Score, OnScore);
			RegisterHandler(Verbs.Achievements, OnAchievements);
			RegisterHandler(Verbs.Pull, OnPull);
			RegisterHandler(Verbs.Help, OnHelp);
			RegisterHandler(Verbs.Save, OnSave);
			RegisterHandler(Verbs.Load, OnLoad);
			RegisterHandler(Verbs.Restart, OnRestart);
			RegisterHandler(Verbs.Set, OnSet);
			RegisterHandler(Verbs.Reset, OnReset);
			RegisterHandler(Verbs.Superbrief, OnSuperbrief);
			RegisterHandler(Verbs.Brief, OnBrief);
			RegisterHandler(Verbs.Verbose, OnVerbose);
		}

		protected virtual void OnReset(CommandContext obj)
		{
			// With no argument only the supported target is named; an argument other than
			// achievements matches nothing and prints nothing.
			if (string.IsNullOrEmpty(obj.Argument))
			{
				Say($"Specify what to reset. Currently supported: {{yellow}}achievements{{}}");
				return;
			}

			if (obj.Argument == "achievements") {OnResetAchievements(obj);}
		}

		private void OnResetAchievements(CommandContext obj)
		{
			Say($"You requested to reset achievements. This will NOT REMOVE achievements from your current game, but upon restarting you will start with an empty set of achievements. If you continue playing after the reset or reload a previous save game, achievements might get restored.");
			Say($"Are you absolutely sure?");
			// Achievements are reset only inside the callback, after the player confirms.
			engine.Parser.WaitForYesNo(()=> {
				engine.ResetAchievements();
				Say($"Achievements reset. You should quit or restart now.");
				});
			}

		protected virtual void OnSet(CommandContext obj)
		{
			// Without an argument this shows both modes as lowercased enum names and changes
			// nothing.
			if (string.IsNullOrEmpty(obj.Argument))
			{
				// show current settings
				Say("Current settings:");
				Say($"{{cyan}}Room description mode{{}} is set to: {{yellow}}{engine.Context.GameState.RoomDescriptionMode.ToString().ToLower()}{{}}.");
				Say($"{{cyan}}Exit description mode{{}} is set to: {{yellow}}{engine.Context.GameState.ExitDescriptionMode.ToString().ToLower()}{{}}.");
				return;
			}
			// Each setting accepts two spellings. The setting word brief selects AlwaysShort
			// through OnSuperbrief, while terse selects FirstLong through OnBrief, so the setting
			// brief and the verb Brief give different modes. Unknown words fall through with no
			// output.
			switch (obj.Argument)
			{
				case "verbose":
				case "alwayslong":
					OnVerbose(obj);
					break;
				case "brief":
				case "alwaysshort":
					OnSuperbrief(obj);
					break;
				case "terse":
				case "firstlong":
					OnBrief(obj);
					break;
				case "alwaysexits":
					OnAlwaysExits(obj);
					break;
				case "neverexits":
					OnNeverExits(obj);
					break;
			}
		}

		private void OnNeverExits(CommandContext obj)
		{
			engine.Context.GameState.ExitDescriptionMode = ExitDescriptionMode.NeverShown;
			Say("{green}I will not show you the exits from the room automatically{}.");
		}

		private void OnAlwaysExits(CommandContext obj)
		{
			engine.Context.GameState.ExitDescriptionMode = ExitDescriptionMode.AlwaysShown;
			Say("{green}Whenever you enter a room I will show you the exits automatically{}.");
		}

		protected virtual void OnSuperbrief(CommandContext obj)
		{
			engine.Context.GameState.RoomDescriptionMode = RoomDescriptionMode.AlwaysShort;
			Say("{green}I will only show you the room name when you enter the room{}.");
		}

		protected virtual void OnBrief(CommandContext obj)
		{
			engine.Context.GameState.RoomDescriptionMode = RoomDescriptionMode.FirstLong;
			Say("{green}I will display the room description when you first enter the room, after that I will only show you the room name{}.");
		}

		protected virtual void OnVerbose(CommandContext obj)
		{
			engine.Context.GameState.RoomDescriptionMode = RoomDescriptionMode.AlwaysLong;
			Say("{green}I will always show you the room description when you enter the room{}.");
		}

		/// <summary>
		/// Called with no argument it prints an empty line, as OnRestart does after its banner.
		/// </summary>
		void Say(string str = "")
		{
			engine.Say(str);
		}

		private void OnHelp(CommandContext obj)
		{
			// A missing topic becomes the empty string, which is looked up like any other key.
			var help = obj.HelpTopic ?? "";
			string helpMessage = null;
			// Each pass resolves the current topic name; a message starting with = names another
			// topic to follow, e.g. a game topic "area" holding "=overview" restarts the lookup
			// with "overview". The text after = is used as is, so "= overview" would look up "
			// overview". The loop leaves with the first message not starting with =, or with null
			// when a name is in neither table.
			do
			{
				if (Context.Game.Info.HelpTopics.ContainsKey(help))  // user defined help topics have priority, enables overriding systemwide help
				{
					helpMessage = Context.Game.Info.HelpTopics[help];
				} else if (engine.HelpTopics.ContainsKey(help)) {
					helpMessage = engine.HelpTopics[help];
				}
				else
				{
					helpMessage = null;
					break;
				}

				if (helpMessage != null && helpMessage.StartsWith("="))  // link another topic: "help (area) = overview"
				{
					help = helpMessage[1..];
					helpMessage = null;
				}
			}
			while (helpMessage == null );
			if (helpMessage == null)
			{
				// Reports obj.HelpTopic as typed, not the last linked name that failed.
				Say($"Could not find help topic {{red}}{obj.HelpTopic}{{}} - try typing {{yellow}}help{{}} without arguments, and look for possible topics there.");
			}
			else
			{
				Say(helpMessage);
			}
		}

		private void OnRestart(CommandContext obj)
		{
			Say("You will lose any current progress. Are you sure to wish to restart from the beginning? (yes/no)");
			// Runs only on a yes answer: clear, banner, delete the autosave, reset, then start
			// over, in that order.
			engine.Parser.WaitForYesNo(() => {
				engine.Screen.Clear();
				Say("{yellow}Restarting game ...{}");
				Say();
				engine.RemoveAutoSave();
				engine.ResetGame();
				engine.StartNewGame(false, false);
			});
		}

		private void OnLoad(CommandContext obj)
		{
			if (string.IsNullOrWhiteSpace(obj.Argument))
			{
				// Lists *.sav names without folder or extension and hides the autosave, so only
				// player-named saves are offered.
				var saveFiles = engine.Storage.GetFiles("*.sav").Select(f => Path.GetFileNameWithoutExtension(f)).Where(f => f != Engine.AutoSaveGame).ToArray();
				if (saveFiles.Length == 0)
				{
					Say("I could not find any save files!");
					return;
				}

				Say("I found the following save files.");
				foreach (var saveName in saveFiles)
				{
					Say(" - " + saveName);
				}

				Say("Type {yellow}load savename{} to restore the one you want.");

				return;
			}

			// The name is checked before the prompt, so an invalid name never reaches the yes/no
			// question.
			if (!Engine.IsValidSaveName(obj.Argument))
			{
				Say($"{{red}}The name specified is invalid: {obj.Argument} - please check!{{}}");
				return;
			}

			Say($"You will lose any current progress. Are you sure to wish to load? (yes/no)");
			// Copies the name to a local so the callback uses the value from this command rather
			// than reading obj when the answer arrives.
			var save = obj.Argument;
			engine.Parser.WaitForYesNo(() => engine.RestoreSavedGame(save, true, false));
		}

		private void OnSave(CommandContext obj)
		{
			if (string.IsNullOrWhiteSpace(obj.Argument))
			{
				Say("Specify a save game name after the word {yellow}save{} - For example, {yellow}save mygame{}");
				return;
			}

			if (!Engine.IsValidSaveName(obj.Argument))
			{
				Say($"{{red}}The name specified is invalid: {obj.Argument} - please check!{{}}");
				return;
			}

			// Unlike load, saving asks no confirmation.
			engine.SaveGame(obj.Argument, false);
		}

		public void OnScore(CommandContext obj)
		{
			// The score command also shows the achievement summary when the game has achievements.
			ShowScore(true);
		}

		internal void ShowScore(bool alsoShowAchievements)
		{
			// The string holds line breaks and tabs, so the score wraps into three indented lines.
			Say($"You have achieved {{yellow}}{Context.GameState.CurrentScore}{{}} out\r\n\t\t\t\t\tof {{yellow}}{Context.GameState.MaxScore}{{}} points\r\n\t\t\t\t\tduring {{yellow}}{Context.GameState.CurrentTurn}{{}} turns.");
			if (alsoShowAchievements && Context.Game.Info.HasAchievements)
			{
				GetAchievementCounts(out var totalAchievements, out var achievedAchievements);

				Say($"Unlocked {{yellow}}{achievedAchievements}{{}} out of {{yellow}}{totalAchievements}{{}} achievements. Type {{yellow}}achievements{{}} to see details.");
			}

			// GetElapsed is treated as seconds. Each unit is added only when non-zero: 3725
			// seconds gives 1 hours 2 minutes 5 seconds, and 3600 gives just 1 hours.
			var elapsed = TimeSpan.FromSeconds(Context.GameState.GetElapsed());
			var message = "You have been playing for";
			if (elapsed.Days > 0)
			{
				message += $" {{yellow}}{elapsed.Days}{{}} days";
			}
			if (elapsed.Hours > 0)
			{
				message += $" {{yellow}}{elapsed.Hours}{{}} hours";
			}
			if (elapsed.Minutes > 0)
			{
				message += $" {{yellow}}{elapsed.Minutes}{{}} minutes";
			}
			if (elapsed.Seconds > 0)
			{
				message += $" {{yellow}}{elapsed.Seconds}{{}} seconds";
			}

			// Only an elapsed time of exactly zero gets this wording.
			if (elapsed.TotalSeconds == 0)
			{
				message += " no time at all";
			}

			Say(message + ".");
		}

		public void OnAchievements(CommandContext obj)
		{
			if (!Context.Game.Info.HasAchievements)
			{
				Say("This game does not have any achievements.");
				return;
			}

			// Totals count hidden achievements too.
			GetAchievementCounts(out int totalAchievements, out int achievedAchievements);

			if (achievedAchievements == totalAchievements)
			{
				Say($"You have unlocked all {{yellow}}{achievedAchievements}{{}} achievements!");
			}
			else
			{
				Say($"Unlocked {{yellow}}{achievedAchievements}{{}} out of {{yellow}}{totalAchievements}{{}} achievements.");
			}

			var succeeded = Context.GameState.Achievements.Where(a => a.IsAchieved).ToArray();
			if (succeeded.Length > 0)
			{
				Say("{yellow}Unlocked achievements:{}");
				foreach (var achievement in succeeded)
				{
					Say("- " + achievement.ToString());
				}
			}

			var failed = Context.GameState.Achievements.Where(a => !a.IsAchieved).ToArray();
			var failedButShown = failed.Where(a => a.ShowWhenUnachieved).ToArray();
			// When none of the unachieved ones may be shown, only their count is given.
			if (failedButShown.Length == 0 && failed.Length > 0)
			{
				Say($"You have another {{yellow}}{failed.Length}{{}} achievements to unlock.");
				return;
			}

			// Example: 5 unachieved with 2 flagged ShowWhenUnachieved prints 5 more, 3 hidden,
			// then lists the 2.
			if (failedButShown.Length > 0)
			{
				if (failed.Length > failedButShown.Length)
				{
					Say($"You have {{yellow}}{failed.Length}{{}} more achievements to unlock. {{yellow}}{failed.Length - failedButShown.Length}{{}} hidden achievements plus the following:");
				} else
				{
					Say($"You have {{yellow}}{failed.Length}{{}} more achievements to unlock.");
				}

				foreach (var achievement in failedButShown)
				{
					Say("- " + achievement.ToString());
				}
			}
		}

		private void GetAchievementCounts(out int totalAchievements, out int achievedAchievements)
		{
			// Total includes every achievement, shown or hidden; achieved counts those with
			// IsAchieved.
			totalAchievements = Context.GameState.Achievements.Count;
			achievedAchievements = Context.GameState.Achievements.Where(a => a.IsAchieved).Count();
		}

		private void OnAbout(CommandContext obj)
		{
			Say("{white}" + Context.Game.Info.Title + "{}");
			Say(Context.Game.Info.Version);
			Say(Context.Game.Info.Copyright);
			Say("{white}Interactive Storyteller Engine{} (ISE) v1.5.0, (c) 2019-2022 by Nornelix Cyvivan");
			Say("");
			Say(Context.Game.Info.Credits);
		}

		private void OnPull(CommandContext obj)
		{
			// Pull only answers with a prompt here; it acts on nothing.
			Say("What do you want to pull?");
		}

		private void OnQuit(CommandContext obj)
		{
			Say("Are you sure you wish to quit the game? (Did you remember to {yellow}save{} your progress?) Answer yes or no please!");
			// OnQuitCommand runs only after a yes answer.
			engine.Parser.WaitForYesNo(() => engine.OnQuitCommand());
		}
	}
}
