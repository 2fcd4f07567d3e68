/*
 * Defines flag names as string constants whose text is each constant's own identifier, so every
 * place that sets or checks a flag can share one spelling.
 */
namespace LazyWizardGuide.Game
{
    /// <summary>
    /// Game flag names. Each value equals its name, so code that reads the literal name sees the same flag.
    /// </summary>
    public static class GameFlags
    {
        /// <summary>
        /// Because nameof yields the identifier's text, renaming a constant also changes its value,
        /// and any flag text stored or written out under the old name would then no longer match.
        /// </summary>
        public const string CanSeeInvisible = nameof(CanSeeInvisible);
        public const string Completed_MagicWindow = nameof(Completed_MagicWindow);
        public const string Completed_MagnifyingGlass = nameof(Completed_MagnifyingGlass);
        public const string Completed_ThomasBoots = nameof(Completed_ThomasBoots);
        public const string Completed_ThomasSleeps = nameof(Completed_ThomasSleeps);
        public const string Event_ExplodingBubblePotion = nameof(Event_ExplodingBubblePotion);
        public const string FoundDucat = nameof(FoundDucat);
        public const string KnowsAbout_Cauldron = nameof(KnowsAbout_Cauldron);
        public const string KnowsAbout_ThomasBoots = nameof(KnowsAbout_ThomasBoots);
        public const string Task3_Completed = nameof(Task3_Completed);
        public const string Tried_MagicWindow = nameof(Tried_MagicWindow);
        public const string Tried_ThomasCauldron = nameof(Tried_ThomasCauldron);
    }
}
