// Stand-in for the phone's share sheet (an Android share intent), not the real plug-in: it
// prints what would be shared.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string subject)
    {
        Console.WriteLine("Share: " + caption + " | " + message);
    }

    public static void StartShareIntent(string caption, string message, Texture2D texture, string subject)
    {
        Console.WriteLine("Share: " + caption + " | " + message + " | image " + texture.width + "x" + texture.height);
    }
}
