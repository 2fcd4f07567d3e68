/*
 * Puts a person to sleep when cast on them. OnCastOn first requires both honey and the black
 * berry. For an Actor target it then rejects sleeping or dead actors and lets ProfessorMirlena,
 * LizMHerba, Witch and MrsSmith block the spell with their own lines. The Librarian, Thomas and
 * the Troll go to helpers that consume the components and change the actor's state. Any other
 * target, actor or not, gets the same explanation, and casting without a target prints a hint.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
    using LazyWizardGuide.Game.Locations.Groundfloor.Items;
    using LazyWizardGuide.Game.Locations.Secondfloor.Actors;
    using LazyWizardGuide.Game.Locations.Yard.Actors;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;
    using StorytellerEngine.GameLibrary.DSL;
    using StorytellerEngine.Utils;

    [Words("sleep, spell")]
    public class SleepSpell : Spell
    {
        public SleepSpell(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "sleep spell";
            this.LongDescription =
                "The {green}sleep spell{} can be used to make a person (humans only) sleep. The spell will also work on dumb humanoids, like ogres or trolls. " +
                "But it will not work with other humanoid creatures. " +
                "The spell requires {yellow}honey{} and a {yellow}black berry{} (both are consumed). The effects might last for a long time, or just a shorter while, " +
                "it is very individual and cannot be known in advance.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - make a person or dumb humanoid sleep. Requires: {{yellow}}honey{{}}, {{yellow}}black berry{{}}";

        protected override bool OnCast()
        {
            Item.Say($"You cannot just cast the {{green}}{this.TheDesc}{{}} into the air. Try to {{yellow}}cast sleep on someone{{}} - a person or dump humanoid.");
            return true; // <---------
        }

        protected override bool OnCastOn(Item indirectObject)
        {
            // The components are checked before the target is looked at. Without both of them the
            // spell fails even on a valid target, and nothing is consumed.
            var blackberry = this.GameState.Find<Item>("BlackBerry");
            var honey = this.GameState.Find<Honey>();
            if (!this.GameState.Player.Contains(blackberry) || !this.GameState.Player.Contains(honey))
            {
                Item.Say("This spell requires {yellow}honey{} and {yellow}black berry{}.");
                return true; // <--------
            }

            // The sleeping and dead checks come before the type checks, so they apply to every
            // actor, including those with a counter-spell.
            if (indirectObject is Actor actor)
            {
                if (actor.IsSleeping)
                {
                    Item.Say($"It would seem {actor.TheDesc} is already sleeping.");
                    return true; // <--------
                }

                if (actor.IsDead)
                {
                    Item.Say($"Uhm, hate to break it to you, but {actor.TheDesc} has already entered eternal sleep.");
                    return true; // <--------
                }

                // These four cases print a reaction and return without calling
                // ConsumeSpellComponent, so the honey and black berry are kept.
                if (actor is ProfessorMirlena mirlena)
                {
                    Item.Say($"As soon as she sees what you are up to, {mirlena.TheDesc.Capitalize()} quickly activates a counter spell.");
                    mirlena.SayAsActor("Don't you try that trick with me, boy!");
                    return true; // <------
                }

                if (actor is LizMHerba herba)
                {
                    Item.Say($"As soon as she sees what you are up to, {herba.TheDesc.Capitalize()} quickly activates a counter spell.");
                    herba.SayAsActor("Students are not allowed to jinx teachers! I will have to report you for that one!");
                    return true; // <------
                }

                if (actor is Witch witch)
                {
                    Item.Say($"As soon as she sees what you are up to, {witch.TheDesc.Capitalize()} quickly activates a counter spell.");
                    witch.SayAsActor("It is a bit rude trying to jinx me while I am here watching!");
                    return true; // <------
                }

                if (actor is MrsSmith smith)
                {
                    Item.Say($"The spell fails as you try to put  {smith.TheDesc.Capitalize()} to sleep.");
                    smith.SayAsActor("Oh dear! You know I have a bit of fairy blood in me, so some spells do not work on me.");
                    return true; // <------
                }

                // Only these three branches lead to ConsumeSpellComponent and a state change.
                if (actor is Librarian librarian)
                {
                    this.CastSleepOnLibrarian(blackberry, honey, librarian);
                    return true; // <--------
                }

                if (actor is Thomas thomas)
                {
                    this.CastSleepOnThomas(blackberry, honey, thomas);
                    return true; // <--------
                }

                if (actor is Troll troll)
                {
                    this.CastSleepOnTroll(blackberry, honey, troll);
                    return true; // <--------
                }

                // An actor of any other type gets the same message as a target that is not an
                // actor at all.
                this.ExplainWhySleepDoesNotWork();
                return true; // <--- 
            }

            this.ExplainWhySleepDoesNotWork();
            return true; // <-----
        }

        /// <summary>
        /// Each successful helper announces the hit, consumes both components and then puts the
        /// target to sleep. The troll additionally gets TrollNeutralized with the reason
        /// "sleepspell".
        /// </summary>
        private void CastSleepOnTroll(Item blackberry, Honey honey, Troll troll)
        {
            Item.Say($"A bolt of blue energy strikes {troll.TheDesc} as you cast {{green}}{this.TheDesc}{{}}.");
            this.ConsumeSpellComponent(blackberry, honey);
            Item.Say($"{troll.TheDesc.Capitalize()} falls asleep.");
            troll.ChangeActorState(ActorState.Sleeping);
            troll.TrollNeutralized("sleepspell");
        }

        private void CastSleepOnThomas(Item blackberry, Honey honey, Thomas thomas)
        {
            Item.Say($"A bolt of blue energy strikes {thomas.TheDesc} as you cast {{green}}{this.TheDesc}{{}}.");
            this.ConsumeSpellComponent(blackberry, honey);
            Item.Say($"{thomas.TheDesc.Capitalize()} falls asleep.");
            thomas.ChangeActorState(ActorState.Sleeping);
            // The sleep itself happens on every cast, but the flag and two points are inside Once
            // under the ThomasSleeping key. They are only given if Completed_ThomasBoots was not
            // set at the moment this block runs.
            this.Once("ThomasSleeping", () =>
            {
                if (!this.GameState.HasGameFlag("Completed_ThomasBoots"))
                {
                    this.GameState.SetGameFlag("Completed_ThomasSleeps");
                    this.GameState.AddScore(2);
                }
            });
        }

        private void CastSleepOnLibrarian(Item blackberry, Honey honey, Librarian librarian)
        {
            Item.Say($"A bolt of blue energy strikes {librarian.TheDesc} as you cast {{green}}{this.TheDesc}{{}}.");
            this.ConsumeSpellComponent(blackberry, honey);
            Item.Say($"{librarian.TheDesc.Capitalize()} falls asleep.");
            // The librarian is put to sleep through FallsAsleep, instead of the ChangeActorState
            // call used for Thomas and the troll.
            librarian.FallsAsleep();

            // Completed_LibraryBooks and the point are tied to the LibrarianSleeping key, while
            // the sleep happens on every successful cast.
            this.Once("LibrarianSleeping", () =>
            {
                this.GameState.SetGameFlag("Completed_LibraryBooks");
                this.GameState.AddScore(1);
            });
        }

        /// <summary>
        /// This message is shared by the non-actor target and by any actor type not handled above.
        /// </summary>
        private void ExplainWhySleepDoesNotWork()
        {
            Item.Say($"{this.TheDesc.Capitalize()} only works on humans or dumb humanoids.");
        }
    }
}
