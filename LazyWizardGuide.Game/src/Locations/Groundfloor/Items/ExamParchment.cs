/*
 * Prints the exam task list, marking each of the five tasks completed or not done from its
 * TaskN_Completed flag. The text therefore follows the player's progress on every read, and
 * Read_Parchment is set at the end.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class ExamParchment : Book
{
    public ExamParchment(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        Say("The parchment reads: In order to pass your final exam, you will need to complete (and survive) the following five tasks. Do note, this is a magic parchment: as you proceed with the exam tasks, the parchment text will adjust itself to reflect the current situation and your progress.");

        // Each task is checked on its own, so any mix of flags shows correctly. For example, with
        // only Task1_Completed and Task3_Completed set, tasks 1 and 3 show completed and 2, 4 and
        // 5 show not done.
        if (GameState.HasGameFlag("Task1_Completed"))
        {
            Say("- Get out of the exam room ( {green}completed!{} )");
        }
        else
        {
            Say("- Get out of the exam room ( {red}not done{} )");
        }

        if (GameState.HasGameFlag("Task2_Completed"))
        {
            Say("- Find the lost magic rock using a spell ( {green}completed!{} )");
        }
        else
        {
            Say("- Find the lost magic rock using a spell ( {red}not done{} )");
        }

        if (GameState.HasGameFlag("Task3_Completed"))
        {
            Say("- Brew an exploding bubbles potion ( {green}completed!{} )");
        }
        else
        {
            Say("- Brew an exploding bubbles potion ( {red}not done{} )");
        }

        if (GameState.HasGameFlag("Task4_Completed"))
        {
            Say("- Transform cat into troll ( {green}completed!{} )");
        }
        else
        {
            Say("- Transform cat into troll ( {red}not done{} )");
        }

        if (GameState.HasGameFlag("Task5_Completed"))
        {
            Say("- Summon vampire ( {green}completed!{} )");
        }
        else
        {
            Say("- Summon vampire ( {red}not done{} )");
        }

        Say("When all tasks are completed, you will be awarded the title of {white}Licensed Wizard{}. Good luck!");

        // Set after the list on every read, so the flag records that the player has seen it at
        // least once.
        GameState.SetGameFlag("Read_Parchment");

        return true;
    }
}
