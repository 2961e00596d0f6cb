// Shared by the tests: one engine per process with its saves in a temporary folder, the
// example's scenes, and its commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "swipegame-tests-" + Environment.ProcessId, "files");

    static Play()
    {
        Engine.SetSaveFolder(SaveFolder);
        Scenes.Register();
    }

    /// <summary>A new launch with no saved preferences but those that setup saves; it runs on to Main.</summary>
    public static void Launch(Action setup = null)
    {
        if (Directory.Exists(SaveFolder))
            Directory.Delete(SaveFolder, true);
        Engine.Launch("Title");
        setup?.Invoke();
        Engine.Launch("Title");
        Engine.Run(1.2f);
    }

    /// <summary>A new launch, then on from Main through Loading to the Game scene.</summary>
    public static GameManager ToGame(Action setup = null)
    {
        Launch(() => {
            PlayerPrefs.SetInt("FIRST", 2);
            setup?.Invoke();
        });
        Do("swipe up", "wait 3");
        return GameManager._instance;
    }

    public static T Find<T>()
    {
        return Engine.Objects.Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The example program of the app folder in a process of its own, with home at the given folder.</summary>
    public static string RunExample(string app, string home, params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(app, "example.dll")) {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        start.Environment["HOME"] = home;
        using (Process process = Process.Start(start))
        {
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    /// <summary>Runs frames until the condition holds, at most limit seconds; returns the time it took.</summary>
    public static float Until(Func<bool> condition, float limit)
    {
        float waited = 0f;
        while (!condition() && waited < limit)
        {
            Engine.Frame(Engine.FrameTime);
            waited += Engine.FrameTime;
        }
        Assert.True(condition());
        return waited;
    }

    /// <summary>What the stand-ins print while the commands run.</summary>
    public static string Printed(params string[] lines)
    {
        return Printed(() => Do(lines));
    }

    public static string Printed(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return printed.ToString();
    }
}
