using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity scripts do: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's MainMenu on a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Statistic.totalScore = Statistic.match3 = Statistic.match4 = Statistic.match5 = Statistic.match6 = Statistic.highestCombo = 0;
        Main.isLoadSavedGame = false;
        Time.timeScale = 1;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.systemLanguage = SystemLanguage.English;
        UnityEngine.Random.InitState(1);
        Program.Start(dir);
        Engine.log.Clear();
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
    }

    /// <summary>Play from the menu, then empty the board with the scene's own debug helper.</summary>
    protected static void PlayOnEmptyBoard()
    {
        Run("press Play");
        UnityEngine.Object.FindObjectOfType<Test>().Destr();
        Engine.Run(0.1f);
    }

    protected static void Lay(int color, params int[] cells)
    {
        for (int i = 0; i < cells.Length; i += 2) Main.lb.Spawn(cells[i], cells[i + 1], color);
    }

    /// <summary>Every cell but the listed ones holds a gem (colours that make no line).</summary>
    protected static void Fill(params int[] free)
    {
        for (int i = 0; i < 49; i++)
        {
            int x = i / 7, y = i % 7;
            bool skip = Enumerable.Range(0, free.Length / 2).Any(k => free[2 * k] == x && free[2 * k + 1] == y);
            if (!skip && Main.lb.matrix[x, y] == 0) Main.lb.Spawn(x, y, (x + 2 * y) % 5 + 1);
        }
    }

    protected static bool Logged(string text)
    {
        return Engine.log.Any(l => l.Contains(text));
    }

    protected static string Line(string start)
    {
        return Program.Screen().Split('\n').First(l => l.StartsWith(start));
    }

    protected void Write(string file, string text)
    {
        File.WriteAllText(Path.Combine(dir, file), text);
    }

    protected string Saved(string file)
    {
        string path = Path.Combine(dir, file);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }
}
