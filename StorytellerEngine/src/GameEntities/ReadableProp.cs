/*
 * A fixed prop that, when used or read, prints its read text and falls back to the long
 * description. A positive reading score is added through Once with the key "Read".
 */
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities;

public class ReadableProp : Prop
{
	public string? ReadDescription { get; set; }
	public int ScoreForReading { get; set; }

	public ReadableProp(string internalId) : base(internalId)
	{
	}

	protected internal override void CreateFromDescription(GameEntityDescription desc)
	{
		base.CreateFromDescription(desc);

		// The base description is loaded first so that LongDescription is set before it is used as
		// the fallback.
		ReadDescription = desc.GetProperty("readdesc") ?? LongDescription;
		ScoreForReading = desc.GetIntProperty("readscore");
	}

	protected override bool OnUse()
	{
		return OnRead();
	}

	protected override bool OnRead()
	{
		Say(ReadDescription);
		if (ScoreForReading > 0)
		{
			Once("Read", () => { this.GameState.AddScore(ScoreForReading); });
		}

		return true;
	}
}
