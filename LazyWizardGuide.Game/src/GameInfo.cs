/*
 * Supplies the game's fixed metadata to the engine: score ceiling, starting room, title and
 * version, credits, intro and epilogue text, a save-game tag, the achievement list and the help
 * topics. Texts use {colour}...{} markup. In the interpolated strings the braces are doubled so
 * the output still reads {yellow}. The $@ verbatim form keeps the multi-line layout.
 */
using System.Collections.Generic;
using StorytellerEngine;
using StorytellerEngine.GameLibrary;

namespace LazyWizardGuide.Game
{
    public class GameInfo : IGameInformation
    {
        /// <summary>
        /// The highest reachable score; FinishAct1 contributes 5 of these 93 points.
        /// </summary>
        public int MaxScore => 93;

        /// <summary>
        /// The room play starts in, named by internal id.
        /// </summary>
        public string StartroomName => "ExamRoom";
        public string Title => "Lazy Wizard's Guide";
        
        /// <summary>
        /// Shared by Version and GetIntroText, so both show the same number.
        /// </summary>
        static readonly string VersionString = "1.0.0";
        
        /// <summary>
        /// With doubled braces, {{yellow}}{VersionString}{{}} yields {yellow}1.0.0{}, the colour
        /// markup wrapped around the number.
        /// </summary>
        public string Version => $"Version: {{yellow}}{VersionString}{{}} (2022 IFComp)";
        /// <summary>
        /// Each {'$'} interpolation inserts a literal $ character between the entries.
        /// </summary>
        public string Credits => 
            $@"A warm and big thank you goes out to the people who tested the game (in alphabetical order).
		{'$'}
				- Alex Sample
{'$'}
				- Blair Sample
{'$'}
				- Casey Sample
{'$'}
				- Dana Sample
{'$'}
				- Eli Sample
{'$'}
				- Frankie Sample
				";
        public string Copyright => "An adventure game by Robin Example <support@studio.example>";
        public string GetEpilogueText() => 
$@"{'$'}
{{yellow}}THE END{{}}

Congratulations on getting your Wizarding Certificate!

Thank you for playing Lazy Wizard's Guide!";
        public string GetIntroText()
        {
            return  
$@"# Lazy Wizard's Guide to Passing the Very Final and Super Difficult Magical Exam
(and becoming a licensed wizard in the process)

An adventure game by Robin Example {{blue}}<support@studio.example>{{}}

Version: {{yellow}}{VersionString}{{}} (2022 IFComp)

# Introduction
You are Bartholomew, a final year student at a prestigious magical school. It's a boarding school, with proper dorms and everything. In addition to studying to become a wizard, you are also very lazy. You skipped on all of the studying part of attending school. In fact, today is the day of the final exam, and you don’t recall a single spell that you have learnt during your years here.

Can you pass the exam (somehow)? You were allowed one book for the exam, so armed with the very basic
but hopefully extremely useful book titled ”Beginner’s Magic”, you enter the exam room.

{{cyan}}If you need help with the game, just type {{yellow}}help{{cyan}} below!{{}}
{'$'}
{{cyan}}If you are stuck, look for hints. Type {{yellow}}help hints{{cyan}} in this case!{{}}

";
        }

        public string SaveGameVersion => "LWG_1_2_0";

        public bool HasAchievements => true;

        /// <summary>
        /// The expression body builds a new array on every read. Entries marked
        /// CanBeAchievedMultipleTimes can be earned up to MaxAchievedCount, here 2.
        /// ShowWhenUnachieved is set on the act, wizard and no-hint goals. ACT1, ACT2, ACT3, WIZARD
        /// and NOGENIE are the ids that Game grants.
        /// </summary>
        public IEnumerable<Achievement> Achievements => new[]
        {
            new Achievement() {InternalId = "FIRSTSPELL", Title = "Cast your first spell"},
            new Achievement() {InternalId = "ACT1", Title = "Finish Act I", ShowWhenUnachieved = true},
            new Achievement() {InternalId = "THIEF", Title = "Stole the cauldron"},
            new Achievement() {InternalId = "TEAMPLAYER", Title = "Borrowed the cauldron"},
            new Achievement() {InternalId = "OUTOFSCHOOL", Title = "Escape the school building", CanBeAchievedMultipleTimes = true, MaxAchievedCount = 2},
            new Achievement() {InternalId = "ACT2", Title = "Finish Act II", ShowWhenUnachieved = true},
            new Achievement() {InternalId = "SURVIVETROLL", Title = "Survive the troll", CanBeAchievedMultipleTimes = true, MaxAchievedCount = 2},
            new Achievement() {InternalId = "SURVIVEVAMPIRE", Title = "Survive the vampire", CanBeAchievedMultipleTimes = true, MaxAchievedCount = 2},
            new Achievement() {InternalId = "ACT3", Title = "Finish Act III", ShowWhenUnachieved = true},
            new Achievement() {InternalId = "WIZARD", Title = "Become a licensed wizard", ShowWhenUnachieved = true},
            new Achievement() {InternalId = "NOGENIE", Title = "Finish the game without hints", ShowWhenUnachieved = true},
            new Achievement() {InternalId = "ONIONMAN", Title = "You know that real strength lies in garlic"},
            new Achievement() {InternalId = "FINDERSKEEPERS", Title = "You tried to return the lost scissors"},
        };

        /// <summary>
        /// Created once per instance. Values starting with '=' hold another topic's key instead of
        /// text: brew and cast point at spells, and hint points at hints.
        /// </summary>
        public IDictionary<string, string> HelpTopics { get; } = new Dictionary<string, string>()
        {
            {"brew", "=spells"},
            {"cast", "=spells"},
            {
                "spells",
                @"# Spells and spellcasting

{white}Lazy Wizard's Guide{} includes spellcasting. There are special commands to use your spells.

Use the {yellow}spells{} command to refresh your memory on which spells you can cast. This command will list all the spells you know and
the components you will need to cast them (if any are required).

For regular spells, you can use the {yellow}cast{} command to cast a spell. You need to specify the name of the spell. Optionally
for spells that need a target, you can {yellow}cast spell on target{}. Some spells require materials or components - these will need
to be in your inventory for the spell to work. It is not enough if they just lie in the room somewhere nearby!

Brewing potions works in a similar way with a few minor differences. When you get to potions, the game will provide more information.
By that time you should already be familiar with casting spells!"
},
            {"hint","=hints"},
            {
                "hints",
                @"# Getting hints when stuck

Lazy Wizard's Guide has a built-in hint system to help you out, should you get stuck. To access hints, find the {white}exam jinn{}. Or call him to you, when you are able to do so. Talk to the jinn and ask for hints. You can immediately tell which dialog options are hints. Hints are clearly marked with {cyan}Hint{} in the beginning and the entire option is cyan colored.

Notice there is an achievement for completing the game without hints :)

Hints usually have 3 levels. The first level gently points you in the direction where to look for a solution or item, but will not spell out what to do exactly.
The second time you ask about the same thing will give you a little bit more information. The third time you ask for the same hint you will get the solution to
that particular problem.

Some problems might have several solutions. The hint system will only help with one way. It is up to you to discover multiple solutions."
            },
        };
    }
}
