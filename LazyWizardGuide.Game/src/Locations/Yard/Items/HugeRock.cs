/*
 * Rock that drops one small rock the first time the rock hammer hits it. Attacking or breaking it
 * with the hammer, and using the hammer on it, all lead to HitHugeRockWithRockHammer. Any other
 * tool falls through to the base handlers. The "HitTheRock" item flag makes the reward one-time:
 * the first hit drops the SmallRock and adds one point, and later hits only print a message.
 * Pushing and pulling are refused with a warning and count as handled.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class HugeRock : UnderContainer
{
    public HugeRock(string internalId) : base(internalId)
    {
    }

    protected override bool OnAttackWith(Item indirectObject)
    {
        if (indirectObject is RockHammer hammer)
        {
            return HitHugeRockWithRockHammer(hammer);
        }
        
        return base.OnAttackWith(indirectObject);
    }

    protected override bool OnBreakWith(Item withObject)
    {
        if (withObject is RockHammer hammer)
        {
            return HitHugeRockWithRockHammer(hammer);
        }

        return base.OnBreakWith(withObject);
    }

    protected override bool OnPush()
    {
        Say($"Better not push {this.TheDesc}, it might fall over.");
        return true;
    }

    protected override bool OnPull()
    {
        Say($"Better not pull {this.TheDesc}, it might fall over on you.");
        return true;
    }

    internal bool HitHugeRockWithRockHammer(RockHammer hammer)
    {
        if (HasItemFlag("HitTheRock"))
        {
            Say($"You already got a piece of {this.TheDesc}, no need to get more.");
            return true;
        }
        
        Say($"You hit {this.TheDesc} with {hammer.TheDesc}, and a small piece of rock falls to the ground.");
        // The small rock goes into the player's current room, not into the player's inventory.
        GameState.Player.Location.AddContent(GameState.Find<SmallRock>());
        GameState.AddScore(1);
        SetItemFlag("HitTheRock");

        return true;
    }
}
