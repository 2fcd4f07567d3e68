/*
 * Seven action overrides on this prop each print one shared refusal through SayLeaveItAlone and
 * return true, so none of these actions does anything beyond showing the message.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

/// <summary>
/// Warning tape that refuses every way of handling it with the same message.
/// </summary>
public class RedYellowTape : Prop
{
    public RedYellowTape(string internalId) : base(internalId)
    {
    }

    protected override bool OnCut()
    {
        SayLeaveItAlone();
        return true;
    }

    protected override bool OnBreak()
    {
        SayLeaveItAlone();
        return true;
    }

    /// <summary>
    /// The tool passed in is ignored, so cutting with any item gets the same refusal.
    /// </summary>
    protected override bool OnCutOffWith(Item withObject)
    {
        SayLeaveItAlone();
        return true;
    }

    protected override bool OnTake()
    {
        SayLeaveItAlone();
        return true;
    }

    protected override bool OnPush()
    {
        SayLeaveItAlone();
        return true;
    }

    protected override bool OnPull()
    {
        SayLeaveItAlone();
        return true;
    }
    
    protected override bool OnOpen()
    {
        SayLeaveItAlone();
        return true;
    }

    /// <summary>
    /// This is the only place the wording lives, so editing it changes the reply for every refused
    /// action.
    /// </summary>
    private void SayLeaveItAlone()
    {
        Say($"Better not touch {this.TheDesc} - it is there for a reason. No need to anger the teachers.");
    }
}
