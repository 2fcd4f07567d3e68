using System;
using System.IO;
using StorytellerEngine;
using StorytellerEngine.Services;

namespace LazyWizardGuide.Game
{
    /// <summary>
    /// Console start: joins the engine with the game, a console screen and file storage in the
    /// working directory, plays an optional file of commands, then reads standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var ui = new ConsoleUIIntegrationService();
            var engine = Engine.Create(new Game(), new ConsoleScreenService(),
                new EncryptingStorageWrapperService(new FileStorageService()), ui, new NullDebugService());
            engine.Settings.AutoSave = true;
            engine.StartNewGame(prompt: true, autoLoad: true);

            if (args.Length > 0)
            {
                engine.RunAutomation(File.ReadAllLines(args[0]));
            }

            string line;
            while (!ui.Terminated && (line = Console.ReadLine()) != null)
            {
                engine.ProcessInput(line);
            }
        }

        /// <summary>
        /// Ends the input loop once the engine reports that it has terminated.
        /// </summary>
        private class ConsoleUIIntegrationService : IUIIntegrationService
        {
            public bool Terminated { get; private set; }

            public void OnEngineStateChanged(EngineState state)
            {
                Terminated = state == EngineState.Terminated;
            }
        }
    }
}
