/*
 * A container whose contents may be out of reach. It is configured from reachFromOutside, which
 * defaults to true, and from reachDesc. When reachDesc is set, it replaces the default refusal
 * message.
 */
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities;

public class ReachabilityZone : Container
{
	public string? ReachDescription { get; set; }

	public bool CanBeReachedFromOutside { get; set; } = true;

	public ReachabilityZone(string internalId) : base(internalId)
	{
	}

	protected internal override void CreateFromDescription(GameEntityDescription desc)
	{
		this.CanBeReachedFromOutside = desc.GetBoolProperty("reachFromOutside", true);
		this.ReachDescription = desc.GetProperty("reachDesc");
		base.CreateFromDescription(desc);
	}

	public override void ExplainWhyCannotReach(Item item)
	{
		Say(ReachDescription ?? "You cannot currently reach " + item.TheDesc +".");
	}
}
