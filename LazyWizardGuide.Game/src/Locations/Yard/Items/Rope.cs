/*
 * Models the pier rope and its puzzle. Rope is the shared logic for two objects: RopeTiedToPier
 * until the rope is cut, then RopeCutFromPier, which CutOffRopeFromPier swaps in. All progress is
 * kept in game flags, not fields: PulledUpRope, CutOffBoots, CutOffRope and TiedToWindow. Both
 * instances therefore always agree, and the flags also reach code that only holds the other type.
 * The usual order is pull the rope from the lake (the boots come up as its content), cut with the
 * GardeningScissors, then tie it to a broken MagicWindow. TieToWindow removes the rope and places
 * a top and a bottom piece. Failed tries set Tried_Rope.
 */
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Actors;

namespace LazyWizardGuide.Game.Locations.Yard.Items;
public abstract class Rope : ComplexItem
{
    public Rope(string internalId) : base(internalId)
    {
        // Each rope is visible and can be carried, whatever flags the entity had before.
        Flags &= ~ItemFlags.Hidden;
        Flags |= ItemFlags.Portable;
    }
    /// <summary>
    /// Find the rope in the game.
    /// </summary>
    /// <returns>The rope that is somewhere in the game.</returns>
    public static Rope FindRope(GameState game)
    {
        // The cut rope counts as present once it has a container; until then it is not in the
        // world, so the pier rope is returned.
        var ropeCut = game.Find<Rope>("RopeCutFromPier");
        if (ropeCut.Container != null)
            return ropeCut;
        return game.Find<Rope>("RopeTiedToPier");
    }

    /// <summary>
    /// The four states below are game flags read on each access, so they hold for whichever rope
    /// object asks.
    /// </summary>
    public bool IsPulledFromWater => GameState!.HasGameFlag("PulledUpRope");
    public bool AreTheBootsCutOff => GameState!.HasGameFlag("CutOffBoots");
    public bool IsCutOffFromPier => GameState!.HasGameFlag("CutOffRope");
    public bool IsTiedToWindow => GameState!.HasGameFlag("TiedToWindow");

    public override void Describe(bool byVerb = false)
    {
        // The nested checks follow the puzzle order: still in the water, then boots still
        // attached, then still tied to the pier, then fully free.
        if (!IsPulledFromWater)
        {
            Say("An ordinary rope. One end is tied to the pier, the other end drops down into the water and disappears in the deep lake.");
        }
        else
        {
           if (!AreTheBootsCutOff)
            {
                Say("An ordinary rope. One end is tied to the pier, the other is tied to a pair of old boots.");
            }
            else
            {
                if (AreTheBootsCutOff && !IsCutOffFromPier)
                    Say("An ordinary rope. One end is tied to the pier.");
                else
                {
                    if (AreTheBootsCutOff && IsCutOffFromPier)
                        Say("An ordinary rope.");
                    else
                    {
                        if (IsTiedToWindow)
                            Say("The rope is securely tied to the window.");
                        else base.Describe(byVerb);
                    }
                }
            }
        }
    }

    protected override bool OnPull()
    {
        // The first pull sets PulledUpRope and puts the OldBoots inside the rope, where
        // CanRemoveContent holds them until they are cut off.
        if (!IsPulledFromWater)
        {
            GameState!.SetGameFlag("PulledUpRope");
            Say("You start pulling out the rope from the lake. It takes a while, but you finally manage to get it up from the water. There are some old boots tied to the other end of the rope.");
            AddContent(GameState.Find<OldBoots>());
            return true;
        }
        // Once it is pulled up but still tied, further pulls do nothing except record a try.
        if (IsPulledFromWater && !IsCutOffFromPier)
        {
            Say("The rope is tied to the pier, so pulling has no effect (yes, the pier is stronger!)");
            GameState!.SetGameFlag("Tried_Rope");
            return true;
        }
        if (GameState!.HasGameFlag("TiedToWindow"))
        {
            Say("You rather not pull the rope, as it is now a way to move in and out of the school.");
            return true;
        }
        return base.OnPull();
    }

    protected override bool OnPush()
    {
        // Pushing while the boots are still attached undoes the pull by clearing PulledUpRope, so
        // the next pull goes back to the first branch.
        if (IsPulledFromWater && !AreTheBootsCutOff)
        {
            Say("You toss the rope back into the water, boots first. Down it goes.");
            GameState!.UnsetGameFlag("PulledUpRope");
            return true;
        }
        if (IsPulledFromWater && AreTheBootsCutOff)
        {
            Say("Let's not toss the rope into the water.");
            return true;
        }
        if (IsTiedToWindow)
        {
            Say("You rather not pull the rope, as it is now a way to move in and out of the school.");
            return true;
        }
        return base.OnPush();
    }

