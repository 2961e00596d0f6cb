// The start: it does the engine's part for this game. It builds the five scenes, launches at
// Title, then reads one command a line from standard input until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Launch("Title");
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }
}
