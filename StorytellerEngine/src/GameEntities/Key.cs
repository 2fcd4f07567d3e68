/*
 * Matches parsed words against an item's word ids, and defines a key that unlocks doors when used
 * with or on them. Key saves its automatic-unlock setting and can switch it on once the key has
 * been examined, depending on EnableAutomaticUnlockAfterExamining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Parser;

namespace StorytellerEngine.GameEntities;

public struct ItemWords
{
	public int[] Nouns { get; }
	public int[] Adjectives { get; }

	public ItemWords(int[] nouns, int[] adjectives)
	{
		Nouns = nouns;
		Adjectives = adjectives;
	}

	public bool Matches(int noun, IEnumerable<int> adjectives)
	{
		// An InvalidWord noun means no noun was typed, so any item passes; otherwise the noun must
		// be listed in Nouns, and a null Nouns never matches.
		bool nounMatch = noun == ParserDictionary.InvalidWord || (Nouns != null && Array.IndexOf(Nouns, noun) >= 0);
		var allAdjectives = Adjectives;
		// Every given adjective must be listed; a null adjective list matches anything, while an
		// item without adjectives matches none.
		bool adjectivesMatch = adjectives == null || adjectives.All(a => allAdjectives != null && Array.IndexOf(allAdjectives, a) >= 0);
		return  nounMatch && adjectivesMatch;
	}
}

[SerializeData]
public class Key : Item
{
	public Key(string internalId) : base(internalId)
	{
	}

	public bool IsAutomaticUnlockEnabled { get; set; } = true;

	public bool EnableAutomaticUnlockAfterExamining { get; set; }

	protected override void SaveItem(GameObjectData saveData)
	{
		base.SaveItem(saveData);

		saveData.ObjectState["IsAutomaticUnlockEnabled"] = IsAutomaticUnlockEnabled;
	}

	protected override void RestoreItem(GameState game, GameObjectData data)
	{
		base.RestoreItem(game, data);
		// Saves without this entry leave the property at its current value, which is true by
		// default.
		if (data.ObjectState.ContainsKey("IsAutomaticUnlockEnabled"))
		{
			IsAutomaticUnlockEnabled = data.GetBoolFromObjectState("IsAutomaticUnlockEnabled");
		}
	}

	protected override void AfterLookedAt()
	{
		base.AfterLookedAt();
		if (EnableAutomaticUnlockAfterExamining)
		{
			IsAutomaticUnlockEnabled = true;
		}
	}

	/// <summary>
	/// Turns automatic unlocking off for now; AfterLookedAt turns it back on the first time the key
	/// is examined.
	/// </summary>
	protected void MakeAutoUnlockerAfterExamined()
	{
		IsAutomaticUnlockEnabled = false;
		EnableAutomaticUnlockAfterExamining = true;
	}

	protected void MakeManualUnlocker()
	{
		IsAutomaticUnlockEnabled = false;
		EnableAutomaticUnlockAfterExamining = false;
	}

	protected override bool OnUseWith(Item indirectObject)
	{
		// Only a Door target is handled here, and the door's UnlockWith result is returned. Any
		// other item, or null, falls through to the base behaviour.
		return (indirectObject as Door)?.UnlockWith(this) ?? base.OnUseWith(indirectObject);
	}

	protected override bool OnUseOn(Item indirectObject)
	{
		return (indirectObject as Door)?.UnlockWith(this) ?? base.OnUseOn(indirectObject);
	}
}
