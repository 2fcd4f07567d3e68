/*
 * The exam professor drives the exam through events. She hands over the exam parchment once,
 * summons the exam jinn once into the player's room, and raises the global ACT3 event on
 * GameCompleted. She accepts any teacup, puts any honey in it on the exam table, then drinks the
 * tea and removes the cup; honey offered on its own is refused. Until TalkedToMirlena is set, her
 * idle turn only nudges the player to talk to her.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class ProfessorMirlena : Actor
    {
        public ProfessorMirlena(string internalId) : base(internalId)
        {

        }

        public override string TheDesc
        {
            get {
                return this.GetShortDescription();
            }
        }

        protected override void OnEvent(string name)
        {
            switch (name)
            {
                case "GiveParchment":
                    // The parchment is announced and scored before it is added to the player's
                    // inventory.
                    base.Once("GivePerchmant", ()=>{
                        var item = GameState.Find<ExamParchment>();
                        Say($"{TheDesc} gives you {item.ADesc}");
                        GameState.AddScore(1);
                        Say("");
                        GameState.Player.AddContent(item);
                    });
                    break;
                case "SummonJinn":
                    base.Once("SummonJinn", ()=>{
                        var jinn = GameState.Find<ExamJinn>();
                        // The jinn is moved into the player's current room, the same call
                        // ExamJinn.RescuePlayer uses.
                        jinn.EnterNewLocation(GameState.Player.Location, RoomDirections.Up, false);
                    });
                    break;
                case "GameCompleted":
                    // This case has no Once guard, so every GameCompleted event raises ACT3 again.
                    GameState.TriggerGlobalEvent("ACT3");
                    break;
            }
            // All events, handled or not, also reach the base handler after the switch.
            base.OnEvent(name);
        }

        public override bool CanAccept(Item item)
        {
            if (item is Teacup)
                return true;
            return base.CanAccept(item);
        }

        public override void Accept(Item item)
        {
            if (item is Teacup accepttedTea)
            {
                SayAsActor($"You are very kind, thank you!");
                var honey = GameState.Find<Honey>();
                // The honey is moved to the ExamTable before the cup is removed, so it does not go
                // with the cup.
                if (accepttedTea.Contains(honey))
                {
                    SayAsActor($"However, I do not wish to have this honey with my tea.");
                    var table = GameState.Find<Table>("ExamTable");
                    table.AddContent(honey);
                    Say($"{TheDesc} puts {honey.TheDesc} on {table.TheDesc}.");
                }
                Say($"{TheDesc} drinks the tea. The teacup then disappears. No need to carry the dirty dishes or wash them! Magical!");
                // The cup is removed from its current container, wherever it was handed over from.
                item.Container.RemoveContent(item);
            }
            else
            {
                base.Accept(item);
            }
        }

        public override void Refuse(Item item)
        {
            if (item is Honey)
            {
                SayAsActor($"You are very kind, but I like my tea without honey.");
            }
            else
            {
                base.Refuse(item);
            }
        }

        public override void OnIdle()
        {
            // While the flag is unset, the base idle behaviour never runs.
            if (!GameState.HasGameFlag("TalkedToMirlena"))
            {
                Say($"{TheDesc} looks at you impatiently. Maybe you should talk to her?");
            }
            else
            {
                base.OnIdle();
            }
        }
    }
}
