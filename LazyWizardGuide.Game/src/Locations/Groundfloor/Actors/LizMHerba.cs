/*
 * The herb teacher hands out magical components on events and takes back the gardening scissors.
 * Each berry or mushroom event goes through Share, which gives the player the single registered
 * item only when it is not held anywhere. The green berry also needs the Act3 flag. Returning the
 * scissors gives an achievement, a point and a completion flag the first time; later returns only
 * get a reassuring line.
 */
using System;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class LizMHerba : Actor
    {
        public LizMHerba(string internalId) : base(internalId)
        {

        }

        public override string TheDesc
        {
            get {
                return this.GetShortDescription();
            }
        }

        public override bool CanAccept(Item item)
        {
            // Scissors are always accepted; any other item falls to the base rule.
            if (item is GardeningScissors)
                return true;
            return base.CanAccept(item);
        }

        public override void Accept(Item item)
        {
            if (item is GardeningScissors)
            {
                base.Once("ScissorsGivenBack", ()=>{
                 SayAsActor("Oh you have found my scissors! You are most kind! But I think I will just use my magic from now on to handle the plants. You go ahead and keep the scissors!");
                 GameState.Achieve("FINDERSKEEPERS");
                 GameState.AddScore(1);
                 GameState.SetGameFlag("Completed_LostScissors");
                }, ()=>{
                    SayAsActor("I really mean it, you can keep the scissors!");
                });
            }
            else
            {
                base.Accept(item);
            }
        }

        protected override void OnEvent(string name)
        {
            switch(name)
            {
                case "RedBerry":
                    // Only the red berry has a follow-up: after a successful hand-over it sets
                    // both the knowledge flag and the completion flag.
                    Share<Item>("RedBerry", _=>{
                        GameState.SetGameFlag("KnowsAbout_RedBerry");
                        GameState.SetGameFlag("Completed_RedBerry");
                    });
                    break;
                case "BlackBerry":
                    Share<Item>("BlackBerry");
                    break;
                case "GreenBerry":
                    if (GameState.HasGameFlag("Act3"))
                    {
                        Share<Item>("GreenBerry");
                    }
                    else 
                    {
                        SayAsActor("Oh dear, I am very sorry but we ran out of green berries. A new crop is coming soon. Really soon. But they are not ripe yet!");
                    }
                    break;
                case "BlueMushroom":
                    Share<BlueMushroom>();
                    break;
            }
            // Every event, the four handled above included, also reaches the base handler.
            base.OnEvent(name);
        }
       
        void Share<T>(string internalId = null, Action<T> actionIfItemReceived = null) where T : Item
        {
            // With no id, Find looks the item up by type alone, as the BlueMushroom case does.
            var item = GameState.Find<T>(internalId);
            // A non-null Container means the item is still somewhere in the world, so it is
            // refused. For example, asking for the black berry while it sits in the player's
            // inventory prints the warning and gives nothing; the item is handed over only when it
            // has no container.
            if (item.Container != null)
            {
                SayAsActor("You shouldn't waste magical components. Until you have used " + item.TheDesc + ", I won't give you another one!");
            }
            else
            {
                GameState.Player.AddContent(item);
                SayAsActor($"Here you go! Use it wisely!");
                Say($"{TheDesc} gives you {item.ADesc}.");
                Say("");
                // The callback gets the item just given and is skipped when none was passed, as
                // for every case but the red berry.
                actionIfItemReceived?.Invoke(item);
            }
        }
    }
}
