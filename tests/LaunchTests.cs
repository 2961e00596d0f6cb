/*
 * Runs the example program with Play.RunExample, given a program folder, a home folder and
 * commands. Each test checks the printed output and the sheet files saved in the home's .swipegame
 * folder. The first test starts from a stale saved sheet, which launch must replace byte for byte
 * with the bundled one, and then checks that play time carries over between two runs. The second
 * test builds its own program folder whose sheet list names a bundled sheet ending in a newline
 * and a second sheet with a saved copy. That saved copy has an extra row, which launch must trim
 * to the bundled rows while keeping the saved values.
 */
using System;
using System.IO;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchCopiesTheSheetReadsSavedValuesAndGoesOnToMain()
    {
        // A fresh temporary home for each run keeps other tests' saved files out. It is deleted at
        // the end.
        string home = Path.Combine(Path.GetTempPath(), "swipegame-launch-" + Guid.NewGuid());
        string sheet = Path.Combine(home, ".swipegame", "R_LocalizingData.macaron");
        Directory.CreateDirectory(Path.GetDirectoryName(sheet));
        // This stale copy must be overwritten with the bundled sheet's bytes.
        File.WriteAllText(sheet, "ENGLISH\nstale");

        string first = Play.RunExample(AppContext.BaseDirectory, home, "wait 0.5", "show _loadingSlider", "wait 1",
            "tap MainManager.SettingButton_Analytics", "show Tex");
        Assert.Contains("Scene: Title", first);
        Assert.Contains("Scene: Main", first);
        Assert.Contains("AnalyticsTex[0] text=\"Play time\"", first);
        // In the first run, about 1.5 s in, the analytics screen must show 0M1S played.
        Assert.Contains("PlayTimeTex text=\"0M1S\"", first);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "R_LocalizingData.txt")), File.ReadAllBytes(sheet));

        // The saved second is read at launch and counted on from: one more tick before Main.
        string second = Play.RunExample(AppContext.BaseDirectory, home, "wait 1.5", "tap MainManager.SettingButton_Analytics", "show PlayTimeTex");
        Assert.Contains("PlayTimeTex text=\"0M2S\"", second);
        Directory.Delete(home, true);
    }

    [Fact]
    public void LaunchReadsASheetEndingWithANewlineAndASavedSheetLongerThanTheBundledOne()
    {
        string home = Path.Combine(Path.GetTempPath(), "swipegame-launch-" + Guid.NewGuid());
        string app = Path.Combine(home, "app");
        string storage = Path.Combine(app, "Resources", "DataStorage");
        Directory.CreateDirectory(storage);
        // Only these four files are copied, so the folder's Resources hold nothing but the sheets
        // written below.
        foreach (string file in new[] { "example.dll", "example.runtimeconfig.json", "Assembly-CSharp.dll", "UnityEngine.dll" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(app, file));
        File.WriteAllText(Path.Combine(storage, "DataSheetList.txt"), "R_LocalizingData\nRW_Test");
        // The bundled sheet is given one extra trailing newline and must still be read, as the
        // "Play time" label shows.
        File.WriteAllText(Path.Combine(storage, "R_LocalizingData.txt"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "R_LocalizingData.txt")) + "\n");
        File.WriteAllText(Path.Combine(storage, "RW_Test.txt"), "NAME\tVALUE\na\t1");
        string saved = Path.Combine(home, ".swipegame", "RW_Test.macaron");
        Directory.CreateDirectory(Path.GetDirectoryName(saved));
        // The saved copy changes a to 5 and adds a row b that the bundled sheet lacks.
        File.WriteAllText(saved, "NAME\tVALUE\na\t5\nb\t6");

        string output = Play.RunExample(app, home, "wait 1.5", "tap MainManager.SettingButton_Analytics", "show AnalyticsTex");
        Assert.Contains("AnalyticsTex[0] text=\"Play time\"", output);
        // After launch the saved copy keeps a's saved 5 and has dropped b.
        Assert.Equal("NAME\tVALUE\na\t5", File.ReadAllText(saved));
        Directory.Delete(home, true);
    }
}
