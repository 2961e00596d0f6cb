using System;
using System.IO;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchCopiesTheSheetReadsSavedValuesAndGoesOnToMain()
    {
        string home = Path.Combine(Path.GetTempPath(), "swipegame-launch-" + Guid.NewGuid());
        string sheet = Path.Combine(home, ".swipegame", "R_LocalizingData.macaron");
        Directory.CreateDirectory(Path.GetDirectoryName(sheet));
        File.WriteAllText(sheet, "ENGLISH\nstale");

        string first = Play.RunExample(home, "wait 0.5", "show _loadingSlider", "wait 1",
            "tap MainManager.SettingButton_Analytics", "show Tex");
        Assert.Contains("Scene: Title", first);
        Assert.Contains("Scene: Main", first);
        Assert.Contains("AnalyticsTex[0] text=\"Play time\"", first);
        Assert.Contains("PlayTimeTex text=\"0M1S\"", first);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "R_LocalizingData.txt")), File.ReadAllBytes(sheet));

        // The saved second is read at launch and counted on from: one more tick before Main.
        string second = Play.RunExample(home, "wait 1.5", "tap MainManager.SettingButton_Analytics", "show PlayTimeTex");
        Assert.Contains("PlayTimeTex text=\"0M2S\"", second);
        Directory.Delete(home, true);
    }
}
