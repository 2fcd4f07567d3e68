/*
 * The shopkeeper greets the player once on idle and sells the cauldron for the golden ducat. The
 * ducat is accepted only while the MrsSmithExpectsMoney flag is set; otherwise she asks what the
 * player wants to buy. On payment the coin is removed from whatever holds it, the cauldron is
 * placed on the WoodenCounter shelf and two points are added.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class MrsSmith : Actor
    {
        public MrsSmith(string internalId) : base(internalId)
        {

        }

        public override string TheDesc
        {
            get {
                return this.GetShortDescription();
            }
        }

        public override void OnIdle()
        {
            base.Once("Greet", ()=>{
                SayAsActor("Good day to you, and welcome to Mrs Smith's Magical Supplies. Do let me know if I can help you!");
            });
            // The base idle behaviour runs on every idle turn, after the greeting on the first
            // one.
            base.OnIdle();
        }

        public override bool CanAccept(Item item)
        {
            if (item.InternalId == "GoldenDucat" && GameState.HasGameFlag("MrsSmithExpectsMoney"))
                return true;
            return base.CanAccept(item);
        }

        public override void Refuse(Item item)
        {
            if (item.InternalId == "GoldenDucat")
            {
                SayAsActor($"What was it that you wanted to buy?");
            }
            else
            {
                base.Refuse(item);
            }
        }

        public override void Accept(Item item)
        {
            if (item.InternalId == "GoldenDucat")
            {
                // The coin is removed from its current container rather than from the player by
                // name.
                item.Container.RemoveContent(item);
                var cauldron = GameState.Find<Cauldron>();
                var counter = GameState.Find<Shelf>("WoodenCounter");
                counter.AddContent(cauldron);
                SayAsActor("One pewter cauldron coming right up!");
                Say($"{TheDesc} waves her hand, and a cauldron appears on the counter.");
                GameState.AddScore(2);
            }
            else
            {
                base.Accept(item);
            }
        }
    }
}
