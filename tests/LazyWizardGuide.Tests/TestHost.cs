using System.Text;
using LazyWizardGuide.Game;
using StorytellerEngine;
using StorytellerEngine.Services;

namespace LazyWizardGuide.Tests;

/// <summary>
/// Joins the engine and the game the way Program does, with the screen and the storage kept in
/// memory, and collects everything the engine writes.
/// </summary>
public class TestHost : IScreenService, IStorageService, IUIIntegrationService
{
    private readonly StringBuilder output = new();
    public Dictionary<string, byte[]> Files { get; } = new();
    public Engine Engine { get; }
    public EngineState? LastState { get; private set; }

    public TestHost(bool start = true)
    {
        // The context is shared, so the world of an earlier test is dropped first.
        GameContext.Instance.Reset();
        Engine = Engine.Create(new Game.Game(), this, new EncryptingStorageWrapperService(this), this, new NullDebugService());
        if (start)
            Engine.StartNewGame(prompt: false);
    }

    public GameState State => Engine.Context.GameState;

    /// <summary>Plays the commands and returns what they printed.</summary>
    public string Play(params string[] commands)
    {
        output.Clear();
        Engine.RunAutomation(commands);
        return output.ToString();
    }

    public static string[] Script(string name) =>
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, name));

    public bool SupportPaging => false;
    public bool SupportPausing => true;
    public void Clear() { }
    public void WriteLine(string str) => output.AppendLine(str);
    public void SetTitle(string title, string roomname, int currentScore, int maxScore, int numberOfAchievements) { }
    public void ShowPrompt() { }
    public void ShowQuestionPrompt() { }
    public void ShowDialogOptions(ICollection<DialogOption> options)
    {
        foreach (var option in options)
            output.AppendLine($"{option.Key}) {option.Text}");
    }
    public void HideDialogOptions() { }

    public string[] GetFiles(string pattern) =>
        Files.Keys.Where(f => System.IO.Enumeration.FileSystemName.MatchesSimpleExpression(pattern, f)).ToArray();
    public bool Exists(string filename) => Files.ContainsKey(filename);
    public void SaveFile(string filename, byte[] data) => Files[filename] = data;
    public byte[] LoadFile(string filename) => (byte[])Files[filename].Clone();
    public void RemoveFile(string filename) => Files.Remove(filename);

    public void OnEngineStateChanged(EngineState state) => LastState = state;
}
