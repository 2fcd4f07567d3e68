/*
 * Learnable abilities, with spells as a cast-based subtype, are modeled as fixed items that refuse
 * ordinary item handling. ActorAbility reads its learning score, achievement and usage text from
 * an entity description. AbilityLearnt runs OnLearn, which announces the ability and grants score
 * and achievement inside Once calls keyed by name. The drop, put, take-off and steal handlers
 * print a refusal and return true. Spell routes casting through DoCast and DoCastOn, which check
 * prerequisites, then the target, and only then apply effects. The base checks return false, so a
 * subclass must override them for a spell to take effect.
 */
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities.Abilities;

public class ActorAbility : Item {
    public int ScoreForLearning { get; set; }
    public string AchievementForLearning { get; set; }
    public string UsageDescription { get; set; }

    public ActorAbility(string internalId) : base(internalId) { 
        // Assigns rather than adds, so any flags set by the base constructor are replaced.
        Flags = ItemFlags.Fixed|ItemFlags.Ability;
    }

    protected internal override void CreateFromDescription(GameLibrary.GameEntityDescription desc) {
        base.CreateFromDescription(desc);
        // A missing learnscore defaults to "0"; a non-numeric value makes int.Parse throw.
        ScoreForLearning = int.Parse(desc.GetProperty("learnscore", "0"));
        AchievementForLearning = desc.GetProperty("learnachievement", null);
        UsageDescription = desc.GetProperty("udesc", null);
    }

    protected override bool OnDrop() {
        Say($"You shake your head but {TheDesc} refuses to leave it. No way to get rid of knowledge!");
        return true;
    }

    protected override bool OnTakeOff() {
        SayCannotBeUnlearnt();
        return true;
    }

    protected override bool OnPutBehind(Item indirectObject) {
        SayCannotBeUnlearnt();
        return true;
    }

    protected override bool OnPutInto(Item indirectObject) {
        SayCannotBeUnlearnt();
        return true;
    }

    protected override bool OnPutOnto(Item indirectObject) {
        SayCannotBeUnlearnt();
        return true;
    }

    protected override bool OnPutUnder(Item indirectObject) {
        SayCannotBeUnlearnt();
        return true;
    }

    private void SayCannotBeUnlearnt() {
        Say($"Once learnt, there is no way to forget {TheDesc}, no matter the method you attempt.");
    }

    protected override bool OnSteal() {
        Say($"You already learnt {TheDesc}. And by the way, why would you want to steal knowledge?");
        return true;
    }

    protected virtual bool OnLearn() {
        SayLearnt();
        // Zero or negative scores grant nothing; the string keys identify each reward to Once.
        if(ScoreForLearning > 0) {
            Once("LearnScore", () => GameState.AddScore(ScoreForLearning));
        }
        if(!string.IsNullOrEmpty(AchievementForLearning)) {
            Once("LearnAchievement", () => GameState.Achieve(AchievementForLearning, null));
        }

        return true;
    }

    protected virtual void SayLearnt() {
        // Doubled braces put literal {yellow} and {} colour markup into the interpolated text.
        Say($"[Learnt {{yellow}}{TheDesc}{{}} ability]");
    }

    public virtual string AbilityInListDescription => $"{{green}}{TheDesc}{{}}";

    internal void AbilityLearnt(Actor learnByActor) {
        // OnLearn's boolean result is not passed on.
        OnLearn();
    }
}

public abstract class Spell : ActorAbility { 
    public Spell(string internalId) : base(internalId) {
    }

    protected override void SayLearnt() {
        Say($"[Learnt {{yellow}}{TheDesc}{{}}]");
    }

    protected override bool OnExamine() {
        // Examining goes to the base look-at handling, bypassing the refusal this class gives in
        // OnLookAt.
        return base.OnLookAt();
    }

    protected override bool OnLookAt() {
        Say($"Spells are inherently invisible and exist only in one's mind. You cannot look at them. Maybe you wanted to examine a spell?");
        return true;
    }

    protected override bool OnTalkWith() {
        Say($"Spells do not have a personality, nor can they be talked to. In fact, the only way to interact with spells is to {{yellow}}cast{{}} them.");
        return true;
    }

    /// <summary>
    /// Handles exactly one or two components: each one is named in a single message and removed
    /// from the game state. Any other count, including zero, throws NotImplementedException.
    /// </summary>
    protected virtual void ConsumeSpellComponent(params Item[] spellComponents) {
        if(spellComponents.Length == 1) {
            Say($"[Spell consumed {spellComponents[0].TheDesc}]");
            GameState.RemoveItem(spellComponents[0]);
        } else if(spellComponents.Length == 2) {
            Say($"[Spell consumed {spellComponents[0].TheDesc} and {spellComponents[1].TheDesc}]");
            GameState.RemoveItem(spellComponents[0]);
            GameState.RemoveItem(spellComponents[1]);
        } else {
            throw new System.NotImplementedException();
        }
    }

    protected override bool OnCast() {
        DoCast();
        return true;
    }

    protected override bool OnCastOn(Item spellTarget) {
        DoCastOn(spellTarget);
        return true;
    }

    protected virtual void DoCast() {
        // Prerequisites are checked first, so a spell that fails explains itself without applying
        // any effects.
        if(!CheckPrerequisites()) {
            ExplainWhyCannotCast();
            return;
        }

        ApplyEffects();
    }

    protected virtual void DoCastOn(Item spellTarget) {
        if (!CheckPrerequisites()) {
            ExplainWhyCannotCast();
            return;
        }

        // Because CanBeCastOn defaults to false, a spell that does not override it always reports
        // that it does not work on the target.
        if (!CanBeCastOn(spellTarget)) {
            ExplainWhyCannotCastOn(spellTarget);
            return;
        }

        ApplyEffectsOn(spellTarget);
    }

    protected virtual bool CanBeCastOn(Item spellTarget) {
        return false;
    }

    /// <summary>
    /// Defaults to false, so a spell that does not override this can never be cast.
    /// </summary>
    protected virtual bool CheckPrerequisites() {
        return false;
    }

    protected virtual void ExplainWhyCannotCast() {
        Say($"{TheDesc.Capitalize()} is much more complex than you thought. It doesn't seem to be working!");
    }

    protected virtual void ExplainWhyCannotCastOn(Item spellTarget) {
        Say($"{TheDesc.Capitalize()} does not seem to work on {spellTarget.TheDesc}.");
    }

    protected virtual void ApplyEffects() {

    }

    protected virtual void ApplyEffectsOn(Item spellTarget) {
        
    }

    protected override bool OnPush() {
        SayNeedToCast();
        return true;
    }

    protected override bool OnPull() {
        SayNeedToCast();
        return true;
    }

    protected override bool OnTurn() {
        SayNeedToCast();
        return true;
    }

    protected override bool OnTurnOff() {
        SayNeedToCast();
        return true;
    }

    protected override bool OnTurnOn() {
        // Turning a spell on is treated as casting it.
        return OnCast();
    }

    private void SayNeedToCast() {
        Say($"To use a spell you will need to {{yellow}}cast{{}} it.");
    }
}
