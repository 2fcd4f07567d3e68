/*
 * Models a combination dial that the player turns left or right to a number. Each accepted turn is
 * checked against the next step of Combination, and completing every step calls
 * OnUnlockedWithCombination, whose default only prints a click.
 */
using Newtonsoft.Json;
using StorytellerEngine.Parser.Dictionary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities
{
    public class Dial : Prop
    {
        public CombinationElement[]? Combination { get; set; }

        /// <summary>
        /// Index of the next Combination step expected; any wrong turn resets it to 0.
        /// </summary>
        public int NextCombination { get; set; }

        /// <summary>
        /// Settings outside the range from MinimumSetting to MaximumSetting are refused before
        /// matching and do not reset progress; the defaults are 1 and 100.
        /// </summary>
        public int MinimumSetting { get; set; }
        public int MaximumSetting { get; set; }

        public Dial(string? internalId) : base(internalId)
        {
            MinimumSetting = 1;
            MaximumSetting = 100;
        }

        protected virtual void OnUnlockedWithCombination()
        {
            Say(this.TheDesc.Capitalize() + " makes a loud click.");
        }

        protected override bool OnTurn()
        {
            Say("To use the " + TheDesc + " you will need to turn if left or right to a certain number. " +
                "For example, say {yellow}turn " + TheDesc + " left to 10{} in order to operate it.");
            return true;
        }

        /// <summary>
        /// Only the Left and Right helper words are handled here; other directions go to the base
        /// verb.
        /// </summary>
        protected override bool OnTurnTo(int direction, int setting)
        {
            DialDirection dir;
            if (direction == HelperWords.Left)
            {
                dir = DialDirection.Left;
            } else if (direction == HelperWords.Right)
            {
                dir = DialDirection.Right;
            } else
            {
                return base.OnTurnTo(direction, setting);
            }

            if (setting < MinimumSetting)
            {
                Say($"{TheDesc.Capitalize()} cannot be set to lower than {MinimumSetting}.");
                return true;
            }

            if (setting > MaximumSetting)
            {
                Say($"{TheDesc.Capitalize()} cannot be set to higher than {MaximumSetting}.");
                return true;
            }

            Say($"You turn {TheDesc} {dir.ToString().ToLower()} to {setting}.");

            // Assumes Combination is set. Once the combination is complete, the next turn starts
            // it over.
            if (NextCombination < Combination.Length && Combination[NextCombination].Direction == dir && Combination[NextCombination].Number == setting)
            {
                // Example with Combination [Left 10, Right 20]: left to 10 moves the index to 1,
                // and right to 20 moves it to 2 and unlocks. A wrong turn resets the index to 0
                // without being checked against the first step, so it never counts as a fresh
                // start.
                NextCombination++;

                if (NextCombination >= Combination.Length)
                {
                    OnUnlockedWithCombination();
                }
            } else
            {
                NextCombination = 0;
            }

            return true;
        }

    }

    /// <summary>
    /// One required step of a combination: the direction to turn and the number to stop on.
    /// </summary>
    public class CombinationElement
    {
        public CombinationElement(DialDirection direction, int number)
        {
            Direction = direction;
            Number = number;
        }

        public DialDirection Direction { get; set; }
        public int Number { get; set; }
    }
}
