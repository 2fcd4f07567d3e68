/*
 * Parses a line-based dialog script into named sections of DialogInstruction objects, then walks
 * those sections with a section name and an instruction pointer. Load reads the stream and
 * requires a label before any other line. It sorts each trimmed line into a kind by trying the
 * keyword regexes in a fixed order, and it ends by calling Restart. After that, callers read
 * CurrentInstruction, step with NextInstruction, and jump with Goto or NextSection. Restart, Goto
 * and NextSection each reset the pointer and the AlreadySaidSomethingInThisSection flag that
 * SayAsActor passes to the Actor. Player choices carry ConditionalFlag arrays, which
 * CheckConditions tests against GameState.
 */
using StorytellerEngine.GameEntities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace StorytellerEngine.Dialog;

/// <summary>
/// There is one value for each line kind that Load can produce; Unknown is only the default of a
/// newly built instruction.
/// </summary>
public enum DialogInstructionType {
    Unknown,
    If,
    IfNot,
    Set,
    Unset,
    PlayerSay,
    ActorSays,
    ActorEmotes,
    EngineSays,
    Goto,
    ExitDialog,
    Trigger,
}

/// <summary>
/// Only PlayerSay lines get a meta, through ParseMeta; every other instruction keeps NoMeta.
/// </summary>
public enum DialogInstructionMeta {
    NoMeta,
    Once,
}

/// <summary>
/// Type decides which properties Load fills. Flag is set for If, IfNot, Set and Unset; Goto for
/// Goto and PlayerSay; Lines for the spoken, emoted and printed kinds; Actor for ActorSays;
/// EventName for Trigger. Condition, Meta and SelfName are set only on PlayerSay.
/// </summary>
public class DialogInstruction {
    public DialogInstructionType Type { get; set; } = DialogInstructionType.Unknown;
    public string Flag { get; set; }
    public ConditionalFlag[] Condition { get; set; }
    public DialogInstructionMeta Meta { get; set; } = DialogInstructionMeta.NoMeta;
    public string Actor { get; set; }
    public string Lines { get; set; }
    public string Goto { get; set; }
    public string EventName { get; set; }

    /// <summary>
    /// This gives a one-line description of the instruction. For a PlayerSay with Goto "greet",
    /// Meta Once and Flag left unset, it yields "Player talks -&gt;greet [] {Once}".
    /// </summary>
    public override string ToString() {
        switch (Type) {
            case DialogInstructionType.If:
                return $"If {Flag}";
            case DialogInstructionType.IfNot:
                return $"If NOT {Flag}";
            case DialogInstructionType.Set:
                return $"Set {Flag}";
            case DialogInstructionType.Unset:
                return $"Unset {Flag}";
            case DialogInstructionType.PlayerSay:
                return $"Player talks ->{Goto} [{Flag}] {{{Meta}}}";
            case DialogInstructionType.ActorSays:
                return $"Actor {Actor} talks";
            case DialogInstructionType.ActorEmotes:
                return $"Actor {Actor} emotes";
            case DialogInstructionType.EngineSays:
                return $"Engine says";
            case DialogInstructionType.Goto:
                return $"Goto {Goto}";
            case DialogInstructionType.ExitDialog:
                return $"Exit dialog";
            case DialogInstructionType.Trigger:
                return $"Trigger event {EventName} on actor";
        }
        return "Unknown Instruction";
    }

    /// <summary>
    /// Negate true means the flag must be absent for the condition to hold.
    /// </summary>
    public record ConditionalFlag(bool Negate, string Flag);