    /// <summary>
    /// Checks run in a fixed order: the scissors must be in the player's inventory, the rope must
    /// not be on the window, and it must already be out of the water.
    /// </summary>
    protected override bool OnCut()
    {
        var scissors = GameState!.Find<GardeningScissors>();
        if (!GameState!.Player!.Contains(scissors))
        {
            Say("You don't seem to have anything to cut the rope with.");
            GameState!.SetGameFlag("Tried_Rope");
            return true;
        }
        if (IsTiedToWindow)
        {
            Say("You rather not cut the rope, as it is now a way to move in and out of the school.");
            return true;
        }
        if (!IsPulledFromWater)
        {
            Say("If you cut the rope now, it will just drop down into the water and you will never get it.");
            return true;
        }
        // The pier is cut before the boots. The boots step passes false so it stays silent if they
        // were already cut, and this call runs on the original object after the swap, which works
        // because state lives in flags.
        CutOffRopeFromPier(scissors);
        CutOffBootsFromRope(scissors,false);
        return true;
    }

    protected override bool OnCutOff()
    {
        return OnCut();
    }

    /// <summary>
    /// Repeats OnCut's checks, then chooses by target: the pier goes to the full OnCut and the
    /// boots cut only the boots, with the already-cut message on.
    /// </summary>
    protected override bool OnCutOffFrom(Item fromObject)
    {
        var scissors = GameState!.Find<GardeningScissors>();
        if (!GameState!.Player!.Contains(scissors))
        {
            Say("You don't seem to have anything to cut the rope with.");
            GameState!.SetGameFlag("Tried_Rope");
            return true;
        }
        if (IsTiedToWindow)
        {
            Say("You rather not cut the rope, as it is now a way to move in and out of the school.");
            return true;
        }
        if (!IsPulledFromWater)
        {
            Say("If you cut the rope now, it will just drop down into the water and you will never get it.");
            return true;
        }
        if (fromObject.InternalId == "Pier")
            return OnCut();
        if (fromObject is OldBoots)
        {
            CutOffBootsFromRope(scissors);
            return true;
        }
        return base.OnCutOffFrom(fromObject);
    }

    protected override bool OnCutFrom(Item fromObject)
    {
        return OnCutOffFrom(fromObject);
    }

    /// <summary>
    /// Like OnCut, the scissors do not cut before the rope has been pulled from the water.
    /// </summary>
    protected override bool OnCutOffWith(Item withObject)
    {
        // The window check comes before the tool check, so any item gets the window refusal once
        // the rope is tied there.
        if (IsTiedToWindow)
        {
            Say("You rather not cut the rope, as it is now a way to move in and out of the school.");
            return true;
        }
        if (withObject is GardeningScissors scissors)
        {
            if (!IsPulledFromWater)
            {
                Say("If you cut the rope now, it will just drop down into the water and you will never get it.");
                return true;
            }
            CutOffRopeFromPier(scissors);
            CutOffBootsFromRope(scissors,false);
            return true;
        }
        // Any item other than the scissors is recorded as a try and then passed to the base
        // handler.
        GameState!.SetGameFlag("Tried_Rope");
        return base.OnCutOffWith(withObject);
    }

    protected override bool OnCutWith(Item withObject)
    {
        return OnCutOffWith(withObject);
    }

    /// <summary>
    /// Boots are moved to the player's current location, not the inventory, and CutOffBoots also
    /// opens the later branches of Describe, OnPush and OnTieTo.
    /// </summary>
    internal void CutOffBootsFromRope(GardeningScissors scissors,bool reportIfAlreadyCut=true)
    {
        if (!AreTheBootsCutOff)
        {
            Say($"You cut off the boots from the rope using {scissors!.TheDesc!}.");
            GameState!.SetGameFlag("CutOffBoots");
            GameState!.SetGameFlag("Completed_RopeBoots");
            var boots = GameState.Find<OldBoots>();
            GameState!.Player!.Location!.AddContent(boots);
        }
        else
        {
            if (reportIfAlreadyCut)
                Say($"The boots are no longer attached to the rope.");
        }
    }

    /// <summary>
    /// The first cut swaps this object for RopeCutFromPier; later calls only report, and the text
    /// depends on whether the player stands at ShallowdeepLake.
    /// </summary>
    internal void CutOffRopeFromPier(GardeningScissors scissors)
    {
        if (!GameState!.HasGameFlag("CutOffRope"))
        {
            Say($"You cut off the rope from the pier using {scissors!.TheDesc!}.");
            GameState!.SetGameFlag("CutOffRope");
            GameState!.SwapItems(this,GameState.Find<RopeCutFromPier>());
            GameState!.SetGameFlag("Completed_Rope");
        }
        else
        {
            if (GameState!.Player?.Location == GameState.Find<ShallowdeepLake>())
            {
                Say($"{TheDesc!.Capitalize()} is no longer attached to the pier.");
            }
            else
            {
                Say($"{TheDesc!.Capitalize()} does not need cutting, it would just get shorter.");
            }
        }
    }

