// Shared by the tests: one engine per process with its saves in a temporary folder, the
// example's scenes, and its commands.
using System;
using System.IO;
using UnityEngine;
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

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    /// <summary>What the stand-ins print while the commands run.</summary>
    public static string Printed(params string[] lines)
    {
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Do(lines);
        }
        finally
        {
            Console.SetOut(before);
        }
        return printed.ToString();
    }
}
