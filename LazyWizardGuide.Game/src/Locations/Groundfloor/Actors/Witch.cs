/*
 * The witch trades night moss for her old boots. She takes the boots only once the
 * KnowsAbout_WitchBoots flag is set, and every refused item gets the same line.
 */
using LazyWizardGuide.Game.Locations.InvisibleForest.Items;
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class Witch : Actor
    {
        public Witch(string internalId) : base(internalId)
        {

        }

        public override string ADesc => this.GetShortDescription();

        public override string TheDesc => this.GetShortDescription();

        public override bool CanAccept(Item item)
        {
            if (item is OldBoots)
            {
                if (GameState.HasGameFlag("KnowsAbout_WitchBoots"))
                    return true;
                return false;
            }
            return base.CanAccept(item);
        }

        public override void Refuse(Item item)
        {
            SayAsActor($"Why ya giving me these for?"); 
        }

        public override void Accept(Item item)
        {
            // The base acceptance runs first for every item; then the boots trigger the reward of
            // moss, two points and the Completed_NightMoss flag.
            base.Accept(item);
            if (item is OldBoots)
            {
                var moss = GameState.Find<NightMoss>();
                SayAsActor("Ooh me boots! Thank ya! Thank ya kindly!");
                Say($"{TheDesc.Capitalize()} gives you {moss.TheDesc}.");
                GameState.AddScore(2);
                GameState.Player.AddContent(moss);
                GameState.SetGameFlag("Completed_NightMoss");
            }
        }
    }
}