    protected override bool OnTieTo(Item toObject)
    {
        // Boots and pier are checked first: while still attached the rope is already tied to them,
        // and once cut the rope will not be tied back.
        if (toObject is OldBoots && !GameState!.HasGameFlag("CutOffBoots"))
        {
            Say($"{TheDesc!.Capitalize()} is already tied to {toObject.TheDesc!}.");
            return true;
        }
        if (toObject.InternalId=="Pier" && !GameState!.HasGameFlag("CutOffRope"))
        {
            Say($"{TheDesc!.Capitalize()} is already tied to {toObject.TheDesc!}.");
            return true;
        }
        if (toObject is OldBoots || toObject.InternalId =="Pier")
        {
            Say($"You managed to cut off {TheDesc!} from {toObject.TheDesc!}, no need to tie them together again!");
            return true;
        }
        // A closed window is refused, and a tied rope is not tied twice, so TieToWindow runs at
        // most once from this path and its score point is given only once.
        if (toObject is MagicWindow window)
        {
            if (window.IsBroken)
            {
                if (IsTiedToWindow)
                    Say($"{TheDesc!.Capitalize()} is already tied to {window.TheDesc!}.");
                else TieToWindow(window);
            }
            else
                Say($"{window.TheDesc!.Capitalize()} is closed, so no point in tieing a rope there.");
            return true;
        }
        // Every target is handled here, so true is returned even when tying fails.
        Say($"You cannot tie {TheDesc!} to {toObject.TheDesc!}.");
        return true;
    }

    protected override bool OnUntie()
    {
        if (IsTiedToWindow)
        {
            Say($"{TheDesc!.Capitalize()} is now a permanent way {{yellow}}out{{}} of the school. No need to untie it.");
        }
        else
        {
            // A rope that is not on the window can only be separated by cutting, so each untie try
            // sets Tried_Rope.
            Say($"It would seem {TheDesc!} is tied so well, that you are just unable to untie it by hand. You will need to cut it off.");
            GameState!.SetGameFlag("Tried_Rope");
        }
        return true;
    }
    protected override bool OnUntieFrom(Item fromObject)
    {
        if (fromObject.InternalId == "Pier")
        {
            Say($"It would seem {TheDesc!} is tied so well to {fromObject.TheDesc!}, that you are just unable to untie it by hand. You will need to cut it off.");
            GameState!.SetGameFlag("Tried_Rope");
            return true;
        }
        if (fromObject.InternalId == "MagicWindow")
        {
            Say($"{TheDesc!.Capitalize()} is now a permanent way {{yellow}}out{{}} of the school. No need to untie it.");
            return true;
        }
        return base.OnUntieFrom(fromObject);
    }

    /// <summary>
    /// The boots can never be taken out of the rope directly; they leave only through
    /// CutOffBootsFromRope.
    /// </summary>
    public override bool CanRemoveContent(Item item)
    {
        if (item is OldBoots)
            return false;
        else return base.CanRemoveContent(item);
    }

    public override void ExplainWhyCannotRemove(Item item)
    {
        if (item is OldBoots)
        {
            Say("The boots are tied to the rope with a knot you do not know how to untie. So you cannot open the knot. So you cannot get at the boots.");
            GameState!.SetGameFlag("Tried_Rope");
        }
        else base.ExplainWhyCannotRemove(item);
    }

    /// <summary>
    /// Sets TiedToWindow before removing this rope, then puts the top piece in WestCorridor2nd and
    /// the bottom piece at SideOfSchool, so with a broken window the corridor's Out and Down exits
    /// open.
    /// </summary>
    public void TieToWindow(MagicWindow window)
    {
        Say($"You tie {TheDesc!} to {window.TheDesc!}. You can now use the rope as an exit by going {{yellow}}out{{}} or {{yellow}}down{{}}.");
        GameState!.AddScore(1);
        GameState!.SetGameFlag("TiedToWindow");
        GameState!.RemoveItem(this);
        var tiedRopeTop = GameState!.Find<Locations.Secondfloor.Items.TiedRopeTop>();
        var tiedRopeBottom = GameState!.Find<Locations.Secondfloor.Items.TiedRopeBottom>();
        GameState!.Find<Locations.Secondfloor.WestCorridor2nd>().AddContent(tiedRopeTop);
        GameState!.Find<Locations.Outside.SideOfSchool>().AddContent(tiedRopeBottom);
    }
}
