/*
 * Turns engine text into console output line by line, putting headings in the white tag before
 * each colour tag becomes an ANSI code or is removed. It also writes prompts and dialog options
 * and sets the window title. Whether colours, clearing and the title are used is fixed once per
 * instance by whether standard output is redirected.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using StorytellerEngine;
using StorytellerEngine.Services;

namespace LazyWizardGuide.Game
{
    /// <summary>
    /// Writes the engine's text to the console. Colour tags such as {yellow} and the closing {}
    /// become ANSI colours on a terminal and are dropped when the output is redirected; a line
    /// that is only "$" is an empty line and a leading "#" marks a heading.
    /// </summary>
    public class ConsoleScreenService : IScreenService
    {
        /// <summary>
        /// The empty alternative matches "{}", whose group value "" maps to the reset code; other
        /// brace text is left as written.
        /// </summary>
        private static readonly Regex ColourTag = new Regex(@"\{(yellow|cyan|green|red|white|blue|)\}");

        private static readonly Dictionary<string, string> AnsiColours = new Dictionary<string, string>
        {
            ["yellow"] = "\u001b[93m",
            ["cyan"] = "\u001b[96m",
            ["green"] = "\u001b[92m",
            ["red"] = "\u001b[91m",
            ["white"] = "\u001b[1;97m",
            ["blue"] = "\u001b[94m",
            [""] = "\u001b[0m",
        };

        private readonly bool useColours = !Console.IsOutputRedirected;

        public bool SupportPaging => false;
        public bool SupportPausing => true;

        public void Clear()
        {
            if (useColours)
            {
                Console.Clear();
            }
        }

        public void WriteLine(string str)
        {
            foreach (var rawLine in str.Split('\n'))
            {
                // Trimming first means indented "$" or "#" lines still count, and a "\r" before
                // each "\n" is dropped.
                var line = rawLine.Trim();
                if (line == "$")
                {
                    line = "";
                }
                else if (line.StartsWith("#"))
                {
                    // "## Map" becomes "{white}Map{}", so the heading's tags are replaced on the
                    // next step like any other.
                    line = "{white}" + line.TrimStart('#').Trim() + "{}";
                }

                Console.WriteLine(ColourTag.Replace(line, m => useColours ? AnsiColours[m.Groups[1].Value] : ""));
            }
        }

        public void SetTitle(string title, string roomname, int currentScore, int maxScore, int numberOfAchievements)
        {
            // A negative count leaves the achievements part out; with 3 the title ends in " -
            // Achievements: 3".
            var achievements = numberOfAchievements < 0 ? "" : $" - Achievements: {numberOfAchievements}";
            if (useColours)
            {
                Console.Title = $"{title} - {roomname} - Score: {currentScore}/{maxScore}{achievements}";
            }
        }

        public void ShowPrompt() => Console.Write("> ");

        public void ShowQuestionPrompt() => Console.Write("(yes/no) > ");

        public void ShowDialogOptions(ICollection<DialogOption> options)
        {
            foreach (var option in options)
            {
                // Doubled braces give literal {yellow} and {} tags, so WriteLine colours only the
                // key.
                WriteLine($"{{yellow}}{option.Key}{{}}) {option.Text}");
            }
        }

        public void HideDialogOptions()
        {
        }
    }
}
