/*
 * Reading prints the beginner's introduction to spells each time. The spell grants and score sit
 * in a block handed to Once under the ReadBeginnersMagick key, apart from the text.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class BeginnersMagick : Book
{
    public BeginnersMagick(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        // The {yellow}...{} spans are colour markup inside the Say text, used to pick out command
        // words such as help spells.
        Say("Thank you for choosing {yellow}Beginners Magic{} as your first guide to the wonderful world of spells and magick. This book will teach you a few simple spells that are suitable for beginners. If you feel the information presented in this book is not enough, feel free to type {yellow}help spells{} to get more information.");

        Say("Spells are learnt from books such as this one. As you read further, we will present you with several spells for you to learn. Once learnt, spells stay with you forever. Sometimes, you might forget what spells you already know! Fear not, just concentrate on {yellow}spells{}, and you will instantly remember all the spells and their required components.");

        Say("To glean more information about a spell, you can {yellow}examine{} a spell in your memory to know what it does and what it requires. And yes, some spells require components.");

        Say("Unless stated otherwise in the spell description, you will need to {yellow}cast{} a spell. Some spells can be cast without a target, other spells need to be cast {yellow}on{} something.");

        Say("If a spell requires a component, you will have to have that in your posession before you can succeed in {yellow}casting{} a spell. No component, no spell. Sometimes the spell uses up the component, sometimes it does not.");

        // Each book passes its own key to Once: ReadBeginnersMagick here, and
        // ReadIntermediateMagick and ReadPotionsBook elsewhere. Inside this block the Unlock,
        // Unsummon and Sleep spells are learnt and 2 points are added.
        Once("ReadBeginnersMagick", () =>
        {
            GameState.Player.Learn(GameState.Find<UnlockSpell>());
            GameState.Player.Learn(GameState.Find<UnsummonSpell>());
            GameState.Player.Learn(GameState.Find<SleepSpell>());
            GameState.AddScore(2);
        });

        return true;
    }
}