    /// <summary>
    /// All flags must hold; a null or empty condition always passes.
    /// </summary>
    internal bool CheckConditions(GameState gameState) {
        if(Condition == null || Condition.Length == 0) {
            return true;
        }

        // Returns false at the first flag that fails. For example, with [met] and ![angry] while
        // both flags are set, "met" passes and "angry" fails because it is negated and present.
        foreach(var flag in Condition) {
            if(flag.Negate && gameState.HasGameFlag(flag.Flag)) {
                return false;
            }
            if(!flag.Negate && !gameState.HasGameFlag(flag.Flag)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Load builds this from the section label and the 1-based position. Because labels are unique,
    /// no two PlayerSay instructions in one dialog share a SelfName.
    /// </summary>
    public string SelfName { get; set; }
}

public class ActorDialog {
    public Actor Actor { get; set; }
    /// <summary>
    /// Keeps the labels in file order. Restart takes the first entry, and NextSection steps through
    /// the list by index.
    /// </summary>
    public List<string> SectionOrder { get; }
    /// <summary>
    /// Keyed by the label text after the leading colon.
    /// </summary>
    public Dictionary<string, List<DialogInstruction>> Sections { get; }
    private string CurrentSection { get; set; }
    /// <summary>
    /// Indexes into Sections[CurrentSection]. Valid values run from 0 up to the section's count,
    /// and the count itself means the section is finished.
    /// </summary>
    private int CurrentInstructionPointer { get; set; }

    /// <summary>
    /// The constructor is private, so instances only come from Load.
    /// </summary>
    private ActorDialog() {
        SectionOrder = new List<string>();
        Sections = new Dictionary<string, List<DialogInstruction>>();
    }

    /// <summary>
    /// Example: "@ Hello there -&gt;greet [met] ![angry]" gives lines "Hello there", goto "greet"
    /// and two conditions. Flags and a {meta} are alternatives, so one line cannot have both.
    /// </summary>
    private static Regex PlayerSaysRegex = new Regex("^@\\s(?<lines>.+?)\\s?(?<goto>->\\s?\\w+)\\s?(?:(?<flags>(!?\\[\\w+\\]\\s?)+)|(?<meta>\\{\\w+\\}))?\\s*$");
    /// <summary>
    /// Matches any word before a colon, so it must stay after the say, me, print and other keyword
    /// checks.
    /// </summary>
    private static Regex NamedActorSaysRegex = new Regex("^\\w+\\:");
    /// <summary>
    /// The colon must follow the keyword directly. A line such as "say : hi" matches neither this
    /// pattern nor the named-actor form.
    /// </summary>
    private static Regex ActorSaysRegex = new Regex("^say\\:");
    private static Regex ActorEmotesRegex = new Regex("^me\\:");
    private static Regex EngineSaysRegex = new Regex("^print\\:");
    /// <summary>
    /// The flag must be word characters inside brackets with nothing after them, so "if [a b]" and
    /// "if [a] x" both fail to match.
    /// </summary>
    private static Regex IfNotRegex = new Regex("^ifnot\\s+\\[(?<flag>\\w+)\\]\\s*$");
    private static Regex IfRegex = new Regex("^if\\s+\\[(?<flag>\\w+)\\]\\s*$");
    /// <summary>
    /// Targets are limited to word characters. A ":" line, however, takes the rest of the line as
    /// its label, so only word-character labels can be reached by goto.
    /// </summary>
    private static Regex GotoRegex = new Regex("^goto\\s+(?<label>\\w+)\\s*$");

    /// <summary>
    /// Set and Unset take the same bracketed word form as If.
    /// </summary>
    private static Regex SetRegex = new Regex("^set\\s+\\[(?<flag>\\w+)\\]\\s*$");
    private static Regex UnsetRegex = new Regex("^unset\\s+\\[(?<flag>\\w+)\\]\\s*$");

    /// <summary>
    /// The event name is stored in EventName, not in Flag.
    /// </summary>
    private static Regex TriggerRegex = new Regex("^trigger\\s+\\[(?<eventname>\\w+)\\]\\s*$");

    /// <summary>
    /// Blank lines and lines starting with '#' are skipped; the first real line must be a ":label".
    /// Section names must be unique.
    /// </summary>
    public static ActorDialog Load(Stream inputStream) {
        ActorDialog dialog = new ActorDialog();
        // Disposing the reader also disposes inputStream, so the caller's stream is closed once
        // Load returns.
        using (StreamReader rdr = new StreamReader(inputStream)) {
            string ln;
            string currentLabel = null;
            while ((ln = rdr.ReadLine()) != null) {
                // The trimmed text is used for matching, while the raw ln is kept so the
                // continuation test can see its leading whitespace.
                string line = ln.Trim();
                if (line.Length == 0) {
                    continue;
                }
                if (line[0] == '#') {
                    continue;
                }
                // This check only applies until the first label has been read.
                if (currentLabel == null) {
                    if (line[0] != ':') {
                        throw new InvalidOperationException("Dialog must start with label!");
                    }
                }
                if (line[0] == ':') {
                    // ":start" gives "start". Because only the colon is removed, ": start" gives a
                    // label with a leading space.
                    string newLabel = line.Substring(1);
                    if (dialog.Sections.ContainsKey(newLabel)) {
                        throw new InvalidOperationException("Duplicate section " + newLabel);
                    }
                    dialog.SectionOrder.Add(newLabel);
                    dialog.Sections[newLabel] = new List<DialogInstruction>();
                    currentLabel = newLabel;
                    continue;
                }

                // "ifnot" is tested before "if"; each regex is anchored and needs whitespace after
                // the keyword, so the order keeps the two keywords apart.
                if (IfNotRegex.IsMatch(line)) {
                    var match = IfNotRegex.Match(line);
                    string flag = match.Groups["flag"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.IfNot,
                            Flag = flag
                        }
                    );
                } else if (IfRegex.IsMatch(line)) {
                    var match = IfRegex.Match(line);
                    string flag = match.Groups["flag"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.If,
                            Flag = flag
                        }
                    );
                } else if (GotoRegex.IsMatch(line)) {
                    var match = GotoRegex.Match(line);
                    string label = match.Groups["label"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.Goto,
                            Goto = label
                        }
                    );
                } else if (line.StartsWith("exit")) {
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.ExitDialog
                        }
                    );
                } else if (SetRegex.IsMatch(line)) {
                    var match = SetRegex.Match(line);
                    string flag = match.Groups["flag"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.Set,
                            Flag = flag
                        }
                    );
                } else if (UnsetRegex.IsMatch(line)) {
                    var match = UnsetRegex.Match(line);
                    string flag = match.Groups["flag"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.Unset,
                            Flag = flag
                        }
                    );
                } else if (TriggerRegex.IsMatch(line)) {
                    var match = TriggerRegex.Match(line);
                    string eventname = match.Groups["eventname"].ToString();
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.Trigger,
                            EventName = eventname
                        }
                    );
                } else if (PlayerSaysRegex.IsMatch(line)) {
                    // The flags and meta groups are alternatives in the pattern, so at most one of
                    // the two branches below runs.
                    var match = PlayerSaysRegex.Match(line);
                    var instr = new DialogInstruction() {
                        Type = DialogInstructionType.PlayerSay,
                        Lines = match.Groups["lines"].ToString()
                    };
                    if (match.Groups["goto"].Success) {
                        // Drops the leading "->" and the optional space, leaving only the label.
                        instr.Goto = match.Groups["goto"].ToString().Substring(2).Trim();
                    }
                    if (match.Groups["flags"].Success) {
                        // The flags group captures the whole run of tokens as one string, so it is
                        // split again here. For example, "[met] ![angry]" becomes "[met]" and
                        // "![angry]".
                        var flagList = Regex.Matches(match.Groups["flags"].Value, @"!?\[\w+\]");
                        instr.Condition = new DialogInstruction.ConditionalFlag[flagList.Count];
                        for(int i = 0; i < flagList.Count; ++i) {
                            var flagToken = flagList[i].Value;
                            bool negate = false;
                            if (flagToken.StartsWith("!")) {
                                negate = true;
                                flagToken = flagToken.Substring(1);
                            }
                            // After any "!" has been removed, this strips the brackets: "![angry]"
                            // becomes (true, "angry").
                            var flagName = flagToken.Trim(new char[] { '[', ']' });
                            instr.Condition[i] = new DialogInstruction.ConditionalFlag(negate, flagName);
                        }
                    } else if (match.Groups["meta"].Success) {
                        // ParseMeta throws on anything except "{once}", and that aborts the whole
                        // load.
                        instr.Meta = ParseMeta(match.Groups["meta"].ToString());
                    }
                    dialog.Sections[currentLabel].Add(instr);
                    // Built after Add, so the suffix is the 1-based position, for example
                    // "__$_start_3" for the third instruction in section "start".
                    instr.SelfName = $"__$_{currentLabel}_{dialog.Sections[currentLabel].Count}";
                } else if (EngineSaysRegex.IsMatch(line)) {
                    // The text after the first colon is kept and trimmed, so "print:  Hello"
                    // stores "Hello".
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.EngineSays,
                            Lines = line.Substring(line.IndexOf(':') + 1).Trim()
                        }
                    );
                } else if (ActorEmotesRegex.IsMatch(line)) {
                    // The actor name is not recorded, unlike ActorSays.
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.ActorEmotes,
                            Lines = line.Substring(line.IndexOf(':') + 1).Trim()
                        }
                    );
                } else if (ActorSaysRegex.IsMatch(line) || NamedActorSaysRegex.IsMatch(line)) {
                    // For "say:" lines the Actor value is the keyword "say"; for the word-colon
                    // form it is that word.
                    string actor = line.Substring(0, line.IndexOf(':'));
                    // Only the first colon splits name from text, so "bob: a: b" gives actor "bob"
                    // and lines "a: b".
                    dialog.Sections[currentLabel].Add(
                        new DialogInstruction() {
                            Type = DialogInstructionType.ActorSays,
                            Actor = actor,
                            Lines = line.Substring(line.IndexOf(':') + 1).Trim()
                        }
                    );
                } else if(dialog.Sections[currentLabel].Count > 0 && 
                        dialog.Sections[currentLabel][dialog.Sections[currentLabel].Count-1].Type == DialogInstructionType.ActorSays 
                        && char.IsWhiteSpace(ln[0])) {
                    // This only applies when the raw line starts with whitespace, the previous
                    // instruction is ActorSays, and no earlier pattern matched. For example, "say:
                    // Hello" followed by "   there" stores "Hello there".
                    dialog.Sections[currentLabel][dialog.Sections[currentLabel].Count - 1].Lines += " " + line;
                } else {
                    // Any line that is not recognised stops the load with no partial result.
                    throw new InvalidOperationException("Unexpected line in dialog");
                }
            }
        }
        // Restart reads SectionOrder[0]; a stream with no labelled section makes it throw.
        dialog.Restart();

        return dialog;
    }

    private static DialogInstructionMeta ParseMeta(string v) {
        // "once" is the only meta recognised; anything else fails the load.
        if(v.Trim(new char[] { '{', '}' }) == "once") {
            return DialogInstructionMeta.Once;
        }
        throw new InvalidOperationException("Could not parse meta instruction in dialog!");
    }

    /// <summary>
    /// Moves to the first label in the file and clears the pointer and the said flag.
    /// </summary>
    public void Restart() {
        CurrentSection = SectionOrder[0];
        CurrentInstructionPointer = 0;
        AlreadySaidSomethingInThisSection = false;
    }

    /// <summary>
    /// There is no bounds check. Reading this after NextInstruction returns false throws, and
    /// reading it after Goto to an unknown label throws on the dictionary lookup.
    /// </summary>
    public DialogInstruction CurrentInstruction => Sections[CurrentSection][CurrentInstructionPointer];

    /// <summary>
    /// The section name is not checked here; an unknown name fails later when an instruction is
    /// read.
    /// </summary>
    public void Goto(string section) {
        CurrentSection = section;
        CurrentInstructionPointer = 0;
        AlreadySaidSomethingInThisSection = false;
    }

    /// <summary>
    /// Advances before testing, so a false result means the pointer now sits one past the last
    /// instruction.
    /// </summary>
    public bool NextInstruction() {
        // For example, with 3 instructions, the pointer moves 2 to 3 and this returns false.
        CurrentInstructionPointer++;
        return HasInstruction;
    }

    /// <summary>
    /// A label followed directly by another label makes an empty section, so this is already false
    /// right after Restart or Goto lands there.
    /// </summary>
    public bool HasInstruction => CurrentInstructionPointer < Sections[CurrentSection].Count;
    /// <summary>
    /// Only SayAsActor sets this to true; each jump clears it.
    /// </summary>
    public bool AlreadySaidSomethingInThisSection { get; set; }

    public void NextSection() {
        int i = SectionOrder.IndexOf(CurrentSection);
        // Throws when the current section is the last one.
        CurrentSection = SectionOrder[i + 1];
        // Like Goto, this starts at the first instruction and clears the said flag.
        CurrentInstructionPointer = 0;
        AlreadySaidSomethingInThisSection = false;
    }

    /// <summary>
    /// The flag lets the actor word its second and later lines in a section differently; jumping to
    /// another section resets it.
    /// </summary>
    public void SayAsActor(string text) {
        // Load never assigns Actor, so the caller must set it before SayAsActor or EmoteAsActor
        // are used.
        Actor.SayAsActor(text, AlreadySaidSomethingInThisSection);
        AlreadySaidSomethingInThisSection = true;
    }

    public void EmoteAsActor(string text) {
        // The said flag is left untouched, so an emote does not count as having spoken in this
        // section.
        Actor.EmoteAsActor(text);
    }
}
