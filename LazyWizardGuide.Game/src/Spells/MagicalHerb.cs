/*
 * An item that refuses to be consumed. Eating prints a warning and returns, while drinking prints
 * its own warning and then hands over to the base Item drink handling.
 */
namespace LazyWizardGuide.Game.Spells
{
    using StorytellerEngine.GameEntities;

    public class MagicalHerb : Item
    {
        public MagicalHerb(string internalId)
            : base(internalId)
        {
        }

        protected override bool OnEat()
        {
            Item.Say($"Better not eat {this.TheDesc}, who knows what these magical herbs can do.");
            return true; // <------
        }

        protected override bool OnDrink()
        {
            Item.Say($"Even if you would make juice or a smoothie from {this.TheDesc}, you should never directly digest magical herbs.");
            return base.OnDrink();
        }
    }

}
