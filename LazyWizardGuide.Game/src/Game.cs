/*
 * Builds the adventure's world and drives its three-act progression. InitializeGameWorld loads the
 * registered entities. It then adds scenery shared by every room, the boots and the spells, and
 * finally describes the player. Named events reach OnEvent, which closes one act and stages the
 * next, using game flags as preconditions. FinishAct3 ends the game, and OnTheEnd grants the
 * no-hint achievement. While the Event_ExplodingBubblePotion, Event_Vampire or Event_Troll flag is
 * set, the leave and interact hooks go to danger handlers. Those handlers kill the player on
 * leaving and allow only a short list of items.
 */
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using LazyWizardGuide.Game.Locations.Outside.Items;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Actors;
using LazyWizardGuide.Game.Spells;
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Parser.Dictionary;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game
{
    public class Game : GameLib
    {
        public override void InitializeGameWorld(GameState game)
        {
            // Game is registered as an entity source before entities are loaded from it. The act
            // handlers below look these entities up with Find rather than creating them.
            GameEntityLoader.RegisterGameEntitySource<Game>();
            GameEntityLoader.LoadFrom<Game>(game);

            InitializeCommonItems(game);
            
            // Initialize spells that are shared between different locations from this adventure
            DSL.CreateItem<BootsOfThomas>(game);

            // Each spell is built by a factory that receives the id CreateSpell assigns, matching
            // the constructors that take only an internal id.
            DSL.CreateSpell(game, id => new UnlockSpell(id));
            DSL.CreateSpell(game, id => new UnsummonSpell(id));
            DSL.CreateSpell(game, id => new SleepSpell(id));
            DSL.CreateSpell(game, id => new EnterPaintingSpell(id));
            DSL.CreateSpell(game, id => new FindSpell(id));
            DSL.CreateSpell(game, id => new LightSpell(id));
            DSL.CreateSpell(game, id => new SummonVampireSpell(id));
            DSL.CreateSpell(game, id => new TransfigureSpell(id));
            DSL.CreateSpell(game, id => new CallJinnSpell(id));
            DSL.CreateSpell(game, id => new ExplodingBubblePotionRecipe(id));

            DSL.CreateSpell(game, id => new SeeInvisibilityPotionRecipe(id));

            //player initialization
            SetupPlayer(game);
        }
        /// <summary>
        /// Gives the player a name, a long description and the nouns Me and Myself as its words.
        /// </summary>
        private void SetupPlayer(GameState game)
        {
            game.Player.ShortDescription = "Bartholomew";
            game.Player.Words = new[] { new ItemWords(new[] { Nouns.Me, Nouns.Myself }, new int[0]) };
            game.Player.LongDescription =
                "You are Bartholomew, an almost 18 year old student, learning to become a wizard. Short black hair, green eyes and an oval shaped face looks back at you from the mirror every morning. You are a bit lazy, but very clever and resourceful. You are hopeful you can pass this exam, because all of your ancestors have been witches or wizards as well.";
        }
        public override IGameInformation Info { get; } = new GameInfo();
        /// <summary>
        /// Registers six scenery items as common items, each a simple item with an id, an examine
        /// text and a word list. Sky, clouds and ceiling are Hidden. Wall, ceiling and floor are
        /// Immovable. Ground, sky and clouds are plural preposition items.
        /// </summary>
        private void InitializeCommonItems(GameState state)
        {
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "ground", "The ground is hard and cold here.", "ground").WithFlags(ItemFlags.IsPlural|ItemFlags.IsPreposition));
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "sky", "The sky is dark and covered in clouds. Rain can start any minute now.", "sky").WithFlags(ItemFlags.IsPlural|ItemFlags.IsPreposition|ItemFlags.Hidden));
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "clouds", "The clouds look like rainclouds. Rain can start any minute now." , "dark rain,cloud clouds").WithFlags(ItemFlags.IsPlural|ItemFlags.IsPreposition|ItemFlags.Hidden));
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "wall", "They are just walls." , "wall walls").WithFlags(ItemFlags.Immovable));
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "ceiling", "The ceiling is high up and you cannot reach it. Also, it doesn't really look too interesting.","ceiling roof").WithFlags(ItemFlags.Hidden|ItemFlags.Immovable));
            state.MakeCommonItem(DSL.CreateSimpleItem(state, "floor", "The floor you walk on.","floor").WithFlags(ItemFlags.Immovable));
        }

        /// <summary>
        /// ACT1 always advances to Act II. ACT2 advances only when VerifyAct3Preconditions passes,
        /// and ACT3 finishes the game only when all five Task flags are set. An event that fails
        /// its condition, including an ACT2 or ACT3 that arrives too early, falls through to
        /// base.OnEvent instead of being dropped.
        /// </summary>
        protected override void OnEvent(GameState game, string name)
        {
            if (name == "ACT1")
            {
                FinishAct1(game);
                SetupAct2(game);
            }
            else if (name == "ACT2" && VerifyAct3Preconditions(game))
            {
                FinishAct2(game);
                SetupAct3(game);
            }
            else if (name == "ACT3"
                     && game.HasGameFlag("Task1_Completed")
                     && game.HasGameFlag("Task2_Completed")
                     && game.HasGameFlag("Task3_Completed")
                     && game.HasGameFlag("Task4_Completed")
                     && game.HasGameFlag("Task5_Completed")
                     ) FinishAct3(game);
            else
                base.OnEvent(game,name);
        }

        private void FinishAct1(GameState state)
        {
            void Say(string text) => state.Context.Engine.Say(text);

            var ghost = state.Find<Ghost>();
            // The ghost's description is read for this message before RemoveItem takes it out of
            // the world.
            Say($"{ghost.TheDesc.Capitalize()} vanishes with a faint puff sound.");
            state.AddScore(5);
            state.RemoveItem(ghost);
            Say("");
            // Clearing Closed and Locked together leaves the yard door open, not merely unlocked.
            state.Find<Door>("YardDoor").UnsetState(ItemState.Closed | ItemState.Locked);
            var mrordnung = state.Find<MrOrdNung>();
            // MrOrdNung speaks while still in the room and sets Act2, and only then walks out
            // northwest.
            mrordnung.SayAsActor(
                "Oh, well, thank you very much. You may now proceed upstairs. I'll go and unlock the yard now.");
            state.SetGameFlag("Act2");
            mrordnung.LeaveCurrentLocation(RoomDirections.NorthWest);
            Say("");
            state.Achieve("ACT1");
        }

        /// <summary>
        /// Honey placed here on the first kitchen table is one of the few items the troll handler
        /// lets the player use.
        /// </summary>
        private void SetupAct2(GameState state)
        {
            var honey = state.Find<Honey>();
            state.Find<Container>("KitchenTableOne").AddContent(honey);
        }

        /// <summary>
        /// ACT2 advances only when Task2, Task3 and Exit are complete and Act3 is not yet set.
        /// FinishAct2 sets Act3, so a repeated ACT2 event fails here and goes to base.OnEvent. As a
        /// result, Act III is staged only once.
        /// </summary>
        private bool VerifyAct3Preconditions(GameState game)
        {
            if (!game.HasGameFlag("Task2_Completed")) return false;
            if (!game.HasGameFlag("Task3_Completed")) return false;
            if (!game.HasGameFlag("Exit_Completed")) return false;
            if (game.HasGameFlag("Act3")) return false;
            return true;
        }

        private void FinishAct2(GameState state)
        {
            state.SetGameFlag("Act3");
            state.Achieve("ACT2");
        }

        private void SetupAct3(GameState state)
        {
            // We put the letter directly in the post box
            var letter = state.Find<Letter>();
            state.Find<PostBox>().AddContainedItem(letter);
        }

        /// <summary>
        /// The professor announces the licence, then ACT3 and WIZARD are achieved, and
        /// engine.TheEnd is called after the closing lines.
        /// </summary>
        private void FinishAct3(GameState state)
        {
            var professor = state.Find<ProfessorMirlena>();
            professor.SayAsActor("Unbelievable! You have completed all the tasks!");
            professor.SayAsActor("This of course means that I can now pronounce you a {white}Licensed Wizard!{} Congratulations Bartholomew!");
            
            state.Achieve("ACT3");
            state.Achieve("WIZARD");
            var engine = GameContext.Instance.Engine;
            engine.Say("");
            engine.Say("You have finished the Lazy Wizard's Guide!");
            engine.TheEnd();
        }
        /// <summary>
        /// The base end-of-game handling runs first. NOGENIE is then granted only if the HintUsed
        /// flag was never set.
        /// </summary>
        protected override void OnTheEnd(GameState game)
        {
            base.OnTheEnd(game);
            if (!game.HasGameFlag("HintUsed"))
            {
                game.Achieve("NOGENIE");
            }
        }
        

        /// <summary>
        /// The danger flags are checked in a fixed order: bubbles, then vampire, then troll. If
        /// several are set, only the first one's handler runs. Every handler returns false. With no
        /// flag set, the base decides.
        /// </summary>
        protected override bool OnBeforeLeave(Room room, RoomDirections direction)
        {
            var state = GameContext.Instance.GameState;
            var engine = GameContext.Instance.Engine;
            if (state.HasGameFlag("Event_ExplodingBubblePotion"))
                return OnBeforeLeave_ExplodingBubble(engine, state);
            if (state.HasGameFlag("Event_Vampire"))
                return OnBeforeLeave_Vampire(engine, state);
            if (state.HasGameFlag("Event_Troll"))
                return OnBeforeLeave_Troll(engine, state);
            
            return base.OnBeforeLeave(room, direction);
        }
        /// <summary>
        /// Uses the same flag order as OnBeforeLeave. Each danger handler returns true only for its
        /// own listed items and prints a refusal for everything else.
        /// </summary>
        protected override bool OnBeforeInteract(Item item)
        {
            var state = GameContext.Instance.GameState;
            var engine = GameContext.Instance.Engine;
            
            if (state.HasGameFlag("Event_ExplodingBubblePotion"))
                return OnBeforeInteract_ExplodingBubble(engine, state, item);
            if (state.HasGameFlag("Event_Vampire"))
                return OnBeforeInteract_Vampire(engine, state, item);
            if (state.HasGameFlag("Event_Troll"))
                return OnBeforeInteract_Troll(engine, state, item);

            return base.OnBeforeInteract(item);
        }

        private static bool OnBeforeLeave_ExplodingBubble(Engine engine, GameState state)
        {
            engine.Say("As you try to leave, one of the bubbles touches you and explodes. You die.");
            // Leaving is never possible while the bubbles are loose: the death line is printed,
            // Explode is called and false is returned.
            state.Find<ColorfulBubble>().Explode();
            return false;
        }

        private static bool OnBeforeLeave_Vampire(Engine engine, GameState state)
        {
            var vampire = state.Find<Vampire>();
            // With protection, the garlic drives the vampire off through ProtectedAttack. Without
            // it, FeedOnPlayer follows the death line. Both branches return false.
            if (vampire.IsPlayerProtected())
            {
                engine.Say("As you try to leave, the vampire jumps at you. The strong stench of garlic makes it stop, however.");
                vampire.SayAsActor("Ugh! Yuck! Garlic!");
                engine.Say($"{vampire.TheDesc.Capitalize()} then turns into a fine white mist and floats away.");
                vampire.ProtectedAttack();
            }
            else
            {
                engine.Say("As you try to leave, the vampire jumps on you and starts drinking your blood. You die.");
                vampire.FeedOnPlayer();
            }

            return false;
        }
        
        private static bool OnBeforeInteract_ExplodingBubble(Engine engine, GameState state, Item item)
        {
            // Only the fan, battery, cauldron and bubble pass while the bubble event is active;
            // any other item gets the refusal below.
            switch (item)
            {
                case BatteryPoweredFan:
                case Battery:
                case Cauldron:
                case ColorfulBubble:
                    return true;}

            engine.Say("No time for that, these bubbles look very dangerous and fly really close to you.");
            return false;
        }
        
        private static bool OnBeforeInteract_Vampire(Engine engine, GameState state, Item item)
        {
            // Sand, a bit of sand, the unsummon spell, the garlic necklace and the vampire itself
            // are the only items that pass during this event.
            switch (item)
            {
                case Sand:
                case BitOfSand:
                case UnsummonSpell:
                case GarlicNecklace:
                case Vampire:
                    return true;}

            engine.Say("No time for that, that vampire looks really dangerous and you do not dare to take your glance off it.");
            return false;
        }

        private static bool OnBeforeLeave_Troll(Engine engine, GameState state)
        {
            engine.Say("As you try to leave, the troll jumps on you and snaps your back in two. You die.");
            state.Find<Troll>().EatPlayer();
            return false;
        }

        private static bool OnBeforeInteract_Troll(Engine engine, GameState state, Item item)
        {
            // Only the sleep spell and three foods pass, including the honey placed by SetupAct2.
            switch (item)
            {
                case SleepSpell:
                case Honey:
                case BlackBerry:
                case BLTSandwich:
                    return true;}

            engine.Say("No time for that, that troll looks really dangerous and you do not dare to take your glance off it.");
            return false;
        }
    }
}
