/*
 * Runes that can only be broken with the rock hammer, whether by break or attack and whether or
 * not the tool is named. Every successful path ends in BreakRunes. That method unlocks
 * MainEntrance, sets RunesDisabled and Exit_Completed, records the achievement, adds 5 points and
 * triggers ACT2.
 */
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class MagicalRunes : ReadableProp
{
    public MagicalRunes(string internalId) : base(internalId)
    {
    }

    protected override bool OnBreak()
    {
        var rockHammer = GameState.Find<RockHammer>();
        // A plain break works only when the hammer is carried. The bracketed line tells the player
        // which tool was assumed.
        if (GameState.Player.IsCarrying(rockHammer))
        {
            Say($"[break runes with {rockHammer.TheDesc}]");
            BreakRunes();
        }
        else
        {
            Say($"{TheDesc.Capitalize()} {IsOrAre} made of stone. Your hands are not enough to break them.");
        }
        return true;
    }

    protected override bool OnBreakWith(Item objectToUse)
    {
        if (objectToUse is RockHammer)
        {
            BreakRunes();
            return true;
        }

        return base.OnBreakWith(objectToUse);
    }

    protected override bool OnAttack()
    {
        // Attacking without naming a tool follows exactly the break rules.
        return OnBreak();
    }

    protected override bool OnAttackWith(Item indirectObject)
    {
        if (indirectObject is RockHammer)
        {
            BreakRunes();
            return true;
        }

        return base.OnAttackWith(indirectObject);
    }

    internal void BreakRunes()
    {
        // A second break is answered with a message only, so the unlock, the 5 points and ACT2 do
        // not repeat.
        if (GameState.HasGameFlag("RunesDisabled"))
        {
            Say($"{TheDesc.Capitalize()} {IsOrAre} already destroyed.");
            return;
        }
        GameState.Find<MainEntrance>().UnsetState(ItemState.Locked);
        Say($"Bright sparks shoot from {TheDesc} as you break the lines. Then there is silence.");
        GameState.SetGameFlag("RunesDisabled");
        GameState.SetGameFlag("Exit_Completed");
        GameState.Achieve("OUTOFSCHOOL", "RUNES");
        GameState.AddScore(5);
        GameState.TriggerGlobalEvent("ACT2");
    }
}
