/*
 * The kitchen gnome hands out the vinegar once, on the GiveVinegar event, and trades a BLT
 * sandwich for lettuce. An item flag kept on the gnome itself blocks repeat vinegar requests.
 * Lettuce is accepted only after the AskedAbout_BLT game flag is set, and the sandwich can never
 * be handed back. Refuse picks a reply by item, and Accept always ends in the base acceptance.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class KitchenGnome : Actor
    {
        public KitchenGnome(string internalId) : base(internalId)
        {

        }

        public override string TheDesc
        {
            get {
                // TheDesc returns the bare short description, which is how the sentences below
                // start with the gnome's name.
                return this.GetShortDescription();
            }
        }

        protected override void OnEvent(string name)
        {
            if (name == "GiveVinegar")
            {
                var item = GameState.Find<Vinegar>();
                // The flag is set before the vinegar moves, so every later GiveVinegar event lands
                // in this branch and gives nothing.
                if (HasItemFlag("VinegarGiven"))
                {
                    SayAsActor($"I already gave you {item.TheDesc}! Stop pestering me!");
                    return;
                }
                SetItemFlag("VinegarGiven");
                GameState.Player.AddContent(item);
                SayAsActor($"I wish I knew why you students require these things. But here you are!");
                Say($"{TheDesc} gives you {item.TheDesc}.");
                GameState.AddScore(1);
                Say("");
            }
            else
            {
                base.OnEvent(name);
            }
        }


        public override void OnIdle()
        {
            base.OnIdle();
        }

        public override bool CanAccept(Item item)
        {
            // Lettuce is matched by internal id and only once the player has asked about the BLT;
            // before that it falls through to the base rule.
            if (item.InternalId == "Lettuce" && GameState.HasGameFlag("AskedAbout_BLT"))
                return true;
            // Refusing the sandwich keeps the player from giving it back after the trade.
            if (item is BLTSandwich)
                return false;
            return base.CanAccept(item);
        }

        public override void Refuse(Item item)
        {
            if (item is BLTSandwich)
            {
                SayAsActor("No returns. You keep that!");
            }
            else if (item.InternalId == "Lettuce")
            {
                SayAsActor($"And what would I do with lettuce?");
            }
            else
            {
                SayAsActor("You keep your useless junk!");
            }
        }

        public override void Accept(Item item)
        {
            if (item.InternalId == "Lettuce")
            {
                // The first lambda holds the one-time trade under the AcceptLettuce key, and the
                // second is the reply used in its place on later lettuce.
                base.Once("AcceptLettuce", ()=>{
                   SayAsActor("All righty, this will only take a minute.");
                   Say($@"{this.TheDesc.Capitalize()} turns away for a few seconds, and before you know it, has a lovely BLT sandwich in his hands. He offers it to you.");
                   var sandwich = GameState.Find<BLTSandwich>();
                   // The lettuce is taken from the player explicitly before the sandwich is added;
                   // base.Accept below still runs for every item, lettuce included.
                   GameState.Player.RemoveContent(item);
                   GameState.Player.AddContent(sandwich);
                   GameState.AddScore(1);
                   GameState.SetGameFlag("Completed_BLT");
                }, ()=>{
                    SayAsActor("I already gave you that blasted sandwich. Leave me alone!");
                });
            }
            base.Accept(item);
        }
    }
}
