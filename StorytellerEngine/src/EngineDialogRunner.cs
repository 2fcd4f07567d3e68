/*
 * Steps through an ActorDialog's instruction stream for one conversation turn at a time. RunOnce
 * runs flag tests, flag changes, triggers and speech until it reaches an exit or the end of the
 * stream, and collects the player lines that may be offered as numbered options. ProcessSelection
 * then echoes the chosen line, marks one-time options as used through a game flag, and jumps the
 * dialog to that option's target, ready for the next RunOnce.
 */
using System.Collections.Generic;
using System.Linq;
using StorytellerEngine.Dialog;

// ReSharper disable once CheckNamespace
namespace StorytellerEngine
{
    internal sealed class EngineDialogRunner
    {
        private readonly ActorDialog dialog;
        /// <summary>
        /// Option number to instruction, filled by RunOnce and read by ProcessSelection. The
        /// numbers are valid only until the next RunOnce clears them.
        /// </summary>
        private readonly Dictionary<int, DialogInstruction> dialogOptions = new Dictionary<int, DialogInstruction>();

        public EngineDialogRunner(ActorDialog dialog)
        {
            this.dialog = dialog;
            // Restarts the dialog so every conversation begins from the start, even when the same
            // ActorDialog was used before.
            this.dialog.Restart();
        }

        public bool HasDialog => !this.HasExited && dialogOptions.Count > 0;
        public bool HasExited { get; set; }

        /// <summary>
        /// Builds a new dictionary on each read, mapping option numbers to their text.
        /// </summary>
        public IReadOnlyDictionary<int, string> CurrentOptions => dialogOptions.ToDictionary(k => k.Key, v => v.Value.Lines);

        /// <summary>
        /// Options are numbered from 1 in the order they are met, and the numbers are rebuilt on
        /// every call. If or IfNot skip the section when the test fails. Goto jumps without
        /// advancing. The loop ends at an exit or when NextInstruction reports no further instruction.
        /// </summary>
        internal void RunOnce()
        {
            var gameContext = GameContext.Instance;

            dialogOptions.Clear();
            int c = 1;
            while (true)
            {
                var instr = dialog.CurrentInstruction;
                switch (instr.Type)
                {
                    case DialogInstructionType.If:
                        {
                            if (!gameContext.GameState.HasGameFlag(instr.Flag))
                            {
                                dialog.NextSection();
                                // continue skips the NextInstruction call at the bottom, because
                                // NextSection has already moved the position.
                                continue;
                            }
                        }
                        break;
                    case DialogInstructionType.IfNot:
                        {
                            if (gameContext.GameState.HasGameFlag(instr.Flag))
                            {
                                dialog.NextSection();
                                continue;
                            }
                        }
                        break;
                    case DialogInstructionType.Set:
                        {
                            gameContext.GameState.SetGameFlag(instr.Flag);
                        }
                        break;
                    case DialogInstructionType.Unset:
                        {
                            gameContext.GameState.UnsetGameFlag(instr.Flag);
                        }
                        break;
                    case DialogInstructionType.Trigger:
                        {
                            dialog.Actor.TriggerEvent(instr.EventName);
                        }
                        break;
                    case DialogInstructionType.PlayerSay:
                        {
                            var add = true;
                            // An option is offered only if its conditions pass and, when it is
                            // marked Once, its SelfName flag is not yet set. ProcessSelection sets
                            // that flag.
                            if (!instr.CheckConditions(gameContext.GameState))
                            {
                                add = false;
                            }
                            if (instr.Meta == DialogInstructionMeta.Once)
                            {
                                if (gameContext.GameState.HasGameFlag(instr.SelfName))
                                {
                                    add = false;
                                }
                            }
                            if (add)
                            {
                                // Numbers follow the order of the options that are shown. If the
                                // second of three candidates is hidden, the others become 1 and 2.
                                dialogOptions.Add(c++, instr);
                            }
                        }
                        break;
                    case DialogInstructionType.ActorSays:
                        {
                            dialog.SayAsActor(instr.Lines);
                        }
                        break;
                    case DialogInstructionType.ActorEmotes:
                        {
                            dialog.EmoteAsActor(instr.Lines);
                        }
                        break;
                    case DialogInstructionType.EngineSays:
                        {
                            gameContext.Engine.Say(instr.Lines);
                            gameContext.Engine.Say();
                        }
                        break;
                    case DialogInstructionType.Goto:
                        {
                            dialog.Goto(instr.Goto);
                            continue;
                        }
                    case DialogInstructionType.ExitDialog:
                        {
                            HasExited = true;
                        }
                        // Returns without advancing, so HasExited stays true and RunDialog leaves
                        // dialog mode.
                        return;
                }

                if (!dialog.NextInstruction())
                {
                    break;
                }
            }
        }

        public bool ProcessSelection(int selection)
        {
            // An unknown number returns false and changes nothing, so the same options stay valid.
            if (!dialogOptions.ContainsKey(selection))
            {
                // Invalid option.
                return false;
            }

            var option = dialogOptions[selection];

            GameContext.Instance.Engine.Say("{yellow}You say:{} " + option.Lines);
            GameContext.Instance.Engine.Say();

            if (option.Meta == DialogInstructionMeta.Once)
            {
                // Setting the option's own flag hides a Once option from later RunOnce calls.
                GameContext.Instance.GameState.SetGameFlag(option.SelfName);    
            }

            if (string.IsNullOrEmpty(option.Goto))
            {
                throw new System.InvalidOperationException();
            }

            // Only moves the position; the caller must run RunOnce again to play the target
            // section and build new options.
            dialog.Goto(option.Goto);

            return true;
        }
    }
}
