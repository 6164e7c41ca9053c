using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own save folder; Play loads the example's scene on it and runs the first
/// frame, where GameManager starts.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_Save = Directory.CreateTempSubdirectory("game").FullName;

    protected Window_Start Play(params string[] savedLines)
    {
        if (savedLines.Length > 0)
        {
            File.WriteAllLines(Path.Combine(m_Save, "GameGlobal.txt"), savedLines);
        }
        Scene.Load(m_Save);
        Host.Step();
        return WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
    }

    protected static string Saved(string key) => GameDataManager.GetSerializeData(AppConst.GameGlobalFile, key, null);

    protected static GameObject Find(string name, int index = 0) => Host.Objects.Where(o => o.name == name).ElementAt(index);

    /// <summary>
    /// What the action printed: the stand-ins print each device call.
    /// </summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public void Dispose() => Directory.Delete(m_Save, true);
}
